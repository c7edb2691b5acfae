/*
 * Defines the command that opens the storage administration dialog. It finds the identity and
 * storage service by scanning the application's service manager for a service of that type with a
 * fixed identifier. The command is enabled only when that service exists, reports a logged-in user
 * and a document is active. Executing it passes the same service to the dialog.
 */
using System.Collections.Generic;


using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.PlugIns.LandeLia.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.LandeLia.Commands
{
	public class CommandStorageAdmin : Command
	{
        public CommandStorageAdmin(Application application) :
            base(application)
        {
        }

        /// <summary>
        /// PlugIn.OnCreateUI looks the command up under this same Globals key to use it as the menu
        /// item's handler.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandStorageAdmin;
            }
        }

        /// <summary>
        /// The service list is rescanned on every read of this property, so the state reflects
        /// login changes and document switches without caching.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                IdentityAndStorageService autodeskWebService = GetAutodeskWebService();
                if (autodeskWebService == null)
                    return false;

                return autodeskWebService.LoggedIn && null != Application.ActiveDocument;
            }
        }

        protected override void OnExecute() 
        {
            // The service is looked up again at execution time, and if it is absent nothing is
            // shown.
            IdentityAndStorageService autodeskWebService = GetAutodeskWebService();

            if (autodeskWebService != null)
            {
                // Modal and owned by the main window, so execution blocks here until the dialog
                // closes; then it is disposed, before the boxes it owned are finalized.
                using (UI.StorageAdmin dlg = new UI.StorageAdmin(Application, autodeskWebService))
                    dlg.ShowDialog(Application.MDIParent.Window);
            }
        }

        /// <summary>
        /// Walks the enumerator and returns the first service that has the right type and also
        /// carries the fixed identifier, compared ignoring case. It returns null when no service
        /// matches, including when the manager has no services.
        /// </summary>
        private IdentityAndStorageService GetAutodeskWebService()
        {
            System.Collections.Generic.IEnumerator<Components.Interfaces.Framework.Services.Service> services = Application.ServiceManager.GetEnumerator();
            while (services.MoveNext())
            {
                Components.Interfaces.Framework.Services.Service s = services.Current;

                if (s != null && s is IdentityAndStorageService)
                {
                    if (string.Compare(s.UniqueIdentifier.ToString(), "6465406E-6798-47E7-A2Ab-B9A2FA2C2C4B", true) == 0)
                        return s as IdentityAndStorageService;
                }
            }
            return null;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        }
	}
}
