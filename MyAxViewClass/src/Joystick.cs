using System;
using System.Windows.Forms;

namespace FootStramp
{
    /// <summary>
    /// A USB foot switch, seen as a game controller. After AcquireJoystick and StartPolling, each
    /// press raises OnFootStramp once, and unplugging the device raises OnDeviceEject once and
    /// stops polling. Both events are raised on the UI thread.
    /// </summary>
    public class Joystick
    {
        public event EventHandler OnFootStramp;
        public event EventHandler OnDeviceEject;
        private string deviceName;
        private bool pressed;
        private Timer pollTimer;

        /// <param name="windowHandle">The window that the device is acquired for.</param>
        public Joystick(IntPtr windowHandle)
        {
            pollTimer = new Timer();
            pollTimer.Interval = 50;
            pollTimer.Tick += new EventHandler(poll);
        }

        /// <summary>
        /// The names of the attached devices, or null when there are none.
        /// </summary>
        public string[] FindJoysticks()
        {
            string[] names = FootSwitchDevices.Names();
            return names.Length == 0 ? null : names;
        }

        public void AcquireJoystick(string name)
        {
            if (!FootSwitchDevices.IsPlugged(name))
                throw new Exception("Footswitch device not found: " + name);
            deviceName = name;
            pressed = FootSwitchDevices.IsPressed(name);
        }

        public void StartPolling()
        {
            pollTimer.Start();
        }

        public void ReleaseJoystick()
        {
            pollTimer.Stop();
            deviceName = null;
        }

        private void poll(object sender, EventArgs e)
        {
            if (!FootSwitchDevices.IsPlugged(deviceName))
            {
                ReleaseJoystick();
                if (OnDeviceEject != null)
                    OnDeviceEject(this, EventArgs.Empty);
                return;
            }
            // Only the change from released to pressed counts, so holding the pedal is one press.
            bool down = FootSwitchDevices.IsPressed(deviceName);
            if (down && !pressed && OnFootStramp != null)
                OnFootStramp(this, EventArgs.Empty);
            pressed = down;
        }
    }
}
