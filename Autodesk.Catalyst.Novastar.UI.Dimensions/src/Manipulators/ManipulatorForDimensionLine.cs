/*
 * Lets the user drag a dimension line and mirrors the drag onto every other dimension-line
 * manipulator in the same document. The constructor picks a point-drag modifier for radius
 * dimensions and a plain drag modifier otherwise. OnBegin enables it and subscribes to its drag
 * events plus key-down, and OnEnd reverses that. Each drag event is applied here and then
 * forwarded to the others. Begin opens one undoable transaction per manipulator, move projects the
 * mouse onto the dimension plane and adjusts the line, and end commits. Escape undoes and discards
 * an open transaction.
 */
using System;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Manipulators
{
    public class ManipulatorForDimensionLine : Manipulator
    {
        #region Memeber Variables and Constants
        private DimensionLine mDimensionLine = null;  // Current editing dimension line
        /// <summary>
        /// Open transaction for the current drag, or null between drags. BeginTransaction,
        /// EndTransaction and the Escape handler all test it.
        /// </summary>
        private TransactionForDimensionLine mDimensionLineTransation = null;
        /// <summary>
        /// Chosen once in the constructor by dimension type: a DragPointModifier for radius
        /// dimensions, a DragModifier otherwise.
        /// </summary>
        private readonly Modifier mActiveModifier = null;
        /// <summary>
        /// Undo label given to every transaction this class starts.
        /// </summary>
        public static readonly String UNDOFORPOSITION = Properties.Resources.UndoReposition;
        private readonly bool mIsRadiusDimension;
        /// <summary>
        /// When false, OnBegin and OnEnd leave the modifier and event subscriptions untouched.
        /// </summary>
        private bool mbCanOperate = true;

        #endregion

        /// <summary>
        /// For a radius dimension the drag handle starts at the end of the start curve when the
        /// elbow is shown, otherwise at the start of that curve. PositionDragMove keeps the handle
        /// on the same choice when it updates it.
        /// </summary>
        public ManipulatorForDimensionLine(DimensionLine dimLine)
            :
            base(dimLine.Dimension.Document)
        {
            mDimensionLine = dimLine;
            mIsRadiusDimension = dimLine.Dimension is RadiusDimension;

            if (mIsRadiusDimension)
            {
                Point3d dragStartPoint = Point3d.kOrigin;

                if ((dimLine.Dimension as RadiusDimension).ShowElbow)
                {
                    dragStartPoint = dimLine.EndPntOfStartCurve;
                }
                else
                {
                    dragStartPoint = dimLine.StartPntOfStartCurve;
                }

                // Point modifier
                mActiveModifier = new DragPointModifier(dimLine.Dimension.Document, dragStartPoint);
            }
            else
            {
                mActiveModifier = new DragModifier(dimLine.Dimension.Document, dimLine.Dimension);
            }
        }

        public bool CanOperate
        {
            get
            {
                return mbCanOperate;
            }
            set
            {
                mbCanOperate = value;
            }
        }
        #region Public API
        /// <summary>
        /// Only when CanOperate is true does this enable the modifier and hook its drag events and
        /// key-down.
        /// </summary>
        public override void OnBegin()
        {
            if (mbCanOperate)
            {
                mActiveModifier.Enabled = true;
                Advise();
            }
        }

        public override void OnSuspend()
        {
        }

        public override void OnResume()
        {
        }

        /// <summary>
        /// Mirrors OnBegin under the same CanOperate check.
        /// </summary>
        public override void OnEnd()
        {
            if (this.CanOperate)
            {
                mActiveModifier.Enabled = false;
                UnAdvise();
            }
        }

        public override Modifier Modifier
        {
            get
            {
                return mActiveModifier;
            }
        }
        #endregion Public API

        #region Event Handlers
        /// <summary>
        /// Moves this manipulator's line first, then the line of every other dimension-line
        /// manipulator in the document, with the same mouse context.
        /// </summary>
        void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragMove(context);

            ForwardPositionDragMove(context);
        }

        /// <summary>
        /// Commits this manipulator's transaction, then each other dimension-line manipulator's.
        /// </summary>
        void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragEnd();

            ForwardPositionDragEnd();
        }

        void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragBegin(context);

            ForwardPositionDragBegin(context);
        }

        /// <summary>
        /// Escape rolls back the open transaction through the transaction manager and forgets it,
        /// so a later EndTransaction returns early.
        /// </summary>
        void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == Keys.Escape)
            {
                if (mDimensionLineTransation != null)
                {
                    mDimensionLine.Dimension.Application.TransactionManager.UndoAndDiscard(null);
                    mDimensionLineTransation = null;
                }
            }
        }

        void KeyboardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
        }

        #endregion Event Handlers

        #region Member Functions
        #region Forward Position Move

        /// <summary>
        /// Passes the same drag context to each other manipulator, so all of them project the same
        /// mouse point onto their own dimension plane.
        /// </summary>
        internal void ForwardPositionDragMove(ModifierEventDragContext context)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDimensionLine && manipulator != this)
                {
                    (manipulator as ManipulatorForDimensionLine).PositionDragMove(context);
                }
            }
        }

        /// <summary>
        /// Casts a pick ray through the mouse location in the active sheet's view and intersects it
        /// with the dimension plane. It then passes the hit point to the type-specific
        /// AdjustDimensionLine. The active sheet must be a ModelSheet.
        /// </summary>
        internal void PositionDragMove(ModifierEventDragContext context)
        {
            Autodesk.Catalyst.Components.Display.Common.View activeView = (this.Document.ActiveSheet as ModelSheet).Scene.View;
            AnnotativeDimension dimension = this.mDimensionLine.Dimension;

            if (dimension == null)
            {
                return;
            }
            BoundedPlane plane = this.mDimensionLine.Dimension.DimensionPlane.Location;

            Point mousePoint = context.DragEventContext.MouseEventContext.MouseEventArgs.Location;
            Ray3d ray = activeView.GetPickRay(mousePoint.X, mousePoint.Y, 0.0);
            Point3d p = Point3d.kOrigin;
            bool bResult = ray.intersectWith(plane, ref p, Tol.defaultTol);

            // Without an intersection the line is left unchanged.
            if (bResult == false)
            {
                return;
            }

            // Only the radius branch reads AdjustDimensionLine's result. On success the point
            // modifier's handle follows the mouse point when an elbow is shown, or stays on the
            // start of the start curve otherwise. Dimensions of other types are left alone.
            if (this.mIsRadiusDimension)
            {
                bResult = ((this.mDimensionLine.Dimension as RadiusDimension).AdjustDimensionLine(p, true));
                DragPointModifier dragPointmodifier = (this.mActiveModifier as DragPointModifier);
                if (bResult && dragPointmodifier != null)
                {
                    Point3d dragPoint = p;
                    if (!(this.mDimensionLine.Dimension as RadiusDimension).ShowElbow)
                    {
                        dragPoint = this.mDimensionLine.StartPntOfStartCurve;
                    }
                    dragPointmodifier.CurrentPosition = dragPoint;
                }
            }
            else if (this.mDimensionLine.Dimension is LinearDimension)
            {
                (this.mDimensionLine.Dimension as LinearDimension).AdjustDimensionLine(p, true);
            }
            else if (this.mDimensionLine.Dimension is AngularDimension)
            {
                (this.mDimensionLine.Dimension as AngularDimension).AdjustDimensionLine(p, true);
            }
        }

        #endregion Forward Position Move

        #region Forward Position Drag Start
        /// <summary>
        /// Each manipulator opens its own transaction, so one drag across several manipulators
        /// yields one transaction per line.
        /// </summary>
        internal void PositionDragBegin(ModifierEventDragContext context)
        {
            BeginTransaction();
        }
        internal void ForwardPositionDragBegin(ModifierEventDragContext context)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDimensionLine && manipulator != this)
                {
                    (manipulator as ManipulatorForDimensionLine).PositionDragBegin(context);
                }
            }
        }
        #endregion Forward Position Drag Start

        internal void PositionDragEnd()
        {
            EndTransaction();
        }
        #region Forward Position Drag End
        /// <summary>
        /// Walks a snapshot of the document's manipulators, so the loop is unaffected if committing
        /// a transaction changes that collection.
        /// </summary>
        internal void ForwardPositionDragEnd()
        {
            List<Manipulator> copy = new List<Manipulator>();

            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                copy.Add(manipulator);
            }

            foreach (Manipulator manipulator in copy)
            {
                if (manipulator is ManipulatorForDimensionLine && manipulator != this)
                {
                    (manipulator as ManipulatorForDimensionLine).PositionDragEnd();
                }
            }
        }
        #endregion Forward Position Drag End

        /// <summary>
        /// Returns early while a transaction is open, so repeated begins for this manipulator start
        /// only one.
        /// </summary>
        private void BeginTransaction()
        {
            TransactionManager transactionManager = this.mDimensionLine.Dimension.Application.TransactionManager;

            if (mDimensionLineTransation != null)
            {
                return;
            }

            // The transaction is labelled with the undo text and started on the dimension's
            // document. It stays open until EndTransaction commits it or Escape discards it.
            mDimensionLineTransation = new TransactionForDimensionLine(transactionManager, this.mDimensionLine);
            mDimensionLineTransation.UserName = ManipulatorForDimensionLine.UNDOFORPOSITION;
            transactionManager.StartTransaction(this.mDimensionLine.Dimension.Document, mDimensionLineTransation);
        }

        /// <summary>
        /// The transaction is committed and cleared whether or not the manager reports a
        /// multi-transaction, so a later BeginTransaction starts a new one.
        /// </summary>
        private void EndTransaction()
        {
            // A drag end with no open transaction, such as after Escape, does nothing.
            if (mDimensionLineTransation == null)
            {
                return;
            }
            bool ismulti = this.mDimensionLine.Dimension.Application.TransactionManager.IsMultiTransaction();
            if (!ismulti)
            {
                mDimensionLineTransation.Commit();
                mDimensionLineTransation = null;
                return;
            }

            mDimensionLineTransation.Commit();
            mDimensionLineTransation = null;
        }

        /// <summary>
        /// Subscribes to the active modifier's drag begin, end and move events, and to the
        /// application-wide key-down event for Escape.
        /// </summary>
        private void Advise()
        {
            mActiveModifier.ModifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mActiveModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mActiveModifier.ModifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove_mDragModifier);

            mDimensionLine.Dimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }

        /// <summary>
        /// Removes the same handlers; new delegate instances match because delegate equality
        /// compares method and target.
        /// </summary>
        private void UnAdvise()
        {
            mActiveModifier.ModifierEvents.OnModifierEventDragBegin -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mActiveModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mActiveModifier.ModifierEvents.OnModifierEventDragMove -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove_mDragModifier);
            mDimensionLine.Dimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }

        private bool CanResize()
        {
            return false;
        }
        #endregion Member Functions
    }
}
