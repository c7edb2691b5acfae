/*
 * Stores where an annotation lies as a BoundedPlane built from a corner point and two direction
 * vectors. Save writes the base identity inside a "StorageObjectIdentified" section, then Origin,
 * DirectionU and DirectionV. Load reads them back in that order and rebuilds the plane with the
 * three-value constructor.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Annotations
{
    /// <summary>
    /// The plane an annotation is drawn in (a dimension's plane): its corner and the two sides
    /// that bound it, stored with the annotation.
    /// </summary>
    public abstract class AnnotationPlane : StorageObjectIdentified
    {
        private BoundedPlane mLocation;

        protected AnnotationPlane(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected AnnotationPlane(IStorageProvider provider, BoundedPlane location)
            : base(provider)
        {
            mLocation = location;
        }

        public BoundedPlane Location
        {
            get { return mLocation; }
            set { mLocation = value; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            // A null plane is saved as one built at the origin from the Z axis, so after a save
            // and load the location is never null.
            BoundedPlane location = mLocation ?? new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ);
            // The value stored as Origin is the plane's point1.
            context.CurrentStream.SavePoint3d("Origin", location.point1);
            context.CurrentStream.SaveVector3d("DirectionU", location.directionU);
            context.CurrentStream.SaveVector3d("DirectionV", location.directionV);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            Point3d origin;
            Vector3d directionU, directionV;
            context.CurrentStream.LoadPoint3d("Origin", out origin);
            context.CurrentStream.LoadVector3d("DirectionU", out directionU);
            context.CurrentStream.LoadVector3d("DirectionV", out directionV);
            // A new plane is made on every load, replacing whatever Location held before.
            mLocation = new BoundedPlane(origin, directionU, directionV);
        }
    }
}
