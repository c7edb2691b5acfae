/*
 * Defines the square variant of the auto-annotate command. It sets the user-facing name from
 * resources and the identifier from Globals. For its layout it hands back a SquareLayoutAlgorithms
 * in SquareLayoutIndentify.Square mode, bound to the command's ModelDocument. Execution is left
 * entirely to CommandAutoAnnotate.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    internal class CommandAutoAnnotateSquare : CommandAutoAnnotate
    {
        public CommandAutoAnnotateSquare(Application application)
            : base(application)
        {
            UserName = Resources.AutoAnnotateRectangleUserName;
        }

        public override string UniqueIdentifier 
        {
            get
            {
                return Globals.CommandAutoAnnotateSquare;
            }
        }

        protected override LayoutAlgorithm LayoutAlgorithm
        {
            get
            {
                // A new algorithm is built on every read, so it always uses the ModelDocument
                // current at that moment rather than a cached one.
                return new SquareLayoutAlgorithms(ModelDocument, SquareLayoutIndentify.Square);
            }
        }

        protected override void OnExecute()
        {
            // Adds no behaviour of its own; keeping the override leaves a place for
            // square-specific steps around the base run.
            base.OnExecute();
        }
    }
}
