/*
 * Builds the geometry drawn for a snap point, which is a single two-sided sphere. The sphere is
 * centered at the origin and sized by DEFAULTSIZE. It is exposed as a list so the display side can
 * draw every entry.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Storage;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;




namespace Autodesk.Catalyst.Novastar.UI.Commands.Modifiers
{
    public class SnapPointModifierGraphics
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SnapPointModifierGraphics class.
        /// </summary>
        /// <param name="storageProvider"></param>
        public SnapPointModifierGraphics(IStorageProvider storageProvider)
        {
            mGeometryList = new List<Geometry>();

            // Centered at the origin with size DEFAULTSIZE (6.0), so any placement at the snap
            // position has to happen where the geometry is drawn.
            Triangles sphere = Geometry.CreateSphere(storageProvider, new Point3d(0.0, 0.0, 0.0), DEFAULTSIZE);
            // Two-sided so the faces render whichever way they are viewed.
            sphere.TwoSided = true;
            mGeometryList.Add(sphere);

        }

        #endregion
        #region Defines

        private List<Geometry> mGeometryList;
        /// <summary>
        /// The list itself is returned, so a caller can add or remove geometry in place.
        /// </summary>
        public List<Geometry> GeometryList
        {
            get { return mGeometryList; }
        }

        #endregion
        #region Fields
        internal static readonly double DEFAULTSIZE = 6.0;
        #endregion
    }
}
