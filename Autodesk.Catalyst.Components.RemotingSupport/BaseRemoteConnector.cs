using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Autodesk.Catalyst.Components.RemotingSupport
{
    /// <summary>
    /// The remoting port through which a second start of the program hands its files to the copy
    /// already running. The running copy opens an IPC channel named "localhost_" + port and keeps the
    /// port number in a file of the user settings folder; a second start reads it from there.
    /// </summary>
    public class BaseRemoteConnector
    {
        /// <summary>
        /// The file in the user settings folder that holds the opened port.
        /// </summary>
        public const string PortFileName = "RemotingPort.txt";

        /// <summary>
        /// Opens the channel of the running copy, serves remoteObjectType at objectUri on it, and keeps
        /// the port in the user settings folder. The port is this process's id, so two running copies
        /// never share one, and a reader can tell whether the copy that opened it still runs.
        /// </summary>
        public int OpenPort(string userSettingFolder, Type remoteObjectType, string objectUri)
        {
            int port = Process.GetCurrentProcess().Id;
            // The process serves its object once, however often its port is kept.
            if (ChannelServices.GetChannel("ipc") == null)
            {
                ChannelServices.RegisterChannel(new IpcChannel("localhost_" + port), false);
                RemotingConfiguration.RegisterWellKnownServiceType(remoteObjectType, objectUri, WellKnownObjectMode.Singleton);
            }
            Directory.CreateDirectory(userSettingFolder);
            File.WriteAllText(Path.Combine(userSettingFolder, PortFileName), port.ToString());
            return port;
        }

        /// <summary>
        /// The port the running copy opened, or -1 when none is kept. With onlyIfRunning, a port whose
        /// copy has ended (the file outlives a copy that did not close cleanly) also gives -1.
        /// </summary>
        public int GetOpenedPort(string userSettingFolder, bool onlyIfRunning)
        {
            string file = Path.Combine(userSettingFolder, PortFileName);
            int port;
            if (!File.Exists(file) || !int.TryParse(File.ReadAllText(file).Trim(), out port) || port <= 0)
            {
                return -1;
            }
            if (onlyIfRunning)
            {
                try
                {
                    if (Process.GetProcessById(port).HasExited)
                    {
                        return -1;
                    }
                }
                catch (ArgumentException)
                {
                    return -1;
                }
            }
            return port;
        }
    }
}
