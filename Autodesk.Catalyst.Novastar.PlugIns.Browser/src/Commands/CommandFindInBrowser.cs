namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Commands
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn;

    /// <summary>
    /// Find object in browser
    /// </summary>
    public class CommandFindInBrowser : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandFindInBrowser"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandFindInBrowser(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Determines whether this command instance is exclusive or not.
        /// </summary>
        /// <returns>
        /// <c>true</c> if exclusive; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// Determines whether this command instance uses selection or not.
        /// </summary>
        /// <returns>
        /// <c>true</c> if selection; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Gets a unique identifier string used to identify this command instance.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandFindInBrowser;
            }
        }

        /// <summary>
        /// Determines whether this command instance is currently interrupting.
        /// </summary>
        /// <returns>
        /// <c>true</c> if interrupting; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// Called when this command instance is executed.
        /// </summary>
        protected override void OnExecute()
        {
            // Get active document if its a drawing
            ModelDocument activeDoc = this.Application.ActiveDocument as ModelDocument;
            if (activeDoc == null)
            {
                return;
            }

            // Get the browser window
            BrowserHUD browser = null;
            // Only the first BrowserHUD in the default window is used.
            foreach (HeadsUpDisplay hud in activeDoc.DefaultWindow.HeadsUpDisplays)
            {
                if (hud is BrowserHUD)
                {
                    browser = hud as BrowserHUD;
                    break;
                }
            }

            if (browser == null)
            {
                return;
            }

            TreeNode selectedNode = null;
            foreach (TreeNode node in browser.BrowserTree.SelectedNodes)
            {
                // Saved-selection nodes are skipped, and only the first other selected node is
                // revealed.
                if (node is SavedSelectionGroupNode || node is SavedSelectionNode || node is SavedSelectionItemNode)
                {
                    continue;
                }

                selectedNode = node;
                break;
            }

            if (selectedNode == null)
            {
                return;
            }

            // Expand parent nodes if needed.
            TreeNode temp = selectedNode.Parent;
            // Every ancestor up to the root is expanded, not just the direct parent.
            while (temp != null)
            {
                if (!temp.Expanded)
                {
                    temp.Expanded = true;
                }

                temp = temp.Parent;
            }

            // Refresh the browser layout
            browser.Invalidate();

            // Calculate if it needs to be scroll or not to get it visible
            float newScrollValue = 0f;
            // A node already fully inside the scrollbar's visible band needs no scrolling, so this
            // returns before scrolling or redrawing.
            if (browser.BrowserTree.VerticalScrollBar.ControlExtents.Contains(selectedNode.Extents))
            {
                return;
            }

            if (selectedNode.Extents.Top < browser.BrowserTree.VerticalScrollBar.ControlExtents.Top)
            {
                // The offset is negative when the node is above the band. The scaling maps pixels
                // to scrollbar units using the band-to-tree height ratio. For example, Top 40,
                // band Top 100, band height 200 and tree height 800 give -60, then 200 * -60 / 800
                // = -15.
                int visibleValue = selectedNode.Extents.Top - browser.BrowserTree.VerticalScrollBar.ControlExtents.Top;
                newScrollValue = browser.BrowserTree.VerticalScrollBar.ControlExtents.Height * visibleValue / browser.BrowserTree.Extents.Height;
            }
            else if (selectedNode.Extents.Top > browser.BrowserTree.VerticalScrollBar.ControlExtents.Bottom)
            {
                // Below the band, the band height is subtracted from the node's top. For example,
                // Top 500, band height 200 and tree height 800 give 300, then 200 * 300 / 800 =
                // 75.
                int visibleValue = selectedNode.Extents.Top - browser.BrowserTree.VerticalScrollBar.ControlExtents.Height;
                newScrollValue = browser.BrowserTree.VerticalScrollBar.ControlExtents.Height * visibleValue / browser.BrowserTree.Extents.Height;
            }

            // Scroll if needed
            browser.BrowserTree.VerticalScrollBar.Scroll((int)newScrollValue);
            activeDoc.Draw();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            get
            {
                if (this.Application.ActiveDocument != null
                    && this.Application.ActiveDocument.Interactors != null
                    && this.Application.ActiveDocument.Interactors.ActiveInteractor != null)
                {
                    CommandForModelInteractor commandInteractor = this.Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;
                    // While a command interactor is active, only IsCreating decides; base.Enabled
                    // and the document type are not checked.
                    if (commandInteractor != null)
                    {
                        return !commandInteractor.IsCreating;
                    }
                }

                return base.Enabled && this.Application.ActiveDocument is ModelDocument;
            }
        }
    }
}
