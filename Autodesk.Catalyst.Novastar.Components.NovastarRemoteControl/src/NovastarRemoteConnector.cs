using System;
using Autodesk.Catalyst.Components.RemotingSupport;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl
{
    public class NovastarRemoteConnector : BaseRemoteConnector
    {
        //This method launches a new (second) instance of Inventor Publisher with the command line arguments of the current process.
        //If the application was started from a release or debug build directory, the matching start batch file is used;
        //otherwise the executable beside this assembly is launched.
        public bool LaunchNewInstance(string[] args)
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string exePath = assembly.Location; //Thus, the path of location of "/Inventor Publisher/debug/Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl.dll

            //Checking if bat e.g. Start Novastar Release - x86 has been used for lauching.
            string directory = Path.GetDirectoryName(exePath);
            // Backslash is the only separator searched for, so a path written with forward slashes
            // leaves directoryName null.
            int reverseIndex = directory.LastIndexOf("\\");
            string directoryName = null;
            if (reverseIndex > 0)
            {
                directoryName = directory.Substring(reverseIndex + 1, directory.Length - (reverseIndex + 1));
            }

            string releaseBuild = "release";
            string debugBuild = "debug";

            bool checkReleaseBatUse = false;
            bool checkDebugBatUse = false;
            string launchingExecutable = null;

            // Throws when directoryName is still null, which happens if no backslash sits past
            // index 0.
            if (directoryName.Length > 0)
            {
                // Only a last folder named release or debug, in any case, selects a start batch
                // file.
                checkReleaseBatUse = directoryName.Equals(releaseBuild, StringComparison.CurrentCultureIgnoreCase);
                checkDebugBatUse = directoryName.Equals(debugBuild, StringComparison.CurrentCultureIgnoreCase);
            }
            //We need not to preserve the default argument (path of .sln file) accompanying publisher exe. Thus, retrieving command line receiving by a new instance.
            string commandLine = Environment.CommandLine;
            string arg0 = System.Environment.GetCommandLineArgs()[0];
            // Strips the executable path, with any quotes that wrapped it, from the raw command line,
            // so the new copy gets only the arguments.
            string arguments = commandLine.Replace("\"" + arg0 + "\"", "").Replace(arg0, "").Trim();

            //This section of code handles launching of IP either through bat or exe.
            if (checkReleaseBatUse || checkDebugBatUse)//This section of code handles launching of IP either through bat i.e. bat has been used for lauching Novastar
            {
                // Drops the last folder plus three more characters before its separator, so the
                // batch paths below are joined to what remains.
                string directoryOfInventorPublisher = directory.Substring(0, reverseIndex - 3);

                if (checkReleaseBatUse)
                {
                    launchingExecutable = directoryOfInventorPublisher + @"Applications\Novastar\Environment\Start Novastar Release - x86.bat";
                }

                if (checkDebugBatUse)
                {
                    launchingExecutable = directoryOfInventorPublisher + @"Applications\Novastar\Environment\Start Novastar Debug - x86.bat";
                }

                string queryString = string.Format("\"{0}\"", launchingExecutable);
                // A fresh copy starts only when arguments remain; with none, nothing is launched
                // yet true is still returned.
                if (launchingExecutable.Length > 0 && arguments.Length > 0)
                {
                    Process.Start(queryString, arguments);
                }
            }
            else //This section of code handles launching of IP either through exe i.e. exe has been used for lauching Novastar
            {
                if (arguments.Length > 0)
                {
                    launchingExecutable = directory + @"\Inventor Publisher.exe";
                    string queryString = string.Format("\"{0}\"", launchingExecutable);
                    Process.Start(queryString, arguments);
                }
            }
            // Returns true whether or not a process was started.
            return true;
        }
    }
}
