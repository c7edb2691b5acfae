/*
 * Extends the triad modifier of a CommandMoveInteractor with a MoveOptionsHUD overlay and control
 * of the interactor's TriadHUDsDecorator editors form. Adding the visualization shows the HUD and
 * resumes the editors, and removing it hides both. A drag hides only the HUD, and drag end shows
 * it again without resuming the editors. CloseHUD ends and detaches the decorator, after which the
 * show and hide paths skip the editors. Align and snap share one byte of bit flags, and while
 * neither is set the active component follows the contextual component.
 */
#region Available Namespaces
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.HUDs;
#endregion

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
	public class AdvanceTriadModifier : Autodesk.Catalyst.Components.Modifiers.Triad.Objects.TriadModifier
    {
        private Autodesk.Catalyst.Novastar.UI.Commands.HUDs.MoveOptionsHUD mMoveOptionsHUD;
        private Autodesk.Catalyst.Novastar.UI.Commands.Commands.CommandMoveInteractor mMoveInteractor;
        /// <summary>
        /// Holds Mode values as bit flags, with Align as bit 1 and Snapping as bit 2, so both set
        /// gives 3, which has no named member.
        /// </summary>
        private Mode mMode;
        private Autodesk.Catalyst.Components.Framework.Objects.ModifierComponent mSelectedComponent;
        private enum Mode : byte
        {
            Default,
            Align,
            Snapping,
        }
        /// <summary>
        /// The triad starts at the identity transform, and the interactor is kept to reach its
        /// TriadHUDsDecorator.
        /// </summary>
        public AdvanceTriadModifier(Autodesk.Catalyst.Components.Model.Objects.ModelDocument document, Autodesk.Catalyst.Novastar.UI.Commands.Commands.CommandMoveInteractor interactor)
        : base(document, Autodesk.Catalyst.Components.Core.Math.Matrix3d.Identity, interactor)
        {
            mMoveInteractor = interactor;
        }
        /// <summary>
        /// Creates the HUD on first use and moves it to CurrentPosition on every call, so repeat
        /// calls reposition it. The editors form, when present, is always repositioned but is
        /// resumed only when showEditors is true.
        /// </summary>
        public void ShowHUD(bool showEditors)
        {
            if (mMoveOptionsHUD == null)
                mMoveOptionsHUD = new Autodesk.Catalyst.Novastar.UI.Commands.HUDs.MoveOptionsHUD(this.Application, this.Document);
            mMoveOptionsHUD.WorldPosition = this.CurrentPosition;
            mMoveOptionsHUD.Show();
            if (mMoveInteractor != null && mMoveInteractor.TriadHUDsDecorator != null &&
                mMoveInteractor.TriadHUDsDecorator.EditorsForm != null)
            {
                mMoveInteractor.TriadHUDsDecorator.UpdateEditorFormPosition();
                if (showEditors)
                    mMoveInteractor.TriadHUDsDecorator.EditorsForm.Resume();
            }
        }
        /// <summary>
        /// The HUD is hidden but kept for the next ShowHUD, and the editors form is suspended only
        /// when hideEditors is true.
        /// </summary>
        public void HideHUD(bool hideEditors)
        {
            if (mMoveOptionsHUD != null)
                mMoveOptionsHUD.Hide();
            if (mMoveInteractor != null && mMoveInteractor.TriadHUDsDecorator != null)
            {
                if (hideEditors)
                {
                    if (mMoveInteractor.TriadHUDsDecorator.EditorsForm != null)
                        mMoveInteractor.TriadHUDsDecorator.EditorsForm.Suspend();
                }
            }
        }
        public void CloseHUD()
        {
            // The HUD is dropped only while it is showing, so a hidden HUD keeps its reference and
            // is reused by a later ShowHUD.
            if (mMoveOptionsHUD != null && mMoveOptionsHUD.IsShowing())
            {
                mMoveOptionsHUD.Hide();
                mMoveOptionsHUD = null;
            }
            if (mMoveInteractor != null && mMoveInteractor.TriadHUDsDecorator != null)
            {
                // Nulling the decorator on the interactor makes later ShowHUD and HideHUD calls
                // leave the editors alone.
                mMoveInteractor.TriadHUDsDecorator.End();
                mMoveInteractor.TriadHUDsDecorator = null;
            }
        }
        public bool AlignMode
        {
            get
            {
                // Reads bit 1, so an mMode of 3 gives true and an mMode of 2 gives false.
                return (byte)((byte)mMode & 1) > 0;
            }
            set
            {
                // Sets or clears only bit 1 and keeps the snap bit, so mMode 3 with value false
                // becomes 3 & 254 = 2.
                if (value)
                    mMode = (Mode)((byte)mMode | 1);
                else
                    mMode = (Mode)(((byte)mMode) & 254);
            }
        }
        public bool SnapMode
        {
            get
            {
                return (byte)((byte)mMode & 2) > 0;
            }
            set
            {
                // Same pattern on bit 2, so mMode 3 with value false becomes 3 & 253 = 1, which
                // leaves align on.
                if (value)
                    mMode = (Mode)((byte)mMode | 2);
                else
                    mMode = (Mode)(((byte)mMode) & 253);
            }
        }
        public Autodesk.Catalyst.Components.Framework.Objects.ModifierComponent SelectedComponent
        {
            get
            {
                return mSelectedComponent;
            }
            set
            {
                mSelectedComponent = value;
            }
        }
        public Autodesk.Catalyst.Novastar.UI.Commands.Commands.CommandMoveInteractor MoveInteractor
        {
            get
            {
                return mMoveInteractor;
            }
        }
        public override void UpdateGraphics()
        {
            base.UpdateGraphics();
            // Redraws also reposition a showing overlay, but the editors are not resumed here.
            if (mMoveOptionsHUD != null && mMoveOptionsHUD.IsShowing())
                this.ShowHUD(false);
        }
        public override void AddVisualization()
        {
            base.AddVisualization();
            this.ShowHUD(true);
        }
        public override void RemoveVisualization()
        {
            base.RemoveVisualization();
            this.HideHUD(true);
        }
        public override void OnDragBegin(Autodesk.Catalyst.Components.Framework.Events.DragEventContext context)
        {
            base.OnDragBegin(context);
            this.HideHUD(false);
        }
        public override void OnDragEnd(Autodesk.Catalyst.Components.Framework.Events.DragEventEndContext context)
        {
            base.OnDragEnd(context);
            this.ShowHUD(false);
        }
        protected override void OnActiveComponentBegin()
        {
            base.OnActiveComponentBegin();
            // With align or snap on, the active component picked by the base is kept. Otherwise it
            // is replaced by the contextual component when one exists.
            if(ContextualComponent != null && !AlignMode && !SnapMode)
                this.ActiveComponent = (Autodesk.Catalyst.Components.Framework.Objects.ModifierComponent)ContextualComponent;
        }
        protected override void OnActiveComponentEnd()
        {
            base.OnActiveComponentEnd();
            // Deselects the first selection entry whose object equals the active component and
            // stops there, so the loop does not continue over a set it has just changed.
            foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObject in ModelDocument.SelectionSet)
            {
                if (pathedObject.Object.Equals(ActiveComponent))
                {
                    this.ModelDocument.SelectionSet.Remove(pathedObject);
                    break;
                }
            }
            // Unlike the begin hook there is no null check here, so the active component is set to
            // the contextual component even when that is null.
            if(!AlignMode && !SnapMode)
                this.ActiveComponent = (Autodesk.Catalyst.Components.Framework.Objects.ModifierComponent)ContextualComponent;
        }
      }
}
