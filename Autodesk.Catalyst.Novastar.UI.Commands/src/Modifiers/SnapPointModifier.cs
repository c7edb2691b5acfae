/*
 * Holds a snap position for a model document together with the display pieces used to draw it. The
 * graphics object is built once in the constructor from the global storage provider, and the
 * display factory is a shared singleton. Position can be read or replaced at any time. Nothing
 * shown here moves the sphere when the position changes.
 */
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Storage;
using Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Modifiers
{
    public class SnapPointModifier : ModelModifier
    {
        private SnapPointModifierGraphics mDragPointGraphics;
        private Point3d mPosition = new Point3d();
        /// <summary>
        /// The document goes only to the base class; position is stored as given.
        /// </summary>
        public SnapPointModifier(Autodesk.Catalyst.Components.Model.Objects.ModelDocument document, Point3d position) : base(document)
        {
            
            mPosition = position;
            // Built from the global provider, not from the document's storage.
            mDragPointGraphics = new SnapPointModifierGraphics(GlobalStorageProvider.Instance);


        }

        public SnapPointModifierGraphics SnapPointModifierGraphics
        {
            get { return mDragPointGraphics; }
        }

        public Point3d Position
        {
            get { return mPosition; }

            // Setting this does not rebuild or move the sphere in SnapPointModifierGraphics.
            set { mPosition = value; }
        }

        public override Autodesk.Catalyst.Components.Framework.Objects.ModifierComponents ModifierComponents
        {
            // A new instance is made on every get, so changes to a returned object are not kept.
            get { return new ModifierComponents(); }
        }

        public override Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return SnapPointModifierGraphicsFactory.Instance; }
        }

    }
}
