/*
 * Builds a single sphere mesh centered at the origin, marks it two-sided, and exposes it as a
 * one-element geometry list. The sphere size defaults to DEFAULTSIZE (6) when the caller does not
 * pass one.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers {

    #region Using Directives

    #endregion

    internal class TableAnnotationModifierComponentGraphics {

        internal static readonly double DEFAULTSIZE = 6;

        private List<Geometry> mSphereGeometryList;

        public TableAnnotationModifierComponentGraphics(IStorageProvider storageProvider, double size) {
            mSphereGeometryList = new List<Geometry>();

            Triangles sphere = Geometry.CreateSphere(storageProvider, new Point3d(0, 0, 0), size);
            sphere.TwoSided = true;
            mSphereGeometryList.Add(sphere);
        }

        /// <summary>
        /// Passes DEFAULTSIZE to the sized constructor, so both constructors build the sphere the
        /// same way.
        /// </summary>
        public TableAnnotationModifierComponentGraphics(IStorageProvider storageProvider) :
            this(storageProvider, DEFAULTSIZE) {
        }

        /// <summary>
        /// Returns the same list instance on every call, so a caller that adds or removes entries
        /// changes what later callers see.
        /// </summary>
        public List<Geometry> Sphere {
            get {
                return mSphereGeometryList;
            }
        }
    }
}
