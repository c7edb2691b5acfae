/*
 * Reverses a storyboard chosen from whichever UI source launched the command, by running a reverse
 * transaction on it. OnExecute tests ExecuteContext against four source types. The two breadcrumb
 * context menus and a ribbon button take the storyboard of the sheet's active sequence entry,
 * while the scene browser context menu takes the last entry in the document's storyboard selection
 * set. If no storyboard is found, nothing happens; otherwise a transaction is started on the
 * storyboard's document and committed at once.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    #region Using Directives

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using NovastarGlobals = Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
    using Autodesk.Catalyst.Components.Framework.Transactions;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts;

    #endregion
    /// <summary>
    /// Reverse Storyboard.
    /// </summary>
    public class StoryboardReverseCommand : CommandForStoryboardEditor
    {
        public StoryboardReverseCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return NovastarGlobals.StoryboardReverseCommand;
            }
        }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only checks that an illustration document and sheet exist, not that a storyboard is
        /// selected; OnExecute covers that case by returning without effect.
        /// </summary>
        public override bool Enabled 
        {
            get
            {
                if (IllustrationDocument == null || IllustrationSheet == null)
                {
                    return false;
                }
                return true;
            }

        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute()
        {
            Storyboard selectedStoryboard = null;
            // mechanism for getting selected storyboard off breadcrumb menu
            ContextMenuStoryboardBreadCrumbSource contextMenuStoryboardBreadCrumbSource = ExecuteContext as ContextMenuStoryboardBreadCrumbSource;
            // Each source check runs in turn rather than as an else chain, so a context matching
            // several types would end with the last match's storyboard; the first three sources
            // read the same active entry.
            if (contextMenuStoryboardBreadCrumbSource != null)
            {
                StoryboardSequenceEntry se = IllustrationSheet.ActiveStoryboardSequenceEntry;
                selectedStoryboard = se == null ? null : se.Storyboard;
            }

            ContextMenuStoryboardsBreadCrumbSource contextMenuStoryboardsBreadCrumbSource = ExecuteContext as ContextMenuStoryboardsBreadCrumbSource;
            if (contextMenuStoryboardsBreadCrumbSource != null)
            {
                StoryboardSequenceEntry se = IllustrationSheet.ActiveStoryboardSequenceEntry;
                selectedStoryboard = se == null ? null : se.Storyboard;
            }

            RibbonControlButton ribbonControl = ExecuteContext as RibbonControlButton;
            if (ribbonControl != null)
            {
                StoryboardSequenceEntry se = IllustrationSheet.ActiveStoryboardSequenceEntry;
                selectedStoryboard = se == null ? null : se.Storyboard;
            }
    
            // this is for right clicking  scene browser.
            ContextMenuStoryboardSource contextMenuStorboardSource = ExecuteContext as ContextMenuStoryboardSource;
            if (contextMenuStorboardSource != null)
            {
                // This may contain more than one item; the last selected entry is used.
                StoryboardSelectionSet ss = (StoryboardSelectionSet)Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];
                // An absent or empty selection set leaves selectedStoryboard null, so the method
                // returns below without a transaction.
                if (ss != null && ss.Count > 0)
                {
                    // If the last selected object is not a StoryboardSequenceEntry, the as cast
                    // yields null and no storyboard is chosen.
                    StoryboardSequenceEntry se = ss[ss.Count - 1].Object as StoryboardSequenceEntry;
                    selectedStoryboard = se == null ? null : se.Storyboard;
                }
            }


            if (selectedStoryboard == null)
            {
                return;
            }
            TransactionForStoryboardReverse trs = new TransactionForStoryboardReverse(Application.TransactionManager, selectedStoryboard);
            if (trs == null)
            {
                return;
            }
            trs.UserName = UserName;
            // The transaction is started against the storyboard's own document, not necessarily
            // the active one, and is committed immediately after.
            Application.TransactionManager.StartTransaction(selectedStoryboard.Document, trs);
            trs.Commit();
        }
    }
}
