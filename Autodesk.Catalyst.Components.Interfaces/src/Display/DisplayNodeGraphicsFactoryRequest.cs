using System;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Base class for IDisplayNode Graphics factory requests.
    /// </summary>
    public abstract class DisplayNodeGraphicsFactoryRequest
    {
        #region Members

        /// <summary>
        /// The DisplayNode that renderable representation will be created for.
        /// </summary>
        private TypedPathedObject<IDisplayNode, IDisplayNode> mDisplayNode = null;

        #endregion // Members

        /// <summary>
        /// The current request base class constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>
        public DisplayNodeGraphicsFactoryRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode)
        {
            // Stores the node as given, with no null check. Every request type passes its node
            // through here, and the node cannot change afterwards.
            mDisplayNode = displayNode;
        }

        /// <summary>
        /// Gets the request DisplayNode.
        /// </summary>
        public TypedPathedObject<IDisplayNode, IDisplayNode> DisplayNode
        {
            get { return mDisplayNode; }
        }
    }

    /// <summary>
    /// Class to represent a request for creation of graphics for a DisplayNode.
    /// </summary>
    public class DisplayNodeGraphicsFactoryCreateRequest : DisplayNodeGraphicsFactoryRequest
    {
        /// <summary>
        /// The created SceneNode.
        /// </summary>
        private INode mNode = null;
        /// <summary>
        /// The create graphics request constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>
        public DisplayNodeGraphicsFactoryCreateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode)
        {
        }
        /// <summary>
        /// Gets or sets the result SceneNode.
        /// </summary>
        public INode Result
        {
            // Null until the handler of a create request assigns the scene node it built; callers
            // read it back after the request has been handled.
            get { return mNode; }
            set { mNode = value; }
        }
    }
    /// <summary>
    /// Class to represent a request to attach one renderable DisplayNode to another.
    /// </summary>
    public class DisplayNodeGraphicsFactoryAttachRequest : DisplayNodeGraphicsFactoryRequest
    {
        /// <summary>
        /// The DisplayNode that renderable DisplayNode is to be attached.
        /// </summary>
        private TypedPathedObject<IDisplayNode, IDisplayNode> mDisplayNodeChild = null;

        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="parent">The parent DisplayNode.</param>
        /// <param name="child">The child DisplayNode.</param>
        public DisplayNodeGraphicsFactoryAttachRequest(TypedPathedObject<IDisplayNode, IDisplayNode> parent,
            TypedPathedObject<IDisplayNode, IDisplayNode> child)
            : base(parent)
        {
            // The base DisplayNode is the parent, and the node to attach is kept here.
            mDisplayNodeChild = child;
        }

        /// <summary>
        /// Gets the child DisplayNode.
        /// </summary>
        public TypedPathedObject<IDisplayNode, IDisplayNode> DisplayNodeChild
        {
            get { return mDisplayNodeChild; }
        }
    }

    /// <summary>
    /// Class for representing a request to update a DisplayNode.
    /// </summary>
    public class DisplayNodeGraphicsFactoryUpdateRequest : DisplayNodeGraphicsFactoryRequest
    {
        #region Members
        /// <summary>
        /// Update bit flags.
        /// </summary>
        private UpdateFlags mFlags;

        /// <summary>
        /// Update timing.
        /// </summary>
        private UpdateTiming mTiming;

        /// <summary>
        /// Custom flags.
        /// </summary>
        private uint mCustomFlags = 0U;
        #endregion // Members

        #region Construction
        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>      
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) :
            base(displayNode)
        {            
        }
        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>
        /// <param name="flags">The update flags.</param>
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, UpdateFlags flags) : base(displayNode)
        {
            // Timing keeps its default value and custom flags stay 0 here. Each constructor sets
            // only the fields it is given.
            mFlags = flags;
        }

        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>
        /// <param name="flags">The update flags.</param>
        /// <param name="timing">The update timing.</param>
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, UpdateFlags flags, UpdateTiming timing) : base(displayNode)
        {
            // Custom flags stay 0 with this overload; there is no single constructor that takes
            // flags, timing and custom flags, so the setters must be used for that.
            mFlags = flags;
            mTiming = timing;
        }

        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The request DisplayNode.</param>
        /// <param name="flags">The update flags.</param>
        /// <param name="customFlags">The custom flags.</param>
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, UpdateFlags flags, uint customFlags) : base(displayNode)
        {
            // Timing keeps its default value with this overload.
            mFlags = flags;
            // Its meaning is left to the handler; the request only carries the value.
            mCustomFlags = customFlags;
        }
        #endregion // Construction

        #region Properties
        /// <summary>
        /// Gets or sets the update flags.
        /// </summary>
        public UpdateFlags Flags
        {
            get { return mFlags; }
            set { mFlags = value; }
        }

        /// <summary>
        /// Gets or sets the update timing.
        /// </summary>
        public UpdateTiming Timing
        {
            get { return mTiming; }
            set { mTiming = value; }
        }

        /// <summary>
        /// Gets or sets the custom flags.
        /// </summary>
        public uint CustomFlags
        {
            get { return mCustomFlags; }
            set { mCustomFlags = value; }
        }

        #endregion // Properties
    }
        
    /// <summary>
    /// Class for representing a request to detach one renderable DisplayNode from another.
    /// </summary>
    public class DisplayNodeGraphicsFactoryDetachRequest : DisplayNodeGraphicsFactoryRequest
    {
        /// <summary>
        /// The DisplayNode to detach from the parent.
        /// </summary>
        private TypedPathedObject<IDisplayNode, IDisplayNode> mDisplayNodeChild = null;

        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="parent">The parent DisplayNode.</param>
        /// <param name="child">The DisplayNode to detach.</param>
        public DisplayNodeGraphicsFactoryDetachRequest(TypedPathedObject<IDisplayNode, IDisplayNode> parent,
            TypedPathedObject<IDisplayNode, IDisplayNode> child)
            : base(parent)
        {
            // As with attach, the base DisplayNode is the parent, and the node to remove from it
            // is kept here.
            mDisplayNodeChild = child;
        }

        /// <summary>
        /// Gets the DisplayNode to detach.
        /// </summary>
        public TypedPathedObject<IDisplayNode, IDisplayNode> DisplayNodeChild
        {
            get { return mDisplayNodeChild; }
        }
    }
    /// <summary>
    /// Class for representing a request to delete a renderable DisplayNode.
    /// </summary>
    public class DisplayNodeGraphicsFactoryDeleteRequest : DisplayNodeGraphicsFactoryRequest
    {
        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The DisplayNode to delete.</param>
        public DisplayNodeGraphicsFactoryDeleteRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode)
        {
        }
    }
    /// <summary>
    /// Class for representing a request from the DisplayNode requests queue.
    /// </summary>
    public class DisplayNodeGraphicsFactoryDirtyRequest : DisplayNodeGraphicsFactoryRequest
    {
        /// <summary>
        /// The request constructor.
        /// </summary>
        /// <param name="displayNode">The DisplayNode to dirty.</param>
        public DisplayNodeGraphicsFactoryDirtyRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode)
        {
        }
    }
}
