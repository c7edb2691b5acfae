// Stand-in for the renderer: the planes that clip a whole scene, alone or as a set of which any one
// clips (a union). They are kept; nothing is clipped, as nothing is drawn.

using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public class ClipPlane : StorageObject
    {
        private readonly Plane mPlane;

        public ClipPlane(IStorageProvider provider, Plane plane)
            : base(provider)
        {
            mPlane = plane;
        }

        public Plane Plane
        {
            get { return mPlane; }
        }
    }

    public class ClipPlanes : StorageObject, IEnumerable<ClipPlane>
    {
        private readonly List<ClipPlane> mPlanes = new List<ClipPlane>();

        public ClipPlanes(IStorageProvider provider)
            : base(provider)
        {
        }

        public int Count
        {
            get { return mPlanes.Count; }
        }

        public void Add(ClipPlane plane)
        {
            mPlanes.Add(plane);
        }

        public void Clear()
        {
            mPlanes.Clear();
        }

        public IEnumerator<ClipPlane> GetEnumerator()
        {
            return mPlanes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mPlanes.GetEnumerator();
        }
    }

    /// <summary>
    /// The clip planes and clip-plane sets of a scene.
    /// </summary>
    public class ClipPlaneList
    {
        private readonly List<StorageObject> mItems = new List<StorageObject>();

        public int Count
        {
            get { return mItems.Count; }
        }

        public void Add(ClipPlane plane)
        {
            mItems.Add(plane);
        }

        public void Add(ClipPlanes planes)
        {
            mItems.Add(planes);
        }

        public bool Remove(ClipPlane plane)
        {
            return mItems.Remove(plane);
        }

        public bool Remove(ClipPlanes planes)
        {
            return mItems.Remove(planes);
        }
    }
}
