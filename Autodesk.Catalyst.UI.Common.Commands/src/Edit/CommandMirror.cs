/*
 * Declares the internal mirror command, identified by Names.Commands.CommandMirror and built on
 * the shared Command base with its owning application.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    internal class CommandMirror : Command
    {
        public CommandMirror(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandMirror; } }
        protected override void OnExecute()
        {
        }
    }
}
