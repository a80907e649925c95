/*
 * Previews a video-capture ActiveX control, records MP4 clips and grabs still frames, and hands
 * both to the host through OnGrabEvent and OnFinishClipRecEvent. The constructor stores the
 * clip-name prefix, record limit and patient data and wires timers and handlers. Load reads an XML
 * config (recreating it if it is missing or broken), sets up an optional foot switch, builds the
 * device menus and starts preview. Settings live in private fields that defaultSetup moves between
 * the config file and the form, and ax_video_start pushes them into the control. timer1 counts
 * recording time and stops at the limit, while timer2 turns a foot-switch flag into a frame grab;
 * exit saves settings, stops both timers and unloads the control.
 */
namespace MyAxViewClass

{
    using System;
    using System.IO;
    using System.Drawing;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using VIDEOCAPLib;
    using LibConfigureFile;
    using FootStramp;

    /// <summary>
    /// Summary description for Capture.
    /// </summary>
    public class FormCapture : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.MenuItem menuItem1;

        /// <summary>
        /// Handler signatures for the two public events. A grab handler receives the frame as a
        /// Bitmap, and a clip handler receives the path of the finished recording.
        /// </summary>
        public delegate void OnGrabEventHandler(object sender, BitmapEventArgs e);
        public delegate void OnFinishClipHandler(object sender, ClipFileEventArges e);
        /// <summary>
        /// Raised by bFrame_Click and handleCaptureDone. When no handler is attached, no snapshot
        /// is taken and shotCount does not grow.
        /// </summary>
        public event OnGrabEventHandler OnGrabEvent;
        /// <summary>
        /// Raised by btnStop_Click once the control has left capture mode. Its argument is
        /// txtFilename.Text, which is the name btnStart_Click built for the clip that just ended.
        /// </summary>
        public event OnFinishClipHandler OnFinishClipRecEvent;

        #region Variable
        private MainMenu mainMenu;
        private MenuItem mnuExit;
        private System.ComponentModel.IContainer components;
        private AxVIDEOCAPLib.AxVideoCap axVideoCap1;
        private GroupBox gbVideo;
        private Button btnStart;
        private Label lRecTime;
        private TextBox tLimit;
        private TextBox txtFilename;
        private Button btnStop;
        private Label label4;
        private Label label8;
        private GroupBox gbFootDevice;
        private Button bQuery;
        private TextBox tFootName;
        private GroupBox gbCapture;
        private LibConfigureFile.ClassConfigureFile configFile;
        private Button bFrame;
        private Label label9;
        /// <summary>
        /// Set once in the constructor by comparing the id argument with a fixed constant.
        /// bFrame_Click and btnStart_Click refuse to act while it is false.
        /// </summary>
        private bool bLicense;
        private bool bEnableFoot;
        private string m_footName;
        private Joystick jst;
        private bool bFootPress;
        /// <summary>
        /// Timestamp format placed between the prefix and ".mp4": a two-digit year, month and day,
        /// a dash, then 24-hour hours, minutes and seconds. Names made by it sort in time order.
        /// </summary>
        private const string fileDateTime = "yyMMdd-HHmmss";
        private System.Windows.Forms.Timer timer2;
        private string pathAviFileName;
        private string patId;
        /// <summary>
        /// Time at which the current recording began; set by btnStart_Click and read by
        /// timer1_Tick.
        /// </summary>
        private DateTime startClip;
        /// <summary>
        /// Maximum recording length; timer1_Tick stops the clip once recTime reaches it.
        /// </summary>
        private TimeSpan recLimit;
        /// <summary>
        /// Elapsed recording time excluding pauses, refreshed each second while not paused and
        /// frozen while paused.
        /// </summary>
        private TimeSpan recTime;
        /// <summary>
        /// Cleared after every grab attempt. While it is true, a grab raises no event and does not
        /// count a shot.
        /// </summary>
        private bool bDisableEvent;
        private int shotCount = 0;
        /// <summary>
        /// Frame size that the last layout used. FormCapture_SizeChanged refreshes it from
        /// Mp4Width/Mp4Height, and mnuDevicesOption_Click compares it with new values to decide
        /// whether to lay out again.
        /// </summary>
        private Size frameSize;
        private GroupBox gbRecord;
        private Label lShot;
        /// <summary>
        /// Stays true until FormCapture_Load completes. btnExit_Click saves the config only once it
        /// is false, so a form closed mid-load does not write unset fields back to the file.
        /// </summary>
        private bool loading = true;
        private string hn;
        private int deviceID;
        private int videoInputID;
        private int videoFormatID;
        private int audioDeviceID;
        private int audioInputID;
        private string videoFormatName;
        private int Mp4Videobitrate;
        private int Mp4Audiobitrate;
        private int Mp4AudioSamplerate;
        private int Mp4Audiochannel;
        private int Mp4Width;
        private int Mp4Height;
        private int Mp4FrameRate;
        private bool bCaptureVideo;
        private bool bCaptureAudio;
        private bool bShowPreview;
        private bool bTvMute;
        private bool bAspectRatio;
        private bool bShowHn;
        private bool bShowFileName;
        private bool bShowDateTime;
        private string fontName;
        private string fontSize;
        private string dateFontName;
        private string dateFontSize;
        private int dateFormat;
        private int fontStyle;
        private int dateFontStyle;
        private Color textColor;
        private Color dateTextColor;
        private decimal leftPosition;
        private decimal topPosition;
        private decimal DateLeftPosition;
        private decimal DateTopPosition;
        /// <summary>
        /// True between a Pause and the following Resume; timer1_Tick uses it to freeze the
        /// displayed time.
        /// </summary>
        private bool bPauseVideo;
        /// <summary>
        /// Total paused time inside the current clip, subtracted from wall time to get recTime.
        /// </summary>
        private TimeSpan pauseTime;
        private bool audioViaPci;
        private MenuItem mnuDevices;
        private MenuItem mnuVideoDevices;
        private MenuItem menuItem2;
        private MenuItem mnuPreview;
        private MenuItem mnuAudioDevices;
        private MenuItem mnuVideoFormat;
        private MenuItem mnuVideoInput;
        private MenuItem menuItem3;
        private MenuItem mnuAudioInput;
        private MenuItem menuItem4;
        private MenuItem mnuDevicesOption;
        private MenuItem menuItem5;
        private MenuItem menuItem6;
        private MenuItem mnuOverlayHn;
        private Panel panelVideo;
        private System.Windows.Forms.Timer timer1;
        private MenuItem menuItem7;
        private MenuItem mnuH264;
        private MenuItem mnuH265;
        private Button btnPause;
        private Label lStatus;
        #endregion


        /// <summary>
        /// Carries a grabbed frame to OnGrabEvent handlers. The Bitmap is created per grab and is
        /// not disposed by this form.
        /// </summary>
        public class BitmapEventArgs : EventArgs
        {
            private Bitmap bm;

            public BitmapEventArgs(Bitmap pic)
            {
                bm = pic;
            }

            public Bitmap Bitmap
            {
                get { return bm; }
            }
        };

        /// <summary>
        /// Carries the path of a finished clip to OnFinishClipRecEvent handlers.
        /// </summary>
        public class ClipFileEventArges : EventArgs
        {
            private string clipFile;

            public ClipFileEventArges(string clipName)
            {
                clipFile = clipName;
            }

            public string ClipName
            {
                get { return clipFile; }
            }
        };

        /// <summary>
        /// Write-only switch read by FormCapture_Load, so it must be set before the form is shown.
        /// </summary>
        public bool EnableFootDevice
        {
            set { bEnableFoot = value; }
        }

        /// <summary>
        /// Device name that connectFootStramp compares for exact equality against the names the
        /// joystick helper finds.
        /// </summary>
        public string FootDeviceName
        {
            set { m_footName = value; }
        }
        private List<string> listVideo = new List<string>();
        private List<string> listBmp = new List<string>();

        public bool AudioViaPci
        {
            get
            {
                return audioViaPci;
            }
            set
            {
                audioViaPci = value;
            }
        }

        /// <summary>
        /// Arguments: the prefix for clip files (folder plus base name), the recording limit, a
        /// licence id, patient id, HN text shown in the overlay, and whether the window has a fixed
        /// border. Config reading and device work happen later in Load.
        /// </summary>
        public FormCapture(string PathAviFileName, TimeSpan RecordLimit, int id, string patient_ID, string HN, bool fixFrame)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // Wait cursor covers the setup below and is reset at the end of the constructor.
            this.Cursor = Cursors.WaitCursor;

            #region Config File
            // The config path is fixed to the application startup folder. Nothing is read here;
            // Load probes and reads the file.
            configFile = new ClassConfigureFile(Application.StartupPath + "\\MyAxViewClass.conf");
            #endregion

            patId = patient_ID;
            hn = HN;
            // A fixed frame also removes the maximise and minimise boxes, so the size comes only
            // from the config or from code.
            if (fixFrame)
            {
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                MaximizeBox = false;
                MinimizeBox = false;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
                MaximizeBox = true;
                MinimizeBox = true;
            }
            
            // Only this exact id enables recording and grabbing; any other value leaves bLicense
            // false and both actions show "Invalid License".
            if (id == 49497898)
                bLicense = true;
            else
                bLicense = false;

            pathAviFileName = PathAviFileName;

            // Subscribed after InitializeComponent, so the designer's initial ClientSize does not
            // run the custom layout; the first layout happens when Load applies the saved size.
            this.SizeChanged += FormCapture_SizeChanged;
            
            recLimit = RecordLimit;
            // Only the Hours, Minutes and Seconds parts are shown, each padded to two digits; for
            // example, 1h 5m 0s becomes "01:05:00". The Days part of the TimeSpan is not
            // displayed.
            tLimit.Text = recLimit.Hours.ToString("00") + ":" + recLimit.Minutes.ToString("00")
                           + ":" + recLimit.Seconds.ToString("00");
            // timer1 is enabled and then stopped at once, so it stays idle until btnStart_Click
            // calls Start.
            timer1.Interval = 1000; //1 second
            timer1.Tick += new System.EventHandler(timer1_Tick);
            timer1.Enabled = true;
            timer1.Stop();

            // timer2 runs for the life of the form, so a foot-switch press is acted on within
            // about half a second.
            timer2.Interval = 500; //0.5 second
            timer2.Tick += new System.EventHandler(timer2_Tick);
            timer2.Start();

            // Shows a provisional file name. btnStart_Click builds a fresh one with its own
            // timestamp when recording starts.
            txtFilename.Text = pathAviFileName + "-" + DateTime.Now.ToString(fileDateTime) + ".mp4";

            // Closing the form goes through btnExit_Click, so settings are saved and the timers
            // are stopped on every close path that raises Closed.
            Closed += FormCapture_Closed;
            btnStop.Enabled = false;
            
