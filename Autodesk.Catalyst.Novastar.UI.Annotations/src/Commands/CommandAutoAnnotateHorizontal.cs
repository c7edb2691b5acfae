/*
 * Supplies the horizontal variant of the auto-annotate command: it sets its display name and
 * identifier and otherwise runs the shared CommandAutoAnnotate execution unchanged. The only
 * behavior it adds is the layout algorithm it hands back, a square layout over the current model
 * document with the Horizontal setting.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandAutoAnnotateHorizontal : CommandAutoAnnotate
    {
        public CommandAutoAnnotateHorizontal(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            this.UserName = Properties.Resources.AutoAnnotateHorizontalUserName;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandAutoAnnotateHorizontal;
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
        }

        protected override LayoutAlgorithm LayoutAlgorithm
        {
            get
            {
                // A new instance is built on every read, so it always works on the ModelDocument
                // current at that moment.
                return (new SquareLayoutAlgorithms(this.ModelDocument, SquareLayoutIndentify.Horizontal));
            }
        }
    }
}
