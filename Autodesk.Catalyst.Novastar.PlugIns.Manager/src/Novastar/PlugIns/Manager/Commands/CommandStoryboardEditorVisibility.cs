// "Catalyst" C# classes
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;



namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Commands
{
    /// <summary>
    /// Storyboard Editor command.
    /// </summary>
    internal class CommandStoryboardEditorVisibility : Command
    {
        /// <summary>
        /// Create a new instance of CommandStoryboardEditorVisibility.
        /// </summary>
        /// <param name="application"></param>
        public CommandStoryboardEditorVisibility(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CommandStoryboardEditorVisibility() {}

        /// <summary>
        /// Flags that determine whether a command can execute based on the current selection.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// The unique interface of each command.  This must be unique for each command class that is created.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandStoryboardEditorVisibility;
            }
        }

        /// <summary>
        /// Override implementation of the command execution.
        /// </summary>
        protected override void OnExecute()
        {
            // Does nothing, leaving Pressed unchanged, unless the active document is a
            // ModelDocument.
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument == null)
                return;

            Objects.Manager manager = Objects.Manager.GetManagerForDocument(modelDocument);
            // Stays false when the active document has no manager, so the loop below then hides
            // the editor in every other document.
            bool showVisibility = false;
            if (manager != null)
            {
                showVisibility = manager.ToggleStoryboardEditorVisibility();
                Pressed = showVisibility;
            }

            // Other documents are set to the active document's new state rather than toggled, so
            // all tracked documents end up agreeing; every Storyboard Editor HUD in a document is
            // set, not just the first.
            foreach (Document document in Application.Documents)
            {
                // Hide or show the Storyboard Editor for all other documents as well
                if (document != modelDocument)
                {
                    manager = Objects.Manager.GetManagerForDocument(document);
                    if (manager != null)
                    {
                        foreach (Objects.DockedHeadsUpDisplay dockedHeadsUpDisplay in manager.DockedHeadsUpDisplays)
                        {
                            if (dockedHeadsUpDisplay.HeadsUpDisplay is StoryboardEditor.HUDs.StoryboardEditor)
                            {
                                dockedHeadsUpDisplay.Visible = showVisibility;
                            }
                        }
                    }
                }
            }
            
            // Only the active document is redrawn.
            modelDocument.Draw();
        }

        /// <summary>
        /// Updates the pressed state from the Storyboard Editor visibility.
        /// </summary>
        public override void OnUpdateUI()
        {
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument == null)
                return;

            Objects.Manager manager = Objects.Manager.GetManagerForDocument(modelDocument);
            if (manager != null)
            {
                // Pressed follows the first Storyboard Editor HUD found; with no manager or no
                // such HUD it keeps its previous value.
                foreach (Objects.DockedHeadsUpDisplay dockedHeadsUpDisplay in manager.DockedHeadsUpDisplays)
                {
                    if (dockedHeadsUpDisplay.HeadsUpDisplay is StoryboardEditor.HUDs.StoryboardEditor)
                    {
                        Pressed = dockedHeadsUpDisplay.Visible;
                        break;
                    }
                }
            }
            
            base.OnUpdateUI();
        }
    }
}
