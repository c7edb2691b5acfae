/*
 * Holds a named 2D symbol and its position, and writes and reads them through the storage stream:
 * first the base object's data inside its own section, then the name and the position.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects.ModelGeometries
{
    /// <summary>
    /// A 2D symbol of a sheet, placed at a point of the window.
    /// </summary>
    public class Symbol2d : StorageObjectIdentified
    {
        private Point2d mPosition;
        private string mName = string.Empty;

        /// <summary>
        /// Used when the object is made in order to be loaded; the name stays empty and the
        /// position default until Load fills them.
        /// </summary>
        public Symbol2d(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Symbol2d(IStorageProvider provider, string name, Point2d position)
            : base(provider)
        {
            // A null name is kept as the empty string, so Name returns empty rather than null
            // after this constructor.
            mName = name ?? string.Empty;
            mPosition = position;
        }

        public string Name
        {
            get { return mName; }
        }

        public Point2d Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SavePoint2d("Position", mPosition);
        }

        /// <summary>
        /// Must read the same keys in the same order that Save writes them, or the name and
        /// position would be read from the wrong entries.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadString("Name", out mName);
            context.CurrentStream.LoadPoint2d("Position", out mPosition);
        }
    }
}
