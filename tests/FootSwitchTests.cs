/*
 * Drives the foot switch setup dialog and the capture window by writing device files into a
 * per-test temporary folder that FOOTSTRAMP_DEVICES points to: a file holding "1" reads as
 * pressed, and deleting the file reads as unplugging. Each test queues a callback with Ui.Then for
 * the next FormEditFootStramp that opens, then runs the program or shows the dialog, while Ui.Pump
 * gives polling time to notice each change. The constructor resets Ui, deletes the saved
 * configuration and captures console output so the "footswitch" command's printed result can be
 * compared. Dispose undoes all of this and then calls Ui.Check.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace EvriVia.Tests
{
    /// <summary>
    /// The foot switch, through the setup dialog and the capture window. Devices are the stand-in's
    /// files in FOOTSTRAMP_DEVICES: "1" is a pressed pedal, a removed file an unplugged device.
    /// </summary>
    public class FootSwitchTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives each test instance its own folder, so one test's device files are
        /// never seen by another.
        /// </summary>
        readonly string devices = Path.Combine(Path.GetTempPath(), "footswitch-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can restore the real console after the constructor redirects it into
        /// output.
        /// </summary>
        readonly TextWriter stdout = Console.Out;
        readonly StringWriter output = new StringWriter();

        public FootSwitchTests()
        {
            Ui.Reset();
            Directory.CreateDirectory(devices);
            Environment.SetEnvironmentVariable("FOOTSTRAMP_DEVICES", devices);
            // Removes any VIDEOCAP_DEVICES value left in the process, so every test starts without
            // one.
            Environment.SetEnvironmentVariable("VIDEOCAP_DEVICES", null);
            // Deleting the saved configuration and its backup makes each test start from defaults
            // instead of whatever an earlier test's OK click saved.
            File.Delete(Path.Combine(Application.StartupPath, "MyAxViewClass.conf"));
            File.Delete(Path.Combine(Application.StartupPath, "MyAxViewClass.conf.bak"));
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            Environment.SetEnvironmentVariable("FOOTSTRAMP_DEVICES", null);
            Directory.Delete(devices, true);
            // Runs after the console, variable and folder are restored, so a failure here still
            // leaves the environment clean for the next test.
            Ui.Check();
        }

        void Plug(string name, string state = "0")
        {
            File.WriteAllText(Path.Combine(devices, name), state);
        }

        /// <summary>
        /// A press is two writes with 200 ms of pumping after each, so the poller sees the "1" and
        /// then the release; the tests expect one Press to count exactly once.
        /// </summary>
        void Press(string name)
        {
            Plug(name, "1");
            Ui.Pump(200);
            Plug(name, "0");
            Ui.Pump(200);
        }

        static string Text(Form f, string label)
        {
            return Ui.Get<Control>(f, label).Text;
        }

        [Fact]
        public void SetupCountsPressesAndTheHomeKeyAndSaysWhenTheDeviceIsRemoved()
        {
            Plug("Foot Switch");
            Ui.Then<FormEditFootStramp>(f =>
            {
                Press("Foot Switch");
                Press("Foot Switch");
                Assert.Equal(2, Ui.Get<NumericUpDown>(f, "nUD").Value);
                // The Home key counts as one more press, taking the counter from 2 to 3.
                Ui.Call(f, "FormEditFootStramp_KeyUp", f, new KeyEventArgs(Keys.Home));
                Assert.Equal(3, Ui.Get<NumericUpDown>(f, "nUD").Value);
                File.Delete(Path.Combine(devices, "Foot Switch"));
                Ui.Pump(200);
                Assert.Equal("Selected Device was removed!", Text(f, "lStatus"));
                Assert.True(Ui.Get<Button>(f, "bQuery").Enabled);
                Ui.Click(f, "bOK");
            });
            // The "footswitch" argument prints the enable flag and the device name that OK saved.
            Program.Run(new[] { "footswitch" });
            // The Home key clears the enable box: such a switch needs no device.
            Assert.Equal("False Foot Switch", output.ToString().Trim());
        }

        [Fact]
        public void SetupWithNoDeviceSaysSoAndQueryFindsThemLater()
        {
            // Kept outside the callback so the test can show the counter stays at 1 after the
            // dialog has closed.
            NumericUpDown counter = null;
            Ui.Then<FormEditFootStramp>(f =>
            {
                counter = Ui.Get<NumericUpDown>(f, "nUD");
                Assert.Equal("Footswitch device not found", Text(f, "lStatus"));
                Plug("Pedal A");
                Plug("Pedal B");
                Ui.Click(f, "bQuery");
                // Two plugged files give "Found 2 Device".
                Assert.Equal("Found 2 Device", Text(f, "lStatus"));
                Press("Pedal A");
                Press("Pedal B");
                // Only Pedal A, the first found, is listened to: its press makes 1 and Pedal B's
                // press adds nothing.
                Assert.Equal(1, Ui.Get<NumericUpDown>(f, "nUD").Value);
                Ui.Click(f, "bOK");
            });
            Program.Run(new[] { "footswitch" });
            Assert.Equal("True Pedal A", output.ToString().Trim());
            Press("Pedal A");                               // the closed dialog no longer polls
            Assert.Equal(1, counter.Value);
        }

        [Fact]
        public void SetupTakesTheDeviceTheCallerNamed()
        {
            Plug("Pedal A");
            Plug("Pedal B");
            Ui.Then<FormEditFootStramp>(f =>
            {
                Press("Pedal B");
                Assert.Equal(1, Ui.Get<NumericUpDown>(f, "nUD").Value);
                Ui.Click(f, "bOK");
            });
            // ShowDialog blocks until the queued callback clicks OK; the name set before showing
            // decides which device is counted, so the Pedal B press counts even though Pedal A was
            // plugged first.
            using (FormEditFootStramp setup = new FormEditFootStramp())
            {
                setup.FootDeviceName = "Pedal B";
                setup.ShowDialog();
                Assert.Equal("Pedal B", setup.FootDeviceName);
            }
        }

        [Fact]
        public void CaptureAcquiresTheNamedSwitchAndReConnectsAfterItWasUnplugged()
        {
            Plug("Pedal A");
            Plug("Pedal B");
            // The fourth argument names the switch to acquire; Pedal A is also plugged and must be
            // ignored.
            using (Form form = Ui.Show(Program.Capture(new[] { Path.Combine(devices, "clip"), "12345", "60", "Pedal B" })))
            {
                Button reconnect = Ui.Get<Button>(form, "bQuery");
                Assert.False(reconnect.Enabled);
                Press("Pedal A");
                Ui.Pump(600);
                // Ui.Said reports whether a message was shown; the license message appears only
                // when a snapshot runs, so its absence shows the Pedal A press was ignored.
                Assert.False(Ui.Said("Invalid License"));
                Press("Pedal B");
                Ui.Pump(600);
                Assert.True(Ui.Said("Invalid License"));    // a press takes the snapshot path

                // Unplugging enables the reconnect button; replugging and clicking it disables the
                // button again and shows the name.
                File.Delete(Path.Combine(devices, "Pedal B"));
                Ui.Pump(300);
                Assert.True(Ui.Said("Foot Stramp Device Remove!"));
                Assert.True(reconnect.Enabled);
                Plug("Pedal B");
                Ui.Click(form, "bQuery");
                Assert.False(reconnect.Enabled);
                Assert.Equal("Pedal B", Text(form, "tFootName"));
                form.Close();
            }
        }

        [Fact]
        public void CaptureListsTheNamesFoundOrTakesTheFirstWhenNoNameIsSet()
        {
            Plug("Pedal A");
            // Pedal X is not plugged, so the window lists the names it did find and leaves
            // reconnect enabled.
            using (Form form = Ui.Show(Program.Capture(new[] { Path.Combine(devices, "clip"), "12345", "60", "Pedal X" })))
            {
                Assert.True(Ui.Said("The device name available is Pedal A"));
                Assert.True(Ui.Get<Button>(form, "bQuery").Enabled);
                form.Close();
            }
            // With an empty name the window falls back to the first device found.
            using (Form form = Ui.Show(Program.Capture(new[] { Path.Combine(devices, "clip"), "12345", "60", "" })))
            {
                Assert.True(Ui.Said("You did not setup the foot stamp device name"));
                Assert.Equal("We'll try to use Pedal A", Text(form, "tFootName"));
                form.Close();
            }
        }
    }
}
