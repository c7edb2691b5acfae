/*
 * Command that, when executed, asks the client application singleton to exit, and reports the
 * CommandExit identifier from the shared command name table.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    internal class CommandExit : Components.Framework.Objects.Command
    {
        public CommandExit(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandExit;
            }
        }

        protected override void OnExecute()
        {
            // Exit goes through the interfaces-level singleton, not the Application object passed
            // to the constructor.
            Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application.ClientApplication.Exit();
        }
    }
}
