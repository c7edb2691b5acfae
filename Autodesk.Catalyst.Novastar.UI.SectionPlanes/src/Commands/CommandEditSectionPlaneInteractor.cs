/*
 * Edits a single section plane through its disc and a triad placed on the plane. While the
 * interactor runs it owns the disc and the triad in the document's modifiers, the selection, an
 * options panel and a set of event subscriptions, and it releases all of them in OnEnd. A drag
 * opens one transaction on its first step, moves the plane on each step, and closes the
 * transaction when the drag ends or the interactor ends. SceneRadius and PlaneFrame are static
 * helpers that other interactors also use to size discs and place frames.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.HUDs;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    /// <summary>
    /// Edits one section plane: the plane's disc with a triad on it, whose moves and turns carry
    /// the plane along (one undoable step a drag), and the flip button beside it.
    /// </summary>
    class CommandEditSectionPlaneInteractor : CommandForModelInteractor
    {
        private SectionPlane mEditPlane;
        private SectionPlaneModifier mModifier;
        private TriadModifier mTriad;
        private SectionPlaneOptions mOptions;
        /// <summary>
        /// True only between the first drag step and the closing of the transaction; this flag
        /// keeps a drag from opening a second transaction and lets OnEnd close one left open.
        /// </summary>
        private bool mTransactionBegun;

        /// <param name="modifier">The disc of the plane if one is shown already, else null.</param>
        public CommandEditSectionPlaneInteractor(Application application, ModelDocument document, CommandForModel command, SectionPlane editPlane, SectionPlaneModifier modifier)
            : base(application, document, command)
        {
            mEditPlane = editPlane;
            mModifier = modifier;
        }

        public SectionPlane EditPlane
        {
            get { return mEditPlane; }
        }

        public SectionPlaneModifier SectionPlaneModifier
        {
            get { return mModifier; }
        }

        public TriadModifier TriadModifier
        {
            get { return mTriad; }
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.Done; }
        }

        public override bool IsTransient()
        {
            return false;
        }

        public override void OnBegin()
        {
            // A disc handed in by the caller is reused; otherwise one is built, sized to the
            // scene.
            if (null == mModifier)
            {
                mModifier = new SectionPlaneModifier(ModelDocument, mEditPlane, SceneRadius(ModelDocument));
            }
            ModelDocument.Modifiers.Add(mModifier);

            // The triad starts on the plane's frame, so its Z axis is the plane's normal and its
            // origin is the plane's position.
            mTriad = new TriadModifier(ModelDocument, PlaneFrame(mEditPlane), this);
            ModelDocument.Modifiers.Add(mTriad);
            // Each handler added here is removed in OnEnd; without the matching removal, the
            // application's selection events would keep calling into this interactor after it
            // ends.
            mTriad.ModifierEvents.OnModifierEventDragBegin += triad_OnDragBegin;
            mTriad.ModifierEvents.OnModifierEventDragMove += triad_OnDragMove;
            mTriad.ModifierEvents.OnModifierEventDragEnd += triad_OnDragEnd;
            Application.EventManager.SelectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            Application.EventManager.SelectionEvents.OnSelectionEventDragPermitted += selectionEvents_OnSelectionEventDragPermitted;

            // The disc stands for the plane in the selection while it is edited.
            ModelDocument.SelectionSet.Clear();
            // A new PathedObject wrapping the disc component is added; OnEnd later removes one
            // built the same way.
            ModelDocument.SelectionSet.Add(new PathedObject(mModifier.Component));

            // The options panel is tied to this disc so that it can be laid out again while the
            // plane moves.
            mOptions = new SectionPlaneOptions(Application, ModelDocument, mModifier);
            mOptions.Show();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            // Closes any transaction left open by a drag interrupted by Escape or by another end,
            // before the handlers are detached.
            EndTransaction();
            mTriad.ModifierEvents.OnModifierEventDragBegin -= triad_OnDragBegin;
            mTriad.ModifierEvents.OnModifierEventDragMove -= triad_OnDragMove;
            mTriad.ModifierEvents.OnModifierEventDragEnd -= triad_OnDragEnd;
            Application.EventManager.SelectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            Application.EventManager.SelectionEvents.OnSelectionEventDragPermitted -= selectionEvents_OnSelectionEventDragPermitted;
            // The panel is hidden, then the triad and the disc leave the document and the disc
            // leaves the selection, which undoes the steps taken in OnBegin.
            mOptions.Hide();
            ModelDocument.Modifiers.Remove(mTriad);
            ModelDocument.Modifiers.Remove(mModifier);
            ModelDocument.SelectionSet.Remove(new PathedObject(mModifier.Component));
        }

        public override void OnEscapePressed()
        {
            End();
        }

        /// <summary>
        /// The radius of the scene's bounds, the size of the plane's disc.
        /// </summary>
        internal static double SceneRadius(ModelDocument document)
        {
            Autodesk.Catalyst.Components.Display.Common.Bounds bounds = document.ActiveModelSheet.Scene.ComputeBounds(true);
            // An empty scene, or one whose bounds have no positive radius, still gets a disc of
            // radius 1.0 instead of a zero-size disc.
            return bounds.IsEmpty || bounds.Radius <= 0.0 ? 1.0 : bounds.Radius;
        }

        /// <summary>
        /// The frame at the plane's position whose Z axis is the plane's normal.
        /// </summary>
        internal static Matrix3d PlaneFrame(SectionPlane plane)
        {
            // The matrix's coordinate system is set from a plane built on the section plane's
            // position and normal.
            Matrix3d frame = new Matrix3d(true);
            frame.setCoordinateSystem(new Plane(plane.Position, plane.Normal));
            return frame;
        }

        // A drag selects first, so that the triad's handle picked is the one it moves.
        private void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            context.SelectBeforeDrag = true;
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Only picks of triad parts change the active part; other picks leave the triad
            // unchanged.
            if (context.Selection.PathedObject.Object is TriadComponent)
            {
                mTriad.ActiveComponent = (TriadComponent)context.Selection.PathedObject.Object;
            }
        }

        private void triad_OnDragBegin(ModifierEventDragContext context)
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            // Only the first drag step opens a transaction, so all moves of one drag form a single
            // undoable step.
            if (null != document && !mTransactionBegun)
            {
                document.BeginTransaction(Command, true);
                mTransactionBegun = true;
            }
        }

        /// <summary>
        /// The plane follows the triad: its origin and its Z axis.
        /// </summary>
        private void triad_OnDragMove(ModifierEventDragContext context)
        {
            mEditPlane.Position = mTriad.CurrentPosition;
            // Direction index 2 is the triad's Z axis, which becomes the plane's normal.
            mEditPlane.Normal = mTriad.CurrentDirection(2);
            mModifier.Plane = new Plane(mEditPlane.Position, mEditPlane.Normal);
            mModifier.UpdateGraphics();
            // The options panel lays itself out again on each step, so it keeps up with the moving
            // disc.
            mOptions.PerformLayout();
        }

        private void triad_OnDragEnd(ModifierEventDragContext context)
        {
            // The last triad pose is applied before the transaction closes, so the final position
            // is recorded in the same undoable step.
            triad_OnDragMove(context);
            EndTransaction();
        }

        private void EndTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (null != document && mTransactionBegun)
            {
                // The flag is cleared before the transaction ends, so a second call to this method
                // does nothing.
                mTransactionBegun = false;
                document.EndTransaction();
            }
        }
    }
}
