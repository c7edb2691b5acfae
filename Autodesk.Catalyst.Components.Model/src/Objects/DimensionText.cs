namespace Autodesk.Catalyst.Components.Model.Objects
{
    using System;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>Production object defining a specific kind of dimension.</summary>
    public class DimensionText : StorageObject, IDisposable
    {
        /// <summary>
        /// Null when the object is built by the storage activator, until Load restores it.
        /// Application and DisplayText need it to be non-null.
        /// </summary>
        private Dimension mDimension;
        private Point3d mPosition;
        private string mPrefix;
        private string mPostfix;
        /// <summary>
        /// Only the dimension and the position are saved. Visibility, prefix, postfix and unit type
        /// go back to their defaults after a load.
        /// </summary>
        private bool mVisible = true;
        private UnitType mUnitType = UnitType.Decimal;

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionText" /> class and registers for serialization.
        /// </summary>
        /// <param name="context"></param>
        public DimensionText(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mDimension = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionText" /> class.
        /// </summary>
        /// <param name="dimension"></param>
        public DimensionText(Dimension dimension)
            : base(dimension._StorageProvider)
        {
            mDimension = dimension;
        }

        /// <summary>
        /// Gets a reference to the managing parent application. 
        /// </summary>
        public Application Application { get { return mDimension.Application; } }

        /// <summary>
        /// Gets a reference to the managing parent dimension.
        /// </summary>
        public Dimension Dimension { get { return mDimension; } }

        /// <summary>
        /// Gets or sets the text position in 3D.
        /// </summary>
        public Point3d Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Gets or sets the text visibility.
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// Gets or sets the text prefix.
        /// </summary>
        public string Prefix
        {
            get { return mPrefix; }
            set { mPrefix = value; }
        }

        /// <summary>
        /// Gets or sets the text postfix.
        /// </summary>
        public string Postfix
        {
            get { return mPostfix; }
            set { mPostfix = value; }
        }

        /// <summary>
        ///  Sets the text UnitType.
        /// </summary>
        public UnitType UnitType
        {
            // The unit type can only be written. It is read only by DisplayText, to format the
            // dimension value.
            set { mUnitType = value; }
        }

        /// <summary>
        /// Gets the text to display in view.
        /// </summary>
        public string DisplayText
        {
            get
            {
                string dimValueString = this.Dimension.Document.Units.GetStringFromValue(this.Dimension.Value, mUnitType);
                // A null prefix or postfix adds nothing. For example, prefix "L=", value "12.50"
                // and postfix " mm" give "L=12.50 mm".
                string textToDisplay = String.Format("{0}{1}{2}", mPrefix != null ? mPrefix : "", dimValueString, mPostfix != null ? mPostfix : "");
                return textToDisplay;
            }
        }

        #region IStorable Members

        /// <summary>
        /// Saves this object to a stream.
        /// </summary>
        /// <param name="context">The storage context to which this object belongs.</param>
        public override void Save(IStorageContext context)
        {
            // The parent dimension is written as a whole storage object, not as a handle.
            context.CurrentStream.SaveStorageObject<Dimension>("Dimension", mDimension);
            context.CurrentStream.SavePoint3d("Position", mPosition);
        }

        /// <summary>
        /// Loads this object from the stream.
        /// </summary>
        /// <param name="context">The storage context to which this object belongs.</param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read. Any other version keeps the null dimension from the
            // activation constructor.
            if (version == 0)
            {
                context.CurrentStream.LoadStorageObject<Dimension>("Dimension", out mDimension);
                context.CurrentStream.LoadPoint3d("Position", out mPosition);
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Called to cleanup any resources.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }

}
