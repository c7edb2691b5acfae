using System;
using AdlmModule;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Novastar.Components.Application.Objects.Application;

namespace Novastar
{
    /// <summary>
    /// The program's start: the application, the licence, the main window with its plug-ins, and the
    /// port through which a second start hands its files to this one.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Returns 0 when the main window was closed, 1 when no licence could be checked out or the
        /// application could not start (the outcome has been shown then).
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            Application application = new Application();
            ApplicationInformation.Instance = application.ApplicationInformation;

            NovastarLicense license = new NovastarLicense();
            LicenseManager.InitializeLicenseManager(license, null, null);
            if (!license.Checkout())
            {
                OutcomeManager.Instance.PushOutcome(new NoLicenseAvailableoutcome());
                new OutcomeDialog().ShowDialog(OutcomeManager.Instance.GetLastOutcome(), false);
                return 1;
            }

            try
            {
                application.CommandLineManager.ReInitializeWithNewCommandLine(Environment.GetCommandLineArgs());
                ClientApplication client = new ClientApplication();
                if (!client.Host.Run(application))
                {
                    return 1;
                }

                // The launcher connects to "NovastarRemoting" on the port kept in the user settings.
                new NovastarRemoteObject().SetApplication(application);
                new NovastarRemoteConnector().OpenPort(Configuration.UserSettingsLocation.FullName, typeof(NovastarRemoteObject), "NovastarRemoting");

                System.Windows.Forms.Application.Run(client.MainForm);
                return 0;
            }
            finally
            {
                license.UndoCheckout();
            }
        }
    }
}
