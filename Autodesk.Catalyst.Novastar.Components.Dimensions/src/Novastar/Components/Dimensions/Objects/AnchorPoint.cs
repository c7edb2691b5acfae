using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Evaluators;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    public delegate void AnchorPointPositionChangeHandler(AnchorPointPositionChangeContext context);

    /// <summary>
    /// A point a dimension measures from. It may be associated with an object of the model (an
    /// edge, a face, a vertex); while it is bound to it, it moves with it: an evaluator keeps the
    /// point fixed in the frame of the object's component definition, and each move is reported
    /// through OnPositionChanged with the old and new points and the old and new origins of that
    /// frame (the base point).
    /// </summary>
    public class AnchorPoint : StorageObjectIdentified, IDisplayNode
    {
        private ModelDocument mDocument;
        private AnnotativeDimension mDimension;
        private Point3d mPosition = Point3d.kOrigin;
        private Point3d mBasePoint = Point3d.kOrigin;
        private bool mEnabled = true;
        private bool mAssociated;
        private bool mBoundingObject;
        private TypedPathedStorageObject<IStorageObjectIdentified> mAssociatedObject;
        private Point3dEvaluator mEvaluator;
        private bool mAdvised;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public event AnchorPointPositionChangeHandler OnPositionChanged;

        public AnchorPoint(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public AnchorPoint(ModelDocument document, Point3d position)
            : base(document._StorageProvider)
        {
            mDocument = document;
            mPosition = position;
        }

        /// <summary>
        /// A copy that measures from the same point of the same object; it is not bound.
        /// </summary>
        public AnchorPoint(AnchorPoint source, bool bound)
            : base(source._StorageProvider)
        {
            mDocument = source.Document;
            mPosition = source.mPosition;
            mBasePoint = source.mBasePoint;
            mEnabled = source.mEnabled;
            mAssociated = source.mAssociated;
            mAssociatedObject = source.mAssociatedObject;
            if (bound)
                EnableBoundingObject(true);
        }

        #region Properties
        public AnnotativeDimension Dimension
        {
            get { return mDimension; }
            set { mDimension = value; }
        }

        public ModelDocument Document
        {
            get { return mDimension != null ? mDimension.Document : mDocument; }
        }

        /// <summary>
        /// The point in world space. Setting it moves the point on its object: a bound point keeps
        /// the new place when the object moves.
        /// </summary>
        public Point3d Position
        {
            get { return mPosition; }
            set
            {
                mPosition = value;
                if (mEvaluator != null)
                {
                    mEvaluator.Position = value;
                    mEvaluator.Parameterize();
                }
            }
        }

        /// <summary>
        /// A disabled point is one still being placed: it does not move the dimension's plane.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public bool Associated
        {
            get { return mAssociated; }
            set { mAssociated = value; }
        }

        /// <summary>
        /// The object the point lies on, as a path from the sheet; a copy, so that callers may
        /// shorten it. Setting a path associates the point, setting null frees it.
        /// </summary>
        public PathedObject AssociatedObject
        {
            get
            {
                if (mAssociatedObject == null)
                    return null;
                mAssociatedObject.Bind();
                return new PathedObject(mAssociatedObject.ToArray());
            }
            set
            {
                bool bound = mBoundingObject;
                UnBind();
                mAssociatedObject = value == null ? null : (TypedPathedStorageObject<IStorageObjectIdentified>)PathedStorageObject.FromPathedObject(null, value);
                mAssociated = mAssociatedObject != null;
                if (bound)
                    EnableBoundingObject(true);
            }
        }

        /// <summary>
        /// The origin, in world space, of the frame of the associated object's component
        /// definition when the point was last placed or moved.
        /// </summary>
        public Point3d BasePoint
        {
            get { return mBasePoint; }
        }

        /// <summary>
        /// True while the point is bound to its object and follows it.
        /// </summary>
        public bool BoundingObject
        {
            get { return mBoundingObject; }
        }
        #endregion

        #region Moving
        /// <summary>
        /// Moves the point and tells the dimension, which lays itself out again.
        /// </summary>
        public void SetPosition(Point3d position)
        {
            Point3d original = mPosition;
            Position = position;
            FirePositionChanged(original, mBasePoint, ComputeBasePoint());
        }

        /// <summary>
        /// Binds the point to its object (it then follows the object's moves) or frees it.
        /// </summary>
        public void EnableBoundingObject(bool enable)
        {
            if (!enable)
            {
                UnBind();
                return;
            }
            mBoundingObject = true;
            if (!mAssociated || mAssociatedObject == null || Document == null)
                return;

            PathedStorageObject definitionPath = new PathedStorageObject(mAssociatedObject);
            definitionPath.PopToLast(typeof(ComponentDefinition), true);
            if (!(definitionPath.Object is ComponentDefinition))
                return;
            mBasePoint = ComputeBasePoint();
            mEvaluator = new ComponentDefinitionAbsolutePositionEvaluator(Document, new PathedStorageObject(this), definitionPath, mPosition);
            mEvaluator.Parameterize();
            Document.EvaluationNetwork.Add(mEvaluator.Evaluated, mEvaluator);
            Advise();
        }

        /// <summary>
        /// Takes the origin of the associated object's frame again (documents whose points kept
        /// no base point, or a wrong one).
        /// </summary>
        public void ReSetBasePoint()
        {
            mBasePoint = ComputeBasePoint();
        }

        private void UnBind()
        {
            mBoundingObject = false;
            if (mEvaluator != null && Document != null)
                Document.EvaluationNetwork.RemoveEvaluator(mEvaluator);
            mEvaluator = null;
            UnAdvise();
        }

        private Point3d ComputeBasePoint()
        {
            PathedObject associated = AssociatedObject;
            if (!mAssociated || associated == null || Singletons.PathedObjectUtility == null)
                return mBasePoint;
            associated.PopToLast(typeof(ComponentDefinition), true);
            return Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(associated) * Point3d.kOrigin;
        }

        private void FirePositionChanged(Point3d originalValue, Point3d basePointOriginalValue, Point3d basePointNewValue)
        {
            mBasePoint = basePointNewValue;
            if (OnPositionChanged != null)
                OnPositionChanged(new AnchorPointPositionChangeContext(this, originalValue, mPosition, basePointOriginalValue, basePointNewValue));
        }

        /// <summary>
        /// The object moved: the point takes its new place on it.
        /// </summary>
        private void EvaluationNetworkEvents_OnEvaluatorDirtied(EvaluationNetworkEventContext context)
        {
            if (mEvaluator == null || context.Evaluator != mEvaluator || context.Timing != EventContextTiming.After)
                return;
            mEvaluator.IsDirty = true;
            mEvaluator.Resolve();
            Point3d original = mPosition;
            Point3d newBasePoint = ComputeBasePoint();
            if (original.isEqualTo(mEvaluator.Position) && newBasePoint.isEqualTo(mBasePoint))
                return;
            mPosition = mEvaluator.Position;
            FirePositionChanged(original, mBasePoint, newBasePoint);
        }

        private void Advise()
        {
            if (mAdvised || Application.ApplicationInstance == null)
                return;
            Application.ApplicationInstance.EventManager.EvaluationNetworkEvents.OnEvaluatorDirtied += EvaluationNetworkEvents_OnEvaluatorDirtied;
            mAdvised = true;
        }

        private void UnAdvise()
        {
            if (!mAdvised)
                return;
            Application.ApplicationInstance.EventManager.EvaluationNetworkEvents.OnEvaluatorDirtied -= EvaluationNetworkEvents_OnEvaluatorDirtied;
            mAdvised = false;
        }
        #endregion

        #region IDisplayNode
        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return AnchorPointGraphicsFactory.Instance; }
        }
        #endregion

        #region Storage
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            UnAdvise();
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            if (mEvaluator != null)
                Advise();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Dimension", mDimension);
            context.CurrentStream.SavePoint3d("Position", mPosition);
            context.CurrentStream.SaveBoolean("Enabled", mEnabled);
            context.CurrentStream.SaveBoolean("Associated", mAssociated);
            context.CurrentStream.SaveBoolean("HasAssociatedObject", mAssociatedObject != null);
            if (mAssociatedObject != null)
                context.CurrentStream.SavePathedObject("AssociatedObject", mAssociatedObject);
            context.CurrentStream.SavePoint3d("BasePoint", mBasePoint);
            context.CurrentStream.SaveBoolean("BoundingObject", mBoundingObject);
            context.CurrentStream.SaveStorageObject("Evaluator", mEvaluator);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        /// <summary>
        /// Points written before RedineBasePoint may hold no base point or one taken at the wrong
        /// moment, which a migrator takes again once the document is loaded.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            bool hasAssociatedObject;
            context.CurrentStream.LoadStorageObject("Dimension", out mDimension);
            context.CurrentStream.LoadPoint3d("Position", out mPosition);
            context.CurrentStream.LoadBoolean("Enabled", out mEnabled);
            context.CurrentStream.LoadBoolean("Associated", out mAssociated);
            context.CurrentStream.LoadBoolean("HasAssociatedObject", out hasAssociatedObject);
            if (hasAssociatedObject)
                context.CurrentStream.LoadPathedObject("AssociatedObject", out mAssociatedObject);
            context.CurrentStream.LoadPoint3d("BasePoint", out mBasePoint);
            context.CurrentStream.LoadBoolean("BoundingObject", out mBoundingObject);
            context.CurrentStream.LoadStorageObject("Evaluator", out mEvaluator);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);

            if (context.CurrentObject.StorageObjectVersion < (ulong)Globals.RegisteredTypeVersions.AnchorPoint.RedineBasePoint)
                context.RequiresMigration(AnchorPointMigrator.Instance);
            if (mEvaluator != null)
                Advise();
        }
        #endregion
    }
}
