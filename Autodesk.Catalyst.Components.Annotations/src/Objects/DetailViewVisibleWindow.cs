using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// This class holds detailView visible window info.
    /// It inherits from Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject and supports the save/load interfaces
    /// </summary>
    public class DetailViewVisibleWindow : StorageObject, IDisplayNode
    {
        #region member variables

        // the profile that defines the region inside detailview
        private Profile mProfile;

        // position ratio to detailview, the x and y value is between [0,1]
        private Point2d mPositionRatio = Point2d.kOrigin;

        // GUID 
        private Guid mMaskOcclusionGUID = new Guid("4A90B825-1985-48a6-BFD9-76E0FF347FCA");

        // circumscribed bounding box
        private System.Drawing.Size mCircumscribedBoundingBox = Size.Empty;

        // the handle to the mask object
        private StorageObjectHandle<DetailViewMask> mDetailViewMask;

        // the handle to the cached graphics
        private Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectHandle<Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject> mGraphicsCache;

        // the shap guid
        private Guid mShapeGuid = Guid.Empty;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor used on context
        /// </summary>
        /// <param name="ctx">The type activation context</param>
        public DetailViewVisibleWindow(IRegisteredTypeActivationContext ctx) : base(ctx)
        {
        }

        /// <summary>
        /// Constructor used on mask copy
        /// </summary>
        /// <param name="detailViewMask">The handle to the mask object</param>
        /// <param name="detailViewVisibleWindow">The visible window</param>
        public DetailViewVisibleWindow(DetailViewMask detailViewMask, DetailViewVisibleWindow detailViewVisibleWindow)
            : base(detailViewMask.Document._StorageProvider)
        {
            // update member variables;
            mDetailViewMask = detailViewMask;
            // The shape, ratio and box are copied so the new window matches the source; the
            // profile is then rebuilt from them instead of being shared.
            mShapeGuid = detailViewVisibleWindow.mShapeGuid;
            mPositionRatio = detailViewVisibleWindow.mPositionRatio;
            mCircumscribedBoundingBox = detailViewVisibleWindow.mCircumscribedBoundingBox;

            // Create the visile window profile
            Size out1;
            ShapeService shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            // The out size from CreateShape is discarded; the stored box stays as copied.
            mProfile = shapeService.CreateShape(mCircumscribedBoundingBox, out out1, mShapeGuid, true, GlobalStorageProvider.Instance);
        }

        /// <summary>
        /// Contructor used when annotation display is toggled on
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="detailViewMask">The detailview mask object</param>
        /// <param name="position">The position</param>
        /// <param name="circumscribedBoundingBox">The circumscribed bounding box</param>
        public DetailViewVisibleWindow(Document document, DetailViewMask detailViewMask, Point2d position, Size circumscribedBoundingBox, Guid shapGuid) :
            base(document._StorageProvider)
        {
            // udpate shap guid
            mShapeGuid = shapGuid;

            // calculate position ratio
            CalculateRatio(document, position);

            // update bounding box
            mCircumscribedBoundingBox = circumscribedBoundingBox;

            // create profile
            Size out1;
            ShapeService shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            mProfile = shapeService.CreateShape(mCircumscribedBoundingBox, out out1, mShapeGuid, true, GlobalStorageProvider.Instance);

            // Position and LeftCornerPostion depend on this handle, so they can only be read after
            // it is set.
            mDetailViewMask = detailViewMask;
        }

        #endregion

        #region public member methods

        /// <summary>
        /// Gets and sets position attribus
        /// </summary>
        public Point2d Position
        {
            get
            {
                 // get the client window rectangle
                System.Drawing.Rectangle newRectangle = DetailViewMask.Document.MDIChild.ClientWindowRectangle;

                // the position is center point, after we set to result, sketcher will take care of the leftcorner position 
                Point2d newPostion = new Point2d(newRectangle.X+(newRectangle.Width * mPositionRatio.x), 
                                                 newRectangle.Y + (newRectangle.Height * mPositionRatio.y));     

                return newPostion;
            }
           
            set
            {
                CalculateRatio(this.DetailViewMask.Document, value);
            }
        }

        /// <summary>
        /// Gets the position of left corner
        /// </summary>
        public Point2d LeftCornerPostion
        {
            get
            {
                // The corner is the centre minus half the box, truncated to whole pixels; a
                // 101-pixel width at centre 300 gives 250 because the integer division drops the
                // half pixel.
                return new Point2d((int)(this.Position.x - this.mCircumscribedBoundingBox.Width / 2), (int)(this.Position.y - this.mCircumscribedBoundingBox.Height / 2));
            }
        }

        /// <summary>
        /// Get the detailView mask object
        /// </summary>
        public DetailViewMask DetailViewMask
        {
            get
            {
                return mDetailViewMask.Target; 
            }

        }

        /// <summary>
        /// Gets and sets the profile
        /// </summary>
        public Profile Profile
        {
            get { return mProfile; }
            set { mProfile = value; }
        }

        /// <summary>
        /// gets and set the circumscribed bounding box property.
        /// If the bounding box is smaller than the mininum size we set it to the
        /// minimum size
        /// </summary>
        public Size CircumscribedBoundingBox
        {
            get { return mCircumscribedBoundingBox; }
            set
            {
                // Each dimension is raised to the shape minimum independently, so a 5x500 request
                // keeps its width and only the height grows.
                if(value.Height < Shape.MINSIZE.Height)
                {
                    Size minSize = Shape.MINSIZE;
                    value.Height = minSize.Height;
                }

                if (value.Width < Shape.MINSIZE.Width)
                {
                    value.Width = Shape.MINSIZE.Width;
                }

                // Stored without rebuilding the profile; UpdateShape must run afterwards for the
                // new size to show, as UpdateSize does.
                mCircumscribedBoundingBox = value;
            }
        }

        /// <summary>
        /// Updates the profile according to the circumscribed bounding box and shape
        /// </summary>
        /// <param name="autofit">Fit or not</param>
        /// <param name="shape">The new shape</param>
        public void UpdateShape(bool autofit, Guid shape)
        {
            ShapeService shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            Size out1;
            // The autofit argument is not forwarded; true is always passed. This profile uses the
            // object's own storage provider, unlike the constructors and Load, which use the
            // global one.
            mProfile = shapeService.CreateShape(mCircumscribedBoundingBox, out out1, shape, true, _StorageProvider);
            mShapeGuid = shape;
        }

        /// <summary>
        /// Update the circumscribed bouding box and shape
        /// </summary>
        /// <param name="boundingBox">The bounding box</param>
        /// <param name="circumscribed">Circumscribed or not</param>
        /// <param name="shape">The shape</param>
        public virtual void UpdateSize(Size boundingBox, bool circumscribed, Guid shape)
        {
            // When circumscribed is false, neither the size nor the shape changes.
            if (circumscribed == true)
            {
                CircumscribedBoundingBox = boundingBox;
                UpdateShape(true, shape);
            }
        }

        /// <summary>
        /// Update this visible window object, usually after changing the shape
        /// </summary>
        public void Update()
        {
            // update visible window
            UpdateShape(true, this.ShapeGuid);

            // update mask occlusions and surrounds
            TypedPathedObject<IDisplayNode, IDisplayNode> subject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.DetailViewMask);
            // After the profile is rebuilt the mask's graphics, not only the window's, are
            // refreshed, because the mask draws the occlusion around the window.
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(subject);
            subject.Object.GraphicsFactory.Update(request);
        }

        /// <summary>
        /// Gets the value whether to keep the ratio
        /// </summary>
        public bool KeepRatio { get { return mProfile.KeepRatio; } }

        /// <summary>
        /// Gets the maskocclusion GUID
        /// </summary>
        public Guid MaskOcclusionGUID { get { return mMaskOcclusionGUID; } }

        /// <summary>
        /// Gets and sets the shap guid
        /// </summary>
        public Guid ShapeGuid
        {
            get { return mShapeGuid; }
            set 
            { 
                // change the profile
                mShapeGuid = value;
                // Setting the guid rebuilds the profile at once, so the guid and profile never
                // disagree.
                UpdateShape(true, mShapeGuid);
            }
        }
        #endregion
      
        #region IDisplayNode members

        /// <summary>
        /// Gets the GraphicsFactory: Node.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return DetailViewVisibleWindowGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Gets or sets the cached graphics for this node.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                return null == mGraphicsCache ? null : mGraphicsCache.Target;
            }
            set
            {
                if (null == value)
                {
                    if (null != mGraphicsCache)
                    {
                        // Clearing drops only the handle; the cached object itself is left alone.
                        mGraphicsCache = null;
                    }
                }
                else
                {
                    // Don't do anything if setting the same cache;
                    //   if other than self, set a handle to that one.
                    if (null == mGraphicsCache || mGraphicsCache.Target != value)
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        #endregion

        #region StorageObject override functions

        /// <summary>
        /// Saves the member data to a storage object
        /// </summary>
        /// <param name="context">The storeage context</param>
        public override void Save(IStorageContext context)
        {
            // Only the ratio is stored, not an absolute position, so the window is placed relative
            // to whatever view size exists on load. The profile is not saved; it is rebuilt on
            // load.
            context.CurrentStream.SavePoint2d("PositionRatio", mPositionRatio);
            context.CurrentStream.SaveHandle<DetailViewMask>("DetailViewMask", mDetailViewMask);
            context.CurrentStream.SaveSize("Size", mCircumscribedBoundingBox);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveGuid("ShapeGuid", this.mShapeGuid);
        }

        /// <summary>
        /// Loads the member data from a storage object
        /// </summary>
        /// <param name="context">The storeage context</param>
        public override void Load(IStorageContext context)
        {
            ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;
            // Fields are read only for version 0; for other versions they keep their defaults, yet
            // the profile is still rebuilt below.
            if (storageObjectVersion == 0)
            {
                context.CurrentStream.LoadPoint2d("PositionRatio", out mPositionRatio);
                context.CurrentStream.LoadHandle<DetailViewMask>("DetailViewMask", out mDetailViewMask);
                context.CurrentStream.LoadSize("Size", out mCircumscribedBoundingBox);
                context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                context.CurrentStream.LoadGuid("ShapeGuid", out mShapeGuid);
            }

            Size out1;
            ShapeService shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            // The profile is rebuilt from the loaded size and shape guid because it is not
            // persisted.
            mProfile = shapeService.CreateShape(mCircumscribedBoundingBox, out out1, mShapeGuid, true,GlobalStorageProvider.Instance);


        }

        #endregion

        #region private functions
 
        /// <summary>
        /// Calculate the position ratio
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="position">The position</param>
        private void CalculateRatio(Document document, Point2d position)
        {
            System.Drawing.Rectangle clientWindowRectangle = document.MDIChild.ClientWindowRectangle;
            // The ratio is relative to the client rectangle: with X=100, Width=400 and
            // position.x=300 the ratio is 0.5. A zero width or height makes the ratio infinite or
            // NaN.
            mPositionRatio = new Point2d((position.x - clientWindowRectangle.X) / clientWindowRectangle.Width, (position.y - clientWindowRectangle.Y) / clientWindowRectangle.Height);
        }

        #endregion
    }
}
