namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    /// <summary>
    /// Base of the interactors that create dimensions by picks and clicks on the model. The
    /// subclass makes the dimension once it has its points (BeginCreate, then Dimension); the
    /// dimension is added as one undoable step as soon as the subclass can finish it, and the next
    /// one begins. Ending the interactor before that drops the unfinished dimension.
    /// </summary>
    public abstract class CommandCreateDimensionInteractor : CommandForModelInteractor
    {
        private readonly List<Modifier> mIndicators = new List<Modifier>();
        private readonly List<SelectionMode> mPushedModes = new List<SelectionMode>();
        private bool mNeedSelection = true;
        private bool mCreateBegun;

        protected CommandCreateDimensionInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// The dimension being made, null until the subclass makes it.
        /// </summary>
        protected AnnotativeDimension Dimension { get; set; }

        /// <summary>
        /// Whether a dimension is on its way (from BeginDimension to EndDimension).
        /// </summary>
        protected bool Creating { get; set; }

        /// <summary>
        /// Whether clicks pick objects of the model; false once only positions are asked for.
        /// </summary>
        protected bool NeedSelection
        {
            get { return mNeedSelection; }
            set { mNeedSelection = value; }
        }

        /// <summary>
        /// The selection modes that decide what the picks may find; none by default.
        /// </summary>
        protected virtual LinkedList<FilterSelectionMode> FilterSelectionModes
        {
            get { return null; }
        }

        /// <summary>
        /// Whether the dimension has all it needs; it is then added and the next one begins.
        /// </summary>
        protected virtual bool CanFinishCreate
        {
            get { return false; }
        }

        public override bool IsTransient()
        {
            return false;
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.Done; }
        }

        public override void OnBegin()
        {
            Advise();
            BeginDimension();
        }

        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            if (mCreateBegun)
            {
                if (reason != ReasonsForEnding.Cancel && Dimension != null && CanFinishCreate)
                {
                    EndDimension();
                }
                else
                {
                    DiscardDimension();
                }
            }
            UnAdvise();
            PopSelectionModes();
            foreach (Modifier indicator in mIndicators.ToArray())
            {
                RemoveIndicator(indicator);
            }
            ModelDocument.Draw();
        }

        public override void OnEscapePressed()
        {
            End(ReasonsForEnding.Cancel);
        }

        /// <summary>
        /// Starts a new dimension: picks find what the filter modes allow.
        /// </summary>
        protected virtual void BeginDimension()
        {
            Dimension = null;
            mNeedSelection = true;
            PopSelectionModes();
            LinkedList<FilterSelectionMode> modes = FilterSelectionModes;
            if (modes != null)
            {
                foreach (FilterSelectionMode mode in modes)
                {
                    PushSelectionMode(mode);
                }
            }
        }

        /// <summary>
        /// Adds the finished dimension as one undoable step and selects it.
        /// </summary>
        protected virtual void EndDimension()
        {
            if (mCreateBegun && Dimension != null)
            {
                TransactionManager manager = Application.TransactionManager;
                Transaction transaction = new TransactionForCreateDimension(manager, Dimension.Parent, Dimension);
                transaction.UserName = Command.UserName;
                manager.StartTransaction(ModelDocument, transaction);
                transaction.Commit();
                manager.EndMultiTransaction();
                Dimension.Update();
            }
            mCreateBegun = false;
            Dimension = null;
        }

        /// <summary>
        /// Called before the subclass makes the dimension: what follows is one undoable step.
        /// </summary>
        protected void BeginCreate()
        {
            if (!mCreateBegun)
            {
                Application.TransactionManager.StartMultiTransaction(ModelDocument, Command.UserName);
                mCreateBegun = true;
            }
        }

        protected virtual void OnSelect(SelectionEventContext context)
        {
        }

        protected virtual void OnSelectEmpty(SelectionEventContext context)
        {
        }

        /// <summary>
        /// The pointer moved to the world point under it.
        /// </summary>
        protected virtual void OnMouseMove(Point3d location)
        {
        }

        /// <summary>
        /// A button went down at the world point under the pointer.
        /// </summary>
        protected virtual void OnMouseDown(Point3d location)
        {
        }

        /// <summary>
        /// From here on clicks give positions only.
        /// </summary>
        protected void PushNoSelectionMode()
        {
            PushSelectionMode(NoSelectionMode.Instance);
        }

        /// <summary>
        /// The point of the plane seen at the point: where the line of sight through it meets the
        /// plane; false when it runs along the plane.
        /// </summary>
        protected bool GetProjectionPoint(Plane plane, Point3d point, out Point3d projectedPoint)
        {
            Vector3d sight = ModelDocument.ActiveModelSheet.ActiveCamera.Direction;
            double along = sight.dotProduct(plane.normal);
            if (System.Math.Abs(along) < Tol.defaultTol.equalVector)
            {
                projectedPoint = point;
                return false;
            }
            projectedPoint = point + sight * ((plane.pointOnPlane - point).dotProduct(plane.normal) / along);
            return true;
        }

        /// <summary>
        /// The length in the model that a number of pixels of the window cover at the point.
        /// </summary>
        protected double PixelLengthToWorld(Point3d worldPoint, double pixelLength)
        {
            ModelWindow window = ModelDocument.DefaultModelWindow;
            Point2d device = window.WorldToDevice(worldPoint);
            Point3d world = window.DeviceToWorld(device);
            Point3d shifted = window.DeviceToWorld(new Point2d(device.x + pixelLength, device.y));
            return world.distanceTo(shifted);
        }

        protected void AddIndicator(PointsModifier modifier)
        {
            // The markers follow the pointer: picks find what lies under them.
            foreach (PointsModifierComponent component in modifier.ModifierComponents)
            {
                component.Selectable = false;
            }
            mIndicators.Add(modifier);
            ModelDocument.Modifiers.Add(modifier);
            UpdateDisplay();
        }

        protected void RemoveIndicator(Modifier modifier)
        {
            mIndicators.Remove(modifier);
            ModelDocument.Modifiers.Remove(modifier);
            UpdateDisplay();
        }

        protected void UpdateDisplay()
        {
            if (Dimension != null)
            {
                Dimension.Update();
            }
            ModelDocument.Draw();
        }

        private void DiscardDimension()
        {
            if (Dimension != null)
            {
                Dimension._StorageChangeState(StorageObjectStates.Deleted);
            }
            Application.TransactionManager.AbortMultiTransaction();
            mCreateBegun = false;
            Dimension = null;
        }

        private void PushSelectionMode(SelectionMode mode)
        {
            Application.EventManager.SelectionEvents.PushSelectionMode(mode);
            mPushedModes.Add(mode);
        }

        private void PopSelectionModes()
        {
            foreach (SelectionMode mode in mPushedModes)
            {
                Application.EventManager.SelectionEvents.RemoveSelectionMode(mode);
            }
            mPushedModes.Clear();
        }

        private void Advise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty += selectionEvents_OnSelectionEventSelectEmpty;
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
        }

        private void UnAdvise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty -= selectionEvents_OnSelectionEventSelectEmpty;
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;
        }

        /// <summary>
        /// After each pick or click the dimension is finished when it can be.
        /// </summary>
        private void FinishIfReady()
        {
            if (Creating && Dimension != null && CanFinishCreate)
            {
                EndDimension();
                BeginDimension();
            }
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if (context.Document != null && context.Document != Document)
                return;
            OnSelect(context);
            FinishIfReady();
        }

        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            OnSelectEmpty(context);
            FinishIfReady();
        }

        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            if (context.Document != Document || context.MouseEventArgs == null)
                return;
            OnMouseMove(ModelDocument.DefaultModelWindow.DeviceToWorld(new Point2d(context.MouseEventArgs.Location)));
        }

        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            if (context.Document != Document || context.MouseEventArgs == null)
                return;
            OnMouseDown(ModelDocument.DefaultModelWindow.DeviceToWorld(new Point2d(context.MouseEventArgs.Location)));
            FinishIfReady();
        }
    }

    /// <summary>
    /// Adding a dimension, the reverse of deleting it: undo marks it deleted, redo puts it back.
    /// The dimension is already in its parent when the transaction is committed.
    /// </summary>
    internal class TransactionForCreateDimension : Novastar.Components.Dimensions.Transactions.TransactionForDeleteDimension
    {
        public TransactionForCreateDimension(TransactionManager transactionManager, Autodesk.Catalyst.Components.Model.Objects.Dimensions dimensions, AnnotativeDimension dimension)
            : base(transactionManager, dimensions, dimension)
        {
        }

        public override void Undo()
        {
            base.Redo();
        }

        public override void Redo()
        {
            base.Undo();
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
