/*
 * Holds the shared state of one entry in the storyboard editor's sequence. That state is the
 * SequenceEntry it was built with, plus an activated flag and a selected flag that callers set
 * directly. Select sends selection through the owning StoryboardEditor HUD's active view and then
 * redraws the active document. Update and PerformLayout are empty hooks that subclasses may
 * override.
 */
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Cat = Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    /// <summary>
    ///  This the base class for a Storyboard or Snapshot Sequence Entry.
    /// </summary>
    public class SequenceEntryControl :  Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        #region Constructors

        public SequenceEntryControl(HeadsUpDisplay headsUpDisplay, SequenceEntry sequenceEntry)
            : base(headsUpDisplay)
        {

            // The entry is stored once here, and the base class only exposes it read-only through
            // SequenceEntry.
            mSequenceEntry = sequenceEntry;
        }

        #endregion
        #region FIELDS
        
        private bool mActivated;
        private bool mSelected;

        private SequenceEntry mSequenceEntry;
        #endregion


        #region PROPERTIES
        public bool Activated
        {
            get { return mActivated; }
            set {  mActivated = value; }
        }

        #endregion
        #region METHODS

        internal void Select()
        {
            // Select does nothing when the control's HUD is not a StoryboardEditor, so a control
            // hosted in any other HUD cannot be selected this way.
            HUDs.StoryboardEditor activeHUD = HeadsUpDisplay as HUDs.StoryboardEditor;
            if (activeHUD == null)
                return;
            activeHUD.ActiveView.Select(this);
            // The redraw follows the view's selection so that the changed selection becomes
            // visible straight away.
            Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.Draw();
        }


        #endregion
        #region Overrides

        public virtual SequenceEntry SequenceEntry
        {
            get { return mSequenceEntry; }
        }

        /// <summary>
        /// Setting this only stores the flag and draws nothing, unlike Select, which goes through
        /// the active view and redraws.
        /// </summary>
        public virtual bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        public virtual void Update()
        {
        }
        public virtual void PerformLayout()
        {

        }
        #endregion

    }
}
