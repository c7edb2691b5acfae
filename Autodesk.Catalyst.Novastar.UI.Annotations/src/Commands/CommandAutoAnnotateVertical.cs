/*
 * Defines the vertical variant of the auto-annotate command. It differs from the square command
 * only in its resource name, its Globals identifier and the SquareLayoutIndentify.Vertical mode
 * passed to the shared SquareLayoutAlgorithms class. Execution is left entirely to
 * CommandAutoAnnotate.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    internal class CommandAutoAnnotateVertical : CommandAutoAnnotate
    {
        public CommandAutoAnnotateVertical(Application application)
            : base(application)
        {
            UserName = Resources.AutoAnnotateVerticalUserName;
        }

        public override string UniqueIdentifier 
        {
            get
            {
                return Globals.CommandAutoAnnotateVertical;
            }
        }

        protected override LayoutAlgorithm LayoutAlgorithm
        {
            get
            {
                // Built fresh on each read, so the layout is always bound to the ModelDocument
                // current when the base command asks for it.
                return new SquareLayoutAlgorithms(ModelDocument, SquareLayoutIndentify.Vertical);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
        }
    }
}
