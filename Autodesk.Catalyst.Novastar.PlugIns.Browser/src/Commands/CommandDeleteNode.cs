/*
 * OnExecute takes its node list from the execute context and holds drawing. It then wraps every
 * deletion in one multi-transaction of the active document and redraws once at the end.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Commands
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;

    /// <summary>
    /// Deletes what browser nodes stand for, in the order given, as one step of the undo. The
    /// nodes come as the list itself or as the Tag of the menu entry that was chosen.
    /// </summary>
    public class CommandDeleteNode : Command
    {
        public CommandDeleteNode(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteNode; }
        }

        protected override void OnExecute()
        {
            // Both casts use as, so a context of any other type leaves both null and the command
            // does nothing.
            List<TreeNode> nodes = ExecuteContext as List<TreeNode>;
            RibbonControl control = ExecuteContext as RibbonControl;
            if (nodes == null && control != null)
                nodes = control.Tag as List<TreeNode>;
            Document document = Application.ActiveDocument;
            // Returning here, before DrawSuspend and the transaction start, leaves nothing open to
            // close.
            if (nodes == null || nodes.Count == 0 || document == null)
                return;

            TransactionManager transactionManager = Application.TransactionManager;
            document.DrawSuspend();
            // Every Delete below lands in this one transaction, named by the command's resource
            // text, so a single undo reverses them all.
            transactionManager.StartMultiTransaction(document, Resource.DeleteNodeCommandUserName);

            foreach (TreeNode node in nodes)
            {
                node.Delete();
            }

            transactionManager.EndMultiTransaction();
            // Resumes drawing only after the transaction has ended, redrawing once for all the
            // deletions.
            document.DrawResume(true);
        }
    }
}