            // KeyPreview lets the form's KeyUp handler see the hotkeys even when a child control
            // has focus.
            KeyPreview = true;
            KeyUp += FormCapture_KeyUp;
            // Load runs when the form is first shown, after this constructor has returned.
            Load += FormCapture_Load;
            Cursor = Cursors.Default;
        }

        private void FormCapture_KeyUp(object sender, KeyEventArgs e)
        {
            // The hotkeys call the click handlers directly; those of the record buttons and Exit
            // act only while their button is enabled. Modifiers must be exactly Alt, so Ctrl+Alt+C
            // does nothing.
            if ((e.KeyData == Keys.Home) || ((e.Modifiers == Keys.Alt)&&(e.KeyCode==Keys.C)))
            {
                // The frame grab hotkey bypasses the button's Enabled state. bFrame_Click does its
                // own licence and preview checks and disables the button while it works.
                bFrame_Click(sender, e);
                return;
            }
            if ((e.Modifiers == Keys.Alt) && (e.KeyCode == Keys.S))
            {
                if (btnStart.Enabled)
                    btnStart_Click(sender, e);
                return;
            }
            if ((e.Modifiers == Keys.Alt) && (e.KeyCode == Keys.P))
            {
                if (btnPause.Enabled)
                    btnPause_Click(sender, e);
                return;
            }
            if ((e.Modifiers == Keys.Alt) && (e.KeyCode == Keys.T))
            {
                if (btnStop.Enabled)
                    btnStop_Click(sender, e);
                return;
            }
            if ((e.Modifiers == Keys.Alt) && (e.KeyCode == Keys.X))
            {
                if (btnExit.Enabled)
                    btnExit_Click(sender, e);
                return;
            }
        }

        /// <summary>
        /// Resizing turns a running preview off, because mnuPreview_Click toggles it (a recording
        /// goes on, as the toggle is locked then), and nothing
        /// here turns it back on. Callers that need preview afterwards must call mnuPreview_Click
        /// again, as mnuDevicesOption_Click does.
        /// </summary>
        private void FormCapture_SizeChanged(object sender, EventArgs e)
        {
            if (mnuPreview.Checked)
            {
                mnuPreview_Click(null, null);
            }
            
            // The bitwise OR evaluates both sides. Enlarging to the minimum raises SizeChanged
            // again, and that nested call performs the layout, so this call returns right away.
            if(Width<582 | Height <520)
            {
                Width = 582;
                Height = 520;
                return;
            }

            try
            {
                // After the minimum-size check Height is never zero, so frameSize always takes the
                // configured MP4 size; for example, 1920x1080 gives a ratio of about 1.78.
                if(Height !=0)
                {
                    frameSize = new Size(Mp4Width, Mp4Height);
                }
                double frameWidth = frameSize.Width;
                double frameHeight = frameSize.Height;
                double frameRatio;
                // A zero width or height, which is what ConvertToInt32 returns for a missing or
                // bad config value, falls back to a ratio of 1.78. This fallback also applies when
                // Load sets the window size before defaultSetup has filled Mp4Width and Mp4Height.
                if (frameWidth == 0 || frameHeight == 0)
                {
                    frameRatio = 1.78;
                }
                else
                {
                    frameRatio = frameWidth / frameHeight;
                }
                
                int PictureHeight;
                int PictureWidth;
                int ControlLocationLeft;
                int controlWidth;

                // Windows wider than 952 keep a 126-pixel band under the picture for one row of
                // group boxes; narrower ones keep 178 pixels for two rows. controlWidth is that
                // band height converted to a width by the frame ratio.
                if (this.Width > 952)
                {
                    PictureHeight = Height - 126;
                    controlWidth =(int)(126 * frameRatio);
                }
                else
                {
                    PictureHeight = this.Height - 178;
                    controlWidth = (int)(178 * frameRatio);
                }


                // Example with ratio 1920/1080, Width 1000 and Height 700: PictureHeight is 574
                // and PictureWidth is 1020, which exceeds 1000, so the width is clamped to 1000
                // and the height becomes 562.
                PictureWidth = (int)(PictureHeight * frameRatio);

                if (PictureWidth > Width)
                {
                    PictureWidth = Width;
                    PictureHeight = (int)(PictureWidth / frameRatio);
                }

                // Side layout is used when the space left beside the picture exceeds gbVideo plus
                // controlWidth plus 8. Example with the 1.78 fallback, Width 1500 and Height 600:
                // the picture is 843 wide and 657 is left over, which is more than 338+224+8, so
                // the picture takes the full height (1068x600) and the boxes stack at its right.
                if (Width - PictureWidth > gbVideo.Width + controlWidth + 8)
                {
                    PictureHeight = Height;
                    PictureWidth = (int)(PictureHeight * frameRatio);
                    
                    // Boxes are stacked top to bottom in the order video, foot switch, record,
                    // capture, each starting where the one above ends.
                    gbVideo.Location = new Point(PictureWidth + 1, 0);
                    gbFootDevice.Location = new Point(PictureWidth + 1, gbVideo.Height+0);
                    gbRecord.Location = new Point(PictureWidth + 1, gbVideo.Height + gbFootDevice.Height+ 0);
                    gbCapture.Location = new Point(PictureWidth + 1, gbVideo.Height + gbFootDevice.Height + gbRecord.Height + 0);
                }
                else
                {
                    // Below-picture layouts: wide windows place all four boxes in one row;
                    // narrower ones use a two-by-two grid, or a single column under 250 pixels.
                    if (this.Width > 952)
                    {
                        //Horizontal Mode
                        gbRecord.Location = new Point(0, PictureHeight);
                        gbCapture.Location = new Point(gbRecord.Width, PictureHeight);
                        gbVideo.Location = new Point(gbRecord.Width + gbCapture.Width, PictureHeight);
                        gbFootDevice.Location = new Point(gbRecord.Width + gbCapture.Width + gbVideo.Width, PictureHeight);
                    }
                    else
                    {
                        if (this.Width < 250)
                        {
                            //Shrink Width
                            gbVideo.Location = new Point(0, PictureHeight);
                            gbFootDevice.Location = new Point(0, gbVideo.Height + PictureHeight);

                            gbRecord.Location = new Point(0, gbVideo.Height + gbFootDevice.Height + PictureHeight);
                            gbCapture.Location = new Point(0, gbVideo.Height + gbFootDevice.Height + gbRecord.Height + PictureHeight);
                        }
                        else
                        {
                            //Vertical Mode
                            gbVideo.Location = new Point(0, PictureHeight);
                            gbFootDevice.Location = new Point(0, gbVideo.Height + PictureHeight);

                            gbRecord.Location = new Point(gbVideo.Width, PictureHeight);
                            gbCapture.Location = new Point(gbVideo.Width, gbRecord.Height + PictureHeight);
                        }
                    }
                }
                
                // Only the panel is sized; the capture control is docked to fill it, so the video
                // area follows.
                panelVideo.Size = new Size(PictureWidth, PictureHeight);

                // The title bar reports the window and picture sizes that were just computed.
                this.Text = "Windows Size:" + this.Width + "x" + this.Height + " PictureSize:" + PictureWidth + "x" + PictureHeight;
            }
            catch (Exception Exp)
            {
                // Any layout error is reported in a message box and leaves the controls where they
                // were.
                MessageBox.Show(Exp.Message);
            }
        }

        /// <summary>
        /// Writes a default config or, if the user agrees, restores one from a ".bak" file beside
        /// it. It returns true on success and false if the restore or the write fails. The target
        /// path is taken from configFile.XmlFileNamePath.
        /// </summary>
        private bool createXmlConfFile(string fileNamePath)
        {
            // Default contents hold every key that defaultSetup and Load read. NorneVanExit is
            // already 1, so Load does not start preview a second time on a freshly created file.
            string strCode = @"<?xml version=""1.0"" encoding=""utf-8""?>
<myaxviewclass>
  <config>
    <FormHeight>610</FormHeight>
    <FormWidth>747</FormWidth>
    <bShowFileName>True</bShowFileName>
    <bShowHn>True</bShowHn>
    <bShowDateTime>True</bShowDateTime>
    <TextFontSize>30</TextFontSize>
    <TextFontStyle>0</TextFontStyle>
    <TextFontName>Times New Roman</TextFontName>
    <TextColor>Blue</TextColor>
    <TextLeft>0</TextLeft>
    <TextTop>40</TextTop>
    <DateFontName>Arial</DateFontName>
    <DateFontSize>20</DateFontSize>
    <DateFontStyle>0</DateFontStyle>
    <DateColor>Red</DateColor>
    <DateLeft>0</DateLeft>
    <DateTop>0</DateTop>
    <Mp4Videobitrate>4600000</Mp4Videobitrate>
    <Mp4Audiobitrate>224000</Mp4Audiobitrate>
    <Mp4AudioSamplerate>44100</Mp4AudioSamplerate>
    <Mp4Audiochannel>2</Mp4Audiochannel>
    <Mp4Width>1920</Mp4Width>
    <Mp4Height>1080</Mp4Height>
    <Mp4FrameRate>30</Mp4FrameRate>
    <bCaptureVideo>True</bCaptureVideo>
    <bCaptureAudio>True</bCaptureAudio>
    <bShowPreview>True</bShowPreview>
    <bAspectRatio>False</bAspectRatio>
    <bTvMute>True</bTvMute>
    <DateFormat>12</DateFormat>
    <deviceID>0</deviceID>
    <videoInputID>0</videoInputID>
    <videoFormatID>9</videoFormatID>
    <videoFormatName>YUY2 (1280x1024)</videoFormatName>
    <audioDeviceID>0</audioDeviceID>
    <audioInputID>0</audioInputID>
    <FormCaptureLocation>243,35</FormCaptureLocation>
    <NorneVanExit>1</NorneVanExit>
    <FixCaptureFrame>False</FixCaptureFrame>
    <H265>False</H265>
  </config>
</myaxviewclass>";
            
            
            // Answering No to the backup prompt, or having no backup, falls through to writing the
            // defaults.
            if (File.Exists(configFile.XmlFileNamePath+".bak"))
            {
                if (MessageBox.Show("Found Backup Configure File: " + configFile.XmlFileNamePath + ".bak " 
                    + "\n\nClick [Yes] to recover from Backup file,[No] to create from default","WARNING",MessageBoxButtons.YesNo)==DialogResult.Yes)
                {
                    // A failed restore returns false at once; it does not fall back to the
                    // defaults.
                    if(!configFile.CreateConfigFileFromBackup(configFile.XmlFileNamePath + ".bak"))
                    {
                        return false;
                    }
                    MessageBox.Show("Create file " + configFile.XmlFileNamePath + " Succeeded");
                    return true;
                }                
            }
            
            try
            {
                // WriteAllText replaces any existing file completely, which is how a corrupted
                // file is overwritten.
                File.WriteAllText(configFile.XmlFileNamePath, strCode);
                MessageBox.Show("Create file " + configFile.XmlFileNamePath + " Succeeded");
                return true;
            }
            catch (Exception Exp)
            {
                
                MessageBox.Show(Exp.Message);
                return false;
            }
            
        }

        private void FormCapture_Load(object sender, EventArgs e)
        {
            // With no capture device the method returns before the config is read and before the
            // foot switch is set up; loading stays true, so exit writes nothing to the config.
            if (axVideoCap1.GetDeviceCount() == 0)
            {
                MessageBox.Show("ไม่พบกล้องหรืออุปกรณ์จับภาพบนเครื่องนี้",
                    "Video Device Not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            #region Configure File
            // This read only probes the file; its value is ignored, and accessSucceeded and
            // hresult decide whether to recreate the file.
            configFile.read("/myaxviewclass/config/FormHeight");
            if (!configFile.accessSucceeded)
            {
                // file not found
                if (configFile.hresult == -2147024894) // 0x80070002
                {
                    MessageBox.Show(configFile.errorMessage + "\n\n MyAxViewClass.conf file was not founded\n\nS/W will automatic created file");
                    if (!createXmlConfFile(configFile.XmlFileNamePath))
                    {
                        MessageBox.Show("Could not create MyAxViewClass.conf, please consult our service ");
                        // Application.Exit returns to this method, so the rest of Load still runs
                        // while the application shuts down.
                        Application.Exit();
                    }
                }
                else if ((configFile.hresult == -2147467261) || (configFile.hresult == -2146232000)) 
                {
                    MessageBox.Show(configFile.errorMessage + "\n\n MyAxViewClass.conf file was corrupted\n\nS/W will automatic created new one");
                    if (!createXmlConfFile(configFile.XmlFileNamePath))
                    {
                        MessageBox.Show("Could not create MyAxViewClass.conf, please consult our service ");
                        Application.Exit();
                    }
                }
            }
            #endregion
            // The control's licence key is set before any Start call.
            axVideoCap1.LicenseKey = "9950";
            // loading is set again so that SizeChanged and menu work during the rest of Load
            // cannot lead to a config save before it finishes.
            loading = true;
            int intTemp;

            #region Foot Device
            if (bEnableFoot)
            {
                gbFootDevice.Enabled = true;
                tFootName.Text = m_footName;

                //initial jst
                jst = new Joystick(this.Handle);

                jst.OnFootStramp += jst_OnFootStramp;
                jst.OnDeviceEject += jst_OnDeviceEject;

                string[] joys = jst.FindJoysticks();
                // A null result means no joystick-type device was found; Re-Connect stays enabled
                // so the user can retry through bQuery_Click.
                if (joys == null)
                {
                    tFootName.Text = "Footswitch device not found";
                    bQuery.Enabled = true;
                    Refresh();
                }
                else
                {
                    connectFootStramp(joys);
                }
            }
            else
            {
                gbFootDevice.Enabled = false;
            }
            #endregion
            
            #region Load Windows Size
            // A saved size of 0, from a missing or bad value, keeps the designer size. Each
            // assignment raises SizeChanged, which runs the layout at once.
            intTemp = ConvertToInt32(configFile.read("/myaxviewclass/config/FormHeight"));
            if (intTemp != 0)
            {
                this.Height = intTemp;
            }

            intTemp = ConvertToInt32(configFile.read("/myaxviewclass/config/FormWidth"));
            if (intTemp != 0)
            {
                this.Width = intTemp;
            }
            #endregion

            // Must run before the codec and device menu steps, because it fills deviceID,
            // videoFormatName, audioDeviceID and the H264/H265 checks that those steps read.
            defaultSetup(true);
            
            axVideoCap1.UseMp4H265 = mnuH265.Checked;
            defaultDevicesMenu();
            // The control is stopped so that preview below starts from an idle state.
            axVideoCap1.Stop();
            
            // Preview starts only if the saved bShowPreview is True; otherwise the form opens with
            // the video area idle and grabbing refused until Preview is chosen.
            if (bShowPreview)
            {
                mnuPreview.Checked = true;
                ax_video_start(true, null);     // to start capture as preview mode

                #region Video NorneVan Exit
                // When the saved value is 0 (or missing), preview is started a second time and the
                // value is set to 1, so this happens only once per config file.
                intTemp = ConvertToInt32(configFile.read("/myaxviewclass/config/NorneVanExit"));
                if (intTemp == 0)
                {
                    ax_video_start(true, null);
                    configFile.update("/myaxviewclass/config/NorneVanExit", "1");
                }
                #endregion
            }
            // From here on, btnExit_Click saves the settings back to the file.
            loading = false;
        }

        private void jst_OnDeviceEject(object sender, EventArgs e)
        {
            // After a removal, the user must reconnect the device and press Re-Connect; polling is
            // not restarted here.
            MessageBox.Show("Foot Stramp Device Remove!\nReconnect the device to USB port and then Click Re-Connect to enable the device.");
            bQuery.Enabled = true;
        }

        private void jst_OnFootStramp(object sender, EventArgs e)
        {
            // Only a flag is set here; timer2_Tick performs the grab, so bFrame_Click runs from a
            // form timer rather than from the helper's event.
            bFootPress = true;
        }

        private void FormCapture_Closed(object sender, EventArgs e)
        {
            // Shares the exit path, so settings are saved and timers stopped when the window
            // closes.
            btnExit_Click(sender, e);
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // The flag is consumed only while bFrame is enabled. A press that arrives during a
            // grab stays pending and is handled on a later tick.
            if (bFootPress && bFrame.Enabled)
            {
                bFootPress = false;
                bFrame_Click(this, e);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs once per second while recording. Example: a pause at 10 s and a resume at 25 s
            // leave pauseTime at about 15 s, so the tick at 26 s shows 00:00:11.
            if (!bPauseVideo)
            {
                recTime = DateTime.Now - startClip - pauseTime;
                lRecTime.Text = recTime.Hours.ToString("00") + ":" + recTime.Minutes.ToString("00") 
                                + ":" + recTime.Seconds.ToString("00");
                // The recording stops by itself at the limit given to the constructor.
                if (recTime >= recLimit)
                    btnStop_Click(sender, e);
            }
            else
            {
                // While paused, pauseTime is recalculated so that recTime stays where it was, and
                // the clock resumes from that value.
                pauseTime = DateTime.Now - startClip - recTime;
            }
        }
        
        /// <summary>
        /// Disposes the designer container, which owns the menu and both timers, before the base
        /// form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout of the menus, four group boxes and the video panel. It also wires
        /// every button and menu click handler and FormClosed, and checks H264 by default before
        /// Load applies the saved codec.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCapture));
            this.btnExit = new System.Windows.Forms.Button();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuDevices = new System.Windows.Forms.MenuItem();
            this.mnuVideoDevices = new System.Windows.Forms.MenuItem();
            this.mnuVideoFormat = new System.Windows.Forms.MenuItem();
            this.mnuVideoInput = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuAudioDevices = new System.Windows.Forms.MenuItem();
            this.mnuAudioInput = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuPreview = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuDevicesOption = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuOverlayHn = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuH264 = new System.Windows.Forms.MenuItem();
            this.mnuH265 = new System.Windows.Forms.MenuItem();
            this.gbVideo = new System.Windows.Forms.GroupBox();
            this.tLimit = new System.Windows.Forms.TextBox();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.lRecTime = new System.Windows.Forms.Label();
            this.gbFootDevice = new System.Windows.Forms.GroupBox();
            this.bQuery = new System.Windows.Forms.Button();
            this.tFootName = new System.Windows.Forms.TextBox();
            this.gbCapture = new System.Windows.Forms.GroupBox();
            this.lShot = new System.Windows.Forms.Label();
            this.bFrame = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.gbRecord = new System.Windows.Forms.GroupBox();
            this.btnPause = new System.Windows.Forms.Button();
            this.lStatus = new System.Windows.Forms.Label();
            this.panelVideo = new System.Windows.Forms.Panel();
            this.axVideoCap1 = new AxVIDEOCAPLib.AxVideoCap();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.gbVideo.SuspendLayout();
            this.gbFootDevice.SuspendLayout();
            this.gbCapture.SuspendLayout();
            this.gbRecord.SuspendLayout();
            this.panelVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axVideoCap1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(206, 13);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(70, 38);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.mnuDevices,
            this.menuItem2,
            this.menuItem7});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExit});
            this.menuItem1.Text = "File";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 0;
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuDevices
            // 
            this.mnuDevices.Index = 1;
            this.mnuDevices.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuVideoDevices,
            this.mnuVideoFormat,
            this.mnuVideoInput,
            this.menuItem3,
            this.mnuAudioDevices,
            this.mnuAudioInput});
            this.mnuDevices.Text = "Devices";
            // 
            // mnuVideoDevices
            // 
            this.mnuVideoDevices.Index = 0;
            this.mnuVideoDevices.Text = "Video Devices";
            // 
            // mnuVideoFormat
            // 
            this.mnuVideoFormat.Index = 1;
            this.mnuVideoFormat.Text = "Video Format";
            // 
            // mnuVideoInput
            // 
            this.mnuVideoInput.Index = 2;
            this.mnuVideoInput.Text = "Video Input";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 3;
            this.menuItem3.Text = "-";
            // 
            // mnuAudioDevices
            // 
            this.mnuAudioDevices.Index = 4;
            this.mnuAudioDevices.Text = "Audio Devices";
            // 
            // mnuAudioInput
            // 
            this.mnuAudioInput.Index = 5;
            this.mnuAudioInput.Text = "Audio Input";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPreview,
            this.menuItem4,
            this.mnuDevicesOption,
            this.menuItem5,
            this.menuItem6,
            this.mnuOverlayHn});
            this.menuItem2.Text = "Options";
            // 
            // mnuPreview
            // 
            this.mnuPreview.Index = 0;
            this.mnuPreview.Text = "Preview";
            this.mnuPreview.Click += new System.EventHandler(this.mnuPreview_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "-";
            // 
            // mnuDevicesOption
            // 
            this.mnuDevicesOption.Index = 2;
            this.mnuDevicesOption.Text = "Devices Option";
            this.mnuDevicesOption.Click += new System.EventHandler(this.mnuDevicesOption_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 3;
            this.menuItem5.Text = "Devices Properties";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 4;
            this.menuItem6.Text = "-";
            // 
            // mnuOverlayHn
            // 
            this.mnuOverlayHn.Index = 5;
            this.mnuOverlayHn.Text = "Overlay Text";
            this.mnuOverlayHn.Click += new System.EventHandler(this.mnuOverlayHn_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 3;
            this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuH264,
            this.mnuH265});
            this.menuItem7.Text = "MPEG4 CODEC";
            // 
            // mnuH264
            // 
            this.mnuH264.Checked = true;
            this.mnuH264.Index = 0;
            this.mnuH264.Text = "H264";
            this.mnuH264.Click += new System.EventHandler(this.mnuH264_Click);
            // 
            // mnuH265
            // 
            this.mnuH265.Index = 1;
            this.mnuH265.Text = "H265";
            this.mnuH265.Click += new System.EventHandler(this.mnuH265_Click);
            // 
            // gbVideo
            // 
            this.gbVideo.Controls.Add(this.tLimit);
            this.gbVideo.Controls.Add(this.txtFilename);
            this.gbVideo.Controls.Add(this.label8);
            this.gbVideo.Controls.Add(this.label4);
            this.gbVideo.Location = new System.Drawing.Point(0, 419);
            this.gbVideo.Name = "gbVideo";
            this.gbVideo.Size = new System.Drawing.Size(338, 60);
            this.gbVideo.TabIndex = 15;
            this.gbVideo.TabStop = false;
            this.gbVideo.Text = "Setup Video";
            // 
            // tLimit
            // 
            this.tLimit.BackColor = System.Drawing.Color.DarkKhaki;
            this.tLimit.Enabled = false;
            this.tLimit.Location = new System.Drawing.Point(85, 35);
            this.tLimit.Name = "tLimit";
            this.tLimit.ReadOnly = true;
            this.tLimit.Size = new System.Drawing.Size(161, 22);
            this.tLimit.TabIndex = 18;
            this.tLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFilename
            // 
            this.txtFilename.BackColor = System.Drawing.Color.DarkKhaki;
            this.txtFilename.Location = new System.Drawing.Point(86, 13);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.ReadOnly = true;
            this.txtFilename.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFilename.Size = new System.Drawing.Size(245, 22);
            this.txtFilename.TabIndex = 14;
            this.txtFilename.Text = "c:\\test.avi";
            // 
            // label8
            // 
            this.label8.Enabled = false;
            this.label8.Location = new System.Drawing.Point(14, 37);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 20);
            this.label8.TabIndex = 19;
            this.label8.Text = "Time Limit (hh:mm:ss):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(-2, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 18);
            this.label4.TabIndex = 15;
            this.label4.Text = "Filename:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnStart
            // 
            this.btnStart.BackColor = System.Drawing.Color.DarkGreen;
            this.btnStart.ForeColor = System.Drawing.SystemColors.Control;
            this.btnStart.Location = new System.Drawing.Point(98, 12);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(54, 41);
            this.btnStart.TabIndex = 16;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.DarkRed;
            this.btnStop.ForeColor = System.Drawing.SystemColors.Control;
            this.btnStop.Location = new System.Drawing.Point(220, 12);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(54, 41);
            this.btnStop.TabIndex = 17;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lRecTime
            // 
            this.lRecTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lRecTime.Location = new System.Drawing.Point(14, 24);
            this.lRecTime.Name = "lRecTime";
            this.lRecTime.Size = new System.Drawing.Size(76, 18);
            this.lRecTime.TabIndex = 22;
            this.lRecTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbFootDevice
            // 
            this.gbFootDevice.Controls.Add(this.bQuery);
            this.gbFootDevice.Controls.Add(this.tFootName);
            this.gbFootDevice.Location = new System.Drawing.Point(1, 479);
            this.gbFootDevice.Name = "gbFootDevice";
            this.gbFootDevice.Size = new System.Drawing.Size(339, 60);
            this.gbFootDevice.TabIndex = 18;
            this.gbFootDevice.TabStop = false;
            this.gbFootDevice.Text = "Footswitch Device";
            // 
            // bQuery
            // 
            this.bQuery.Location = new System.Drawing.Point(238, 18);
            this.bQuery.Name = "bQuery";
            this.bQuery.Size = new System.Drawing.Size(90, 32);
            this.bQuery.TabIndex = 1;
            this.bQuery.Text = "Re-Connect";
            this.bQuery.Click += new System.EventHandler(this.bQuery_Click);
            // 
            // tFootName
            // 
            this.tFootName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tFootName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tFootName.Location = new System.Drawing.Point(8, 23);
            this.tFootName.Name = "tFootName";
            this.tFootName.ReadOnly = true;
            this.tFootName.Size = new System.Drawing.Size(224, 22);
            this.tFootName.TabIndex = 0;
            // 
            // gbCapture
            // 
            this.gbCapture.Controls.Add(this.lShot);
            this.gbCapture.Controls.Add(this.btnExit);
            this.gbCapture.Controls.Add(this.bFrame);
            this.gbCapture.Controls.Add(this.label9);
            this.gbCapture.Location = new System.Drawing.Point(356, 479);
            this.gbCapture.Name = "gbCapture";
            this.gbCapture.Size = new System.Drawing.Size(282, 60);
            this.gbCapture.TabIndex = 19;
            this.gbCapture.TabStop = false;
            this.gbCapture.Text = "Capture";
            // 
            // lShot
            // 
            this.lShot.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lShot.Location = new System.Drawing.Point(80, 18);
            this.lShot.Name = "lShot";
            this.lShot.Size = new System.Drawing.Size(30, 27);
            this.lShot.TabIndex = 17;
            this.lShot.Text = "0";
            this.lShot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bFrame
            // 
            this.bFrame.BackColor = System.Drawing.Color.DarkBlue;
            this.bFrame.ForeColor = System.Drawing.SystemColors.Control;
            this.bFrame.Location = new System.Drawing.Point(114, 13);
            this.bFrame.Name = "bFrame";
            this.bFrame.Size = new System.Drawing.Size(74, 38);
            this.bFrame.TabIndex = 10;
            this.bFrame.Text = "Capture";
            this.bFrame.UseVisualStyleBackColor = false;
            this.bFrame.Click += new System.EventHandler(this.bFrame_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(2, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(76, 23);
            this.label9.TabIndex = 15;
            this.label9.Text = "Total Shot:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbRecord
            // 
            this.gbRecord.Controls.Add(this.btnPause);
            this.gbRecord.Controls.Add(this.lRecTime);
            this.gbRecord.Controls.Add(this.btnStart);
            this.gbRecord.Controls.Add(this.btnStop);
            this.gbRecord.Location = new System.Drawing.Point(356, 419);
            this.gbRecord.Name = "gbRecord";
            this.gbRecord.Size = new System.Drawing.Size(282, 60);
            this.gbRecord.TabIndex = 0;
            this.gbRecord.TabStop = false;
            this.gbRecord.Text = "Video Record";
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.DarkOliveGreen;
            this.btnPause.Enabled = false;
            this.btnPause.ForeColor = System.Drawing.SystemColors.Control;
            this.btnPause.Location = new System.Drawing.Point(151, 12);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(69, 41);
            this.btnPause.TabIndex = 23;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // lStatus
            // 
            this.lStatus.AutoSize = true;
            this.lStatus.Location = new System.Drawing.Point(32, 385);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(0, 17);
            this.lStatus.TabIndex = 23;
            // 
            // panelVideo
            // 
            this.panelVideo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelVideo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelVideo.Controls.Add(this.axVideoCap1);
            this.panelVideo.Location = new System.Drawing.Point(0, 0);
            this.panelVideo.Name = "panelVideo";
            this.panelVideo.Size = new System.Drawing.Size(562, 315);
            this.panelVideo.TabIndex = 6;
            // 
            // axVideoCap1
            // 
            this.axVideoCap1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axVideoCap1.Enabled = true;
            this.axVideoCap1.Location = new System.Drawing.Point(0, 0);
            this.axVideoCap1.Name = "axVideoCap1";
            this.axVideoCap1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axVideoCap1.OcxState")));
            this.axVideoCap1.Size = new System.Drawing.Size(560, 313);
            this.axVideoCap1.TabIndex = 0;
            // 
            // FormCapture
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(768, 605);
            this.Controls.Add(this.panelVideo);
            this.Controls.Add(this.lStatus);
            this.Controls.Add(this.gbRecord);
            this.Controls.Add(this.gbFootDevice);
            this.Controls.Add(this.gbVideo);
            this.Controls.Add(this.gbCapture);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "FormCapture";
            this.Text = "MyAxCapture";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCapture_FormClosed);
            this.gbVideo.ResumeLayout(false);
            this.gbVideo.PerformLayout();
            this.gbFootDevice.ResumeLayout(false);
            this.gbFootDevice.PerformLayout();
            this.gbCapture.ResumeLayout(false);
            this.gbRecord.ResumeLayout(false);
            this.panelVideo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axVideoCap1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Event Handlers
        /// <summary>
        /// Settings are saved before the control is unloaded. Both timers are stopped first, so no
        /// tick can reach the control or call btnStop_Click afterwards.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            #region Save Configure
            if (!loading)
            {
                defaultSetup(false);
            }
            #endregion

            timer1.Stop();
            timer1.Enabled = false;

            timer2.Stop();
            timer2.Enabled = false;

            ExitCapture();
        }

        // to quit the capture window
        private void ExitCapture()
        {
            // The capture control is unloaded before the form closes. FormCapture_FormClosed also
            // calls this, so Unload can run more than once during a close.
            axVideoCap1.Unload();   //to unload capture unit
            Close();
        }

        private void OnCaptureComplete(object sender, EventArgs e)
        {
        }

        private void txtFilename_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtFilename_DoubleClick(object sender, EventArgs e)
        {
            txtFilename_TextChanged(sender, e);
        }

        private void txtFilename_KeyDown(object sender, KeyEventArgs e)
        {
            txtFilename_TextChanged(sender, e);
        }

        private void FormCapture_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This path only unloads the control and closes; it does not save settings.
            ExitCapture();
        }
        #endregion        
        #region User Defined Method
        private void initVideoDevice()
        {
        }
        #endregion

        private delegate void handleCaptureDoneDelegate(Bitmap e);

        /// <summary>
        /// Post-grab steps for a Bitmap supplied by the caller: raise OnGrabEvent, count the shot,
        /// clear bDisableEvent, re-enable the Capture button and show the new total. A handler
        /// error is shown and does not stop the button from being re-enabled.
        /// </summary>
        private void handleCaptureDone(Bitmap e)
        {
            try
            {
                if (OnGrabEvent != null && !bDisableEvent)
                {
                    OnGrabEvent(this, new BitmapEventArgs(e));
                    shotCount++;
                }            
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            bDisableEvent = false;
            bFrame.Enabled = true;
            try
            {
                lShot.Text = shotCount.ToString();
                lShot.Refresh();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Connects the foot switch. With a configured name it looks for an exact match, acquires
        /// and polls it, and disables Re-Connect; otherwise it lists the names it found. With no
        /// configured name it warns and uses the first device, so sticks must hold at least one
        /// name, because sticks[0] is read before the try.
        /// </summary>
        private void connectFootStramp(string[] sticks)
        {
            bool found = false;
            if (m_footName != null && m_footName != "")
            {
                foreach (string stick in sticks)
                {
                    if (stick == m_footName)
                    {
                        try
                        {
                            jst.AcquireJoystick(stick);
                            jst.StartPolling();
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.Message);
                        }
                        // The device counts as found even if acquiring or polling threw, so
                        // Re-Connect is disabled in that case as well.
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    bQuery.Enabled = false;
                }
                else
                {
                    string devs = "";
                    foreach (string stick in sticks)
                    {
                        // Available names are joined with a space after each one for the message.
                        devs = devs + stick + " ";
                    }
                    bQuery.Enabled = true;
                    MessageBox.Show("The foot stamp device name not match,\nPlease setup the foot stamp device name in Adminsstrator menu.\n\n"
                                    +"The device name available is " + devs);
                }
            }
            else
            {
                MessageBox.Show("You did not setup the foot stamp device name in Administrator menu.\n\n" +
                                "Anyway,we had found some device, " + sticks[0] +
                                ", then we'll try to use it.\n" +
                                " 1) If you can not use foot stamp device, please go to Admin menu to test the device and \nselect the device name.\n" +
                                " 2) If you can use it right now, we still suggest you to setup the foot stamp device name in Admin menu.");
                //select the first device (for convenient using)
                try
                {
                    jst.AcquireJoystick(sticks[0]);
                    jst.StartPolling();
                    bQuery.Enabled = false;
                    tFootName.Text = "We'll try to use " + sticks[0];
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                }
            }
        }

        /// <summary>
        /// Grabs one frame. It checks the licence and that preview is on, and disables the button
        /// for the duration so that hotkeys and the foot switch cannot re-enter. A snapshot is
        /// taken only when a handler is attached.
        /// </summary>
        private void bFrame_Click(object sender, EventArgs e)
        {
            if (!bLicense)
            {
                MessageBox.Show("Invalid License");
                return;
            }
            
            bFrame.Enabled = false;
            if (!mnuPreview.Checked)
            {
                MessageBox.Show("กรุณากดเลือก Preview ก่อน ที่เมนู Option->Preview");
                bFrame.Enabled = true;
                return;
            }
            try
            {
                System.Media.SystemSounds.Beep.Play();
                if (OnGrabEvent != null && !bDisableEvent)
                {
                    // The control returns an HBITMAP as an int. Bitmap.FromHbitmap builds a GDI+
                    // Bitmap from it, the control's DeleteImageHandle then releases the handle,
                    // and the Bitmap's lifetime passes to the handlers.
                    IntPtr img = new IntPtr(axVideoCap1.SnapShot2HBITMAP());
                    OnGrabEvent(this, new BitmapEventArgs(Bitmap.FromHbitmap(img)));                    
                    axVideoCap1.DeleteImageHandle((int)img);
                    shotCount++;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            // These steps run whether or not the grab threw, so the button is always re-enabled
            // and the counter refreshed.
            bDisableEvent = false;
            bFrame.Enabled = true;
            try
            {                
                lShot.Text = shotCount.ToString();
                lShot.Refresh();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Walks the files in the order GetFiles returns them and keeps each one accessed later
        /// than the running threshold, then raises the threshold to that file's time. Example:
        /// starting at 0 with access times 5, 3 and 7 keeps the files at 5 and 7 and skips 3.
        /// </summary>
        private List<System.IO.FileInfo> GetLastUpdatedFileInDirectory(System.IO.DirectoryInfo directoryInfo, DateTime lastUpdate)
        {
            var files = directoryInfo.GetFiles();
            List<System.IO.FileInfo> newFiles = new List<System.IO.FileInfo>();

            foreach (var file in files)
            {
                if (file.LastAccessTime > lastUpdate)
                {
                    newFiles.Add(file);
                    lastUpdate = file.LastAccessTime;
                }
            }
            return newFiles;
        }
        
        /// <summary>
        /// Starts a recording. After the licence check it locks Start, Exit and the File menu,
        /// builds a new file name, starts the clock, and calls ax_video_start only if the target
        /// folder can be written. The final check returns the form to idle whenever the capture did
        /// not start.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (!bLicense)
            {
                MessageBox.Show("Invalid License");
                return;
            }
            System.Media.SystemSounds.Hand.Play();
            try
            {                
                btnStart.Enabled = false;
                btnExit.Enabled = false;
                btnPause.Enabled = true;
                mnuExit.Enabled = false;

                // A new timestamp is used for each clip, and Path.GetDirectoryName of this name
                // gives the folder whose write access is tested.
                txtFilename.Text = pathAviFileName + "-" + System.DateTime.Now.ToString(fileDateTime) + ".mp4";
                
                // The clock starts before the write check and the capture start. The final block
                // stops it again if recording did not begin.
                timer1.Start();
                startClip = DateTime.Now;
                // Resets the pause total so that the previous clip's pauses are not subtracted.
                pauseTime = new TimeSpan(0);

                // Exceptions other than a denied write, such as a missing folder, reach the catch
                // below with a message about the folder path.
                if (HasWriteAccessToFile(Path.GetDirectoryName(txtFilename.Text)))
                {
                    ax_video_start(false, txtFilename.Text);
                    // Capture mode replaces preview, and ax_video_stop later returns to preview,
                    // so the Preview menu is shown as checked.
                    mnuPreview.Checked = true;
                    btnPause.Enabled = true;
                }
                else
                {
                    // With no write access, Stop is never enabled, so the block at the end
                    // restores the idle buttons and stops timer1.
                    MessageBox.Show("No Have right to access file!\r\nกรูณาตรวจสอบ Folder เก็บไฟล์ Video ว่ามีจริงหรือไม่?");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\r\nPlease recheck Video Folder Path existed or not!\r\nกรุณาตรวจสอบว่า Folder Path ที่เก็บวิดีโอไฟล์ถูกต้องหรือไม่!");
                btnExit.Enabled = true;
                mnuExit.Enabled = true;
            }
            // ax_video_start enables Stop only once the capture runs; otherwise the buttons and the
            // timer go back to the idle state.
            if (!btnStop.Enabled)
            {
                timer1.Stop();
                btnStart.Enabled = true;
                btnExit.Enabled = true;
                btnPause.Enabled = false;
                mnuExit.Enabled = true;
            }
        }

        private bool HasWriteAccessToFile(string filePath)
        {
            // Creates and deletes a file in the folder. It returns false just for
            // UnauthorizedAccessException; other exceptions reach the caller.
            try
            {
                // A folder that may not be written raises UnauthorizedAccessException.
                using (File.Create(Path.Combine(filePath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Stop is disabled first, so the Alt+T hotkey and repeated clicks cannot run a second
            // stop.
            btnStop.Enabled = false;
            System.Media.SystemSounds.Hand.Play();
            try
            {
                //Stop Record
                timer1.Stop();
                // Stops the capture and restarts preview; the finished-clip event is raised only
                // after this returns.
                ax_video_stop();
                if (OnFinishClipRecEvent != null)
                {
                    OnFinishClipRecEvent(this, new ClipFileEventArges(txtFilename.Text));
                }
            }
            catch(Exception exc)
            {
                // An error from stopping or from a handler is shown, and the buttons below are
                // reset regardless.
                MessageBox.Show(exc.Message);
            }
            // Restores the idle state: Start, Exit and the File menu are usable again, pause is
            // cleared, and the Preview menu that ax_video_start locked is unlocked.
            btnStart.Enabled = true;
            btnExit.Enabled = true;
            btnPause.Text = "Pause";
            bPauseVideo = false;
            btnPause.Enabled = false;
            mnuExit.Enabled = true;
            mnuPreview.Enabled = true;
        }

        /// <summary>
        /// Toggles the control between paused and recording and keeps bPauseVideo in step, which
        /// timer1_Tick uses to freeze or advance the clock.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (!bPauseVideo)
            {
                btnPause.Text = "Resume";
                axVideoCap1.Pause();
                bPauseVideo = true;
            }
            else
            {
                btnPause.Text = "Pause";
                axVideoCap1.Resume();
                bPauseVideo = false;
            }
        }

        /// <summary>
        /// Relies on the helper created in Load. The button sits in gbFootDevice, which Load
        /// disables when the foot device is not enabled.
        /// </summary>
        private void bQuery_Click(object sender, EventArgs e)
        {
            tFootName.Text = m_footName;
            string[] joys = jst.FindJoysticks();
            if (joys == null)
                tFootName.Text = "Footswitch device not found";
            else
                connectFootStramp(joys);
        }

        /// <summary>
        /// Same action as the Start button.
        /// </summary>
        private void bExeStart_Click(object sender, EventArgs e)
        {
            btnStart_Click(sender, e);
        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Moves all settings one way: true loads fields from the config file, false writes them
        /// back. The save path also writes the window size and location; the load path reads the
        /// location here and the size in Load.
        /// </summary>
        private void defaultSetup(bool loadSetup)
        {
            if (loadSetup)
            {
                // A missing or malformed location becomes (0,0) through ConvertToDrawingPoint.
                Location = ConvertToDrawingPoint(configFile.read("/myaxviewclass/config/FormCaptureLocation"));
                //-------Video-----------
                Mp4Videobitrate = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4Videobitrate"));
                Mp4Audiobitrate = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4Audiobitrate"));
                Mp4AudioSamplerate = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4AudioSamplerate"));
                Mp4Audiochannel = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4Audiochannel"));
                Mp4Width = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4Width"));
                Mp4Height = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4Height"));
                Mp4FrameRate = ConvertToInt32(configFile.read("/myaxviewclass/config/Mp4FrameRate"));
                bCaptureVideo = ConvertToBoolean(configFile.read("/myaxviewclass/config/bCaptureVideo"));
                bCaptureAudio = ConvertToBoolean(configFile.read("/myaxviewclass/config/bCaptureAudio"));
                bShowPreview = ConvertToBoolean(configFile.read("/myaxviewclass/config/bShowPreview"));
                bAspectRatio = ConvertToBoolean(configFile.read("/myaxviewclass/config/bAspectRatio"));
                bTvMute = ConvertToBoolean(configFile.read("/myaxviewclass/config/bTvMute"));
                //-------Overlay---------
                bShowFileName = ConvertToBoolean(configFile.read("/myaxviewclass/config/bShowFileName"));
                bShowHn = ConvertToBoolean(configFile.read("/myaxviewclass/config/bShowHn"));
                bShowDateTime = ConvertToBoolean(configFile.read("/myaxviewclass/config/bShowDateTime"));
                fontName = configFile.read("/myaxviewclass/config/TextFontName");
                fontSize = configFile.read("/myaxviewclass/config/TextFontSize");
                fontStyle = ConvertToInt32(configFile.read("/myaxviewclass/config/TextFontStyle"));
                // Colours are stored by name and restored with Color.FromName; the save path
                // writes Color.Name back.
                textColor = Color.FromName(configFile.read("/myaxviewclass/config/TextColor"));
                leftPosition = ConvertToDecimal(configFile.read("/myaxviewclass/config/TextLeft"));
                topPosition = ConvertToDecimal(configFile.read("/myaxviewclass/config/TextTop"));
                dateFontName = configFile.read("/myaxviewclass/config/DateFontName");
                dateFontSize = configFile.read("/myaxviewclass/config/DateFontSize");
                dateFontStyle = ConvertToInt32(configFile.read("/myaxviewclass/config/DateFontStyle"));
                dateFormat = ConvertToInt32(configFile.read("/myaxviewclass/config/DateFormat"));
                dateTextColor = Color.FromName(configFile.read("/myaxviewclass/config/DateColor"));
                DateLeftPosition = ConvertToDecimal(configFile.read("/myaxviewclass/config/DateLeft"));
                DateTopPosition = ConvertToDecimal(configFile.read("/myaxviewclass/config/DateTop"));
                //-------Device-------
                deviceID = ConvertToInt32(configFile.read("/myaxviewclass/config/deviceID"));
                videoInputID = ConvertToInt32(configFile.read("/myaxviewclass/config/videoInputID"));
                videoFormatID = ConvertToInt32(configFile.read("/myaxviewclass/config/videoFormatID"));
                videoFormatName = configFile.read("/myaxviewclass/config/videoFormatName");
                // accessSucceeded here reflects the videoFormatName read just above. A file
                // without that node gets it created with a default format name, which the field
                // also takes.
                if (!configFile.accessSucceeded)
                {
                    // old configuration file without videoFormatName
                    MessageBox.Show(configFile.errorMessage+"\nmyAxViewclass.conf file was old version, no videoFormatName config!\nS/W will automatic updated");
                    if (!configFile.create("/myaxviewclass/config", "videoFormatName", "YUY2 (1280x1024)"))
                    {
                        MessageBox.Show(configFile.errorMessage);
                    }
                    videoFormatName = "YUY2 (1280x1024)";
                }
                audioDeviceID = ConvertToInt32(configFile.read("/myaxviewclass/config/audioDeviceID"));
                audioInputID = ConvertToInt32(configFile.read("/myaxviewclass/config/audioInputID"));

                // The saved H265 flag drives both menu checks, so exactly one codec is checked
                // after loading.
                mnuH265.Checked = ConvertToBoolean(configFile.read("/myaxviewclass/config/H265"));
                mnuH264.Checked = !mnuH265.Checked;
            }
            else
            {
                //-------Video-----------
                configFile.update("/myaxviewclass/config/Mp4Videobitrate", Mp4Videobitrate.ToString());
                configFile.update("/myaxviewclass/config/Mp4Audiobitrate", Mp4Audiobitrate.ToString());
                configFile.update("/myaxviewclass/config/Mp4AudioSamplerate", Mp4AudioSamplerate.ToString());
                configFile.update("/myaxviewclass/config/Mp4Audiochannel", Mp4Audiochannel.ToString());
                configFile.update("/myaxviewclass/config/Mp4Width", Mp4Width.ToString());
                configFile.update("/myaxviewclass/config/Mp4Height", Mp4Height.ToString());
                configFile.update("/myaxviewclass/config/Mp4FrameRate", Mp4FrameRate.ToString());
                configFile.update("/myaxviewclass/config/bCaptureVideo", bCaptureVideo.ToString());
                configFile.update("/myaxviewclass/config/bCaptureAudio", bCaptureAudio.ToString());
                configFile.update("/myaxviewclass/config/bShowPreview", bShowPreview.ToString());
                configFile.update("/myaxviewclass/config/bAspectRatio", bAspectRatio.ToString());
                configFile.update("/myaxviewclass/config/bTvMute", bTvMute.ToString());
                //-------Overlay---------
                configFile.update("/myaxviewclass/config/bShowFileName", bShowFileName.ToString());
                configFile.update("/myaxviewclass/config/bShowHn", bShowHn.ToString());
                configFile.update("/myaxviewclass/config/bShowDateTime", bShowDateTime.ToString());
                configFile.update("/myaxviewclass/config/TextFontName", fontName);
                configFile.update("/myaxviewclass/config/TextFontSize", fontSize);
                configFile.update("/myaxviewclass/config/TextFontStyle", fontStyle.ToString());
                configFile.update("/myaxviewclass/config/TextColor", textColor.Name);
                configFile.update("/myaxviewclass/config/TextLeft", leftPosition.ToString());
                configFile.update("/myaxviewclass/config/TextTop", topPosition.ToString());
                configFile.update("/myaxviewclass/config/DateFontName", dateFontName);
                configFile.update("/myaxviewclass/config/DateFontSize", dateFontSize);
                configFile.update("/myaxviewclass/config/DateFontStyle", dateFontStyle.ToString());
                configFile.update("/myaxviewclass/config/DateFormat", dateFormat.ToString());
                configFile.update("/myaxviewclass/config/DateColor", dateTextColor.Name);
                configFile.update("/myaxviewclass/config/DateLeft", DateLeftPosition.ToString());
                configFile.update("/myaxviewclass/config/DateTop", DateTopPosition.ToString());
                //-------Device-------
                configFile.update("/myaxviewclass/config/deviceID", deviceID.ToString());
                configFile.update("/myaxviewclass/config/videoInputID", videoInputID.ToString());
                configFile.update("/myaxviewclass/config/videoFormatID", videoFormatID.ToString());
                configFile.update("/myaxviewclass/config/videoFormatName", videoFormatName);
                configFile.update("/myaxviewclass/config/audioDeviceID", audioDeviceID.ToString());
                configFile.update("/myaxviewclass/config/audioInputID", audioInputID.ToString());
                configFile.update("/myaxviewclass/config/H265", mnuH265.Checked.ToString());

                // The current size and location are saved here and read by Load and by the load
                // branch above on the next start.
                configFile.update("/myaxviewclass/config/FormHeight", Height.ToString());
                configFile.update("/myaxviewclass/config/FormWidth", Width.ToString());
                configFile.update("/myaxviewclass/config/FormCaptureLocation", ConvertPointToString(Location));
            }
        }

        private void mnuPreview_Click(object sender, EventArgs e)
        {
            // The menu is disabled while recording, and so is the toggle for the code that calls
            // it, so that nothing stops a recording but btnStop_Click.
            if (!mnuPreview.Enabled)
                return;
            // Turning preview off stops the control; turning it on restarts it through
            // ax_video_start with the current device settings. bShowPreview follows the menu, so
            // the choice is saved on exit.
            if (mnuPreview.Checked)
            {
                mnuPreview.Checked = false;
                bShowPreview = false;
                axVideoCap1.Stop();
            }
            else
            {
                axVideoCap1.CustomVideoCard = true;
                mnuPreview.Checked = true;
                bShowPreview = true;
                ax_video_start(true, null);
            }
        }

        /// <summary>
        /// Returns the index of the Video Format menu item whose text equals FormatName;
        /// refresh_othersVideoSetup builds that menu so that item index equals format index. With
        /// no match, it falls back to the first format, updating videoFormatName and checking that
        /// item. The menu must hold at least one item.
        /// </summary>
        private int findVideoFormatIDfromName(string FormatName)
        {
            foreach (MenuItem mnu in mnuVideoFormat.MenuItems)
            {
                if (mnu.Text == FormatName)
                {
                    return mnu.Index;
                }
            }
            videoFormatName = mnuVideoFormat.MenuItems[0].Text;
            mnuVideoFormat.MenuItems[0].Checked = true;
            return 0;
        }

        private void ControlCap()
        {
            // Pushes the saved selections into the control. The format ID is looked up again from
            // videoFormatName, so the saved name takes precedence over the saved ID.
            axVideoCap1.Device = (short)deviceID;
            axVideoCap1.VideoInput = (short)videoInputID;
            videoFormatID = findVideoFormatIDfromName(videoFormatName);
            axVideoCap1.VideoFormat = (short)videoFormatID;
            axVideoCap1.AudioDevice = (short)audioDeviceID;
            axVideoCap1.AudioInputPin = (short)audioInputID;
        }

        /// <summary>
        /// Starts the control in preview mode (bPreview true) or in capture mode writing to
        /// fileName. Text overlay is enabled if any overlay option is on. In capture mode, a
        /// negative Start result shows a message and returns before Stop is enabled, which
        /// btnStart_Click uses to tell that recording did not begin.
        /// </summary>
        private void ax_video_start(bool bPreview, string fileName)
        {
            if (bShowHn || bShowFileName || bShowDateTime)
            {
                axVideoCap1.EffectType = MYVIDEOCAPEFFECTTYPE.MYEFFECTTYPE_TEXT; 
            }
            else
            {
                axVideoCap1.EffectType = MYVIDEOCAPEFFECTTYPE.MNYEFFECTTYPE_NONE; 
            }
            if (bPreview)
            {
                // Preview applies only the device selections; the MP4 settings are set only for
                // capture, and the result of Start is not checked here.
                ControlCap();
                axVideoCap1.SyncMode = 1;   // to lock fps on each device
                axVideoCap1.CaptureMode = false; // preview mode
                axVideoCap1.CustomVideoCard = true;
                axVideoCap1.UseOldVMR = false;
                axVideoCap1.Start();        // to start live video
            }
            else
            {
                // The running preview is stopped before the device and encoder settings change for
                // capture.
                axVideoCap1.Stop();

                ControlCap();
                
                axVideoCap1.UseMp4EncoderPlugin = true;
                axVideoCap1.Mp4Videobitrate = Mp4Videobitrate;
                axVideoCap1.Mp4Audiobitrate = Mp4Audiobitrate;
                axVideoCap1.Mp4AudioSamplerate = Mp4AudioSamplerate;
                axVideoCap1.Mp4Audiochannel = (short)Mp4Audiochannel;
                axVideoCap1.Mp4Width = (short)Mp4Width;
                axVideoCap1.Mp4Height = (short)Mp4Height;
                axVideoCap1.CaptureVideo = bCaptureVideo;
                axVideoCap1.CaptureAudio = bCaptureAudio;

                // In capture mode, the live picture during recording depends on bShowPreview.
                axVideoCap1.ShowPreview = bShowPreview;
                axVideoCap1.AspectRatio = bAspectRatio;
                axVideoCap1.TVMute = bTvMute;
                
                axVideoCap1.CaptureMode = true;
                axVideoCap1.CaptureFileName = fileName; 
                axVideoCap1.SyncMode = 1;   // to lock fps on each device
                axVideoCap1.UseOldVMR = false;
                switch (axVideoCap1.Start())       // to start capture
                {
                    case -1:
                        MessageBox.Show("Capture Failure");
                        return;
                    case -2:
                        MessageBox.Show("Capture file not found");
                        return;
                    case -3:
                        MessageBox.Show("MP4 Plugin supported on Windows 7 or Windows 8 above only");
                        return;
                }
                // Reached only after a successful Start. Locking the Preview menu keeps
                // mnuPreview_Click and the other callers from stopping the recording.
                mnuPreview.Enabled = false;
                btnStart.Enabled = false;
                btnStop.Enabled = true;
            }
            // Overlay text choice. When recording with bShowFileName, it is "HN:" plus hn plus "
            // File:" plus the clip's file name; otherwise it is "HN:" plus hn when bShowHn is set,
            // and an empty string in all other cases. The file name therefore never appears in
            // preview.
            if (!bPreview && bShowFileName)
            {
                overlayText(fontName, fontSize, fontStyle, textColor, leftPosition, topPosition, "HN:" + hn + " File:" + Path.GetFileName(txtFilename.Text));
            }
            else if (bShowHn)
            {
                overlayText(fontName, fontSize, fontStyle, textColor, leftPosition, topPosition, "HN:" + hn);
            }
            else
            {
                overlayText(fontName, fontSize, fontStyle, textColor, leftPosition, topPosition, ""); //from configure
            }
            // The date/time overlay is drawn separately and only when bShowDateTime is set.
            if (bShowDateTime)
            {
                overlayDateTime(dateFontName, dateFontSize, dateFontStyle, dateTextColor, DateLeftPosition, DateTopPosition, dateFormat);
            }
        }

        private void ax_video_stop()
        {
            // Ends the capture, then restarts in preview mode; the empty file name is not used
            // because preview mode ignores it.
            axVideoCap1.Stop();
            ax_video_start(true,""); //Back to preview mode
        }

        /// <summary>
        /// Rebuilds the Devices menus from what the control reports and checks the saved
        /// selections. The selected video and audio devices are refreshed so that the format, input
        /// and pin submenus list that device's options. It ends by filling those submenus.
        /// </summary>
        private void defaultDevicesMenu()
        {
            axVideoCap1.TVMute = true;
            mnuVideoDevices.MenuItems.Clear();
            MenuItem menuItem;
            bool bFound = false;

            //Video Device
            int NoDevices = axVideoCap1.GetDeviceCount();
            for (int i = 0; i < NoDevices; i++)
            {
                menuItem = new MenuItem(axVideoCap1.GetDeviceName((short)i), 
                    new System.EventHandler(mnuVideoDevices_Click));
                mnuVideoDevices.MenuItems.Add(menuItem);
                menuItem.Checked = (i == deviceID);
                if (menuItem.Checked)
                {
                    bFound = true;
                }
            }
            //กรณี configFile ชี้มาที่ NoDevice() ไม่ถูก เพราะป้อน Config ผิด
            if ((!bFound) && ((deviceID + 1) > NoDevices) && (NoDevices>0))
            {
                deviceID = 0;
                mnuVideoDevices.MenuItems[0].Checked = true;
            }
            // The submenu is disabled when there are no devices, so it cannot be opened empty.
            mnuVideoDevices.Enabled = axVideoCap1.GetDeviceCount() > 0;

            //Refresh 
            if (bFound)
            {
                axVideoCap1.RefreshVideoDevice((short)deviceID);
            }

            refresh_othersVideoSetup();

            //Audio Device
            mnuAudioDevices.MenuItems.Clear();
            for (int i = 0; i < axVideoCap1.GetAudioDeviceCount(); i++)
            {
                menuItem = new MenuItem(axVideoCap1.GetAudioDeviceName((short)i), 
                    new System.EventHandler(mnuAudioDevice_Click));
                mnuAudioDevices.MenuItems.Add(menuItem);
                menuItem.Checked = (i == audioDeviceID);
            }
            mnuAudioDevices.Enabled = axVideoCap1.GetAudioDeviceCount() > 0;

            //Refresh 
            if (audioDeviceID != 0)
            {
                // The audio pins are refreshed only for a non-zero audio device ID.
                axVideoCap1.RefreshAudioInputPin((short)audioDeviceID);
            }
            refresh_othersAudioSetup();
        }

        /// <summary>
        /// Rebuilds the Video Format and Video Input submenus for the control's current device.
        /// Formats are checked by name and inputs by saved index, and each submenu is disabled when
        /// empty. Errors are shown instead of thrown.
        /// </summary>
        private void refresh_othersVideoSetup()
        {
            try
            {
                #region query all Video Format in Device ID x
                mnuVideoFormat.MenuItems.Clear();
                MenuItem menuItem;

                int iMenuItem = 0;
                int FormatCount = axVideoCap1.GetVideoFormatCount();
                for (iMenuItem = 0; iMenuItem < FormatCount; iMenuItem++)
                {
                    string vfName = axVideoCap1.GetVideoFormatName((short)iMenuItem);
                    menuItem = new MenuItem(vfName, new System.EventHandler(mnuVideoFormat_Click));
                    mnuVideoFormat.MenuItems.Add(menuItem);
                    // The format is matched by name rather than by index because the index list
                    // differs between devices.
                    if(vfName == videoFormatName)
                    {
                        menuItem.Checked = true;
                    }
                    else
                    {
                        menuItem.Checked = false;
                    }
                }
                mnuVideoFormat.Enabled = axVideoCap1.GetVideoFormatCount() > 0;
                #endregion
                #region query all Video Inputs in Device ID x
                mnuVideoInput.MenuItems.Clear();
                for (int i = 0; i < axVideoCap1.GetVideoInputCount(); i++)
                {
                    menuItem = new MenuItem(axVideoCap1.GetVideoInputName((short)i),
                        new System.EventHandler(mnuVideoInput_Click));
                    mnuVideoInput.MenuItems.Add(menuItem);
                    menuItem.Checked = (i == videoInputID);
                }
                mnuVideoInput.Enabled = axVideoCap1.GetVideoInputCount() > 0;
                #endregion
            }
            catch (Exception Exp)
            {
                MessageBox.Show(Exp.Message);
            }
        }

        /// <summary>
        /// Rebuilds the Audio Input submenu for the current audio device and checks the saved pin
        /// index. Errors are shown instead of thrown.
        /// </summary>
        private void refresh_othersAudioSetup()
        {
            #region query all Audio Inputs in Device ID x
            try
            {
                mnuAudioInput.MenuItems.Clear();
                MenuItem menuItem;
                for (int i = 0; i < axVideoCap1.GetAudioInputPinCount(); i++)
                {
                    menuItem = new MenuItem(axVideoCap1.GetAudioInputPinName((short)i),
                        new System.EventHandler(mnuAudioInput_Click));
                    mnuAudioInput.MenuItems.Add(menuItem);
                    menuItem.Checked = (i == audioInputID);
                }
                mnuAudioInput.Enabled = axVideoCap1.GetAudioInputPinCount() > 0;
            }
            catch (Exception Exp)
            {
                MessageBox.Show(Exp.Message);
            }
            #endregion
        }

        /// <summary>
        /// Used before checking the clicked item, so each submenu keeps a single checked entry.
        /// </summary>
        private void uncheckMnuItems(MenuItem mnu)
        {
            foreach (MenuItem item in mnu.MenuItems)
            {
                item.Checked = false;
            }
        }
        
        #region Menu events
        /// <summary>
        /// The device index is the clicked item's position, matching the order in which
        /// defaultDevicesMenu added the names. deviceID is updated only after the control and the
        /// submenus have been refreshed.
        /// </summary>
        private void mnuVideoDevices_Click(object sender, EventArgs e)
        {
            try
            {
                // Preview is turned off before the device changes and is not restarted here; a
                // recording goes on, and the device is used at the next start.
                if (mnuPreview.Checked)
                {
                    mnuPreview_Click(sender, e);
                }
                uncheckMnuItems(mnuVideoDevices);
                MenuItem menu = sender as MenuItem;
                menu.Checked = true;
                axVideoCap1.RefreshVideoDevice((short)menu.Index);
                refresh_othersVideoSetup();
                deviceID = menu.Index;
            }
            catch (Exception Exp)
            {
                MessageBox.Show(Exp.Message);
            }
        }

        /// <summary>
        /// Index and name are both stored; ControlCap later re-derives the index from the name.
        /// </summary>
        private void mnuVideoFormat_Click(object sender, EventArgs e)
        {
            uncheckMnuItems(mnuVideoFormat);            
            ((MenuItem)sender).Checked = true;
            videoFormatID = ((MenuItem)sender).Index;
            videoFormatName = ((MenuItem)sender).Text;
            
            // The new format takes effect only after a restart. ControlCap looks it up again by
            // videoFormatName. A recording is not restarted; it gets the format at the next start.
            if (mnuPreview.Checked && mnuPreview.Enabled)
            {
                axVideoCap1.Stop();
                axVideoCap1.CustomVideoCard = true;
                ax_video_start(true,null);
            }
        }

        /// <summary>
        /// Only stores the choice; the control receives it through ControlCap at the next preview
        /// or capture start.
        /// </summary>
        private void mnuVideoInput_Click(object sender, EventArgs e)
        {
            uncheckMnuItems(mnuVideoInput);
            ((MenuItem)sender).Checked = true;
            videoInputID = ((MenuItem)sender).Index;
        }

        private void mnuAudioInput_Click(object sender, EventArgs e)
        {
            uncheckMnuItems(mnuAudioInput);
            ((MenuItem)sender).Checked = true;
            audioInputID = ((MenuItem)sender).Index;
        }

        /// <summary>
        /// The pin list is rebuilt for the new device, but audioInputID is kept, so the same index
        /// is checked if the new device has it.
        /// </summary>
        private void mnuAudioDevice_Click(object sender, EventArgs e)
        {
            try
            {
                uncheckMnuItems(mnuAudioDevices);
                MenuItem menu = sender as MenuItem;
                menu.Checked = true;
                axVideoCap1.RefreshAudioInputPin((short)menu.Index);
                audioDeviceID = menu.Index;
                refresh_othersAudioSetup();
            }
            catch (Exception Exp)
            {
                MessageBox.Show(Exp.Message);
            }
        }

        /// <summary>
        /// Opens the options dialog with the current MP4 and audio settings as text. On OK it
        /// parses them back with Convert.ToInt32, which expects numeric text. The new values take
        /// effect at the next capture start and are saved on exit.
        /// </summary>
        private void mnuDevicesOption_Click(object sender, EventArgs e)
        {
            FormDeviceOption frmoption = new FormDeviceOption();
            frmoption.Mp4Videobitrate = Mp4Videobitrate.ToString();
            frmoption.Mp4Audiobitrate = Mp4Audiobitrate.ToString();
            frmoption.Mp4AudioSamplerate = Mp4AudioSamplerate.ToString();
            frmoption.Mp4Audiochannel = Mp4Audiochannel.ToString();
            frmoption.Mp4Width = Mp4Width.ToString();
            frmoption.Mp4Height = Mp4Height.ToString();
            frmoption.Mp4FrameRate = Mp4FrameRate.ToString();
            frmoption.bCaptureAudio = bCaptureAudio;
            frmoption.bAspectRatio = bAspectRatio;
            frmoption.bTvMute = bTvMute;
            

            if (frmoption.ShowDialog() == DialogResult.OK)
            {
                Mp4Videobitrate = Convert.ToInt32(frmoption.Mp4Videobitrate);
                Mp4Audiobitrate = Convert.ToInt32(frmoption.Mp4Audiobitrate);
                Mp4AudioSamplerate = Convert.ToInt32(frmoption.Mp4AudioSamplerate);
                Mp4Audiochannel = Convert.ToInt32(frmoption.Mp4Audiochannel);
                Mp4Width = Convert.ToInt32(frmoption.Mp4Width);
                Mp4Height = Convert.ToInt32(frmoption.Mp4Height);
                Mp4FrameRate = Convert.ToInt32(frmoption.Mp4FrameRate);
                bCaptureAudio = frmoption.bCaptureAudio;
                bAspectRatio = frmoption.bAspectRatio;
                bTvMute = frmoption.bTvMute;
                // frameSize still holds the previous size, because only SizeChanged updates it.
                // Preview state is read before the layout call, since that call switches preview
                // off and mnuPreview_Click then switches it back on.
                if ((frameSize.Width != Mp4Width) || (frameSize.Height != Mp4Height))
                {
                    if (mnuPreview.Checked)
                    {
                        FormCapture_SizeChanged(null, null);
                        mnuPreview_Click(null, null);
                    }
                    else
                    {
                        FormCapture_SizeChanged(null, null);
                    }
                }
            }
        }

        private void menuItem5_Click(object sender, EventArgs e)
        {
            // Preview is switched on first if it was off, then the control's video capture
            // property page is shown.
            if (!mnuPreview.Checked)
            {
                mnuPreview_Click(null, null);
            }
            axVideoCap1.ShowVideoCapturePropertyPage(0);
        }

        private uint Color2Uint32(Color clr)
        {
            // ColorTranslator.ToOle gives an int with red in the low byte and blue in the third
            // byte, and the byte round-trip reinterprets those bits as unsigned. Example:
            // Color.Blue becomes 0xFF0000.
            return BitConverter.ToUInt32(BitConverter.GetBytes(ColorTranslator.ToOle(clr)), 0);
        }

        private void default_overlayText()
        {
        }

        /// <summary>
        /// Edits the overlay settings in a dialog. On OK it copies them back, applies the text and
        /// date overlays right away, and saves the whole config at once instead of waiting for
        /// exit. The text applied here is the HN line or an empty string; the file name is added at
        /// the next recording start.
        /// </summary>
        private void mnuOverlayHn_Click(object sender, EventArgs e)
        {
            FormOverlayText formtext = new FormOverlayText();
            formtext.bShowFileName = bShowFileName;
            formtext.bShowHN = bShowHn;
            formtext.bShowDateTime = bShowDateTime;
            formtext.FontName = fontName;
            formtext.FontSize = fontSize;
            formtext.FontStyle = fontStyle;
            formtext.textColor = textColor;
            formtext.leftPosition = leftPosition;
            formtext.topPosition = topPosition;
            formtext.DateFontName = dateFontName;
            formtext.DateFontSize = dateFontSize;
            formtext.DateFontStyle = dateFontStyle;
            formtext.DateFormat = dateFormat;
            formtext.DateTextColor = dateTextColor;
            formtext.DateLeftPosition = DateLeftPosition;
            formtext.DateTopPosition = DateTopPosition;
            if (formtext.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    bShowFileName = formtext.bShowFileName;
                    bShowHn = formtext.bShowHN;
                    bShowDateTime = formtext.bShowDateTime;
                    fontName = formtext.FontName;
                    fontSize = formtext.FontSize;
                    fontStyle = formtext.FontStyle;
                    textColor = formtext.textColor;
                    leftPosition = formtext.leftPosition;
                    topPosition = formtext.topPosition;
                    dateFontName = formtext.DateFontName;
                    dateFontSize = formtext.DateFontSize;
                    dateFontStyle = formtext.DateFontStyle;
                    dateFormat = formtext.DateFormat;
                    dateTextColor = formtext.DateTextColor;
                    DateLeftPosition = formtext.DateLeftPosition;
                    DateTopPosition = formtext.DateTopPosition;

                    // Sets the control's date display flag directly, in addition to drawing the
                    // date below when enabled.
                    axVideoCap1.ShowDateTime = bShowDateTime;
                    if (bShowHn)
                    {
                        overlayText(
                        formtext.FontName,
                        formtext.FontSize,
                        formtext.FontStyle,
                        formtext.textColor,
                        formtext.leftPosition,
                        formtext.topPosition,
                        "HN:" + hn);
                    }
                    else
                    {
                        overlayText(
                        formtext.FontName,
                        formtext.FontSize,
                        formtext.FontStyle,
                        formtext.textColor,
                        formtext.leftPosition,
                        formtext.topPosition,
                        "");
                    }
                    if (bShowDateTime)
                    {
                        overlayDateTime(dateFontName, dateFontSize, dateFontStyle, dateTextColor, DateLeftPosition, DateTopPosition,dateFormat);
                    }
                    defaultSetup(false);
                }
                catch (Exception Exp)
                {
                    MessageBox.Show(Exp.Message);
                }
            }
        }

        /// <summary>
        /// All text uses overlay slot 0, so each call replaces the previous text. FontSize must be
        /// numeric text for Convert.ToInt16, and decimal positions are truncated to short.
        /// </summary>
        private void overlayText(string FontName, string FontSize, int FontStyle, Color textColor, decimal leftPosition, decimal topPosition, string displayText)
        {
            axVideoCap1.ShowText(0, true);                      // to display overlay text
            axVideoCap1.TextFontName(0, FontName);     // to specify text font name
            axVideoCap1.TextFontSize(0, Convert.ToInt16(FontSize));                    // to specify text font size
            axVideoCap1.TextFontStyle(0, (short)FontStyle);                    // to specify bold/italic/underline font style
            axVideoCap1.TextColor(0, Color2Uint32(textColor));
            axVideoCap1.TextStyle(0, 0);                        // to specify overlay text style (0:iTranspBackgnd 1:iFontOutLine 2:iFontShadow)
            // to draw overlay text on specific ID number (0~9)
            axVideoCap1.DrawText(0, (short)leftPosition, (short)topPosition, displayText);       // (ID number, left, top, text)
        }

        private void overlayDateTime(string FontName, string FontSize, int FontStyle, Color textColor, decimal leftPosition, decimal topPosition, int dateFormat)
        {
            // The date uses the control's own date properties and DrawTime, with dateFormat passed
            // through unchanged as a code.
            axVideoCap1.ShowText(0, true);                      // to display overlay text
            axVideoCap1.DateFontName = FontName;     // to specify text font name
            axVideoCap1.DateFontSize = Convert.ToInt16(FontSize);                    // to specify text font size
            axVideoCap1.DateFontStyle = (short)FontStyle;                    // to specify bold/italic/underline font style

            axVideoCap1.DateColor = textColor;
            axVideoCap1.DrawTime((short)leftPosition, (short)topPosition, (short)dateFormat);
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Same path as the Exit button.
            btnExit_Click(null, null);
        }

        private void mnuH264_Click(object sender, EventArgs e)
        {
            // The codec choice takes effect in the control at once and is saved to the config as
            // H265 on exit.
            mnuH264.Checked = true;
            mnuH265.Checked = false;
            axVideoCap1.UseMp4H265 = false;
        }

        private void mnuH265_Click(object sender, EventArgs e)
        {
            mnuH264.Checked = false;
            mnuH265.Checked = true;
            axVideoCap1.UseMp4H265 = true;
        }
        #endregion

        /// <summary>
        /// Each ConvertTo helper turns any parse error into a default; for example, "abc" becomes
        /// false, 0 or Black. A null input gives false or 0, because Convert treats null as the
        /// default value.
        /// </summary>
        private bool ConvertToBoolean(string v)
        {
            try
            {
                return Convert.ToBoolean(v);
            }
            catch
            {
                return false;
            }
        }

        private int ConvertToInt32(string v)
        {
            try
            {
                return Convert.ToInt32(v);
            }
            catch
            {
                return 0;
            }
        }

        private decimal ConvertToDecimal(string v)
        {
            try
            {
                return Convert.ToDecimal(v);
            }
            catch
            {
                return 0;
            }
        }

        private UInt32 ConvertToUInt32(string v)
        {
            try
            {
                return Convert.ToUInt32(v);
            }
            catch
            {
                return 0;
            }
        }

        private Color ConvertStringToColor(string v)
        {
            try
            {
                // Accepts anything the Color type converter understands, such as a colour name,
                // and falls back to Black.
                return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(v);
            }
            catch
            {
                return Color.Black;
            }
        }

        private Color ConvertArgbStringToColor(string v)
        {
            try
            {
                // Reads a signed 32-bit ARGB integer; non-numeric text gives Black.
                return Color.FromArgb(Convert.ToInt32(v));
            }
            catch
            {
                return Color.Black;
            }
        }

        private Size ConvertToDrawingSize(string v)
        {
            try
            {
                // Expects "width,height"; for example, "243,35" becomes Size(243,35). Extra parts
                // are ignored, and fewer than two parts or non-numeric text gives 0,0.
                string[] ss = v.Split(',');
                return new Size(int.Parse(ss[0]), int.Parse(ss[1]));
            }
            catch
            {
                return new Size(0, 0);
            }
        }

        private Point ConvertToDrawingPoint(string v)
        {
            try
            {
                // Same "x,y" format; for example, "243,35" becomes Point(243,35). Anything
                // unparseable places the form at (0,0).
                string[] ss = v.Split(',');
                return new Point(int.Parse(ss[0]), int.Parse(ss[1]));
            }
            catch
            {
                return new Point(0, 0);
            }
        }

        private string ConvertPointToString(Point v)
        {
            try
            {
                // Writes "X,Y", the format ConvertToDrawingPoint reads back for
                // FormCaptureLocation.
                return v.X.ToString()+","+v.Y.ToString();
            }
            catch
            {
                return "0,0";
            }
        }

        private string ConvertSizeToString(Size v)
        {
            try
            {
                // Writes the height before the width; for example, Size(582,520) becomes
                // "520,582".
                return v.Height.ToString() + "," + v.Width.ToString();
            }
            catch
            {
                return "0,0";
            }
        }
    }
}
