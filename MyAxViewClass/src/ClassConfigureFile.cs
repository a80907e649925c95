using System;
using System.IO;
using System.Xml;

namespace LibConfigureFile
{
    /// <summary>
    /// Reads and writes the settings of one XML file by XPath. Every call loads the file afresh and
    /// records in accessSucceeded whether it worked; a failure also leaves the exception's HResult
    /// in hresult and its message in errorMessage.
    /// </summary>
    public class ClassConfigureFile
    {
        public bool accessSucceeded;
        public int hresult;
        public string errorMessage;
        private string xmlFileNamePath;

        public ClassConfigureFile(string xmlFileNamePath)
        {
            this.xmlFileNamePath = xmlFileNamePath;
        }

        public string XmlFileNamePath
        {
            get { return xmlFileNamePath; }
        }

        /// <summary>
        /// The text of the node, or an empty string when the file or the node can't be read.
        /// </summary>
        public string read(string xpath)
        {
            try
            {
                string value = load().SelectSingleNode(xpath).InnerText;
                succeeded();
                return value;
            }
            catch (Exception ex)
            {
                failed(ex);
                return "";
            }
        }

        public void update(string xpath, string value)
        {
            try
            {
                XmlDocument doc = load();
                doc.SelectSingleNode(xpath).InnerText = value;
                doc.Save(xmlFileNamePath);
                succeeded();
            }
            catch (Exception ex)
            {
                failed(ex);
            }
        }

        /// <summary>
        /// Adds the element nodeName, holding value, under the node at parentXpath.
        /// </summary>
        public bool create(string parentXpath, string nodeName, string value)
        {
            try
            {
                XmlDocument doc = load();
                XmlElement node = doc.CreateElement(nodeName);
                node.InnerText = value;
                doc.SelectSingleNode(parentXpath).AppendChild(node);
                doc.Save(xmlFileNamePath);
                succeeded();
            }
            catch (Exception ex)
            {
                failed(ex);
            }
            return accessSucceeded;
        }

        public bool CreateConfigFileFromBackup(string backupPath)
        {
            try
            {
                File.Copy(backupPath, xmlFileNamePath, true);
                succeeded();
            }
            catch (Exception ex)
            {
                failed(ex);
            }
            return accessSucceeded;
        }

        // Read through a FileStream, so that the path is taken as a file name and not as a URI.
        private XmlDocument load()
        {
            XmlDocument doc = new XmlDocument();
            using (FileStream fs = File.OpenRead(xmlFileNamePath))
            {
                doc.Load(fs);
            }
            return doc;
        }

        private void succeeded()
        {
            accessSucceeded = true;
        }

        private void failed(Exception ex)
        {
            accessSucceeded = false;
            hresult = ex.HResult;
            errorMessage = ex.Message;
        }
    }
}
