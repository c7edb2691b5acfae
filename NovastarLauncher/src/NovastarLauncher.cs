using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using Autodesk.Catalyst.Novastar.Components.Application.Objects;
using Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl;

namespace NovastarLauncher
{
    public class NovastarLauncher
    {
        /// <summary>The remote object uses this GUID to make the name globally unique.</summary>
        public static Guid NovastarLauncherGUID = new Guid("CDF24002-7214-4740-A8DC-49A56B0A0C46");

        /// <summary>ConnectAndOpenFile connects to the currently running remote object.  These calls open an appropriate tab and load the file.</summary>
        /// <param name="openPort">Port number of the remote object.</param>
        /// <param name="sFileToOpen">The file to open.</param>
        public static bool ConnectAndOpenFile(int openPort, string sFileToOpen)
        {
            string[] args = { sFileToOpen };
            return ConnectAndOpenFile(openPort, args);
        }

        /// <summary>ConnectAndOpenFile connects to the currently running remote object.  These calls open an appropriate tab and load the file.</summary>
        /// <param name="openPort">Port number of the remote object.</param>
        /// <param name="args">The file to open, optionally prefaced by the name of the tool.</param>
        public static bool ConnectAndOpenFile(int openPort, string[] args)
        {
            bool bSuccess = false;
            bool bOpened = false;
            if (openPort > 0)
            {
                // The URL must match the port name and object URI the running instance registers.
                string connStr = "ipc://localhost_" + openPort + "/" + "NovastarRemoting";
                NovastarRemoteObject remoteObj = (NovastarRemoteObject)RemotingServices.Connect(typeof(NovastarRemoteObject), connStr);
                try
                {
                    // Calling Equals on the proxy sends a call to the remote object, so an absent
                    // server shows up as an exception here rather than at Connect, which only
                    // builds a proxy.
                    if (remoteObj.Equals(null))
                    {
                        bSuccess = false;
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
                catch (Exception)
                {
                    bSuccess = false;
                }
                if (bSuccess)
                {
                    // Go ahead and try to open the file.
                    bOpened = remoteObj.OpenFileWithArgs(args);
                }
            }
            return bOpened;
        }

        [STAThreadAttribute()]
        public static int Main(string[] args)
        {
            int iRtnValue = -1;
            string[] cmdLineArguments = Environment.GetCommandLineArgs();
            // With no argument beyond the executable path there is nothing to pass on, so the
            // helper exits with -1.
            if (cmdLineArguments.Length < 2)
            {
                return iRtnValue;
            }

            //Required initialization of ApplicationInformation.
            Autodesk.Catalyst.Novastar.Components.Application.Objects.Application launchApp = new Autodesk.Catalyst.Novastar.Components.Application.Objects.Application();
            Autodesk.Catalyst.Components.Core.Utility.ApplicationInformation.Instance = launchApp.ApplicationInformation;

            string userSettingFolder = Autodesk.Catalyst.Components.Core.Utility.Configuration.UserSettingsLocation.FullName;
            string[] Novargs;
            int OriginalArgsLength = cmdLineArguments.Length - 1; //removed arg[0] which is the application location.
            // The array is sized from args while the copy loop uses the process command line minus
            // its first entry; the two counts must agree or the loop overruns or leaves null
            // entries.
            Novargs = new string[Enumerable.Count(args)];
            for (int i = 0; i < OriginalArgsLength; i++)
            {
                Novargs[i] = cmdLineArguments[i + 1];
            }

            IpcClientChannel clientChannel = new IpcClientChannel();
            ChannelServices.RegisterChannel(clientChannel, false);

            NovastarRemoteConnector remConn = new NovastarRemoteConnector();
            bool CreateNewMutex;
            int iOpenPort = -1;
            iOpenPort = remConn.GetOpenedPort(userSettingFolder, true);
            bool bOpenRtnValue = false;
            if (iOpenPort > 0)
            {
                bOpenRtnValue = ConnectAndOpenFile(iOpenPort, Novargs);
            }
            if (bOpenRtnValue == false)
            {
                // The named mutex decides which helper takes the launch path: the one that creates
                // it launches at once, any later helper waits and retries first. The "Global\"
                // prefix makes the name visible across sessions on the machine.
                using (Mutex newmutex = new Mutex(false, "Global\\" + NovastarLauncherGUID.ToString(), out CreateNewMutex))
                {
                    if (CreateNewMutex == false) //Not the first.
                    {
                        // The wait gives the instance being started by the first helper time to
                        // open its port before this one connects again; if it still does not
                        // answer, this helper launches too.
                        Thread.Sleep(15000); //Yes, sleep 15 seconds, then try the connection again.
                        iOpenPort = remConn.GetOpenedPort(userSettingFolder, true);
                        if (iOpenPort > 0)
                        {
                            bOpenRtnValue = ConnectAndOpenFile(iOpenPort, Novargs);
                        }
                    }
                    GC.Collect();
                    if (bOpenRtnValue == false)
                    {
                        bool bLaunchSuccess = remConn.LaunchNewInstance(Novargs); //launching the actual application.
                        if (CreateNewMutex)
                        {
                            // Only the mutex creator sleeps, keeping the mutex held while the new
                            // instance starts, so later helpers see it as taken and wait instead
                            // of launching again.
                            Thread.Sleep(25000);
                        }
                        if (bLaunchSuccess)
                        {
                            iRtnValue = 1;
                        }
                    }
                }
            }
            return iRtnValue;
        }
    }
}
