/*
 * Lets the user pick a component after arrows have been chosen, then moves those arrows so they
 * show how that component moves from the active snapshot to the next one. Advise hooks the
 * selection events and pushes a selection mode limited to leaf components and annotations, and
 * UnAdvise undoes both. When a selection arrives that holds a component, the first component's
 * world transforms in the two snapshots are compared. Linear arrows are laid along the direction
 * of its translation and circular arrows around its rotation axis. Each moved arrow gets its own
 * committed arrow transaction inside one document transaction, and the interactor then ends.
 */
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Annotations.Transactions;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Selections;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.UI.Common.Commands;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Common.Commands.Edit;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Utility;

    /// <summary>
    /// The interactor of command arrow for motion
    /// </summary>
    public class CommandCreateArrowForMotionInteractor : CommandArrowInteractor
    {
        #region CommandCreateArrowForMotionInteractor Constants, Fields

        /// <summary>
        /// Built on the first push and reused afterwards, so PopSelectionMode can remove the same
        /// instance that was pushed.
        /// </summary>
        SelectionMode mFilterMode;
        /// <summary>
        /// True while mFilterMode is on the selection-mode stack; it keeps push and pop from
        /// running twice.
        /// </summary>
        private bool mPushedSelectionMode;
        /// <summary>
        /// The arrows given at construction; these, not the arrows in the current selection set,
        /// are the ones moved and kept selected.
        /// </summary>
        private List<Arrow> mArrowList;

        #endregion CommandCreateArrowForMotionInteractor Constants, Fields

        #region CommandCreateArrowForMotionInteractor Constructors
        /// <summary>
        /// Initialize a new instance of CommandCreateArrowForMotionInteractor
        /// </summary>
        /// <param name="application">The application instance</param>
        /// <param name="document">The document wroking on</param>
        /// <param name="command">The command controlling the interactor</param>
        /// <param name="arrows"> The selected arrows to change</param>
        public CommandCreateArrowForMotionInteractor(Application application, ModelDocument document, CommandForModel command, List<Arrow> arrows)
            : base(application, document, command)
        {
            // Only the reference is stored, so the caller's list and Arrows are the same object.
            mArrowList = arrows;
            this.NeedSelection = false;
        }
        #endregion CommandCreateArrowForMotionInteractor Constructors

        #region CommandCreateArrowForMotionInteractor Properties

        /// <summary>
        /// Returns the stored list itself, so changes made through it change which arrows get
        /// moved.
        /// </summary>
        public List<Arrow> Arrows
        {
            get
            {
                return this.mArrowList;
            }
        }
        #endregion CommandCreateArrowForMotionInteractor Properties

        /// <summary>
        /// Gets whether or not the command should clear the selection when ended
        /// </summary>
        /// <returns>Gets whether the command should clear the selection when ended</returns>
        public override bool ClearSelectionOnEnd()
        {
            // The selection is kept when the interactor ends, so the arrows stay selected after
            // the move.
            return false;
        }

		#region CommandCreateArrowForMotionInteractor Callbacks

		/// <summary>
		/// SelectionEvents OnSelectionEventSelect event handler
		/// </summary>
		/// <param name="context">The control context</param>
		private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Runs on every selection; with no document or an empty selection set it returns and
            // leaves the event unhandled.
            if(ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count <= 0)
            {
                return;
            }
            // Splits the selection by type; anything that is neither a component instance nor an
            // arrow is ignored.
            List<PathedObject> components=new List<PathedObject>();
            List<Arrow> arrows = new List<Arrow>();
            foreach (var pathedObject in ModelDocument.SelectionSet)
            {
                if (pathedObject.Object is ComponentInstance)
                {
                    components.Add(pathedObject);
                }
                else if (pathedObject.Object is Arrow)
                {
                    arrows.Add(pathedObject.Object as Arrow);
                }
            }
            // Selecting only arrows or other annotations leaves the interactor running, still
            // waiting for a component.
            if (components.Count <=0)
            {
                return;
            }
            // The draw suspension and document transaction below need an illustration document;
            // any other model document stops here with nothing changed.
            var illustrationDocument = this.ModelDocument as IllustrationDocument;
            if (illustrationDocument == null)
            {
                return;
            }
            // Redraw stays suspended while the arrows move and is resumed further down, whether or
            // not anything changed.
            illustrationDocument.DrawSuspend();
            illustrationDocument.BeginTransaction(this.Command, true);
            bool noChange = true;
            // Only the first component in the selection set drives the motion; any other selected
            // components are ignored.
            var to=components[0];
            {
                List<Arrow> changedArrows;
                // Sets the arrows' transforms directly and lists the moved arrows; the list is
                // empty when nothing moved, for example when the component has the same transform
                // in both snapshots.
                ChangeArrowForMotion(to, out changedArrows);
                foreach (var changedArrow in changedArrows)
                {
                    // Each moved arrow gets its own transaction, started and committed at once,
                    // nested inside the document transaction opened above.
                    noChange = false;
                    TransactionManager tsm = this.Application.TransactionManager;
                    TransactionForArrow transaction = new TransactionForArrow(tsm, changedArrow);
                    transaction.UserName = this.Command.UserName;
                    tsm.StartTransaction(this.Document, transaction);
                    transaction.Commit();
                }
                // With no arrow moved, the document transaction is aborted instead of ended.
                if (noChange)
                {
                    illustrationDocument.AbortTransaction();
                }
                else
                {
                    illustrationDocument.EndTransaction();
                }
                illustrationDocument.DrawResume(false);
                // Marks the event handled and takes the object just selected back out of the
                // selection set, so only the arrows stay selected.
                context.Handled = true;
                this.Document.SelectionSet.Remove(context.Selection.PathedObject);
                // End the command once a component has been selected
                this.End();
            }
        }

        /// <summary>
        /// SelectionEvents OnSelectionEventUnSelectPermitted event handler
        /// </summary>
        /// <param name="context">The control context</param>
        private void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            // The arrows being changed must stay selected
            if (context != null && context.Selection != null && context.Selection.PathedObject != null)
            {
                // Refuses to unselect any arrow being moved; a non-arrow object casts to null,
                // which is not in the list.
                if (mArrowList.Contains(context.Selection.PathedObject.Object as Arrow))
                {
                    context.IsPermitted = false;
                }
            }
        }
        #endregion CommandCreateArrowForMotionInteractor Callbacks

        #region CommandCreateArrowForMotionInteractor Interactor Overrides
        /// <summary>
        /// Advise the command callbacks
        /// </summary>
        protected override void Advise()
        {
            // Handlers are attached before the selection mode is pushed; UnAdvise pops the mode
            // first, then detaches them.
            SelectionEvents selectionEvents = this.Application.EventManager.SelectionEvents;

            selectionEvents.OnSelectionEventUnSelectPermitted += selectionEvents_OnSelectionEventUnSelectPermitted;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            this.PushSelectionMode();
            // Tells the user what to select next; UnAdvise restores the ready text.
            this.Application.StatusBarText = Resources.StatusBarArrowMotionText;
        }

        /// <summary>
        /// Unadvise the command callbacks
        /// </summary>
        protected override void UnAdvise()
        {
            this.PopSelectionMode();
            SelectionEvents selectionEvents = this.Application.EventManager.SelectionEvents;

            selectionEvents.OnSelectionEventUnSelectPermitted -= selectionEvents_OnSelectionEventUnSelectPermitted;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            // Releases the command's pressed state when the interactor stops.
            this.Command.Pressed = false;
            this.Application.StatusBarText = Resources.StatusBarReady;
        }
        #endregion CommandCreateArrowForMotionInteractor Interactor Overrides

        #region CommandCreateArrowForMotionInteractor Help Functions
        /// <summary>
        /// Push selection mode
        /// </summary>
        private void PushSelectionMode()
        {
            // Repeated Advise calls push the mode only once.
            if (this.mPushedSelectionMode)
            {
                return;
            }
            if (this.mFilterMode == null)
            {
                var filter = new LinkedList<FilterSelectionMode>();
                filter.AddLast(LeafComponentSelectionMode.Instance);
                filter.AddLast(AnnotationSelectionMode.Instance);
                // Wraps the leaf-component and annotation modes, in that order, into one sibling
                // filter mode.
                this.mFilterMode = new SiblingFilterSelectionMode(filter);
            }
            // The pushed instance is kept in mFilterMode so the same one can be removed later.
            this.Application.EventManager.SelectionEvents.PushSelectionMode(this.mFilterMode);
            this.mPushedSelectionMode = true;
        }
        /// <summary>
        /// Remove selection mode
        /// </summary>
        private void PopSelectionMode()
        {
            // Removes the mode only if this interactor pushed it, then clears the flag so a later
            // push works again.
            if (this.mPushedSelectionMode)
            {
                this.Application.EventManager.SelectionEvents.RemoveSelectionMode(this.mFilterMode);
                this.mPushedSelectionMode = false;
            }
        }

        /// <summary>
        /// Change arrows by the component movement
        /// </summary>
        /// <param name="selectedPathedObject">The selected pathedObject</param>
        /// <param name="changedArrows">The changed arrows</param>
        /// <returns>Change successful or not</returns>
        private bool ChangeArrowForMotion(PathedObject selectedPathedObject,out List<Arrow> changedArrows)
        {
            // Created before any early return, so callers always get a list, empty when nothing
            // moved.
            changedArrows = new List<Arrow>();
            // The command's Enabled check requires an illustration sheet with an active snapshot
            // entry before the command can run.
            Novastar.Components.Documents.Objects.IllustrationSheet illustrationSheet = this.Document.ActiveSheet as Novastar.Components.Documents.Objects.IllustrationSheet;

            SnapshotSequenceEntry currSnapshot = illustrationSheet.ActiveSnapshotSequenceEntry;
            SnapshotSequenceEntry NextSnapshot = illustrationSheet.ActiveSnapshotSequenceEntry.NextSnapshotEntry;
            // On the last snapshot there is no following state, so there is no motion to show.
            if(NextSnapshot==null)
            {
                return false;
            }

            // Splits the arrows by kind; an arrow that is neither linear nor circular is left
            // where it is.
            List<LinearArrow> lArrows=new List<LinearArrow>();
            List<CircularArrow> cArrows=new List<CircularArrow>();
            foreach (var arrow in mArrowList)
            {
                var lArrow = arrow as LinearArrow;
                if (lArrow != null)
                {
                    lArrows.Add(lArrow);
                }
                else
                {
                    var cArrow = arrow as CircularArrow;
                    if (cArrow != null)
                    {
                        cArrows.Add(cArrow);
                    }
                }
            }
            
            if(lArrows.Count==0&&cArrows.Count==0)
            {
                return false;
            }

            // The same component's world transform in both snapshots; if they are equal it does
            // not move and no arrow changes.
            Matrix3d initialValue = GetComponentInstanceWorldTransform(selectedPathedObject, currSnapshot.Snapshot);
            Matrix3d finalValue = GetComponentInstanceWorldTransform(selectedPathedObject, NextSnapshot.Snapshot);
            if (initialValue.isEqual(finalValue))
            {
                return false;
            }
            // Rotation runs first; the linear call sits on the left of the || so it always runs,
            // and the result is true if either kind moved an arrow.
            bool changeRotation=ChangeForRotationMotion(cArrows, ref initialValue, ref finalValue, selectedPathedObject, changedArrows);
            changeRotation = ChangeForLinearMotion(lArrows, ref initialValue, ref finalValue, selectedPathedObject, changedArrows)||changeRotation;

            return changeRotation;
        }

        /// <summary>
        /// Change the linear arrows
        /// </summary>
        /// <param name="arrows">The arrows selected</param>
        /// <param name="initialValue">The start transform</param>
        /// <param name="finalValue">The final transform</param>
        /// <param name="pathedObject">The selected object</param>
        /// <param name="changedArrows">The changed arrows</param>
        /// <returns>Change successfully of not</returns>
        private bool ChangeForLinearMotion(List<LinearArrow> arrows,ref Matrix3d initialValue,ref Matrix3d finalValue,PathedObject pathedObject,List<Arrow> changedArrows)
        {
            if(arrows.Count==0)
            {
                return false;
            }
            // The motion direction is the difference of the two translations; for example a start
            // of (0,0,0) and an end of (3,4,0) give (0.6,0.8,0) after normalizing.
            var dStart=initialValue.getTranslation();
            var dEnd=finalValue.getTranslation();
            Bounds bounds = PositionUtility.GetBounds(pathedObject);
            Vector3d vector = dEnd-dStart;
            vector.normalize();
            // Orientation built from the -X axis and the motion direction; its z axis is used
            // below as the direction for stacking the arrows.
            Matrix3d matrix = GeometryUtility.GetRotateTransform(new Vector3d(-1,0,0),vector);
            // Distance between successive arrows along that z axis: offsets 0, 0.2, 0.4 and so on.
            double gap = 0.2;
            double vectorOffset = 0;
            Vector3d zAxis = matrix.getAxis(2);
            zAxis.normalize();
            foreach (var arrow in arrows)
            {
                // Places the arrow just outside the component's bounds on the motion side; with
                // radius 5 and arrow width 2 its center is 6 units from the bounds center along
                // the direction.
                Point3d center = bounds.Center+vector*(bounds.Radius+arrow.BoundingBox.Width/2);
                center = center +zAxis*vectorOffset;
                // Every linear arrow gets the same orientation and differs only in its
                // translation.
                matrix.setTranslation(center);
                arrow.Transform = matrix;
                vectorOffset = vectorOffset + gap;
                changedArrows.Add(arrow);
            }
            return true;
        }

        /// <summary>
        /// Change the circular arrows
        /// </summary>
        /// <param name="arrows">The arrows selected</param>
        /// <param name="initialValue">The start transform</param>
        /// <param name="finalValue">The final transform</param>
        /// <param name="pathedObject">The selected object</param>
        /// <param name="changedArrows">The changed arrows</param>
        /// <returns>Change successfully of not</returns>
        private bool ChangeForRotationMotion(List<CircularArrow> arrows, ref Matrix3d initialValue, ref Matrix3d finalValue, PathedObject pathedObject, List<Arrow> changedArrows)
        {
            if (arrows.Count == 0)
            {
                return false;
            }
            Ray3d axis=null;
            double angel=0;
            // Gets the rotation axis and angle between the two transforms; if this fails, no
            // circular arrow is moved.
            if(!GeometryUtility.CalulateRotate(ref initialValue,ref finalValue,out axis,out angel))
            {
                return false;
            }
            var vAxis=axis.direction;
            vAxis.normalize();
            Bounds bounds = PositionUtility.GetBounds(pathedObject);
            Point3d center = bounds.Center;
            Matrix3d matrix=Matrix3d.Identity;
            var baseP=axis.pointOnLine;
            Plane plane = new Plane(axis.pointOnLine, axis.direction);
            // Projects the bounds center onto the plane through the axis point that is normal to
            // the axis, to measure how far the component lies from the axis.
            Point3d pt = plane.closestPointTo(center, Tol.defaultTol);
            double distance = pt.distanceTo(axis.pointOnLine);
            // Within a tenth of the bounds radius of the axis (for radius 5, closer than 0.5),
            // only the arrow's Z is aligned with the axis.
            if (distance < bounds.Radius / 10)
            {
                matrix = GeometryUtility.GetRotateTransform(Vector3d.kAxisZ, axis.direction);
            }
            else
            {
                // Otherwise the arrow's X points from the projected center toward the axis point,
                // Y is the axis crossed with X, and Z is the axis.
                Vector3d xAxis=axis.pointOnLine-pt;
                xAxis.normalize();
                Vector3d yAxis = vAxis.crossProduct(xAxis);
                yAxis.normalize();
                matrix.setCoordinateSystem(Point3d.kOrigin, xAxis, yAxis, vAxis);
                
            }
            // Circular arrows are stacked along the axis from its base point, 0.2 apart: offsets
            // 0, 0.2, 0.4 and so on.
            double gap = 0.2;
            double vectorOffset =0;
            
            foreach (var arrow in arrows)
            {
                // The arrow is centered on the axis itself, not on the component's bounds center.
                Point3d newCenter = baseP + vAxis*vectorOffset;
                matrix.setTranslation(newCenter);
                arrow.Transform = matrix;
                vectorOffset = vectorOffset + gap;
                changedArrows.Add(arrow);
            }
            return true;
        }
        #endregion CommandCreateArrowForMotionInteractor Help Functions
    }
}
