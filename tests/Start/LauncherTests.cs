using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Start
{
    public class LauncherTests
    {
        private static Process StartInMono(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments);
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        [Fact]
        public void LauncherWithoutArgumentsReturnsMinusOne()
        {
            using (Process launcher = StartInMono("NovastarLauncher.exe", string.Empty))
            {
                Assert.True(launcher.WaitForExit(60000));
                Assert.Equal(-1, (sbyte)launcher.ExitCode);
            }
        }
    }
}
