using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Events;
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// This class is the detailview mask.
    /// It inherits from Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject and supports the save/load interfaces
    /// </summary>
    public class DetailViewMask : StorageObject, IDisplayNode
    {
        #region member variables
        // handle to the visible window inside detail view
        private StorageObjectHandle<DetailViewVisibleWindow> mVisibleWindow;

        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        // this handle points to the document
        private StorageObjectHandle<Document> mDocument;

        // private bool representing the visbility state of the mask
        private bool mVisible;

        // the detail view window event
        private DetailViewMaskEvents mDetailViewMaskEvents = new DetailViewMaskEvents(Application.ApplicationInstance);
        #endregion

        #region constructors
        /// <summary>
        /// Constructor used on context
        /// </summary>
        /// <param name="ctx">The type activation context</param>
        public DetailViewMask(IRegisteredTypeActivationContext ctx) : base(ctx)
        {
        }

        /// <summary>
        /// Constructor for copy.
        /// </summary>
        /// <param name="detailViewMask">The detail view mask object to be copied</param>
        public DetailViewMask(DetailViewMask detailViewMask):base(detailViewMask.Document._StorageProvider)
        {
            // update member variables
            mDocument = detailViewMask.Document;
            // The copy gets its own visible window built from the source's, so the two masks do
            // not share one window.
            mVisibleWindow = new DetailViewVisibleWindow(this, detailViewMask.mVisibleWindow);

        }

        /// <summary>
        /// Constructor to be used on new object creation.
        /// </summary>
        /// <param name="document">the current document</param>
        /// <param name="position">the position</param>
        /// <param name="windowCircumscribedBoundingBox">The circumscribed bounding box</param>
        /// <param name="shapGuid">The shap</param>
        public DetailViewMask(Document document, Point2d position, Size windowCircumscribedBoundingBox, Guid shapGuid)
            : base(document._StorageProvider)
        {
            mDocument = document;
            // The window is created after the document handle is set, because the window reads the
            // document through this mask.
            mVisibleWindow = new DetailViewVisibleWindow(document, this, position, windowCircumscribedBoundingBox,shapGuid);
        }
        #endregion
        
        #region public method
        /// <summary>
        /// Gets the detail view visible window object
        /// </summary>
        public DetailViewVisibleWindow DetailViewVisibleWindow { get { return this.mVisibleWindow.Target; } }

        /// <summary>
        /// gets the detail view mask events
        /// </summary>
        public DetailViewMaskEvents DetailViewMaskEvents { get { return mDetailViewMaskEvents; } }

        /// <summary>
        /// Gets the cached document
        /// </summary>
        public Document Document
        {
            get
            {
                return mDocument.Target;
            }
        }

        /// <summary>
        /// Shows up the annotation
        /// </summary>
        public void Show(Guid shape)
        {
            // check the active sheet type
            ModelSheet modelSheet = Application.ApplicationInstance.ActiveDocument.ActiveSheet as ModelSheet;
            // The mask is shown only on a model sheet; on any other sheet nothing is attached or
            // advised.
            if (null == modelSheet)
            {
                return;
            }

            // Change the profile
            DetailViewVisibleWindow.ShapeGuid = shape;

            // update node
            TypedPathedObject<IDisplayNode, IDisplayNode> paDetailView = new TypedPathedObject<IDisplayNode, IDisplayNode>(modelSheet);
            TypedPathedObject<IDisplayNode, IDisplayNode> paDisplay = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

            DisplayNodeGraphicsFactoryAttachRequest attachRequest = new DisplayNodeGraphicsFactoryAttachRequest(paDetailView, paDisplay);
            paDetailView.Object.GraphicsFactory.Attach(attachRequest);

            // advise on member functions
            Advise();

            // update the Detailview Mask
            UpdateView();
        }

        /// <summary>
        /// Hides the annotation
        /// </summary>
        public void Hide()
        {
            // unAdvise
            UnAdvise();

            // update node
            ModelSheet modelSheet = Application.ApplicationInstance.ActiveDocument.ActiveSheet as ModelSheet;
            if (null == modelSheet)
            {
                return;
            }
            TypedPathedObject<IDisplayNode, IDisplayNode> paDetailView = new TypedPathedObject<IDisplayNode, IDisplayNode>(modelSheet);
            TypedPathedObject<IDisplayNode, IDisplayNode> paDisplay = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryDetachRequest attachRequest = new DisplayNodeGraphicsFactoryDetachRequest(paDetailView, paDisplay);
            paDetailView.Object.GraphicsFactory.Detach(attachRequest);
        }

        /// <summary>
        /// Gets the visible value
        /// </summary>
        public bool Visible { get { return mVisible; } }
        #endregion

        #region EventHandler
        /// <summary>
        /// Advise window events, model window events
        /// </summary>
        private void Advise()
        { 
            // advise size changed events
            Document.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += WindowEvents_OnWindowEventSizeChanged;

            // advise on window state changed
            Document.Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged += WindowEvents_OnWindowEventWindowStateChanged;

            // advise model draw images events
            ModelWindowEvents events = Document.Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            // Each Show adds the handlers again, so calling Show twice without Hide makes every
            // event update the view twice.
            events.OnDrawImage += modelWindowEvents_OnDrawImage;
        }

        /// <summary>
        /// Window state changed event
        /// </summary>
        /// <param name="ctx">The context</param>
        void WindowEvents_OnWindowEventWindowStateChanged(WindowEventContext ctx)
        {
            // The window events are global, so each handler filters on its own document.
            if (ctx.Document == Document)
            {             
                // update
                UpdateView();
            }
        }

        /// <summary>
        /// Window size changed event
        /// </summary>
        /// <param name="ctx">The context</param>
        private void WindowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            if (ctx.Document == Document)
            {
                // update
                UpdateView();

                // notify listener
                mDetailViewMaskEvents.FirePositionUpdated(new DetailViewMaskEventContext(Document.Application, this));
                mDetailViewMaskEvents.FireCircumscribedBoundingBoxUpdated(new DetailViewMaskEventContext(Document.Application, this));
            }
        }

        /// <summary>
        /// Draw sheet image event
        /// </summary>
        /// <param name="context">The context</param>
        private void modelWindowEvents_OnDrawImage(DrawImageEventContext context)
        {
            if (context.Document == Document)
            {
                // The mask is reported invisible while the image is being drawn and visible again
                // once drawing ends; other timings keep the previous state.
                if (context.Timing == EventContextTiming.Start)
                {
                    mVisible = false;
                }
                else if (context.Timing == EventContextTiming.End)
                {
                    mVisible = true;
                }
                // update
                UpdateView(UpdateFlags.Context);
            }
        }

        /// <summary>
        /// UnAdvise window events, model window events
        /// </summary>
        private void UnAdvise()
        {
            // unAdvise size changed events
            Document.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= WindowEvents_OnWindowEventSizeChanged;

            // unAdvise on window state changed
            Document.Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged -= WindowEvents_OnWindowEventWindowStateChanged;

            // unAdvisemodel draw images events
            ModelWindowEvents events = Document.Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            // Removal must name the same handler methods that Advise added, or the mask would keep
            // receiving events after Hide.
            events.OnDrawImage -= modelWindowEvents_OnDrawImage;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Updates the Detailview mask
        /// </summary>
        /// <param name="flags"></param>
        private void UpdateView(UpdateFlags flags = UpdateFlags.None)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> subject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(subject, flags);
            subject.Object.GraphicsFactory.Update(request);
        }
        #endregion

        #region IDisplayNode members
        /// <summary>
        /// Gets the GraphicsFactory: Node.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return DetailViewMaskGraphicsFactory.Instance; }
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
            // The events object and the visibility flag are not saved; after loading, visibility
            // is false until the next draw finishes.
            context.CurrentStream.SaveHandle<DetailViewVisibleWindow>("DetailViewVisibleWindow", mVisibleWindow);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveHandle<Document>("Document", mDocument);
        }

        /// <summary>
        /// Loads the member data from a storage object
        /// </summary>
        /// <param name="context">The storeage context</param>
        public override void Load(IStorageContext context)
        {
            ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;
            if (storageObjectVersion == 0)
            {
                // Fields load only for version 0; the handles must be read in the same names as
                // Save writes them.
                context.CurrentStream.LoadHandle<DetailViewVisibleWindow>("DetailViewVisibleWindow", out mVisibleWindow);
                context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                context.CurrentStream.LoadHandle<Document>("Document", out mDocument);
            }
        }

        #endregion
    }
}
