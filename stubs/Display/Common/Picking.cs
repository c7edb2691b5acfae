// Stand-in for the renderer: the result of a pick (see Scene.Pick); an item keeps what it is given.

using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class PickList : LinkedList<PickItem>
    {
    }

    public class PickItem
    {
        public PickItem(PathedObject pathedObjectFull, Geometry.Geometry geometry, Point3d point, Point3d pointWorld, Vector3d normal, Vector3d normalWorld)
        {
            PathedObjectFull = pathedObjectFull;
            PathedObjectScoped = pathedObjectFull;
            Geometry = geometry;
            Point = point;
            PointWorld = pointWorld;
            Normal = normal;
            NormalWorld = normalWorld;
        }

        /// <summary>
        /// The path from the scene to the picked object.
        /// </summary>
        public PathedObject PathedObjectFull { get; private set; }

        /// <summary>
        /// The path from the scope of the pick to the picked object.
        /// </summary>
        public PathedObject PathedObjectScoped { get; set; }

        public Geometry.Geometry Geometry { get; private set; }

        /// <summary>
        /// The point hit, in the space of the picked geometry.
        /// </summary>
        public Point3d Point { get; private set; }

        public Point3d PointWorld { get; private set; }

        public Vector3d Normal { get; private set; }

        public Vector3d NormalWorld { get; private set; }
    }
}
