using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Xunit;

namespace Tests.Start
{
    public class StartTests
    {
        private static Process StartInMono(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments);
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        [Fact]
        public void StartEndsWithTheNoLicenceOutcomeShown()
        {
            string shownDialog = null;
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                if (dialog != null)
                {
                    shownDialog = dialog.GetType().FullName;
                    dialog.Close();
                }
            };
            timer.Start();

            int result = Novastar.Program.Main(new string[0]);
            timer.Dispose();

            Assert.Equal(1, result);
            Assert.Equal("Autodesk.Catalyst.UI.Controls.Utility.OutcomeDialog", shownDialog);
            Assert.IsType<NoLicenseAvailableoutcome>(OutcomeManager.Instance.GetLastOutcome());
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
