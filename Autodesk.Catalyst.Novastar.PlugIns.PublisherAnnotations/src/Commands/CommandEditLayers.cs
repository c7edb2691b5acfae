using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.UI;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    /// <summary>
    /// Command that opens the layer editor for the one 2D view instance currently selected, and
    /// restores that selection if the editor leaves it empty.
    /// </summary>
    class CommandEditLayers : CommandForModel
    {
        public CommandEditLayers(Application application)
            : base(application)
        {
            // initializes the user name.
            this.UserName = Properties.Resources.CommandEditLayersName;
        } // CommandEditLayers

        private IllustrationDocument IllustrationDocument
        { get { return this.ModelDocument as IllustrationDocument; } }

        public override string UniqueIdentifier
        { get { return Plugin.Globals.CommandEditLayers; } } // UniqueIdentifier

        public override bool Enabled
        {
            get
            {
                // modelless.
                if (false == base.Enabled) return false;
                // document not open.
                if ((null == this.IllustrationDocument) || (null == this.ModelDocument.SelectionSet)) return false;
                // not exactly one 2D view selected.
                TwoDViewInstance view = null;
                // Every selected object is cast to a 2D view; a non-view entry yields null and
                // disables the command.
                foreach (TwoDViewInstance currentView in this.ModelDocument.SelectionSet.Cast<TypedPathedObject>().Select<TypedPathedObject, TwoDViewInstance>
                (typedPathedObject => { return typedPathedObject.Object as TwoDViewInstance; })) {
                    if (null == currentView) return false;
                    // Several paths to the same view instance still count as one view; only a
                    // second distinct view disables the command.
                    if ((null != view) && (view != currentView)) return false;
                    view = currentView;
                }
                // enable.
                return (null != view);
            }
        } // Enabled

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        } // OnUpdateUI

        public override bool IsSelectionUsed()
        {
            // this command uses the selection to figure out which 2D view to edit.
            return true;
        } // IsSelectionUsed

        public override bool IsExclusive()
        {
            // this command must be able to run in parallel with other commands.
            return false;
        } // IsExclusive

        /// <summary>
        /// Enabled guarantees at least one selected entry and that all entries are the same view,
        /// so the first entry is representative.
        /// </summary>
        protected override void OnExecute()
        {
            PathedObject selectedPath = this.ModelDocument.SelectionSet[0];
            TwoDViewInstance view = (this.ModelDocument.SelectionSet[0]).Object as TwoDViewInstance;
            if (null == view) return;

            // edit 2D layers of this view.
            LayerForm.EditLayers(IllustrationDocument, view, view.LayerStyles);

            // If the user delete all selections, it is possible that the user
            // intends to edit a 2D view, but the the respective component has
            // been filtered out from the document selection set. Rather, we
            // should revert the selection set to what it was before.
            if (0 == this.ModelDocument.SelectionSet.Count)
            {
                // Re-adds the path captured before the editor ran, so the selection is never left
                // empty after editing.
                this.ModelDocument.SelectionSet.Add(selectedPath);
                this.ModelDocument.SelectionSet.HighlightSelections = true;
            }
        } // OnExecute
    } // CommandEditLayers
}
