/*
 * Tracks an arrow's per-frame data: native vectors of frame indices and polyline animators, the
 * original transform, and per-frame transform overrides keyed by frame index. Dispose(true)
 * releases the native vectors through ReleaseNativeResources.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using System;
    using Autodesk.Catalyst.Components.Core.Utility;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Math;

    internal partial class ArrowEntry : IDisposable
    {
        private unsafe std.vector<uint>* mFrameIndices;
        private unsafe std.vector<ptr_ref<firefly.CPolyLineAnimator> >* mGeometries;
        private Dictionary<int, Matrix3d> mTransformOverrides;
        private Matrix3d mOriginalTransform;

        public void AddTransform(int frameIndex, Matrix3d transform)
        {
            // The indexer overwrites, so a second transform for the same frame index replaces the
            // first.
            this.mTransformOverrides[frameIndex] = transform;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
      
    }
}
