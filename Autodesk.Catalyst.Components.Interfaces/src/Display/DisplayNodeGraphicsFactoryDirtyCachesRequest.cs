/*
 * Holds a byte of flags, passed with the display node to the base dirty request, that names which
 * of the node's graphics caches are stale; flags combine, so FrontVertexBuffer | Texture gives
 * 0x09.
 */
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    public class DisplayNodeGraphicsFactoryDirtyCachesRequest : DisplayNodeGraphicsFactoryDirtyRequest
    {
        [System.Flags]
        public enum CacheTypes : byte
        {
            None                = 0x00,

            FrontVertexBuffer   = 0x01,

            BackVertexBuffer    = 0x02,

            IndexBuffer         = 0x04,

            Texture             = 0x08,

            /// <summary>
            /// All sets every bit of the byte, so it covers the four named caches and any bits left
            /// unnamed.
            /// </summary>
            All                 = 0xFF,
        }

        private CacheTypes mInvalidatedCaches = CacheTypes.All;

        public DisplayNodeGraphicsFactoryDirtyCachesRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, CacheTypes invalidatedCaches) : base(displayNode)
        {
            mInvalidatedCaches = invalidatedCaches;
        }

        public CacheTypes InvalidatedCaches
        {
            get
            {
                return mInvalidatedCaches;
            }
        }
    }
}
