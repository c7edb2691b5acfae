/*
 * Activates the document that owns the window before the active document's default window. The
 * command is enabled only when more than one document is open and the active document is a
 * ModelDocument. If GetPrevious returns null, nothing is activated.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
    {
    /// <summary>
    /// Provides functionality for the CommandPreviousWindow.
    /// </summary>
    internal class CommandPreviousWindow : Command
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">An instance of the application.</param>
        public CommandPreviousWindow(Application application) :
            base(application)
            {
            }

        public override string UniqueIdentifier
            {
            get { return Names.Commands.CommandPreviousWindow; }
            }
        
        public override bool Enabled
            {
            get { return base.Enabled && Application.Documents.Count > 1 && Application.ActiveDocument as ModelDocument != null; }
            }

        protected override void OnExecute()
            {
            // The active document's default window is used as the starting point for finding the
            // previous window.
            Window window = Application.Windows.GetPrevious(Application.ActiveDocument.DefaultWindow);
            if (window != null)
                {
                window.Document.Activate();
                }
            }
        }
    }
