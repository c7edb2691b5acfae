/*
 * Command that closes the parts list HUD of the active model document. It finds that document's
 * Manager, asks it to hide the parts list, then redraws the document, and does nothing when the
 * active document is not a ModelDocument.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using C = Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn.Globals;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Commands
{
    internal class CommandClosePartsList : Command
    {
        public CommandClosePartsList(Application application) : base(application)
        {
        }

        ~CommandClosePartsList()
        {
        }
        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            // Manager wires the command with this same Globals value as the parts list's close
            // handler.
            get { return C.CommandClosePartsList; }
        }

        #region OnExecute
        protected override void OnExecute()
        {
            ModelDocument document = Application.ActiveDocument as ModelDocument;
            if (document == null)
                return;

            Novastar.PlugIns.Manager.Objects.Manager manager = Novastar.PlugIns.Manager.Objects.Manager.GetManagerForDocument(document);
            // A model document with no registered manager still gets redrawn; only a non-model
            // document exits early.
            if (manager != null)
            {
                manager.ClosePartsList();
            }

            document.Draw();
        }
        #endregion OnExecute

        #region OnUpdateUI
        public override void OnUpdateUI()
        {
        }
        #endregion OnUpdateUI
    }
}
