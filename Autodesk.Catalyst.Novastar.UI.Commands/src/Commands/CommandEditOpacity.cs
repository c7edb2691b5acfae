/*
 * Adapts the base opacity-edit command to illustration documents by wrapping the edit in a
 * document transaction and by finding the ribbon split button that drives it. The begin hook opens
 * the transaction and the end hook closes it, so the two must be used as a pair. For any document
 * that is not an IllustrationDocument, both hooks do nothing.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Rendering;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandEditOpacity : CommandModelEditOpacity
    {
		private RibbonControl mEditControl;

        public CommandEditOpacity(Application app) : base(app)
        {
        }

		public override string UniqueIdentifier
        {
			get { return PlugIn.Globals.CommandEditOpacity; }
        }

		protected override void OnBeginEditOpacity()
		{
            IllustrationDocument illustrationDocument = ModelDocument as IllustrationDocument;
            if (illustrationDocument != null)
            {
                illustrationDocument.BeginTransaction(this, true);
            }
        }

        protected override void OnEndEditOpacity()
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
                // The control is looked up once and cached. If no context holds a split button
                // under this command's identifier, the field stays null, null is returned, and the
                // search runs again on the next access.
                if (mEditControl == null)
                {
					RibbonControlSplitButton button;
					foreach (var context in Application.ControlManager.ControlContexts)
                    {
						// The first context with a split button under this identifier wins; a
						// control of another type under the same key is skipped.
						if ((button = context.ControlDefinitions.RibbonControls[UniqueIdentifier] as RibbonControlSplitButton) != null)
                        {
							mEditControl = button;
                            break;
                        }
                    }
                }
				return mEditControl;
			}
		}
    }
}
