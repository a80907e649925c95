/*
 * Drives the capture window through Program.Capture with a clip prefix inside a per-test temp
 * folder, HN 12345 and 60 seconds. It then checks what the window asked the axVideoCap1 control to
 * draw by reading that control's fields by name, along with menu check marks, window layout and
 * the XML written to MyAxViewClass.conf. Video devices come from the VIDEOCAP_DEVICES environment
 * variable, which a test may set before opening. The config file sits beside the application and
 * is shared by every test, so the constructor deletes it and its backup first. Tests that need an
 * existing config call Defaults, then change single nodes with Edit before opening again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AxVIDEOCAPLib;
using MyAxViewClass;
using Xunit;

namespace EvriVia.Tests
{
    /// <summary>
    /// The capture window as the start opens it, over the video control's stand-in: its devices
    /// are the names in VIDEOCAP_DEVICES, and what it was asked to draw is in its fields.
    /// </summary>
    public class CaptureTests : IDisposable
    {
        /// <summary>
        /// Shared by every test and by the window itself; the constructor deletes it so each test
        /// starts from a missing config.
        /// </summary>
        static readonly string conf = Path.Combine(Application.StartupPath, "MyAxViewClass.conf");
        /// <summary>
        /// A fresh folder per test instance; Dispose removes it recursively, together with anything
        /// saved under the clip prefix.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid().ToString("N"));

        public CaptureTests()
        {
            Ui.Reset();
            Directory.CreateDirectory(temp);
            // Unsetting the device variables gives every test the default device lists until it
            // sets its own.
            Environment.SetEnvironmentVariable("VIDEOCAP_DEVICES", null);
            Environment.SetEnvironmentVariable("FOOTSTRAMP_DEVICES", null);
            File.Delete(conf);
            // Removing the backup as well keeps the .bak made by the restore test from reaching
            // later tests.
            File.Delete(conf + ".bak");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("VIDEOCAP_DEVICES", null);
            Directory.Delete(temp, true);
            Ui.Check();
        }

        FormCapture Open()
        {
            // The three arguments follow the PREFIX HN SECONDS order: a clip path prefix inside
            // the temp folder, the HN that is drawn as HN:12345, and 60 seconds.
            return Ui.Show(Program.Capture(new[] { Path.Combine(temp, "clip"), "12345", "60" }));
        }

        /// <summary>Opens and closes the window once, so that MyAxViewClass.conf holds the defaults.</summary>
        void Defaults()
        {
            // Closing writes the config. The messages of this first start are then cleared, so the
            // test's assertions only see those of its own start.
            Open().Close();
            Ui.Pump();
            Ui.Messages.Clear();
        }

        static AxVideoCap Cap(Form f)
        {
            // The tests read what the window told the capture control to draw from this control's
            // fields, looked up by name.
            return Ui.Get<AxVideoCap>(f, "axVideoCap1");
        }

        static T Drawn<T>(Form f, string field)
        {
            return Ui.Get<T>(Cap(f), field);
        }

        static MenuItem Menu(Form f, string name)
        {
            return Ui.Get<MenuItem>(f, name);
        }

        static string[] Items(Form f, string menu, bool onlyChecked = false)
        {
            // With onlyChecked, only the checked items remain, which gives the current choice; an
            // empty array means nothing in that menu is checked.
            return Menu(f, menu).MenuItems.Cast<MenuItem>().Where(m => !onlyChecked || m.Checked).Select(m => m.Text).ToArray();
        }

        static void Choose(Form f, string menu, string item)
        {
            // First throws when no item has that text, so a misspelt choice fails the test instead
            // of clicking nothing.
            Menu(f, menu).MenuItems.Cast<MenuItem>().First(m => m.Text == item).PerformClick();
            Ui.Pump();
        }

        static void Key(Form f, Keys keys)
        {
            // Calls the window's KeyUp handler directly with the key combination instead of
            // sending real key presses.
            Ui.Call(f, "FormCapture_KeyUp", f, new KeyEventArgs(keys));
            Ui.Pump();
        }

        /// <summary>Answers the next message box that says <paramref name="part"/>.</summary>
        static void Answer(string part, DialogResult result)
        {
            Ui.Then(f =>
            {
                // Any other form is declined, so windows that appear before the wanted box are
                // left alone.
                if (!Ui.IsMessageBox(f) || !Ui.MessageText(f).Contains(part)) return false;
                f.DialogResult = result;
                return true;
            });
        }

        static string Conf(string node)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(conf);
            // Settings are children of /myaxviewclass/config, one element per setting; a missing
            // node gives null rather than an exception.
            XmlNode n = doc.SelectSingleNode("/myaxviewclass/config/" + node);
            return n == null ? null : n.InnerText;
        }

        /// <summary>Sets a node of MyAxViewClass.conf, or removes it when value is null.</summary>
        static void Edit(string node, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(conf);
            XmlNode n = doc.SelectSingleNode("/myaxviewclass/config/" + node);
            // Removing a node with null makes the file look like a config written without that
            // setting.
            if (value == null) n.ParentNode.RemoveChild(n);
            else n.InnerText = value;
            doc.Save(conf);
        }

        /// <summary>
        /// Checks the whole default set in one start, so any change to a default in the window must
        /// be mirrored in these values.
        /// </summary>
        [Fact]
        public void OpeningWithoutConfigCreatesTheDefaultsAndPreviewsWithHnAndDate()
        {
            using (FormCapture form = Open())
            {
                Assert.True(Ui.Said("MyAxViewClass.conf file was not founded"));
                Assert.True(Ui.Said("MyAxViewClass.conf Succeeded"));
                Assert.Equal("YUY2 (1280x1024)", Conf("videoFormatName"));
                Assert.Equal("1", Conf("NorneVanExit"));    // the second start happens once per file
                Assert.True(Menu(form, "mnuPreview").Checked);
                Assert.Equal("Running", Drawn<string>(form, "state"));
                Assert.Equal("HN:12345", Drawn<string>(form, "text"));
                Assert.Equal("Times New Roman", Drawn<string>(form, "textFont"));
                Assert.Equal((short)30, Drawn<short>(form, "textSize"));
                Assert.Equal(Color.Blue.ToArgb(), Drawn<Color>(form, "textColor").ToArgb());
                Assert.Equal((short)40, Drawn<short>(form, "textTop"));
                Assert.True(Cap(form).ShowDateTime);
                Assert.Equal(Color.Red, Cap(form).DateColor);
                Assert.Equal((short)12, Drawn<short>(form, "dateFormat"));
                Assert.Equal("9950", Cap(form).LicenseKey);
                form.Close();
            }
        }

        /// <summary>
        /// A file whose elements are never closed can't be parsed, so the start treats it as
        /// corrupt. Answering No keeps the freshly written defaults, so TextColor is Blue, while
        /// the Green backup stays on disk. The second start runs with the config deleted and is
        /// answered Yes, which brings the Green copy back and draws with it.
        /// </summary>
        [Fact]
        public void CorruptConfigIsCreatedAnewAndOnYesTheBackupIsRestored()
        {
            Defaults();
            Edit("TextColor", "Green");
            File.Copy(conf, conf + ".bak");
            File.WriteAllText(conf, "<myaxviewclass><config>");
            // The answer is set up before Open because the question comes up during the start
            // itself.
            Answer("Found Backup", DialogResult.No);
            using (FormCapture form = Open())
            {
                Assert.True(Ui.Said("MyAxViewClass.conf file was corrupted"));
                Assert.Equal("Blue", Conf("TextColor"));
                form.Close();
            }
            File.Delete(conf);
            Answer("Found Backup", DialogResult.Yes);
            using (FormCapture form = Open())
            {
                Assert.Equal("Green", Conf("TextColor"));
                Assert.Equal(Color.Green.ToArgb(), Drawn<Color>(form, "textColor").ToArgb());
                form.Close();
            }
            // Neither start reported a failure to write the config.
            Assert.False(Ui.Said("Could not create"));
        }

        /// <summary>
        /// Removing videoFormatName mimics an older config. The start reports it and adds the
        /// default format, which then becomes the only checked menu item.
        /// </summary>
        [Fact]
        public void OldConfigWithoutVideoFormatNameGetsItAdded()
        {
            Defaults();
            Edit("videoFormatName", null);
            using (FormCapture form = Open())
            {
                Assert.True(Ui.Said("old version, no videoFormatName"));
                Assert.Equal("YUY2 (1280x1024)", Conf("videoFormatName"));
                Assert.Equal(new[] { "YUY2 (1280x1024)" }, Items(form, "mnuVideoFormat", true));
                form.Close();
            }
        }

        /// <summary>
        /// A device list that holds only a separator gives no usable device, so the preview stays
        /// Stopped. The edited Green colour is still in the config afterwards, which shows the file
        /// was not rewritten.
        /// </summary>
        [Fact]
        public void NoVideoDeviceSaysSoAndLeavesTheConfigAlone()
        {
            Defaults();
            Edit("TextColor", "Green");
            Environment.SetEnvironmentVariable("VIDEOCAP_DEVICES", ";");
            using (FormCapture form = Open())
            {
                Assert.True(Ui.Said("Video Device Not Found"));
                Assert.Equal("Stopped", Drawn<string>(form, "state"));
                form.Close();
            }
            Assert.Equal("Green", Conf("TextColor"));
        }

        [Fact]
        public void DeviceChoicesAreCheckedUsedAtTheNextStartWrittenAtExitAndReadBack()
        {
            // Two devices; the first is checked at the start.
            Environment.SetEnvironmentVariable("VIDEOCAP_DEVICES", "Cam A;Cam B");
            using (FormCapture form = Open())
            {
                Assert.Equal(new[] { "Cam A", "Cam B" }, Items(form, "mnuVideoDevices"));
                Assert.Equal(new[] { "Cam A" }, Items(form, "mnuVideoDevices", true));
                // These four formats belong to Cam A, and their order fixes the VideoFormat index,
                // so MJPG (1920x1080) is index 0.
                Assert.Equal(new[] { "MJPG (1920x1080)", "YUY2 (640x480)", "YUY2 (1280x720)", "YUY2 (1280x1024)" }, Items(form, "mnuVideoFormat"));
                Assert.Equal(new[] { "Video Composite" }, Items(form, "mnuVideoInput", true));
                Assert.Equal(new[] { "Video Composite", "Video SVideo" }, Items(form, "mnuVideoInput"));
                Assert.Equal(new[] { "Stand-in Audio" }, Items(form, "mnuAudioDevices", true));
                Assert.Equal(new[] { "Line In", "Microphone" }, Items(form, "mnuAudioInput"));

                // Size and location are set here so they can be checked in the config after exit.
                form.Size = new Size(900, 700);
                form.Location = new Point(50, 60);
                Menu(form, "mnuPreview").PerformClick();    // resizing turned it off
                Choose(form, "mnuVideoFormat", "MJPG (1920x1080)");
                Assert.Equal(new[] { "MJPG (1920x1080)" }, Items(form, "mnuVideoFormat", true));
                Assert.Equal((short)0, Cap(form).VideoFormat);    // the preview restarted with it

                // Another device turns the preview off; it lacks MJPG, so its first format is taken at the next start.
                Choose(form, "mnuVideoDevices", "Cam B");
                // Choosing another device turns the preview off.
                Assert.False(Menu(form, "mnuPreview").Checked);
                Assert.Equal(new[] { "Cam B" }, Items(form, "mnuVideoDevices", true));
                // No format is checked until the preview starts again for Cam B.
                Assert.Empty(Items(form, "mnuVideoFormat", true));
                Choose(form, "mnuVideoInput", "Video SVideo");
                Choose(form, "mnuAudioInput", "Microphone");
                Menu(form, "mnuH265").PerformClick();
                Menu(form, "mnuPreview").PerformClick();
                // Restarting the preview took Cam B's first format.
                Assert.Equal(new[] { "YUY2 (640x480)" }, Items(form, "mnuVideoFormat", true));
                AxVideoCap cap = Cap(form);
                // Each value is the index in its menu: device 1 is Cam B, format 0 is YUY2
                // (640x480), input 1 is Video SVideo and audio pin 1 is Microphone.
                Assert.Equal(new short[] { 1, 0, 1, 1 }, new[] { cap.Device, cap.VideoFormat, cap.VideoInput, cap.AudioInputPin });
                Assert.True(cap.UseMp4H265);
                // Alt+X hides the window, and the choices reach the config, which is read after
                // the using block.
                Key(form, Keys.Alt | Keys.X);
                Assert.False(form.Visible);
            }
            // H265 is stored as the text of a bool, and the location is stored as x,y.
            Assert.Equal(new[] { "1", "YUY2 (640x480)", "1", "1", "True", "900", "700", "50,60" },
                new[] { "deviceID", "videoFormatName", "videoInputID", "audioInputID", "H265", "FormWidth", "FormHeight", "FormCaptureLocation" }.Select(Conf));

            // The second start reads everything back and must restore the same indices, codec and
            // bounds.
            using (FormCapture form = Open())
            {
                Assert.Equal(new[] { "Cam B" }, Items(form, "mnuVideoDevices", true));
                Assert.Equal(new[] { "YUY2 (640x480)" }, Items(form, "mnuVideoFormat", true));
                Assert.Equal(new[] { "Video SVideo" }, Items(form, "mnuVideoInput", true));
                Assert.Equal(new[] { "Microphone" }, Items(form, "mnuAudioInput", true));
                Assert.True(Menu(form, "mnuH265").Checked && !Menu(form, "mnuH264").Checked);
                AxVideoCap cap = Cap(form);
                Assert.Equal(new short[] { 1, 0, 1, 1 }, new[] { cap.Device, cap.VideoFormat, cap.VideoInput, cap.AudioInputPin });
                Assert.True(cap.UseMp4H265);
                // Bounds combine the saved location 50,60 with the saved size 900x700.
                Assert.Equal(new Rectangle(50, 60, 900, 700), form.Bounds);
                form.Close();
            }
        }

        /// <summary>
        /// Clicking Preview stops the running preview. menuItem5 starts it again and shows one
        /// message that lists device, format and input on separate lines.
        /// </summary>
        [Fact]
        public void PreviewTogglesAndDevicesPropertiesStartsItAndShowsThePage()
        {
            using (FormCapture form = Open())
            {
                Menu(form, "mnuPreview").PerformClick();
                Assert.False(Menu(form, "mnuPreview").Checked);
                Assert.Equal("Stopped", Drawn<string>(form, "state"));
                Menu(form, "menuItem5").PerformClick();
                Ui.Pump();
                Assert.True(Menu(form, "mnuPreview").Checked);
                Assert.Equal("Running", Drawn<string>(form, "state"));
                Assert.True(Ui.Said("Stand-in Camera\nYUY2 (1280x1024)\nVideo Composite"));
                form.Close();
            }
            // bShowPreview holds the state the window closed in.
            Assert.Equal("True", Conf("bShowPreview"));
        }

        /// <summary>
        /// Without a valid license, each of the first five actions reports Invalid License and does
        /// nothing. Since nothing is recorded, pause and stop add no message, the Pause caption
        /// stays, and OnFinishClipRecEvent is never raised.
        /// </summary>
        [Fact]
        public void SnapshotAndRecordButtonsAndKeysSayInvalidLicense()
        {
            using (FormCapture form = Open())
            {
                Ui.Messages.Clear();
                Ui.Click(form, "bFrame");
                Ui.Click(form, "btnStart");
                Key(form, Keys.Home);
                Key(form, Keys.Alt | Keys.C);
                Key(form, Keys.Alt | Keys.S);
                bool finished = false;
                form.OnFinishClipRecEvent += delegate { finished = true; };
                Key(form, Keys.Alt | Keys.P);                       // nothing is recorded: no pause,
                Key(form, Keys.Alt | Keys.T);                       // no stop and no clip
                Assert.False(finished);
                Assert.Equal("Pause", Ui.Get<Button>(form, "btnPause").Text);
                // The five messages come from the frame button, the start button, Home, Alt+C and
                // Alt+S.
                Assert.Equal(5, Ui.Messages.Count(m => m.Contains("Invalid License")));
                Assert.Equal("0", Ui.Get<Label>(form, "lShot").Text);
                Assert.False(Cap(form).CaptureMode);
                Assert.False(Ui.Get<Button>(form, "btnStop").Enabled);
                // No snapshot or clip file was written under the clip prefix's folder.
                Assert.Empty(Directory.GetFiles(temp));
                form.Close();
            }
        }

        /// <summary>
        /// The asserted sizes fit a 16:9 picture. At 582 wide, 582*9/16 = 327.4 truncates to 327,
        /// and at 1000 wide, 562.5 gives 562. At 1280x520 the height is the limit: 520*16/9 = 924.4
        /// gives 924 wide, and the boxes move beside the picture at x 925.
        /// </summary>
        [Fact]
        public void ResizingKeepsTheMinimumLaysTheBoxesBelowOrBesideAndTitlesTheSizes()
        {
            using (FormCapture form = Open())
            {
                // 400x300 is below the minimum, so the window is raised to 582x520.
                form.Size = new Size(400, 300);
                Assert.Equal(new Size(582, 520), form.Size);
                Assert.Equal("Windows Size:582x520 PictureSize:582x327", form.Text);
                Assert.Equal(new Point(0, 327), Ui.Get<GroupBox>(form, "gbVideo").Location);
                Assert.False(Menu(form, "mnuPreview").Checked);    // resizing turns the preview off

                form.Size = new Size(1000, 700);
                Assert.Equal("Windows Size:1000x700 PictureSize:1000x562", form.Text);
                Assert.Equal(new Point(0, 562), Ui.Get<GroupBox>(form, "gbRecord").Location);

                form.Size = new Size(1280, 520);
                Assert.Equal("Windows Size:1280x520 PictureSize:924x520", form.Text);
                Assert.Equal(new Point(925, 0), Ui.Get<GroupBox>(form, "gbVideo").Location);
                form.Close();
            }
            // The last size, 1280 wide, is what the config holds after exit.
            Assert.Equal("1280", Conf("FormWidth"));
        }

        /// <summary>
        /// OK on the options dialog sets the recording size to 1280x1024 and lays the picture out
        /// again within 760x620, while Cancel afterwards changes neither the title nor the values.
        /// The config is only checked after the window closes, when these options are written.
        /// </summary>
        [Fact]
        public void DevicesOptionOkReLaysThePictureAndIsWrittenAtExitCancelChangesNothing()
        {
            using (FormCapture form = Open())
            {
                form.Size = new Size(760, 620);
                Menu(form, "mnuPreview").PerformClick();    // resizing turned it off
                Ui.Then<FormDeviceOption>(d =>
                {
                    Assert.Equal("1920", Ui.Get<TextBox>(d, "tMp4Width").Text);
                    Ui.Get<TextBox>(d, "tMp4Width").Text = "1280";
                    Ui.Get<TextBox>(d, "tMp4Height").Text = "1024";
                    Ui.Get<TextBox>(d, "tMp4Videobitrate").Text = "2000000";
                    Ui.Get<CheckBox>(d, "cbTvMute").Checked = false;
                    Ui.Click(d, "bOK");
                });
                Menu(form, "mnuDevicesOption").PerformClick();
                Ui.Pump();
                // 552x442 is close to the new 1280:1024 shape (1.25), no longer the 16:9 layout
                // the window had before.
                Assert.Equal("Windows Size:760x620 PictureSize:552x442", form.Text);
                // OK also restarts the preview that the resize had turned off.
                Assert.True(Menu(form, "mnuPreview").Checked);

                Ui.Then<FormDeviceOption>(d =>
                {
                    Ui.Get<TextBox>(d, "tMp4Width").Text = "640";
                    Ui.Get<CheckBox>(d, "cbTvMute").Checked = true;
                    Ui.Click(d, "bCancel");
                });
                Menu(form, "mnuDevicesOption").PerformClick();
                Ui.Pump();
                // The title is unchanged, so the 640 typed before Cancel was not applied.
                Assert.Equal("Windows Size:760x620 PictureSize:552x442", form.Text);
                form.Close();
            }
            Assert.Equal(new[] { "1280", "1024", "2000000", "False" },
                new[] { "Mp4Width", "Mp4Height", "Mp4Videobitrate", "bTvMute" }.Select(Conf));
        }

        /// <summary>
        /// Unlike the device options, overlay settings are saved as soon as OK is pressed, so the
        /// config is checked while the window is still open.
        /// </summary>
        [Fact]
        public void OverlayTextOkRedrawsAndSavesAtOnceCancelChangesNothing()
        {
            using (FormCapture form = Open())
            {
                Ui.Then<FormOverlayText>(d =>
                {
                    Ui.Get<NumericUpDown>(d, "nudFontSize").Value = 40;
                    Ui.Get<CheckedListBox>(d, "clbFontStyle").SetItemChecked(0, true);
                    Ui.Get<CheckedListBox>(d, "clbFontStyle").SetItemChecked(1, true);
                    Ui.Get<ComboBox>(d, "cmbTextColor").Text = "Green";
                    Ui.Get<NumericUpDown>(d, "nudTop").Value = 100;
                    Ui.Get<CheckBox>(d, "cbShowDateTime").Checked = false;
                    Ui.Click(d, "bOK");
                });
                Menu(form, "mnuOverlayHn").PerformClick();
                Ui.Pump();
                Assert.Equal("HN:12345", Drawn<string>(form, "text"));
                // Ticking style items 0 and 1 gives 3, the two lowest bits set together.
                Assert.Equal(new short[] { 40, 3, 100 }, new[] { Drawn<short>(form, "textSize"), Drawn<short>(form, "textStyle"), Drawn<short>(form, "textTop") });
                Assert.Equal(Color.Green.ToArgb(), Drawn<Color>(form, "textColor").ToArgb());
                Assert.False(Cap(form).ShowDateTime);
                Assert.Equal(new[] { "40", "3", "Green", "100", "False" },
                    new[] { "TextFontSize", "TextFontStyle", "TextColor", "TextTop", "bShowDateTime" }.Select(Conf));

                Ui.Then<FormOverlayText>(d =>
                {
                    Ui.Get<CheckBox>(d, "cbShowHN").Checked = false;
                    Ui.Get<ComboBox>(d, "cmbTextColor").Text = "Red";
                    Ui.Click(d, "bCancel");
                });
                Menu(form, "mnuOverlayHn").PerformClick();
                Ui.Pump();
                // Cancel keeps the HN text and the saved colour, even though HN was unticked in
                // the dialog.
                Assert.Equal("HN:12345", Drawn<string>(form, "text"));
                Assert.Equal("Green", Conf("TextColor"));

                // HN off draws empty text; the date comes back with its new format and colour.
                Ui.Then<FormOverlayText>(d =>
                {
                    Ui.Get<CheckBox>(d, "cbShowHN").Checked = false;
                    Ui.Get<CheckBox>(d, "cbShowDateTime").Checked = true;
                    Ui.Get<NumericUpDown>(d, "nudDateFormat").Value = 3;
                    Ui.Get<ComboBox>(d, "cmbDateColor").Text = "Yellow";
                    Ui.Click(d, "bOK");
                });
                Menu(form, "mnuOverlayHn").PerformClick();
                Ui.Pump();
                // With HN off, the drawn text is the empty string, not null.
                Assert.Equal("", Drawn<string>(form, "text"));
                Assert.True(Cap(form).ShowDateTime);
                Assert.Equal(Color.Yellow, Cap(form).DateColor);
                Assert.Equal((short)3, Drawn<short>(form, "dateFormat"));
                Assert.Equal(new[] { "False", "3", "Yellow" }, new[] { "bShowHn", "DateFormat", "DateColor" }.Select(Conf));
                form.Close();
            }
        }
    }
}
