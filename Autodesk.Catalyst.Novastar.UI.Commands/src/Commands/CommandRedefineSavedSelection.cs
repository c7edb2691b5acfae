/*
 * Starts the interactive redefinition of saved selections. The ribbon control that launched the
 * command carries a list of SavedSelection objects in its Tag. OnExecute clears the document's
 * current selection, then hands that list to a new CommandRedefineSavedSelectionInteractor and
 * begins it.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandRedefineSavedSelection : CommandForModel
    {
        public CommandRedefineSavedSelection(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandRedefineSavedSelection; }
        }

        protected override void OnExecute()
        {
            // Clearing first means the picks that follow become the new contents, rather than
            // being added to whatever was already selected.
            ModelDocument.SelectionSet.Clear();

            CommandRedefineSavedSelectionInteractor csInteractor = new CommandRedefineSavedSelectionInteractor(Application, ModelDocument, this, GetContext());
            csInteractor.Begin();
        }

        /// <summary>
        /// Returns null when the launcher is not a RibbonControl or its Tag is not a
        /// List&lt;SavedSelection&gt;. The interactor then commits nothing.
        /// </summary>
        private List<SavedSelection> GetContext()
        {
            var control = ExecuteContext as RibbonControl;
            if (control != null)
                return control.Tag as List<SavedSelection>;
            
            return null;
        }
    }
}
