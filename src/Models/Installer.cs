/*
 * Runs an external setup program through the shell as this process and blocks the caller until
 * that program exits.
 */
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Practices.Prism.Commands;
using BaseLib;
using MarinerSetup.Models.OptionalServices;

namespace MarinerSetup.Models
{
    internal class Installer : Process
    {
        public void Install(string setupArguments, string setupFile)
        {
            if (setupFile == null)
                throw new System.Exception("Setup file not found in folder");

            // Shell execution lets the shell resolve how to open the setup file, and WaitForExit
            // makes Install return only after the program has ended.
            StartInfo = new ProcessStartInfo(setupFile, setupArguments);
            StartInfo.UseShellExecute = true;
            Start();
            WaitForExit();
        }

        //===========================================
        public delegate void InstallationExited(Installer installer);
    }
}
