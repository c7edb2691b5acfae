/*
 * A sign-out-only command built on CommandSign that shares its GetService. It logs out when
 * executed and is enabled only while a matching service exists and reports being logged in.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.SignIn
{
    internal class CommandSignOut : CommandSign
    {
        public CommandSignOut(Application application) : base(application)
        {
        }

        protected override void OnExecute()
        {
            var service = GetService();

            service.Logout();
        }

        public override bool Enabled
        {
            get
            {
                var service = GetService();

                // Gives false when no matching service is registered, which keeps the command
                // disabled.
                return service != null && service.LoggedIn;
                
            }
        }
        
        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandSignOut; }
        }
    }
}
