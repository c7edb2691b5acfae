/*
 * Runs a mode in which the picture of a parts list cell is edited in the main view.
 * PreviewDetailViewBroker keeps at most one PreviewDetailViewMode, and beginning a new mode ends
 * the current one first. Entering a mode clears the selection and shows the ribbon page used to
 * return. Exiting hides that page and, unless the document is being deactivated, has the cell's
 * representor take its picture again. The activate command starts a mode and records it as a
 * transaction, the exit command ends the current one, and each is enabled only in its matching
 * state.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// The editing of a part's picture in a parts list cell: while it lasts the view shows the
    /// return page of the picture; leaving it takes the picture of the part again as the view now
    /// shows it.
    /// </summary>
    internal class PreviewDetailViewMode
    {
        private readonly CanvasCellPreviewDetailViewRepresentor mRepresentor;

        public PreviewDetailViewMode(CanvasCellPreviewDetailViewRepresentor representor)
        {
            mRepresentor = representor;
        }

        public CanvasCellPreviewDetailViewRepresentor CanvasCellPreviewDetailViewRepresentor
        {
            get { return mRepresentor; }
        }

        /// <summary>
        /// Guards Exit, so a mode that has already been left is not left again.
        /// </summary>
        public bool InDetailViewMode { get; private set; }

        private Application Application
        {
            get { return mRepresentor.ModelDocument.Application; }
        }

        public void Enter()
        {
            InDetailViewMode = true;
            // Cleared before the return page is shown and the command UI refreshed, so commands
            // that depend on the selection update against an empty one.
            mRepresentor.ModelDocument.SelectionSet.Clear();
            ShowReturnPage(true);
            // Refreshes command states; the broker already holds this mode at this point, so the
            // activate command turns off and the exit command turns on.
            Application.CommandManager.UpdateUI();
        }

        /// <summary>
        /// Leaves the mode; the picture is taken again unless the document is being left.
        /// </summary>
        public void Exit(bool isDeactivatingDocument)
        {
            if (!InDetailViewMode)
            {
                return;
            }
            // Cleared before the picture is retaken and the UI refreshed, so a second call returns
            // at the guard.
            InDetailViewMode = false;
            if (!isDeactivatingDocument)
            {
                // Skipped when the document is being deactivated; the picture is then left as it
                // was.
                mRepresentor.UpdatePreviewImage(true, true, true);
            }
            ShowReturnPage(false);
            Application.CommandManager.UpdateUI();
        }

        private void ShowReturnPage(bool visible)
        {
            // If the page is missing, the ribbon is left unchanged.
            RibbonPage page = Application.ControlManager.Ribbon.Pages[Globals.RibbonPageReturnForPreviewDetailView];
            if (page != null)
            {
                page.Visible = visible;
            }
        }
    }

    /// <summary>
    /// Holds the one picture-editing mode under way.
    /// </summary>
    internal class PreviewDetailViewBroker
    {
        /// <summary>
        /// Created on first use of Instance and shared by all the commands below.
        /// </summary>
        private static PreviewDetailViewBroker msInstance;
        private PreviewDetailViewMode mMode;

        public static PreviewDetailViewBroker Instance
        {
            get
            {
                if (msInstance == null)
                {
                    msInstance = new PreviewDetailViewBroker();
                }
                return msInstance;
            }
        }

        public PreviewDetailViewMode PreviewDetailViewMode
        {
            get { return mMode; }
        }

        public void BeginPreviewDetailViewMode(PreviewDetailViewMode mode)
        {
            // Ending with false means the previous cell's picture is retaken before the new mode's
            // Enter runs.
            EndPreviewDetailViewMode(false);
            mMode = mode;
            mode.Enter();
        }

        public void EndPreviewDetailViewMode(bool isDeactivatingDocument)
        {
            if (mMode != null)
            {
                // mMode is cleared before Exit runs, so code reached from Exit, such as UpdateUI,
                // already sees no mode under way.
                PreviewDetailViewMode mode = mMode;
                mMode = null;
                mode.Exit(isDeactivatingDocument);
            }
        }
    }

    /// <summary>
    /// Starts editing the picture of the parts list cell given as the execute context, as an undo
    /// step.
    /// </summary>
    internal class CommandActivePreviewDetailView : CommandForModel
    {
        public CommandActivePreviewDetailView(Application application)
            : base(application)
        {
            UserName = Properties.Resources.UndoActivatePreviewDetailView;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandAcivatePreviewDetailView; }
        }

        public override bool Enabled
        {
            // Off while a mode is under way; the exit command uses the opposite test.
            get { return base.Enabled && PreviewDetailViewBroker.Instance.PreviewDetailViewMode == null; }
        }

        protected override void OnExecute()
        {
            CanvasCellPreviewDetailViewRepresentor representor = ExecuteContext as CanvasCellPreviewDetailViewRepresentor;
            if (representor == null)
            {
                return;
            }
            PreviewDetailViewMode mode = new PreviewDetailViewMode(representor);
            // The mode is entered before the transaction is created and committed, and the
            // transaction is given the mode itself.
            PreviewDetailViewBroker.Instance.BeginPreviewDetailViewMode(mode);
            TransactionForActivatePreviewDetailView transaction = new TransactionForActivatePreviewDetailView(Application.TransactionManager, mode);
            Application.TransactionManager.StartTransaction(ModelDocument, transaction);
            transaction.Commit();
        }
    }

    /// <summary>
    /// Ends the editing of a parts list cell's picture.
    /// </summary>
    internal class CommandExitPreviewDetailView : CommandForModel
    {
        public CommandExitPreviewDetailView(Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandExitDetailViewUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandExitPreviewDetailView; }
        }

        public override bool Enabled
        {
            get { return base.Enabled && PreviewDetailViewBroker.Instance.PreviewDetailViewMode != null; }
        }

        protected override void OnExecute()
        {
            // Passing false makes the cell take its picture again from the current view.
            PreviewDetailViewBroker.Instance.EndPreviewDetailViewMode(false);
        }
    }
}
