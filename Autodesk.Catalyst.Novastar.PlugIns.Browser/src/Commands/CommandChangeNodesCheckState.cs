namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Commands
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;

    /// <summary>
    /// The nodes whose check box was clicked and the state they are to take.
    /// </summary>
    public class ChangeNodesCheckStateCommandContext
    {
        public List<TreeNode> Nodes { get; set; }

        public CheckBox.CheckState CheckState { get; set; }
    }

    /// <summary>
    /// Gives browser nodes a check state (hiding or showing what they stand for) as one step of
    /// the document's undo.
    /// </summary>
    public class CommandChangeNodesCheckState : Command
    {
        public CommandChangeNodesCheckState(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Resource.ChangeNodesCheckStateCommandUserName;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandChangeNodesCheckState; }
        }

        protected override void OnExecute()
        {
            ChangeNodesCheckStateCommandContext context = ExecuteContext as ChangeNodesCheckStateCommandContext;
            IllustrationDocument document = Application.ActiveDocument as IllustrationDocument;
            if (context == null || context.Nodes == null || document == null)
                return;

            document.DrawSuspend();
            document.BeginTransaction(this, true);

            // A copy: a node may leave the selection while its state changes.
            foreach (TreeNode node in new List<TreeNode>(context.Nodes))
            {
                node.CheckState = context.CheckState;
            }

            document.EndTransaction();
            document.DrawResume(true);
        }
    }
}
