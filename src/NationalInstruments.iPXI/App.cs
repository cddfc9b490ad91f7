/*
 * Starts the application. It shows the splash image, builds a command line from the process's own
 * command line plus startup flags, and hands that command line to the shell's standalone runner
 * along with a new startup info object.
 */
using System;
using System.Windows;

namespace NationalInstruments.InteractivePXI
{
    /// <summary>Launches the application.</summary>
    public static class App
    {
        private const string DeviceToken = "device:";

        /// <summary>The entry point of the iPXI application.</summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var splashScreen = new SplashScreen("resources/images/SplashScreenImage.png");
            splashScreen.Show(true, true);
            var commandLine = "-initializeNewProject" + " " + Environment.CommandLine;
            var preferredDevice = GetPreferredDevice(args);
            if (preferredDevice != string.Empty)
                commandLine += " " + "-preferredDevice" + " " + preferredDevice;

            Shell.ShellApplication.RunStandalone(
               new StandaloneApplicationStartupInfo(),
               commandLine
               );
        }

        /// <summary>
        /// Looks through the arguments in order and stops at the first one that contains "device:"
        /// anywhere, ignoring case. It returns the text after that token, so "--Device:Dev1" yields
        /// "Dev1". With no match it returns an empty string.
        /// </summary>
        private static string GetPreferredDevice(string[] args)
        {
            var preferredDevice = String.Empty;
            foreach (var item in args)
            {
                var deviceIndex = item.IndexOf(DeviceToken, StringComparison.OrdinalIgnoreCase);
                if (deviceIndex != -1)
                {
                    preferredDevice = item.Substring(deviceIndex + DeviceToken.Length);
                    break;
                }
            }
            return preferredDevice;
        }
    }
}
