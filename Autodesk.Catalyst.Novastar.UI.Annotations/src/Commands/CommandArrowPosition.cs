/*
 * Enabled offers the command only while the selection holds an arrow. Executing it just starts a
 * triad interactor that gets the same application, document and this command. The command keeps no
 * state of its own.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Moves the selected arrows with the move triad.
    /// </summary>
    internal class CommandArrowPosition : CommandForModel
    {
        public CommandArrowPosition(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandArrowPosition; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// True only when the base allows it and at least one selected object is an Arrow. Other
        /// objects in the selection don't stop it, so a part plus an arrow enables it. A null or
        /// empty selection gives false.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled || ModelDocument.SelectionSet == null)
                {
                    return false;
                }
                foreach (PathedObject selected in ModelDocument.SelectionSet)
                {
                    if (selected.Object is Arrow)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected override void OnExecute()
        {
            // The interactor is made and begun here and is not kept in a field.
            new CommandTriadInteractor(Application, ModelDocument, this).Begin();
        }
    }
}
