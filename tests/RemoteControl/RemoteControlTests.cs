using System;
using System.IO;
using System.Runtime.Remoting;
using Autodesk.Catalyst.Components.RemotingSupport;
using Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl;
using Xunit;

namespace Tests.RemoteControl
{
    [Collection("Framework")]
    public class RemoteControlTests
    {
        [Fact]
        public void ASecondStartFindsThePortTheRunningCopyKeptAndCallsItsRemoteObject()
        {
            string folder = Path.Combine(Path.GetTempPath(), "remoting-" + Guid.NewGuid().ToString("N"));
            NovastarRemoteConnector connector = new NovastarRemoteConnector();
            Assert.Equal(-1, connector.GetOpenedPort(folder, true));

            // The running copy opens its port; a second start reads it from the user settings folder.
            int port = connector.OpenPort(folder, typeof(NovastarRemoteObject), "NovastarRemoting");
            Assert.Equal(port, connector.GetOpenedPort(folder, true));

            NovastarRemoteObject remote = (NovastarRemoteObject)RemotingServices.Connect(typeof(NovastarRemoteObject),
                "ipc://localhost_" + port + "/NovastarRemoting");
            Assert.True(RemotingServices.IsTransparentProxy(remote));
            // No file to hand over: the running copy answers false without opening anything.
            Assert.False(remote.OpenFileWithArgs(new string[0]));

            // A port kept by a copy that has ended is not offered when only a running copy counts.
            File.WriteAllText(Path.Combine(folder, BaseRemoteConnector.PortFileName), int.MaxValue.ToString());
            Assert.Equal(-1, connector.GetOpenedPort(folder, true));
            Assert.Equal(int.MaxValue, connector.GetOpenedPort(folder, false));
            Directory.Delete(folder, true);
        }
    }
}
