/*
 * Lists one patient's report files in a report folder and lets the user open or delete them. Load
 * creates the folder if it is missing, then fills the list from files named ReportLog plus the hn
 * plus "_". The date, time and report kind shown for each file are read from its name.
 * Double-clicking opens a file with the shell, and Delete removes the selected files after asking,
 * then rebuilds the list from disk.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace EvriVia
{
	public class FormHisReportBrowser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewHisRpt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tPatient;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button bBrowserExit;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Put into the file search pattern, so only this patient's reports are listed.
		/// </summary>
		private string m_patient_hn = "";
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button bDelete;
		private string setupHisRptPath;
		public FormHisReportBrowser(string patient_hn, string patientName, string historyLogPath)
		{
			InitializeComponent();
			setupHisRptPath = historyLogPath;
			tPatient.Text = patientName;
			// Details view with three columns: file name, date and time read from the name, and
			// report kind.
			this.listViewHisRpt.View = View.Details;
			listViewHisRpt.CheckBoxes = false;			
			listViewHisRpt.LabelEdit =false;
			listViewHisRpt.AllowColumnReorder = false;
			listViewHisRpt.GridLines = true;
			listViewHisRpt.FullRowSelect = true;
			listViewHisRpt.Scrollable = true; 
			listViewHisRpt.Columns.Add("History Log Report File Name",230,HorizontalAlignment.Left);
			listViewHisRpt.Columns.Add("Created Date of report",150,HorizontalAlignment.Left);
			listViewHisRpt.Columns.Add("Report Name",250,HorizontalAlignment.Left);
			this.toolTip1.SetToolTip(this.listViewHisRpt,"Double Click at any row to view report file");
			this.listViewHisRpt.DoubleClick += new System.EventHandler(this.listViewHisRpt_DoubleClick);
			this.Load +=new EventHandler(FormHisReportBrowser_Load);
			this.m_patient_hn = patient_hn;
		}

				/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listViewHisRpt = new System.Windows.Forms.ListView();
			this.label1 = new System.Windows.Forms.Label();
			this.tPatient = new System.Windows.Forms.TextBox();
			this.bBrowserExit = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.bDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listViewHisRpt
			// 
			this.listViewHisRpt.HideSelection = false;
			this.listViewHisRpt.Location = new System.Drawing.Point(0, 57);
			this.listViewHisRpt.Name = "listViewHisRpt";
			this.listViewHisRpt.Size = new System.Drawing.Size(643, 249);
			this.listViewHisRpt.TabIndex = 0;
			this.listViewHisRpt.UseCompatibleStateImageBehavior = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 19);
			this.label1.TabIndex = 1;
			this.label1.Text = "History Report for Patient:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tPatient
			// 
			this.tPatient.BackColor = System.Drawing.Color.DarkKhaki;
			this.tPatient.Location = new System.Drawing.Point(208, 7);
			this.tPatient.Name = "tPatient";
			this.tPatient.Size = new System.Drawing.Size(435, 22);
			this.tPatient.TabIndex = 2;
			// 
			// bBrowserExit
			// 
			this.bBrowserExit.Location = new System.Drawing.Point(518, 311);
			this.bBrowserExit.Name = "bBrowserExit";
			this.bBrowserExit.Size = new System.Drawing.Size(90, 26);
			this.bBrowserExit.TabIndex = 5;
			this.bBrowserExit.Text = "Exit";
			this.bBrowserExit.Click += new System.EventHandler(this.bBrowserExit_Click);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Red;
			this.label2.Location = new System.Drawing.Point(6, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(386, 19);
			this.label2.TabIndex = 6;
			this.label2.Text = "*Double Click on history report row to view the report";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bDelete
			// 
			this.bDelete.Location = new System.Drawing.Point(33, 313);
			this.bDelete.Name = "bDelete";
			this.bDelete.Size = new System.Drawing.Size(208, 23);
			this.bDelete.TabIndex = 7;
			this.bDelete.Text = "Delete Report from the list";
			this.bDelete.UseVisualStyleBackColor = true;
			this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
			// 
			// FormHisReportBrowser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(644, 341);
			this.ControlBox = false;
			this.Controls.Add(this.bDelete);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.bBrowserExit);
			this.Controls.Add(this.tPatient);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listViewHisRpt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormHisReportBrowser";
			this.Text = "Histrory Report Browser";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void updateListViewHisRpt()
		{
			string[] fileNames = null;
			try
			{
				string searchPattern;
				// For hn "H1" the pattern is "ReportLogH1_*.*".
				searchPattern = "ReportLog" + this.m_patient_hn  + "_*.*";
				fileNames = Directory.GetFiles(this.setupHisRptPath, searchPattern);
				// The window title shows the folder and pattern that were searched.
				this.Text = this.setupHisRptPath + @"\" + searchPattern;
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message); 
				this.Close();
				return;
			}
			this.listViewHisRpt.Items.Clear();
			foreach(string fname in fileNames)
			{
				string fileName  = System.IO.Path.GetFileName(fname);
				ListViewItem item= new ListViewItem();
				item.Text =fileName;
			
				// The first underscore splits the name. For "ReportLogH1_a-b-c-d-e-f-4.pdf" (29
				// chars), pos is 11 and Substring(12, 13) drops the 4-char extension to give
				// "a-b-c-d-e-f-4".
				int pos = fileName.IndexOf("_",0);
				string[] date_time = fileName.Substring(pos+1,fileName.Length-pos-5).Split('-');//skip the extension fileName
				// Parts 0–5 are shown as "c/b/a d:e:f", that is, part 2, then 1, then 0 for the
				// date, and parts 3–5 for the time.
				item.SubItems.Add(date_time[2]+"/"+date_time[1]+"/"+date_time[0]+" "+date_time[3]+":"+date_time[4]+":"+date_time[5]);
				string reportName = "No information";
				try
				{
					// A seventh part outside "1"–"7", or none at all (the index throws and the
					// catch ignores it), leaves "No information".
					switch (date_time[6])
					{
						case "1":
							reportName = "Colposcopy Visit Report";
							break;
						case "2":
							reportName = "Colposcopy Diagnosis Visit Report(1)";
							break;
						case "3":
							reportName = "Colposcopy Diagnosis Visit Report(2)";
							break;
						case "4":
							reportName = "One Image Report";
							break;
						case "5":
							reportName = "Multi Image Report";
							break;
						case "6":
							reportName = "Procedure Notes Colposcopy";
							break;
						case "7":
							reportName = "Multi Image Report W/O comment";
							break;
					}

				}
				catch{}
				item.SubItems.Add(reportName);
				this.listViewHisRpt.Items.Add(item);
			}
			this.listViewHisRpt.Refresh();

		}

		private void bBrowserExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void listViewHisRpt_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// FocusedItem is the row that was double-clicked; with no focused row the error is
				// caught and shown.
				System.Diagnostics.Process.Start(setupHisRptPath+@"\"+this.listViewHisRpt.Items[listViewHisRpt.FocusedItem.Index].Text);	
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void FormHisReportBrowser_Load(object sender, EventArgs e)
		{
			// Made here so GetFiles in updateListViewHisRpt does not fail the first time the
			// folder is used.
			if(!Directory.Exists(setupHisRptPath)) 
			{
				Directory.CreateDirectory(setupHisRptPath);
			}
			this.updateListViewHisRpt();
		}

		private void bDelete_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection slv = this.listViewHisRpt.SelectedItems;
			if (slv.Count > 0)
			{
				bool deleteAll = false;
				string fileInfo, filePath;
				int deletedItem = 0;
				// For more than one file: Yes deletes all without further asking, No asks for each
				// file, and Cancel stops before anything is deleted.
				if (slv.Count > 1)
				{
					DialogResult dl = MessageBox.Show("There are "+slv.Count.ToString()+" was selected to Delete."+
						"\nIf you sure to delete it all click [YES],"+
						"\nif not sure click [NO] then we will reconfirm you one by one."+
						"\nOr click[Cancel] to re-selected item again.", "WARNING!",MessageBoxButtons.YesNoCancel);
					if (dl == DialogResult.Yes)
						deleteAll= true;
					else if (dl == DialogResult.Cancel)
						return;
				}
				foreach(System.Windows.Forms.ListViewItem lv in slv)
				{
					fileInfo =  "\n\nFile Name: "+lv.Text+
						"\nDate: "+lv.SubItems[1].Text+
						"\nReport Name: "+lv.SubItems[2].Text;
					filePath =setupHisRptPath+@"\"+lv.Text;

					// A file that cannot be deleted (open elsewhere, read-only) is reported, and the
					// rest are still tried.
					try
					{
						if (deleteAll)
						{
							// A file that is already gone is skipped and not counted.
							if (System.IO.File.Exists(filePath))
							{
								System.IO.File.Delete(filePath);
								deletedItem++;
							}

						}
						else
						{
							if (MessageBox.Show("Are you sure to Delete: "+fileInfo+"\n\nfrom the list?",
								"WARNING!",MessageBoxButtons.YesNo) == DialogResult.Yes)
							{
								if (System.IO.File.Exists(filePath))
								{
									System.IO.File.Delete(filePath);
									deletedItem++;
								}
							}
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
				// Rebuilt only after the loop, so slv does not change while it is enumerated; the
				// list is reread from disk and shows what remains.
				this.updateListViewHisRpt();
				// The count includes only files actually removed, not declined or missing ones.
				MessageBox.Show("History Report had been Deleted: "+deletedItem.ToString()+" Files.");
			}
			else
				MessageBox.Show("No item was selected");
		}

	}
}
