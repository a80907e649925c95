// Stand-in for the USB foot switch devices (game controllers) that FootStramp.Joystick reads.
// No device is here, so each device is a file in the folder named by the environment variable
// FOOTSTRAMP_DEVICES: the file's name is the device's name, the content "1" means the pedal is
// down and anything else up, and a removed file is an unplugged device. No folder, no devices.
using System;
using System.IO;

namespace FootStramp
{
    internal static class FootSwitchDevices
    {
        public static string[] Names()
        {
            string folder = Environment.GetEnvironmentVariable("FOOTSTRAMP_DEVICES");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return new string[0];
            string[] names = Directory.GetFiles(folder);
            for (int i = 0; i < names.Length; i++)
                names[i] = Path.GetFileName(names[i]);
            Array.Sort(names);
            return names;
        }

        public static bool IsPlugged(string name)
        {
            return name != null && Array.IndexOf(Names(), name) >= 0;
        }

        public static bool IsPressed(string name)
        {
            try
            {
                return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FOOTSTRAMP_DEVICES"), name)).Trim() == "1";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
