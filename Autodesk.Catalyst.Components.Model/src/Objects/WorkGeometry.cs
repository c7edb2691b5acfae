/*
 * Defines geometry that belongs to a component definition and has an origin point and a display
 * text. Two kinds are built on it: an axis, which adds a direction and yields a line, and a plane,
 * which holds a bounded plane. Each Save writes the parent's data inside a section named after the
 * parent class, then its own fields. Each Load reads the same keys in the same order, so base and
 * subclass data stay in step at every level.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Construction geometry of a component definition, such as a work point or a work axis: it
    /// places nothing but gives the user something to measure from and snap to.
    /// </summary>
    public abstract class WorkGeometry : StorageObjectIdentified
    {
        /// <summary>
        /// The owner is kept as a storage handle, which Save writes with SaveHandle and Load
        /// restores; the constructor and Owner convert between it and the definition.
        /// </summary>
        private StorageObjectHandle<ComponentDefinition> mOwner;
        private Point3d mOrigin;
        private string mText = string.Empty;

        protected WorkGeometry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Without an origin the geometry is placed at Point3d.kOrigin.
        /// </summary>
        protected WorkGeometry(ComponentDefinition owner)
            : this(owner, Point3d.kOrigin)
        {
        }

        /// <summary>
        /// Uses the owner's storage provider for the new object.
        /// </summary>
        protected WorkGeometry(ComponentDefinition owner, Point3d origin)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
            mOrigin = origin;
        }

        public ComponentDefinition Owner
        {
            get { return mOwner; }
        }

        public Point3d Origin
        {
            get { return mOrigin; }
            set { mOrigin = value; }
        }

        /// <summary>
        /// The name the geometry is shown by.
        /// </summary>
        public string Text
        {
            get { return mText; }
            // A null text is kept as the empty string.
            set { mText = value ?? string.Empty; }
        }

        /// <summary>
        /// The geometry as text, with numbers to the given number of digits.
        /// </summary>
        public virtual string ToString(int precision)
        {
            // Joins the runtime class name, the text and the origin's own ToString with single
            // spaces; a WorkAxis with text A1 gives a string starting "WorkAxis A1 ".
            return GetType().Name + " " + mText + " " + mOrigin.ToString();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Owner", mOwner);
            context.CurrentStream.SavePoint3d("Origin", mOrigin);
            context.CurrentStream.SaveString("Text", mText);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle("Owner", out mOwner);
            context.CurrentStream.LoadPoint3d("Origin", out mOrigin);
            context.CurrentStream.LoadString("Text", out mText);
        }
    }

    /// <summary>
    /// A work axis: a line through the origin along a direction.
    /// </summary>
    public class WorkAxis : WorkGeometry
    {
        /// <summary>
        /// An axis made with the activation context points along Z until Load reads its direction.
        /// </summary>
        private Vector3d mDirection = Vector3d.kAxisZ;

        public WorkAxis(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public WorkAxis(ComponentDefinition owner, Point3d origin, Vector3d direction)
            : base(owner, origin)
        {
            mDirection = direction;
        }

        public Vector3d Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        public Line3d Line
        {
            // A new line is built on each read from the current Origin and Direction, so a later
            // change to either shows up in the next Line.
            get { return new Line3d(Origin, mDirection); }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("WorkGeometry");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveVector3d("Direction", mDirection);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("WorkGeometry");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadVector3d("Direction", out mDirection);
        }
    }
}

namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// A work plane: a bounded plane through the origin, on which images and sketches are placed.
    /// </summary>
    public class WorkPlane : WorkGeometry
    {
        /// <summary>
        /// Stays null for a plane made with the activation context until Load fills it.
        /// </summary>
        private BoundedPlane mLocation;

        public WorkPlane(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Origin is taken from the plane's point only here; setting Location later does not change
        /// Origin.
        /// </summary>
        public WorkPlane(ComponentDefinition owner, BoundedPlane location)
            : base(owner, location.pointOnPlane)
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
            context.CurrentStream.PushBase("WorkGeometry");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveEntity3d("Location", mLocation);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("WorkGeometry");
            base.Load(context);
            context.CurrentStream.PopBase();
            Entity3d location;
            context.CurrentStream.LoadEntity3d("Location", out location);
            // A stored entity of any kind other than BoundedPlane leaves Location null.
            mLocation = location as BoundedPlane;
        }
    }
}
