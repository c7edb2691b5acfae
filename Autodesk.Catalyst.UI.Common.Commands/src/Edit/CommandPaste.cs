using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Utils;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    internal class CommandPaste : Command
    {
        public CommandPaste(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandPaste; }
        }
        
        /// <summary>
        /// Non-interrupting, so pasting does not end the active command.
        /// </summary>
        public override bool IsInterrupting()
        {
            return false;
        }
        
        protected override void OnExecute()
        {
            // The paste itself is done by handlers of FireClipboardPaste; this command only raises
            // the event.
            var context = new ApplicationEventClipboardPasteContext (Application, Application.ActiveDocument);
            // fire FireClipboardPaste
            // the PastObjectTool takes last pick point and marks the pasted objects (the filter), then fires FireToolStarted with the tool,
            //  and finally calls FireToolExecute, that starts the tool with the mouse captured to allow for the immediate insertion of the chosen objects at the cursor point (after the first click)
            Application.ApplicationEvents.FireClipboardPaste(context);
        }

        /// <summary>
        /// Needs non-empty clipboard contents and no creating interaction; handlers of
        /// FireClipboardPastePermitted may still veto.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                var context =
                    new ApplicationEventClipboardQueryContext (Application, Application.ActiveDocument);
                context.IsPermitted = Application.Clipboard.Contents.Count > 0;

                if(Application.ActiveDocument != null && Application.ActiveDocument.Interactors != null && Application.ActiveDocument.Interactors.ActiveInteractor != null)
                {
                    var commandInteractor = Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                    if(commandInteractor != null)
                    {
                        // This overwrites the clipboard check. With a non-creating interactor
                        // active, the result becomes true even when the clipboard is empty, unless
                        // a handler vetoes.
                        context.IsPermitted = !commandInteractor.IsCreating;

                        if(!context.IsPermitted)
                        {
                            return context.IsPermitted;
                        }
                    }
                }

                Application.ApplicationEvents.FireClipboardPastePermitted(context);
                return context.IsPermitted;
            }
        }
    }
}
