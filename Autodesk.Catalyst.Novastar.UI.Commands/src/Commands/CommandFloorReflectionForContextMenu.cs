/*
 * Runs the floor-reflection toggle from the context menu and adds three things to the shared base
 * command. When the model document is an IllustrationDocument, the base's transaction hooks open
 * and close a transaction on it. The command is offered only while nothing is selected. The ribbon
 * button bound to this command mirrors IsFloorReflectionSet.
 */
#region Available Namespaces
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Rendering;
#endregion

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{

    public class CommandFloorReflectionForContextMenu : Autodesk.Catalyst.UI.Common.Commands.Rendering.CommandFloorReflectionBase
    {
        public CommandFloorReflectionForContextMenu(Autodesk.Catalyst.Components.Framework.Objects.Application app) : base(app)
        {
        }
        protected override void OnBeginTransaction()
        {
            // Other document types get no transaction, because the as cast leaves null and the
            // hook does nothing.
            var illustrationDocument = ModelDocument as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
            if (illustrationDocument != null)
                illustrationDocument.BeginTransaction(this, true);
        }

        protected override void OnEndTransaction()
        {
            // Uses the same cast as OnBeginTransaction, so a transaction is only ended on the
            // document type that had one begun.
            var illustrationDocument = ModelDocument as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
            if (illustrationDocument != null)
                illustrationDocument.EndTransaction();
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFloorReflectionForContext;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Requires an empty selection on top of the base rule, so even one selected object
                // disables this entry.
                return base.Enabled && ModelDocument.SelectionSet.Count == 0;
            }
        }

        public override void OnUpdateUI()
        {
            // A missing control, or one that isn't a RibbonControlButton, leaves the UI untouched.
            var button = Application.ControlManager.LookUpRibbonControlByCommand(this) as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton;
            if (button == null)
                return;

            button.Pressed = IsFloorReflectionSet;
        }
    }
}
