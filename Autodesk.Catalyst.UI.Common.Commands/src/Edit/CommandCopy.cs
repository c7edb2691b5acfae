using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    /// <summary>
    /// Clears the clipboard and records the source document; FireClipboardCopy handlers then add
    /// the content.
    /// </summary>
    internal class CommandCopy : Command
    {
        public CommandCopy(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandCopy; }
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // The context is created before the clipboard is cleared; the event is raised only
            // after the source document is set.
            var context = new ApplicationEventClipboardCopyContext (Application, Application.ActiveDocument);
            // clear clipboard
            Application.Clipboard.Clear();

            // set source document to current doc
            Application.Clipboard.SourceDocument = Application.ActiveDocument;
            // FireClipboardCopy adds selected items to the clipboard
            Application.ApplicationEvents.FireClipboardCopy(context);
        }

        /// <summary>
        /// Refused while a creating interaction is active; otherwise FireClipboardCopyPermitted
        /// handlers decide, starting from true.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                var context = new ApplicationEventClipboardQueryContext (Application, Application.ActiveDocument);
                // if there's handlers for this event, true will return as all handlers of this event will return true.

                // add apply logic that copy is only allowed when active document exist and it's not in a create interaction
                context.IsPermitted = true;

                if(Application.ActiveDocument != null && Application.ActiveDocument.Interactors != null && Application.ActiveDocument.Interactors.ActiveInteractor != null)
                {
                    var commandInteractor = Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                    if(commandInteractor != null)
                    {
                        context.IsPermitted = !commandInteractor.IsCreating;
                    }
                }

                if(!context.IsPermitted)
                {
                    return context.IsPermitted;
                }

                Application.ApplicationEvents.FireClipboardCopyPermitted(context);
                return context.IsPermitted;
            }
        }
    }
}
