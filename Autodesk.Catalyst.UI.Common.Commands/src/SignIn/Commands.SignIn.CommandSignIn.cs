/*
 * Signs the user in through the IdentityAndStorageService obtained from the CommandSign base
 * class. The command is enabled only while such a service exists and reports that no one is logged
 * in; executing it calls the service's Login.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.SignIn
{
    #region CommandSignIn

    internal class CommandSignIn : CommandSign
    {
        public CommandSignIn(Application application)
            : base(application)
        {
        }

        protected override void OnExecute()
        {
            IdentityAndStorageService service = GetService();
            service.Login();
        }

        public override bool Enabled
        {
            get
            {
                IdentityAndStorageService service = GetService();
                return service != null && !service.LoggedIn;
            }
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandSignIn; }
        }
    }

    #endregion
}
