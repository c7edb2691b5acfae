/*
 * Adapts the shared colour-editing command to illustration documents. OnBeginEditColor opens a
 * document transaction and OnEndEditColor closes it, so all colour changes made between the two
 * become one undo step. The ribbon control used for editing is found by this command's identifier
 * and cached once found.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Rendering;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// The colour of the selected components, changed in one undoable step of the illustration.
    /// </summary>
    public class CommandEditColor : CommandModelEditColor
    {
        private RibbonControl mEditControl;

        public CommandEditColor(Application app) : base(app)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandEditColor; }
        }

        protected override void OnBeginEditColor()
        {
            IllustrationDocument illustrationDocument = ModelDocument as IllustrationDocument;
            if (illustrationDocument != null)
            {
                // Begin and end are paired only for illustration documents; for other documents
                // this class opens no document transaction.
                illustrationDocument.BeginTransaction(this, true);
            }
        }

        protected override void OnEndEditColor()
        {
            IllustrationDocument illustrationDocument = ModelDocument as IllustrationDocument;
            if (illustrationDocument != null)
            {
                illustrationDocument.EndTransaction();
            }
        }

        protected override RibbonControl EditControl
        {
            get
            {
                // The search repeats on each get until a control is found. After that the cached
                // control is returned without looking again.
                if (mEditControl == null)
                {
                    foreach (var context in Application.ControlManager.ControlContexts)
                    {
                        // The first control context with a RibbonControls entry under
                        // UniqueIdentifier wins. If no context has one, the assignment leaves
                        // mEditControl null.
                        if ((mEditControl = context.ControlDefinitions.RibbonControls[UniqueIdentifier]) != null)
                        {
                            break;
                        }
                    }
                }
                return mEditControl;
            }
        }
    }
}
