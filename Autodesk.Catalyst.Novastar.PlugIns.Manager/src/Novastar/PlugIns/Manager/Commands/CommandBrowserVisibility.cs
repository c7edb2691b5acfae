using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects;


namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Commands
{
    /// <summary>
    /// Browser visibility command.
    /// </summary>
    internal class CommandBrowserVisibility : Command
    {
        /// <summary>
        /// Create a new instance of CommandBrowserVisibility.
        /// </summary>
        /// <param name="application"></param>
        public CommandBrowserVisibility(Application application) : base(application) { }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CommandBrowserVisibility() { }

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
                return Globals.CommandBrowserVisibility;
            }
        }

        /// <summary>
        /// Override implementation of the command execution.
        /// </summary>
        protected override void OnExecute()
        {
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument == null)
                return;
            // The toggle also requires the active sheet to be a ModelSheet3D; otherwise nothing
            // changes.
            ModelSheet3D modelSheet = modelDocument.ActiveModelSheet as ModelSheet3D;
            if (modelSheet == null)
                return;

            // The draw happens before the browser visibility changes; nothing in this method
            // redraws after the toggle.
            modelDocument.Draw();
            Objects.Manager manager = Objects.Manager.GetManagerForDocument(modelDocument);
            // Stays false when the active document has no manager, so every other document's
            // browser is then hidden.
            bool showVisibility = false;
            if (manager != null)
            {
                showVisibility = manager.ToggleBrowserVisibility();
                this.Pressed = showVisibility;
            }

            // Other documents copy the active document's new state instead of toggling, keeping
            // all tracked documents in step; each BrowserHUD found is set.
            foreach (Document document in Application.Documents)
            {
                // Hide or show the browser for all other documents as well
                if (document != modelDocument)
                {
                    manager = Objects.Manager.GetManagerForDocument(document);
                    if (manager != null)
                    {
                        foreach (DockedHeadsUpDisplay dockedHeadsUpDisplay in manager.DockedHeadsUpDisplays)
                        {
                            if (dockedHeadsUpDisplay.HeadsUpDisplay is BrowserHUD)
                            {
                                dockedHeadsUpDisplay.Visible = showVisibility;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the pressed state from the browser visibility.
        /// </summary>
        public override void OnUpdateUI()
        {
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument == null)
                return;
            
            Objects.Manager manager = Objects.Manager.GetManagerForDocument(modelDocument);
            if (manager != null)
            {
                // Pressed follows the first BrowserHUD found; with no manager or no BrowserHUD it
                // keeps its previous value. Unlike OnExecute, no ModelSheet3D check is made here.
                foreach (DockedHeadsUpDisplay dockedHeadsUpDisplay in manager.DockedHeadsUpDisplays)
                {
                    if (dockedHeadsUpDisplay.HeadsUpDisplay is BrowserHUD)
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
