using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// This DisplayNodeGraphicsFactoryUpdateAdornmentRequest is request class to update a displaynode's graphics factory adornment caches.
    /// </summary>
    public class DisplayNodeGraphicsFactoryUpdateAdornmentRequest : DisplayNodeGraphicsFactoryUpdateRequest
    {
        /// <summary>
        /// The base request is always tagged UpdateFlags.Adornment. These flags travel alongside it
        /// and are exposed read-only through AdornmentFlags.
        /// </summary>
        private AdornmentFlags mFlags;

        /// <summary>
        /// Constructor of DisplayNodeGraphicsFactoryUpdateAdornmentRequest
        /// </summary>
        /// <param name="displayNode"></param>
        /// <param name="flags"></param>
        public DisplayNodeGraphicsFactoryUpdateAdornmentRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, AdornmentFlags flags) : base(displayNode, UpdateFlags.Adornment)
        {
            mFlags = flags;
        }
        /// <summary>
        /// AdornmentFlags that the DisplayNode should update
        /// </summary>
        public AdornmentFlags AdornmentFlags
        {
            get
            {
                return mFlags;
            }
        }
    }
}
