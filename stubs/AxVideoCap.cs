// Stand-in for the video capture ActiveX control that FormCapture hosts (AxVIDEOCAPLib.AxVideoCap,
// with VIDEOCAPLib.MYVIDEOCAPEFFECTTYPE). No capture device and no COM are here, so it is a plain
// control: its devices are the names in the environment variable VIDEOCAP_DEVICES, separated by
// ';' (unset: one device, "Stand-in Camera"; set but with no name: none), and while started it
// paints a frame naming the device, format and input, with the overlay text and date it is asked
// to draw. It keeps the settings as they are set.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VIDEOCAPLib;

namespace VIDEOCAPLib
{
    public enum MYVIDEOCAPEFFECTTYPE
    {
        MNYEFFECTTYPE_NONE = 0,
        MYEFFECTTYPE_TEXT = 1
    }
}

namespace AxVIDEOCAPLib
{
    /// <summary>
    /// This stub derives from Control, while the wrappers that the ActiveX importer generates
    /// derive from AxHost, so none of AxHost's hosting, property persistence or COM event plumbing
    /// is present here.
    /// </summary>
    public class AxVideoCap : Control, ISupportInitialize
    {
        // Device i offers the formats from i on (at most 2 dropped), so that a format's index
        // differs between devices; every device has the default config's "YUY2 (1280x1024)".
        private static readonly string[] formats = { "MJPG (1920x1080)", "YUY2 (640x480)", "YUY2 (1280x720)", "YUY2 (1280x1024)" };
        private static readonly string[] inputs = { "Video Composite", "Video SVideo" };
        private static readonly string[] audioDevices = { "Stand-in Audio" };
        private static readonly string[] audioPins = { "Line In", "Microphone" };

        private short listDevice;
        private short listAudioDevice;
        private string state = "Stopped";   // Stopped, Running, Paused or Unloaded
        private bool showText;
        private string textFont = "Arial";
        private short textSize = 12;
        private short textStyle;
        private Color textColor = Color.White;
        private short textLeft;
        private short textTop;
        private string text = "";
        private short dateLeft;
        private short dateTop;
        private short dateFormat;
        private Timer clock = new Timer();

        public AxVideoCap()
        {
            clock.Interval = 1000;
            clock.Tick += delegate { Invalidate(); };
        }

