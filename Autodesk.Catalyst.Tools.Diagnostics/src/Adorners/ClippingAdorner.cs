/*
 * Clips a scene object's display while the adorner is active, using one or two clipping-plane
 * attributes that are built in a constructor and attached only between OnBegin and OnEnd. One
 * constructor makes a single plane through the world origin with a normal given by the caller. The
 * other derives its planes from the bounds of the node's scene and adds a second, offset
 * attribute. Both set capping per body with an appearance blended into the body, and the Material
 * property exposes the first attribute's appearance.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Tools.Diagnostics.Adorners
{
    class ClippingAdorner : GraphicalAdorner
    {
        /// <summary>
        /// The direction constructor always sets this; the scene constructor leaves it null when
        /// the object's first element is not a Node.
        /// </summary>
        private ClippingPlaneAttribute mAttribute;
        /// <summary>
        /// Only the scene constructor fills this, so it stays null otherwise, and OnBegin and OnEnd
        /// check it before use.
        /// </summary>
        private ClippingPlaneAttribute mAttribute1;

        public ClippingAdorner(PathedObject obj, Vector3d dir)
            : base(obj)
        {
            mAttribute = new ClippingPlaneAttribute(new Plane(Point3d.kOrigin, dir));
            mAttribute.Cap = true;
            mAttribute.CapPerBody = true;
            mAttribute.NeedsResiliency = true;
            mAttribute.BlendAppearnceWithBody = true;
            mAttribute.Appearance = new StdMaterial(Application.ApplicationInstance.ActiveDocument._StorageProvider, Color.White);
        }

        /** ClippingAdorner
         * First attribute is an axis clip in +x,+y,+z,
         * second attribute is an inverted crop window to exclude a region in the +x,+y
         * 
         * The cap has a texture on it as well
         */
        /// <summary>
        /// Create the adorner based on the context (a model scene or geometry
        /// </summary>
        public ClippingAdorner(PathedObject obj)
            : base(obj)
        {
            // The planes are placed from the whole scene's bounds, so an object whose first
            // element is not a Node leaves both attributes unset.
            Node node = obj.First as Node;
            if (node == null)
                return;

            StdMaterial material = new StdMaterial(Application.ApplicationInstance.ActiveDocument._StorageProvider, Color.White);
            material.DiffuseTexture = new Texture(Application.ApplicationInstance.ActiveDocument._StorageProvider,
                Properties.Resources.DefaultCapTexture);


            Autodesk.Catalyst.Components.Display.Scene.Scene scene = node.Scene;

            Bounds bounds = scene.ComputeBounds(true);
            Point3d origin = bounds.Center;
            // initialize the clipping plane on x
            mAttribute = new ClippingPlaneAttribute(new Plane(origin, Vector3d.kAxisX));
            // expand to the remaining octants
            mAttribute.Planes.Add(new Plane(origin, Vector3d.kAxisZ));
            mAttribute.Planes.Add(new Plane(origin, Vector3d.kAxisY));
            mAttribute.UnionPlanes = true; // don't require all x,y,z, 1 or 2 planes should be enough
            mAttribute.Cap = true;
            mAttribute.CapPerBody = true;
            mAttribute.NeedsResiliency = true;
            mAttribute.BlendAppearnceWithBody = true;
            // This is the same material instance given to mAttribute1, so a texture set on it
            // shows on both sets of caps.
            mAttribute.Appearance = material;

            // Example: bounds centered at (0,0,0) with radius 10 give center2 (5,0,0), so the -X
            // and -Y planes pass half a radius along +x from the scene center.
            Point3d center2 = origin + 0.5 * bounds.Radius * Vector3d.kAxisX;
            mAttribute1 = new ClippingPlaneAttribute(new Plane(center2, Vector3d.kAxisMX));
            mAttribute1.Planes.Add(new Plane(center2, Vector3d.kAxisMY));
            mAttribute1.UnionPlanes = true; // don't require x&y, clip any of the 2
            mAttribute1.Cap = true;
            mAttribute1.CapPerBody = true;
            mAttribute1.NeedsResiliency = true;
            mAttribute1.BlendAppearnceWithBody = true;
            mAttribute1.Appearance = material;
        }

        public Appearance Material
        {
            get { 
                if(null == mAttribute)
                    return null;
                return mAttribute.Appearance; 
            }
            // Only the first attribute changes here; the second keeps the material assigned in the
            // constructor.
            set { if(null != mAttribute) mAttribute.Appearance = value; }
        }

        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            AddAttribute(mAttribute);
            if(null != mAttribute1)
                AddAttribute(mAttribute1);
        }
        /// <summary>
        /// Attributes are removed in the reverse of the order OnBegin added them, and before
        /// base.OnEnd, so teardown mirrors setup.
        /// </summary>
        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            if(null!=mAttribute1)
                RemoveAttribute(mAttribute1);
            RemoveAttribute(mAttribute);
            base.OnEnd(adorners);
        }
    }
}
