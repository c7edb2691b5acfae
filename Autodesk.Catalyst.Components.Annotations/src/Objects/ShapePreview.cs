namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using System;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Annotations.Graphics;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Events;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Profiles.Objects;
    using Autodesk.Catalyst.Components.Shapes;

    /// <summary>
    /// Class for Shape preview
    /// </summary>
    public class ShapePreview : IDisplayNode
    {
        /// <summary>
        /// Represent the profile of the shape
        /// </summary>
        private Profile mProfile;

        /// <summary>
        /// Shape position
        /// </summary>
        private Point2d mPosition = Point2d.kOrigin;

        /// <summary>
        /// The unique id of the Shape
        /// </summary>
        private Guid mShapeGuid = Guid.Empty;

        /// <summary>
        /// Represent the cache related to this node
        /// </summary>
        private IStorageObject mGraphicsCache = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePreview" /> class.
        /// </summary>
        /// <param name="modelSheet3D">Model Sheet3D</param>
        /// <param name="circumscribeBoundingBox">binounding box</param>
        /// <param name="shapeGuid">shape Guid</param>
        /// <param name="position">Position of the shape</param>
        public ShapePreview(ModelSheet3D modelSheet3D, Size circumscribeBoundingBox, Guid shapeGuid, Point2d position)
        {
            // The bounding box must be set before ShapeGuid, because the ShapeGuid setter builds
            // the profile from CircumscribeBoundingBox.
            this.CircumscribeBoundingBox = circumscribeBoundingBox;
            this.mPosition = position;
            this.Visible = true;

            // ModelSheet3D is assigned before ShapeGuid so the instance is complete when the
            // setter builds the profile.
            this.ModelSheet3D = modelSheet3D;
            // Any non-empty guid differs from the initial Guid.Empty, so this assignment builds
            // the profile straight away. An empty guid leaves Profile null.
            this.ShapeGuid = shapeGuid;
        }

        /// <summary>
        /// Gets the profile of the shape
        /// </summary>
        public Profile Profile
        {
            get
            {
                return mProfile;
            }
        }

        /// <summary>
        /// Gets or sets the shape position
        /// </summary>
        public Point2d Position
        {
            get
            {
                return this.mPosition;
            }

            set
            {
                this.mPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shape
        /// is visible
        /// </summary>
        public bool Visible
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the unique identity of shape
        /// </summary>
        public Guid ShapeGuid
        {
            get
            {
                return mShapeGuid;
            }

            set
            {
                // The profile is rebuilt only when the guid actually changes. Setting the same
                // guid again keeps the existing profile.
                if (this.mShapeGuid != value)
                {
                    this.mShapeGuid = value;
                    // A later change to CircumscribeBoundingBox alone does not rebuild the
                    // profile. It takes effect only on the next guid change.
                    this.CreateProfile(this.CircumscribeBoundingBox, this.mShapeGuid);
                }
            }
        }

        /// <summary>
        /// Gets Circumscribe Bounding Box 
        /// </summary>
        public Size CircumscribeBoundingBox
        {
            get; set;
        }

        /// <summary>
        /// Gets the graphics factory which gets called when the Node needs to be Rendered
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Every preview shares the singleton factory, so any per-node state lives in this
                // node or its GraphicsCache, not in the factory.
                return ShapePreviewGraphicsFactory.Instance;
            }
        }

        /// <summary>
        /// Gets or sets the graphics cache corresponding to the Node.
        /// Can be null if no cache has been computed for the Node.
        /// </summary>
        public virtual Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject GraphicsCache
        {
            get
            {
                return this.mGraphicsCache;
            }

            set
            {
                this.mGraphicsCache = value;

            }
        }

        /// <summary>
        /// Gets the modelsheet3D
        /// </summary>
        private ModelSheet3D ModelSheet3D
        {
            get; set;
        }

        /// <summary>
        /// Gets the application insance
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get
            {
                return this.ModelSheet3D.Application;
            }
        }

        /// <summary>
        /// Add the node to model sheet so that
        /// it gets rendered
        /// </summary>
        public void AddVisualization()
        {
            // The preview is attached under the model's annotations node, so it is rendered as a
            // child of the annotations.
            var annotationsPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.ModelSheet3D.Model.ComponentDefinition.Annotations);
            var nodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            var attachRequest = new DisplayNodeGraphicsFactoryAttachRequest(annotationsPath, nodePath);
            annotationsPath.Object.GraphicsFactory.Attach(attachRequest);
            // The event handler is hooked up only after the attach, so an OnDrawImage event cannot
            // update a node that is not yet attached.
            this.Advise();
        }

        /// <summary>
        /// Remove from Model sheet so that the node 
        /// doesn't get rendered
        /// </summary>
        public void RemoveVisualization()
        {
            // The handler is unhooked before the detach, so no visibility update reaches a node
            // that has been detached. The += and -= calls must stay paired, or the event keeps
            // this preview reachable.
            this.UnAdvise();
            var annotationsPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.ModelSheet3D.Model.ComponentDefinition.Annotations);
            var nodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            var detachRequest = new DisplayNodeGraphicsFactoryDetachRequest(annotationsPath, nodePath);
            annotationsPath.Object.GraphicsFactory.Detach(detachRequest);
        }

        /// <summary>
        /// Update the visualization
        /// </summary>
        /// <param name="flag">Update flag</param>
        public void UpdateVisualization(UpdateFlags flag)
        {
            var nodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(nodePath, flag);
            nodePath.Object.GraphicsFactory.Update(updateRequest);
        }

        /// <summary>
        /// Advise the model window events
        /// </summary>
        private void Advise()
        {
            // The cast is unchecked. If the event manager is missing or has a different type, the
            // next line throws a NullReferenceException.
            var eventManager = this.Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            eventManager.OnDrawImage += this.modelWindowEvents_OnDrawImage;
        }

        /// <summary>
        /// Unadvise current model window events
        /// </summary>
        private void UnAdvise()
        {
            var eventManager = this.Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            eventManager.OnDrawImage -= this.modelWindowEvents_OnDrawImage;
        }

        /// <summary>
        /// Called when model window is about to draw snapshot or printing,
        /// Toggles the shape preview visibility on the sheet
        /// </summary>
        /// <param name="context">Context of the event</param>
        private void modelWindowEvents_OnDrawImage(DrawImageEventContext context)
        {
            // Draw events for other documents are ignored, so only this sheet's snapshot or print
            // hides the preview.
            if (context.Document == this.ModelSheet3D.ModelDocument)
            {
                if (context.Timing == EventContextTiming.Before)
                {
                    // Hiding before the draw keeps the preview out of the captured image. The
                    // After event shows it again.
                    this.Visible = false;
                }
                else if (context.Timing == EventContextTiming.After)
                {
                    this.Visible = true;
                }

                // This runs for every timing of a matching document, including timings other than
                // Before and After, which leave Visible unchanged.
                this.UpdateVisualization(UpdateFlags.Visibility);
            }
        }

        /// <summary>
        /// To create Shape Profile from the CircumscribeBoundingBox and shapeGUID
        /// </summary>
        /// <param name="circumscribeBoundingBox">Binuiding box</param>
        /// <param name="shapeGuid">Guid generated for a shape</param>
        private void CreateProfile(Size circumscribeBoundingBox, Guid shapeGuid)
        {
            // The service comes from the global application instance, not from this.Application.
            // If ShapeService is not registered, the as-cast gives null and CreateShape throws.
            var shapeService = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;

            Size shapeSize;
            // The computed shapeSize is discarded. Only the profile is kept.
            this.mProfile = shapeService.CreateShape(circumscribeBoundingBox, out shapeSize, shapeGuid, true, Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance);
        }
    }
}
