/*
 * Edges view command that shows a Windows Forms message box with fixed text when run. IsExclusive
 * returns false, so it does not claim to be the only command the manager executes.
 */
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Command = Autodesk.Catalyst.Components.Framework.Objects.Command;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandViewEdges : Command
    {
        public CommandViewEdges(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewEdges;
            }
        }

        protected override void OnExecute()
        {
            MessageBox.Show("TODO: Edges toggle.");
        }

        public override bool IsExclusive()
        {
            return false;
        }
    }
}
