namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// A <see cref="WorkPoint" /> geometry contains a reference to a location.
    /// </summary>
    public class WorkPoint : WorkGeometry
    {
        /// <summary>
        /// The location is stored separately from the origin passed to the base class, so after
        /// construction the two can differ.
        /// </summary>
        private Point3d mLocation;

        /// <summary>
        /// Constructs a work point with a given provider and origin. Registers for serialization.
        /// </summary>
        /// <param name="provider">The <see cref="ComponentDefinition" /> to associate to this instance.</param>
        /// <param name="origin">The origin of this geometry.</param>
        public WorkPoint(ComponentDefinition provider, Point3d origin)
            : base(provider, origin)
        {
            mLocation = origin;
        }

        /// <summary>
        /// Constructs a new work point. Registers for serialization.
        /// </summary>
        /// <param name="provider">The <see cref="ComponentDefinition" /> to associate to this instance.</param>
        public WorkPoint(ComponentDefinition provider)
            : base(provider)
        {
            // Without an origin, the location starts at a default Point3d.
            mLocation = new Point3d();
        }

        /// <summary>
        /// Construct a work point based on a registered type activation context. 
        /// </summary>
        /// <param name="context">The <see cref="IRegisteredTypeActivationContext" /> to associate to this instance.</param>
        public WorkPoint(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mLocation = new Point3d();
        }

        /// <summary>
        /// Gets or sets the location in 3D space.
        /// </summary>
        public Point3d Location
        {
            get { return mLocation; }
            set {
                    mLocation = value; 
                }
        }

        #region IStorable Members

        /// <summary>
        /// Saves this object to a stream.
        /// </summary>
        /// <param name="context">Contextual information to use when saving this object.</param>
        public override void Save(IStorageContext context)
        {
            // Base geometry is written under a "WorkGeometry" scope, and Load must read it back in
            // the same order before "Location".
            context.CurrentStream.PushBase("WorkGeometry");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SavePoint3d("Location", mLocation);
        }

        /// <summary>
        /// Loads this object from a stream.
        /// </summary>
        /// <param name="context">Contextual information to use when loading this object.</param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Any version other than 0 loads nothing and keeps the default location set by the
            // activation constructor.
            if (version == 0)
            {
                context.CurrentStream.PushBase("WorkGeometry");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadPoint3d("Location", out mLocation);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Converts this object to a string for debugging purposes.
        /// </summary>
        /// <returns>A print string representing all pertinent fields for this object.</returns>
        public override string ToString()
        {
            // Four is the default number of digits used to print the location.
            return ToString(4);
        }

        /// <summary>
        /// Converts this object to a string for debugging purposes.
        /// </summary>
        /// <returns>A print string representing all pertinent fields for this object.</returns>
        public override string ToString(int precision)
        {
            // Text comes from the base geometry. It is printed as it is, with the location after
            // it.
            return "WorkPoint " + Text + " " + Location.ToString(precision);
        }

        #endregion
    }
}
