/*
 * Toggles the storyboard editor to another view by reading the current view type and executing the
 * matching registered view command. The private StoryboardEditor property searches the active
 * document's default window for the first StoryboardEditor heads-up display. Enabled and
 * GetNextViewCommand both rely on that property. Repeated toggles alternate between the action and
 * thumbnail views, and the detail view always leads to the action view.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class ToggleViewsCommand : CommandForStoryboardEditor
    {
        public ToggleViewsCommand(Application application)
            : base(application)
        {

        }

        public override string UniqueIdentifier
        {
            get { return Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.ToggleViewsCommand; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        public override bool Enabled
        {
            // The command is enabled only when the base allows it and a StoryboardEditor display
            // is found.
            get { return base.Enabled && StoryboardEditor != null; }
        }

        protected override void OnExecute()
        {
            Command command = GetNextViewCommand();
            // A null result, for example when no editor or view factory exists, makes execution a
            // no-op.
            if (command != null)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// The display list is enumerated again on every read, so GetNextViewCommand performs the
        /// search up to three times.
        /// </summary>
        private Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor hud = null;

                if (Application.ActiveDocument == null ||
                    Application.ActiveDocument.DefaultWindow == null ||
                    Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null)
                {
                    return null;
                }

                // Only the first StoryboardEditor display counts, because the loop breaks on the
                // first match.
                foreach (HeadsUpDisplay hud1 in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (hud1 is Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                    {
                        hud = hud1 as Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                        break;
                    }
                }

                return hud;
            }
        }

        private Command GetNextViewCommand()
        {
            if (StoryboardEditor == null || StoryboardEditor.StoryboardViewFactory == null)
            {
                return null;
            }

            Command command = null;

            StoryboardViewFactory.StoryboardViewType currentViewType = StoryboardEditor.StoryboardViewFactory.CurrentViewType;

            // The mapping is action to thumbnail, thumbnail to action, detail to action, and any
            // other type to thumbnail. So starting in the detail view, two toggles lead to action
            // and then to thumbnail.
            switch (currentViewType)
            {
                case StoryboardViewFactory.StoryboardViewType.ActionView:
                    command = Application.CommandManager.Commands[Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.ThumbnailViewCommand];
                    break;
                case StoryboardViewFactory.StoryboardViewType.ThumbnailView:
                    command = Application.CommandManager.Commands[Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.ActionViewCommand];
                    break;
                case StoryboardViewFactory.StoryboardViewType.DetailView:
                    command = Application.CommandManager.Commands[Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.ActionViewCommand];
                    break;
                default:
                    command = Application.CommandManager.Commands[Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.ThumbnailViewCommand];
                    break;
            }
            
            return command;
        }
    }
}
