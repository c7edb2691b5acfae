using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Annotations.Convertor;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// A graphics factory for CanvasColumns class used to construct and update graphics nodes
    /// </summary>
    public class CanvasColumnsGraphicsFactory : BaseGraphicsFactory {

        #region Singleton

        /// <summary>
        /// Created lazily on first access with no locking, so it assumes the factory is only
        /// reached from one thread.
        /// </summary>
        private static CanvasColumnsGraphicsFactory mInstance;

        /// <summary>
        /// Gets the Singleton instance of the CanvasColumnsGraphicsFactory.
        /// </summary>
        /// <value>The Singleton instance.</value>
        public static CanvasColumnsGraphicsFactory Instance {
            get {
                if(mInstance == null) {
                    mInstance = new CanvasColumnsGraphicsFactory();
                }

                return mInstance;
            }
        }

        #endregion Singleton

        #region Constructors

        /// <summary>
        /// Creates a new CanvasColumnsGraphicsFactory.
        /// </summary>
        protected CanvasColumnsGraphicsFactory() {
        }

        #endregion Constructors


        #region Abstract Method Overrides

        /// <summary>
        /// Called when an attach request occurs.
        /// </summary>
        /// <param name="request">The attach request.</param>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request) {
            // Attach handling is shared with the other factories through the base class; this
            // factory adds no behaviour of its own here.
            this.ProcessAttach(request);
        }


        /// <summary>
        /// Called when a create request occurs.
        /// </summary>
        /// <param name="request">The create request.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request) 
        {
            // Requests for any other object type are ignored and leave the result unset.
            var oCanvasColumn = request.DisplayNode.Object as Objects.CanvasColumns;
            if(oCanvasColumn == null) {
                return;
            }

            // The group shares the storage provider of the columns object so its child nodes live
            // in the same storage.
            var pNode = new Autodesk.Catalyst.Components.Display.Scene.Group(oCanvasColumn._StorageProvider);
            foreach(Objects.CanvasColumn oChild in oCanvasColumn.Children)
            {
                // Each column is attached as a child node when the group is first built; children
                // added later are not attached by this method.
                this.AttachChild(pNode, oChild);
            }
            // The columns object is kept as user data so the scene node can be traced back to it.
            pNode.UserData = oCanvasColumn;
            request.Result = pNode;
        }


        /// <summary>
        /// Called when an update request occurs.
        /// </summary>
        /// <param name="request">The update request.</param>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request) 
        {
            NodePath pNodePath;
            var pNode = this.GetNodeAndPathFromRequest(request, out pNodePath) as Group;
            var oCanvasColumn = request.DisplayNode.Object as Objects.CanvasColumns;
            if(pNode == null || oCanvasColumn == null) {
                return;
            }

            // Only a graph update is passed on to the columns; other flags leave the group and its
            // children untouched.
            if(request.Flags == UpdateFlags.Graph)
            {
                foreach(Objects.CanvasColumn oColumn in oCanvasColumn.Children)
                {
                    // A fresh path is built for each column and the update goes through that
                    // column's own graphics factory, so each column rebuilds its own node.
                    var pChild = new TypedPathedObject<IDisplayNode, IDisplayNode>(oColumn);
                    var oRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pChild, UpdateFlags.Graph);
                    pChild.Object.GraphicsFactory.Update(oRequest);
                }
            }
        }


        /// <summary>
        /// Called when a delete request occurs.
        /// </summary>
        /// <param name="request">The delete request.</param>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request) {
        }


        /// <summary>
        /// Called when a detach request occurs.
        /// </summary>
        /// <param name="request">The detach request.</param>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request) {
            this.ProcessDetach(request);
        }


        /// <summary>
        /// Called when a dirty request occurs.
        /// </summary>
        /// <param name="request">The dirty request.</param>
        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request) {
            this.ProcessDirty(request);
        }

        #endregion Abstract Method Overrides
    }
}
