/*
 * Toggles view options on the storyboard editor heads-up display shown in the active document's
 * default window. OnExecute reads the ribbon button that triggered it and uses its identifier to
 * flip either ShowTiming or ShowCaption. When timing is toggled, it also swaps the active view
 * between the thumbnail and detail views taken from the editor's view factory. The
 * StoryboardEditor property finds the editor again on every access by scanning the window's
 * heads-up displays. After any button-driven execution, the active document is redrawn if one
 * exists.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// Command that toggles the storyboard editor view options.</summary>
    public class SetViewOptionCommand :Command
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SetViewOptionCommand class.</summary>
        /// <param name="application">The application the command belongs to.</param>
        public SetViewOptionCommand(Application application)
            : base(application)
        {
        }
        #endregion

        #region Properties

        /// <summary>Gets the UID of the command instance.</summary>
        public override string UniqueIdentifier
        {
            get { return Globals.SetViewOptionCommand; }
        }

        /// <summary>
        /// Always true, so the command can run even when no editor is present; OnExecute checks for
        /// a missing editor itself.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
#endregion

        #region Methods


        /// <summary>
        /// Performs the action defined for the command</summary>
        protected override void OnExecute()
        {
            // The option is chosen by the triggering button's identifier. Any other execute
            // context, including none, ends the command without a redraw.
            RibbonControlButton btn = this.ExecuteContext as RibbonControlButton;
            if (btn == null)
                return;

            if (btn.UniqueIdentifier == Globals.UniqueIdViewOptionShowTiming)
            {
                //Switch flag
                if (this.StoryboardEditor != null)
                {
                    this.StoryboardEditor.ShowTiming = !this.StoryboardEditor.ShowTiming;

                    //switching view
                    if (this.StoryboardEditor.ShowTiming && this.StoryboardEditor.ActiveView is StoryboardThumbnailView)
                    {
                        // Turning timing on while thumbnails are shown switches to the detail
                        // view. This check and the one below test opposite flag values, so at most
                        // one view swap happens per execution.
                        StoryboardView overlayView = this.StoryboardEditor.StoryboardViewFactory.GetView(StoryboardViewFactory.StoryboardViewType.DetailView);

                        this.StoryboardEditor.ActiveView = overlayView;
                        this.StoryboardEditor.Invalidate();
                        //Completely redraw
                        this.Application.ActiveDocument.Draw();

                    }
                    // Turning timing off while the detail view is active switches back to
                    // thumbnails. If the active view already matches the new flag, no swap
                    // happens.
                    if (!this.StoryboardEditor.ShowTiming && this.StoryboardEditor.ActiveView is StoryboardDetailView)
                    {
                        StoryboardView overlayView = this.StoryboardEditor.StoryboardViewFactory.GetView(StoryboardViewFactory.StoryboardViewType.ThumbnailView);

                        this.StoryboardEditor.ActiveView = overlayView;
                        this.StoryboardEditor.Invalidate();
                        //Completely redraw
                        this.Application.ActiveDocument.Draw();

                    }
                }
            }
            else if (btn.UniqueIdentifier == Globals.UniqueIdViewOptionShowCaption)
            {
                if (this.StoryboardEditor != null)
                {
                    // The caption toggle changes only the flag. The display updates through the
                    // document redraw at the end of OnExecute.
                    this.StoryboardEditor.ShowCaption = !this.StoryboardEditor.ShowCaption;

                }
            }
            // Runs after either branch, and also when the button identifier matches neither
            // option.
            if (this.Application.ActiveDocument != null)
                this.Application.ActiveDocument.Draw();
        }
        #endregion

         //Gets the storyboard editor, assuming it's the only instance
        internal HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                HUDs.StoryboardEditor editor = null;
                // Returns null when the document, its default window or its heads-up display list
                // is missing.
                if (this.Application.ActiveDocument == null ||
                    this.Application.ActiveDocument.DefaultWindow == null ||
                    this.Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null)
                    return null;

                // The first StoryboardEditor found wins; any later ones in the list are never
                // returned.
                foreach (HeadsUpDisplay h in this.Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (h is HUDs.StoryboardEditor)
                    {
                        editor = h as HUDs.StoryboardEditor;
                        break;
                    }
                }

                return editor;
            }
        }
    }
}
