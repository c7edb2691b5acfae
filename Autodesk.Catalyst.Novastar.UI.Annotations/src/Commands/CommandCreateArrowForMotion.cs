using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    /// <summary>
    /// Command that places the selected arrows according to the motion of a component
    /// </summary>
    public class CommandCreateArrowForMotion : CommandCreateArrow
    {
        #region CommandCreateArrowForMotion Methods
        /// <summary>
        /// Collects only the selected objects that are arrows; other selected kinds are skipped,
        /// and an empty list comes back when there is no document or selection.
        /// </summary>
        private List<Arrow> GetSelectedArrows()
        {
            List<Arrow> arrows = new List<Arrow>();
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count <= 0)
            {
                return arrows;
            }

            Arrow arrow;
            foreach (var pathObjects in ModelDocument.SelectionSet)
            {
                arrow = pathObjects.Object as Arrow;
                if (arrow != null)
                {
                    arrows.Add(arrow);
                }
            }
            return arrows;
        }
        #endregion CommandCreateArrowForMotion Methods

        #region CommandCreateArrowForMotion Constructors
        /// <summary>
        /// Initialize a new instance of Arrow for motion command
        /// </summary>
        /// <param name="application">The application instance</param>
        public CommandCreateArrowForMotion(Application application)
            : base(application)
        {
            this.UserName = Resources.CommandArrowMotionUserName;
        }
        #endregion CommandCreateArrowForMotion Constructors

        #region CommandCreateArrowForMotion Properties
        /// <summary>
        /// Gets the unique identifier
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandCreateArrowForMotion;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command is enabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The command needs a model document whose active sheet is an illustration sheet
                // with an active snapshot that has a following snapshot, since motion is measured
                // between those two.
                bool enable = base.Enabled && this.Application.ActiveDocument is ModelDocument;
                if(!enable)
                {
                    return false;
                }
                var illustration = this.Application.ActiveDocument.ActiveSheet as Novastar.Components.Documents.Objects.IllustrationSheet;
                if(illustration == null)
                {
                    return false;
                }
                SnapshotSequenceEntry currSnapshot = illustration.ActiveSnapshotSequenceEntry;
                if(currSnapshot==null)
                {
                    return false;
                }
                SnapshotSequenceEntry NextSnapshot = illustration.ActiveSnapshotSequenceEntry.NextSnapshotEntry;
                if(NextSnapshot==null)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion CommandCreateArrowForMotion Properties

        #region CommandCreateArrowForMotion Override Methods
        /// <summary>
        /// Begin arrow commands
        /// </summary>
        protected override void OnExecute()
        {
            // Without selected arrows there is nothing to place, so no interactor is started.
            var arrows = GetSelectedArrows();
            if(arrows==null || arrows.Count<=0)
            {
                return;
            }
            // The interactor takes over and waits for the user to pick the part whose motion the
            // arrows should show.
            var arrowInteractor = new CommandCreateArrowForMotionInteractor(this.Application, this.ModelDocument, this,arrows);
            arrowInteractor.Begin();
        }

        /// <summary>
        /// Checks whether the selection is used when the command is active
        /// </summary>
        /// <returns>Return whether the selection is used when the commend is active</returns>
        public override bool IsSelectionUsed()
        {
            // The current selection supplies the arrows, so it must not be discarded when the
            // command starts.
            return true;
        }
        #endregion CommandCreateArrowForMotion Override Methods
    }
}
