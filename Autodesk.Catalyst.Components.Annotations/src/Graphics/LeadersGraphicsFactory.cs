namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Graphics;

    /// <summary>
    /// Singleton that builds the graphics and performs the rendering
    /// of the object.
    /// </summary>
    public class LeadersGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Singleton for the class.
        /// </summary>
        private static LeadersGraphicsFactory mInstance;

        /// <summary>
        /// Prevent outside code from constructing a visitor.
        /// </summary>
        protected LeadersGraphicsFactory()
        {
        }

        /// <summary>
        /// Gets an instance of the LeadersGraphicsFactory object.
        /// </summary>
        public static LeadersGraphicsFactory Instance
        {
            get
            {
                // The lazy initialisation is not thread-safe. Concurrent first calls could each
                // build an instance.
                if (mInstance == null)
                {
                    mInstance = new LeadersGraphicsFactory();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Called when the object is to be displayed.
        /// </summary>
        /// <param name="request">Builds the node.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Leaders leaders = request.DisplayNode.Object as Leaders;

            if (leaders == null)
            {
                return;
            }

            // The group is stored in the same provider as the leaders. UserData lets the group be
            // traced back to its Leaders object.
            Group group = new Group(leaders._StorageProvider);

            group.UserData = leaders;

            // Each leader gets its own child node. An empty collection produces an empty group,
            // which is still returned.
            foreach (Leader l in leaders)
            {
                AttachChild(group, l);
            }

            // For an object that is not a Leaders, Result is never set and nothing is built.
            request.Result = group;
        }

        /// <summary>
        /// Called when the leaders are attached.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            this.ProcessAttach(request);
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
        }

        /// <summary>
        /// Not implemeted.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        /// <summary>
        /// Called when the leaders are detached.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        /// <summary>
        /// Invalidates the leaders.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            this.ProcessDirty(request);
        }
    }
}