        /// <summary>
        /// OcxState is only stored here and never read, while an AxHost wrapper applies the state
        /// it is given to the hosted ActiveX control.
        /// </summary>
        public AxHost.State OcxState { get; set; }
        public string LicenseKey { get; set; }
        public short Device { get; set; }
        public short VideoInput { get; set; }
        public short VideoFormat { get; set; }
        public short AudioDevice { get; set; }
        public short AudioInputPin { get; set; }
        public MYVIDEOCAPEFFECTTYPE EffectType { get; set; }
        public short SyncMode { get; set; }
        public bool CaptureMode { get; set; }
        public bool CustomVideoCard { get; set; }
        public bool UseOldVMR { get; set; }
        public bool UseMp4EncoderPlugin { get; set; }
        public bool UseMp4H265 { get; set; }
        public int Mp4Videobitrate { get; set; }
        public int Mp4Audiobitrate { get; set; }
        public int Mp4AudioSamplerate { get; set; }
        public short Mp4Audiochannel { get; set; }
        public short Mp4Width { get; set; }
        public short Mp4Height { get; set; }
        public bool CaptureVideo { get; set; }
        public bool CaptureAudio { get; set; }
        public bool ShowPreview { get; set; }
        public bool AspectRatio { get; set; }
        public bool TVMute { get; set; }
        public string CaptureFileName { get; set; }
        public bool ShowDateTime { get; set; }
        public string DateFontName { get; set; }
        public short DateFontSize { get; set; }
        public short DateFontStyle { get; set; }
        public Color DateColor { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        private static string[] devices()
        {
            string names = Environment.GetEnvironmentVariable("VIDEOCAP_DEVICES");
            if (names == null)
                return new string[] { "Stand-in Camera" };
            return names.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string[] formatsOf(int device)
        {
            int skip = Math.Min(Math.Max(device, 0), 2);
            string[] list = new string[formats.Length - skip];
            Array.Copy(formats, skip, list, 0, list.Length);
            return list;
        }

        private static string nameAt(string[] list, int i)
        {
            return i >= 0 && i < list.Length ? list[i] : "";
        }

        public int GetDeviceCount() { return devices().Length; }
        public string GetDeviceName(short i) { return nameAt(devices(), i); }
        public void RefreshVideoDevice(short device) { listDevice = device; }
        public int GetVideoFormatCount() { return formatsOf(listDevice).Length; }
        public string GetVideoFormatName(short i) { return nameAt(formatsOf(listDevice), i); }
        public int GetVideoInputCount() { return inputs.Length; }
        public string GetVideoInputName(short i) { return nameAt(inputs, i); }
        public int GetAudioDeviceCount() { return audioDevices.Length; }
        public string GetAudioDeviceName(short i) { return nameAt(audioDevices, i); }
        public void RefreshAudioInputPin(short device) { listAudioDevice = device; }
        public int GetAudioInputPinCount() { return listAudioDevice < audioDevices.Length ? audioPins.Length : 0; }
        public string GetAudioInputPinName(short i) { return nameAt(audioPins, i); }

        public void ShowText(short id, bool show) { showText = show; }
        public void TextFontName(short id, string name) { textFont = name; }
        public void TextFontSize(short id, short size) { textSize = size; }
        public void TextFontStyle(short id, short style) { textStyle = style; }
        public void TextStyle(short id, short style) { }

        /// <summary>color is 0x00BBGGRR, as ColorTranslator.ToOle gives it.</summary>
        public void TextColor(short id, uint color)
        {
            textColor = ColorTranslator.FromOle((int)color);
        }

        public void DrawText(short id, short left, short top, string text)
        {
            textLeft = left;
            textTop = top;
            this.text = text;
            Invalidate();
        }

        public void DrawTime(short left, short top, short format)
        {
            dateLeft = left;
            dateTop = top;
            dateFormat = format;
            ShowDateTime = true;
            Invalidate();
        }

        /// <summary>Starts the preview, or in capture mode the recording into CaptureFileName.</summary>
        public int Start()
        {
            if (CaptureMode)
            {
                try
                {
                    File.Create(CaptureFileName).Dispose();
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            setState("Running");
            return 0;
        }

        public void Stop() { setState("Stopped"); }
        public void Pause() { setState("Paused"); }
        public void Resume() { setState("Running"); }
        public void Unload() { setState("Unloaded"); }

        private void setState(string value)
        {
            state = value;
            clock.Enabled = value == "Running";
            Invalidate();
        }

        /// <summary>
        /// A handle of a bitmap of the current frame, for Bitmap.FromHbitmap. An int carries a
        /// 32-bit handle only: under 64-bit Mono the handle does not fit, and this throws.
        /// </summary>
        public int SnapShot2HBITMAP()
        {
            using (Bitmap frame = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                DrawToBitmap(frame, new Rectangle(Point.Empty, frame.Size));
                return frame.GetHbitmap().ToInt32();
            }
        }

        public void DeleteImageHandle(int handle)
        {
            DeleteObject(new IntPtr(handle));
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr handle);

        private string frameName()
        {
            return nameAt(devices(), Device) + "\n" + nameAt(formatsOf(Device), VideoFormat) + "\n" + nameAt(inputs, VideoInput);
        }

        public void ShowVideoCapturePropertyPage(short page)
        {
            MessageBox.Show(frameName(), "Video Capture Properties");
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Color.Black);
            if (state != "Running" && state != "Paused")
                return;
            g.FillRectangle(Brushes.DimGray, 8, 8, Width - 16, Height - 16);
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(frameName() + (state == "Paused" ? "\nPaused" : ""), Font, Brushes.White, ClientRectangle, center);
            if (showText)
                drawString(g, text, textFont, textSize, textStyle, textColor, textLeft, textTop);
            if (ShowDateTime)
                drawString(g, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateFontName, DateFontSize, DateFontStyle, DateColor, dateLeft, dateTop);
        }

        private static void drawString(Graphics g, string s, string font, short size, short style, Color color, int left, int top)
        {
            using (Font f = new Font(font ?? "Arial", Math.Max((int)size, 1), (FontStyle)style))
            using (Brush b = new SolidBrush(color))
                g.DrawString(s, f, b, left, top);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                clock.Dispose();
            base.Dispose(disposing);
        }
    }
}
