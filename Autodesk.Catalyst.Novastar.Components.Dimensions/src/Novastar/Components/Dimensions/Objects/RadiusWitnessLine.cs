/*
 * Keeps the curve of a radius dimension's witness line, which may be null, and a handle to the
 * node that WitnessLineGraphicsFactory builds from that curve. Save writes a HasCurve flag and
 * writes the curve only when there is one. Load reads the curve only when the flag is set and
 * otherwise leaves it null.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// The arc that carries a radius dimension on past the end of the measured arc up to its
    /// dimension line; null when the dimension line meets the arc itself.
    /// </summary>
    public class RadiusWitnessLine : StorageObjectIdentified, IDisplayNode
    {
        private AnnotativeDimension mDimension;
        private Curve3d mCurve;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        /// <summary>
        /// Used when storage creates the object for Load; the dimension and the curve stay null
        /// until then.
        /// </summary>
        public RadiusWitnessLine(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public RadiusWitnessLine(AnnotativeDimension dimension, Curve3d curve)
            : base(dimension._StorageProvider)
        {
            mDimension = dimension;
            mCurve = curve;
        }

        public AnnotativeDimension Dimension
        {
            get { return mDimension; }
        }

        public Curve3d Curve
        {
            get { return mCurve; }
            // A null curve is allowed. RadiusDimensionGraphicsFactory then leaves this witness
            // line out, and WitnessLineGraphicsFactory draws nothing for it.
            set { mCurve = value; }
        }

        public IStorageObject GraphicsCache
        {
            // Held through a storage handle; null in either direction means there is no cached
            // node.
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return WitnessLineGraphicsFactory.Instance; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Dimension", mDimension);
            // The flag must come before the curve so that Load knows whether a Curve entry
            // follows.
            context.CurrentStream.SaveBoolean("HasCurve", mCurve != null);
            if (mCurve != null)
                context.CurrentStream.SaveEntity3d("Curve", mCurve);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            bool hasCurve;
            context.CurrentStream.LoadStorageObject("Dimension", out mDimension);
            context.CurrentStream.LoadBoolean("HasCurve", out hasCurve);
            if (hasCurve)
            {
                Entity3d curve;
                context.CurrentStream.LoadEntity3d("Curve", out curve);
                // An entity that is not a Curve3d is stored as null.
                mCurve = curve as Curve3d;
            }
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
        }
    }
}
