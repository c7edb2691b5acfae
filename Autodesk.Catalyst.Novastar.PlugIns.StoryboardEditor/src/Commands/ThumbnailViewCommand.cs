/*
 * Switches the storyboard editor to its thumbnail view and keeps the view-mode split button's
 * shown entry in step with it. OnExecute asks the editor's view factory for the thumbnail view and
 * redraws. OnUpdateUI selects entry 0 of the button while that view is active. Both find the
 * editor through the StoryboardEditor property.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;
    using Novastar.PlugIns.StoryboardEditor.HUDs;
    using Novastar.PlugIns.StoryboardEditor.Views;

    /// <summary>
    /// Switches the storyboard editor shown in the active document's window to the thumbnail view,
    /// the first entry of the ribbon's view-mode button.
    /// </summary>
    public class ThumbnailViewCommand : CommandForStoryboardEditor
    {
        public ThumbnailViewCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.ThumbnailViewCommand; }
        }

        public override bool Enabled
        {
            get { return base.Enabled && this.StoryboardEditor != null; }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            // While the command is suspended, the button is left as it is.
            if (Suspended)
                return;

            ControlContext controlContext = Application.ControlManager.ControlContexts[PlugIn.Globals.UniqueIdentifier];
            RibbonControlSplitButton srBtn = controlContext.ControlDefinitions.RibbonControls[CommandNames.CommandStoryboardViewMode] as RibbonControlSplitButton;
            StoryboardEditor storyboardEditor = StoryboardEditor;
            // Index 0 is set only when it differs, and only while the thumbnail view is active;
            // another active view leaves the button's index untouched.
            if (srBtn != null && storyboardEditor != null && storyboardEditor.ActiveView is StoryboardThumbnailView && srBtn.CurrentIndex != 0)
            {
                srBtn.CurrentIndex = 0;
            }
        }

        protected override void OnExecute()
        {
            StoryboardEditor storyboardEditor = this.StoryboardEditor;
            if (storyboardEditor != null)
            {
                // The view comes from the editor's factory; invalidating the editor and redrawing
                // the document then show it at once.
                storyboardEditor.ActiveView = storyboardEditor.StoryboardViewFactory.GetView(StoryboardViewFactory.StoryboardViewType.ThumbnailView);
                storyboardEditor.Invalidate();
                Application.ActiveDocument.Draw();
            }
        }

        /// <summary>
        /// The first storyboard editor shown in the active document's default window, or null.
        /// </summary>
        internal StoryboardEditor StoryboardEditor
        {
            get
            {
                // Any missing link from the document to its window to the window's heads-up
                // displays means there is no editor, and null is returned.
                if ((Application.ActiveDocument == null) ||
                    (Application.ActiveDocument.DefaultWindow == null) ||
                    (Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null))
                {
                    return null;
                }
                // When several storyboard editors are present, the first in the collection's order
                // is used.
                foreach (HeadsUpDisplay hud in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (hud is StoryboardEditor)
                    {
                        return hud as StoryboardEditor;
                    }
                }
                return null;
            }
        }
    }
}
