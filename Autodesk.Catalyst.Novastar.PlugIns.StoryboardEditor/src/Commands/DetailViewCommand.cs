/*
 * Switches a storyboard editor heads-up display to its detail view. The editor is either the one
 * that owns the context-menu item the command was run from, or the first storyboard editor in the
 * active document's default window. The StoryboardEditor property looks up that window editor
 * again on each access. Enabled and OnUpdateUI both depend on it, so the command is available only
 * while such an editor is shown. OnUpdateUI also sets the view-mode split button to index 1 while
 * the detail view is active.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using System.Linq;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Transactions;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// Command to switch the storyboard editor to the detail view
    /// </summary>
    public class DetailViewCommand : CommandForStoryboardEditor
    {
        public DetailViewCommand(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.DetailViewCommand;
            }
        }

        public override bool Enabled
        {
            // Only the editor in the default window is checked here. An editor reached through a
            // context menu does not count.
            get { return base.Enabled && (StoryboardEditor != null); }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            // While the command is suspended, the ribbon control is left untouched.
            if (Suspended)
            {
                return;
            }

            ControlContext ControlContext = Application.ControlManager.ControlContexts[PlugIn.Globals.UniqueIdentifier];
            string key = Names.Commands.CommandStoryboardViewMode;
            // The cast gives null when the control is not a split button, and the next check skips
            // that case.
            RibbonControlSplitButton control = ControlContext.ControlDefinitions.RibbonControls[key] as RibbonControlSplitButton;
            if(control != null && StoryboardEditor != null)
            {
                // The index is changed only when the detail view is active. In any other view it
                // keeps its current value.
                if (StoryboardEditor.ActiveView is StoryboardDetailView)
                {
                    // Update the checked item.
                    control.CurrentIndex = 1;
                }
            }
        }

        // Function to execute
        protected override void OnExecute()
        {
            // When the context is a context-menu item whose display is not a storyboard editor,
            // nothing happens, because the else branch is not taken.
            if (ExecuteContext != null && ExecuteContext is ContextMenuHeadsUpDisplayItemSource)
            {
                HeadsUpDisplayItem headsUpDisplayItem = (ExecuteContext as ContextMenuHeadsUpDisplayItemSource).HeadsUpDisplayItem;
                if (headsUpDisplayItem.HeadsUpDisplay is HUDs.StoryboardEditor)
                {
                    HUDs.StoryboardEditor storyboardEditor = headsUpDisplayItem.HeadsUpDisplay as HUDs.StoryboardEditor;
                    global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardView currentView = storyboardEditor.StoryboardViewFactory.GetView(global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardViewFactory.StoryboardViewType.DetailView);
                    storyboardEditor.ActiveView = currentView;
                    // This path returns without invalidating the editor or redrawing the document,
                    // unlike the branch below.
                    return;
                }
            }
            else if(StoryboardEditor != null)
            {
                // The view factory supplies the detail view by its type, and that view becomes the
                // active view.
                global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardView currentView = StoryboardEditor.StoryboardViewFactory.GetView(global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardViewFactory.StoryboardViewType.DetailView);
                StoryboardEditor.ActiveView = currentView;

                // The editor is invalidated and then the active document is redrawn, so the new
                // view is shown.
                StoryboardEditor.Invalidate();
                Application.ActiveDocument.Draw();
            }                      
        }

        /// <summary>
        /// Get the storyboard editor from the document window
        /// </summary>
        /// <returns>storyboard editor, or null if none is shown</returns>
        internal HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                // The result stays null when the active document, its default window or its
                // display list is missing, or when no storyboard editor is found.
                HUDs.StoryboardEditor inplaceEditText = null;

                if ((Application.ActiveDocument == null) || (Application.ActiveDocument.DefaultWindow == null)
                || (Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null))
                {
                    return null;
                }

                foreach (HeadsUpDisplay headsUpDisplay in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    // The first storyboard editor in the list wins. The loop stops there.
                    if (headsUpDisplay is HUDs.StoryboardEditor)
                    {
                        inplaceEditText = headsUpDisplay as HUDs.StoryboardEditor;
                        break;
                    }
                }
                return inplaceEditText;
            }
        }
    }
}
