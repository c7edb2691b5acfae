/*
 * Implements the Cut command: on execute it empties the application clipboard, records the active
 * document as the clipboard's source, fires the clipboard-cut application event and then redraws
 * the document. Its Enabled check first refuses while an active model interactor is creating, and
 * only otherwise lets listeners of the cut-permitted event decide.
 */
#region Using directives


using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    internal class CommandCut : Command
    {
        #region Public Methods

        public CommandCut(Application application)
            : base(application)
        {
        }

        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandCut;
            }
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // Without an application or an active document there is nothing to cut, so the command
            // returns without touching the clipboard.
            if (null == base.Application || null == base.Application.ActiveDocument)
                return;

            // The context is built before the clipboard changes and carries the document that was
            // active when the command ran.
            ApplicationEventClipboardCutContext context = new ApplicationEventClipboardCutContext(
                base.Application, base.Application.ActiveDocument);

            //
            // empty the clipboard
            //

            base.Application.Clipboard.Clear();

            //
            // store the document pointer in the clipboard
            //

            base.Application.Clipboard.SourceDocument = base.Application.ActiveDocument;

            //
            // fire the cut event and cut the stuff in the clipboard
            //

            base.Application.ApplicationEvents.FireClipboardCut(context);

            //
            // redraw the view window
            //

            base.Application.ActiveDocument.Draw();
        }

        public override bool Enabled
        {
            get
            {
                // find out if the Clipboard can be used, also while an interactor is active
                ApplicationEventClipboardQueryContext context = new ApplicationEventClipboardQueryContext(base.Application, base.Application.ActiveDocument);

                // Starts as permitted; only the interactor check below or an event listener can
                // turn it off.
                context.IsPermitted = true;

                // Each link is null-checked because Enabled may be polled when there is no
                // document or no running interactor.
                if ((base.Application.ActiveDocument != null) && (base.Application.ActiveDocument.Interactors != null) && (base.Application.ActiveDocument.Interactors.ActiveInteractor != null))
                {
                    CommandForModelInteractor tester = base.Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                    if (tester != null)
                    {
                        // While a model interactor is in the middle of creating something, cutting
                        // is refused.
                        context.IsPermitted = !tester.IsCreating;
                    }
                }

                // A refusal here returns early, so cut-permitted listeners are never asked.
                if (context.IsPermitted == false)
                {
                    return context.IsPermitted;

                }

                // Listeners may set IsPermitted to false on the shared context, and its final
                // value is the result.
                base.Application.ApplicationEvents.FireClipboardCutPermitted(context);

                return context.IsPermitted;
            }
        }

        #endregion
    }
}
