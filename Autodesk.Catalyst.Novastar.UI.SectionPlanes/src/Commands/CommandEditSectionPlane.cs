/*
 * Starts editing of a selected section plane from the model's selection set. Enabled turns the
 * command on when any selected entry is a SectionPlane. OnExecute reads only the first entry and,
 * if it is a section plane, begins a CommandEditSectionPlaneInteractor on it while drawing is
 * suspended. CanCoExist compares the plane that a running edit interactor holds with the first
 * selection entry.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;


namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    class CommandEditSectionPlane : Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel
    {
        #region Constructors (1)
        public CommandEditSectionPlane(Application application) : base(application)
        {
            UserName = PlugIn.Statics.EditSectionPlaneCommandUserName;
        }
        #endregion Constructors
        #region Properties (2)
        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandEditSectionPlane; } 
        }
		public override bool Enabled
        {
            get
            {
                // Without a document, a selection set or at least one selected entry, the command
                // is disabled before the loop runs.
                if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }
                // Any entry counts, not only the first, so the command can be enabled while entry
                // 0 is something else.
                foreach (var p in ModelDocument.SelectionSet)
                {
                    if (p.Object is SectionPlane)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion Properties
        #region Methods (3)
        // Public Methods (2) 

        public override bool IsSelectionUsed()
        {
            // This command uses the selection set so we want to make sure it receives it once it gets launched.
            return true;
        }
        public override bool CanCoExist(Interactor activeInteractor)
        {
            CommandEditSectionPlaneInteractor editPLaneInteractor = activeInteractor as CommandEditSectionPlaneInteractor;
            // Any active interactor that is not an edit-plane interactor gets the base class
            // decision.
            if (editPLaneInteractor == null)
            {
                return base.CanCoExist(activeInteractor);
            }

            // Only entry 0 is compared, and a null entry also gets the base class decision.
            var selPath = ModelDocument.SelectionSet[0];
            if (selPath == null)
            {
                return base.CanCoExist(activeInteractor);
            }

            var elementRemovedFromSelection = editPLaneInteractor.EditPlane;
            var elementAddedToSelection = selPath.Object as SectionPlane;
            // Reselecting the plane already being edited yields false. A first entry that is not a
            // SectionPlane casts to null, which gives true unless EditPlane is also null.
            return elementRemovedFromSelection != elementAddedToSelection;
        }
        // Protected Methods (1) 

        protected override void OnExecute()
        {
            // DrawResume(true) runs whether or not an interactor started, so every suspend has a
            // matching resume.
            ModelDocument.DrawSuspend();
            var selPath = ModelDocument.SelectionSet[0];
            if (selPath != null)
            {
                // If entry 0 is not a SectionPlane, nothing begins, even when Enabled found a
                // plane later in the selection.
                var editPlane = selPath.Object as SectionPlane;
                if (editPlane != null)
                {
                    var interactor = new CommandEditSectionPlaneInteractor(Application, ModelDocument, this, editPlane, null);
                    interactor.Begin();
                }
            }
            ModelDocument.DrawResume(true);
        }
        #endregion Methods

        #region Select Other Glyph
        /// <summary>
        /// Whether or not this command is allowed to have a "Select Other" glyph displayed when it is executed.
        /// </summary>
        public override bool IsSelectOtherGlyphAllowed { get { return false; } }

        #endregion
    }
}
