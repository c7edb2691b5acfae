/*
 * Holds the data an annotation publisher keeps for one annotation: native pointers to the original
 * annotation key and the node it attaches to, the original bounding box and RTF text, and a native
 * vector of frames. Dispose(true) passes cleanup to ReleaseNativeResources, and a false argument
 * releases nothing.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using System;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using System.Drawing;

    internal partial class AnnotationEntry : IDisposable
    {
        private unsafe std.vector<ptr_ref<firefly.CFrame> >* mpFrames;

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
     
        public unsafe firefly_publish.SAnnotationKey* OriginalKey;
        public unsafe firefly_publish.CNode* NodeToAttach;
        public Size OriginalInscribedBoundingBox;
        public string OriginalRTFString;

    }
}
