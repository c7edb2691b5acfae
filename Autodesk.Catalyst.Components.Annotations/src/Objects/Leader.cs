/*
 * Persisted leader line of a callout, stored as start, end and optional middle point traits, plus
 * an arrowhead and a handle to its graphics cache. The leader type is read from the callout each
 * time it is asked for. For elbow leaders the middle point is derived in window space from the end
 * point, and it is recomputed on start or end moves, window resizes, camera changes, dirtied views
 * and document activation. Advice and UnAdvice pair up the event subscriptions and follow
 * creation, load, deletion, undeletion and document close. Trait changes and these refreshes all
 * end in an update request to the shared LeaderGraphicsFactory, and Save writes the layout that
 * Load's version 3 branch reads.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Migrators;
using Autodesk.Catalyst.Components.Annotations.Traits.LeaderTraits;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Display.Events;

using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// It defines start point and end point. 
    /// Middle point will be activated when the line is re-shaped.
    /// </summary>
    public class Leader : StorageObjectIdentified, IDisplayNode, ITraitOwner
    {
        #region Constants

        /// <summary>
        /// Fixed part of ElbowLength, to which half the callout's bounding box width is added.
        /// SetMiddlePointForElbow then scales the sum by the view's PixelsPerPoint to get a
        /// horizontal offset in window pixels.
        /// </summary>
        public static readonly int ELBOWLEN = 10;

        #endregion

        #region Field

        /// <summary>
        /// The Arrowhead of this leader.
        /// </summary>
        private Arrowhead mArrowhead;

        /// <summary>
        /// The graphics of this leader.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        /// <summary>
        /// start point trait of the leader
        /// </summary>
        private StartPointTrait mStartPointTrait;

        /// <summary>
        /// end point trait of the leader
        /// </summary>
        private EndPointTrait mEndPointTrait;

        /// <summary>
        /// The middle point trait.
        /// </summary>
        private MiddlePointTrait mMiddlePointTrait;

        /// <summary>
        /// Traits of the leader.
        /// </summary>
        private TraitDictionary mTraits;

        /// <summary>
        /// Callout of the leader.
        /// </summary>
        private Callout mCallout;

        /// <summary>
        /// The leader type
        /// </summary>
        private LeaderType mLeaderType = LeaderType.SimpleLine;

        /// <summary>
        /// The leader events
        /// </summary>
        private LeaderEvents mLeaderEvents;
        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Leader" /> class.
        /// </summary>
        /// <param name="callout">The callout.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="arrowHead">The arrow head.</param>
        public Leader(Callout callout, Point3d startPoint, Point3d endPoint, Guid arrowHead)
            : base(callout._StorageProvider)
        {
            // The dictionary is created here, so the lazy fill in the Traits getter never runs for
            // leaders built by this constructor. The start and end traits are therefore not put
            // into it; only SetMiddlePointForElbow adds the middle trait.
            mTraits = new TraitDictionary(this);

            mStartPointTrait = new StartPointTrait(this, startPoint);
            mEndPointTrait = new EndPointTrait(this, endPoint);
            // The callout must be stored before LeaderType is read on the next line, because that
            // property asks the callout and returns None when mCallout is null.
            mCallout = callout;

            // This is a snapshot taken from the callout at construction. Later reads in this class
            // go through the LeaderType property, which asks the callout again rather than using
            // this field.
            mLeaderType = LeaderType;

            if (mLeaderType == LeaderType.Elbow)
            {
                // Must come after the start and end traits exist, since it reads both points and
                // projects them through the callout document's active view. A non-elbow leader
                // gets no middle trait at construction.
                SetMiddlePointForElbow();
            }

            //Create Arrowhead
            mArrowhead = new Arrowhead(this, arrowHead);

            //Add Leader Evnets
            mLeaderEvents = new LeaderEvents(callout.Application);

            // Subscribes to camera, document and view events through the callout's application.
            // This requires mCallout to be set; UnAdvice removes the same handlers on deletion or
            // document close.
            Advice();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Leader" /> class.
        /// </summary>
        /// <param name="context">The context used for storage activation.</param>
        /// <remarks>If you're not sure thats for, JUST IGNORE it.</remarks>
        public Leader(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // The storage constructor only creates the events object, using the global application
            // instance because no callout exists yet. The callout, arrowhead, traits and event
            // subscriptions are all supplied later by Load.
            mLeaderEvents = new LeaderEvents(Application.ApplicationInstance);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets or sets the start point.
        /// </summary>
        /// <value>The start point.</value>
        public Point3d StartPoint
        {
            get
            {
                return mStartPointTrait.ActiveValue;
            }
            set
            {
                // A new point within Tol.defaultTol of the current one is ignored entirely: no
                // reparameterization, no elbow update and no start-position event.
                if (!mStartPointTrait.ActiveValue.isEqualTo(value, Tol.defaultTol))
                {
                    mStartPointTrait.ActiveValue = value;
                    // Recalculate the Parameterization
                    ArrowHead.ReParameterize();

                    // Order matters here: the arrowhead is reparameterized first, then the elbow
                    // middle point is recomputed from the new start, and the start-position event
                    // fires last, after both are done.
                    if (LeaderType == LeaderType.Elbow)
                    {
                        SetMiddlePointForElbow();
                    }

                    LeaderEvents.FireStartPositionUpdated(new LeaderEventContext(Application.ApplicationInstance, this));
                }
            }
        }

        /// <summary>
        /// Gets or sets the middle point.
        /// </summary>
        /// <value>The middle point.</value>
        public Point3d MiddlePoint
        {
            get
            {
                // The middle trait may not exist yet, for example after construction of a
                // non-elbow leader. UpdateMiddlePoint creates it only when LeaderType is Elbow, so
                // for other types it stays null after this call.
                if (mMiddlePointTrait == null)
                {
                    UpdateMiddlePoint();
                }

                return mMiddlePointTrait.ActiveValue;
            }
            set
            {
                if (mMiddlePointTrait == null)
                {
                    UpdateMiddlePoint();
                }

                // The value is assigned only when it moves beyond tolerance. Unlike StartPoint,
                // this setter fires no leader event and triggers no recomputation.
                if (!mMiddlePointTrait.ActiveValue.isEqualTo(value, Tol.defaultTol))
                {
                    mMiddlePointTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public Point3d EndPoint
        {
            get
            {
                return mEndPointTrait.ActiveValue;
            }
            set
            {
                if (!mEndPointTrait.ActiveValue.isEqualTo(value, Tol.defaultTol))
                {
                    mEndPointTrait.ActiveValue = value;
                    // Unlike the StartPoint setter, this recomputes the middle point without
                    // checking the leader type. If no middle trait exists yet,
                    // SetMiddlePointForElbow creates one and adds it to Traits.
                    SetMiddlePointForElbow();
                }
            }
        }

        /// <summary>
        /// Gets the type of the leader.
        /// </summary>
        public LeaderType LeaderType
        {
            get
            {
                // if the callout is still alive, we'll ask it about leader type. 
                if (mCallout != null)
                {
                    // The type lives on the callout. The mLeaderType field is not consulted here,
                    // so OnLeaderTypeChange has no effect on what this property returns.
                    return mCallout.LeaderType;
                }
                else
                {
                    // Before callout is created, leader have no chance to show up.
                    // so it will never been asked about leader type
                    return LeaderType.None;
                }
            }
        }

        /// <summary>
        /// Marks the arrowhead as deleted and stops listening to events.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            // The deleted state is propagated to the arrowhead, then the event subscriptions are
            // dropped. From then on, camera, document and view events no longer reach this leader.
            mArrowhead._StorageChangeState(StorageObjectStates.Deleted);

            UnAdvice();
        }

        /// <summary>
        /// Restores the arrowhead and listens to events again.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            // Reverse of the deletion path: the arrowhead's state is reset to None and the same
            // handlers are subscribed again.
            mArrowhead._StorageChangeState(StorageObjectStates.None);

            Advice();
        }

        /// <summary>
        /// Gets the callout.
        /// </summary>
        /// <value>The callout.</value>
        public Callout Callout
        {
            get
            {
                return mCallout;
            }
        }

        /// <summary>
        /// Gets the arrow head.
        /// </summary>
        /// <value>The arrow head.</value>
        public Arrowhead ArrowHead
        {
            get
            {
                return mArrowhead;
            }
        }

        public int ElbowLength
        {
            // Width/2 is integer division. For example, ELBOWLEN 10 with a width of 25 gives 10 +
            // 12 = 22 points. This throws if mCallout is null.
            get { return ELBOWLEN + mCallout.CircumscribedBoundingBox.Width/2; }
        }

        public void UpdateMiddlePoint()
        {
            // Create or update MiddlePointTrait if necessary
            if (LeaderType == LeaderType.Elbow)
            {
                // Does nothing for non-elbow types, so it neither creates nor moves a middle trait
                // for them.
                SetMiddlePointForElbow();
            }
        }

        public Autodesk.Catalyst.Components.Model.Objects.Annotation Parent
        {
            get
            {
                return mCallout;
            }
        }

        /// <summary>
        /// Gets the leader events.
        /// </summary>
        /// <value>The leader events.</value>
        public LeaderEvents LeaderEvents
        {
            get
            {
                return mLeaderEvents;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [need arrow head].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [need arrow head]; otherwise, <c>false</c>.
        /// </value>
        public bool NeedArrowHead
        {
            get
            {
                //Only the line types:None and Cone which does not have ArrowHead now

                if (LeaderType == LeaderType.None || LeaderType == LeaderType.Cone)
                    return false;
                else
                    return true;
            }
        }

        #region Links
        /// <summary>
        /// Called when [leader type change].
        /// </summary>
        internal void OnLeaderTypeChange(LeaderType leaderType)
        {
            // Updates only the cached field. It fires no event, requests no redraw and does not
            // change what the LeaderType property returns.
            if (mLeaderType == leaderType)
            {
                return;
            }

            mLeaderType = leaderType;
        }

        #endregion

        public virtual IStorageObject GraphicsCache
        {
            get
            {
                // A missing handle reads as no cache rather than as a handle to nothing.
                if (mGraphicsCache == null)
                {
                    return null;
                }

                return mGraphicsCache.Target;
            }

            set
            {
                if (value == null)
                {
                    if (mGraphicsCache != null)
                    {
                        mGraphicsCache = null;
                    }
                }
                else
                {
                    // A new handle is made only when the target differs. Assigning the same object
                    // again keeps the existing handle instance.
                    if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    {
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                    }
                }
            }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every leader shares this factory singleton. UpdateGraphics and OnTraitChanged both
            // send their update requests through it.
            get { return LeaderGraphicsFactory.Instance; }
        }

        private void Advice()
        {
            // Camera and view events are looked up by name in the callout's application event
            // manager. Each is skipped when missing or of another type, while document events are
            // accessed directly.
            CameraEvents cameralEvents = mCallout.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameralEvents != null)
            {
                cameralEvents.OnCameraEventChange += new CameraEventContextHandler(cameralEvents_OnCameraEventChange);
            }
            mCallout.Application.EventManager.DocumentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            mCallout.Application.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            ViewEvents viewEvents = mCallout.Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;

            if (viewEvents != null)
            {
                viewEvents.ViewDirtied += new ViewEventHandler(ViewEvents_OnViewImageRendering);
            }
        }

        private void UnAdvice()
        {
            CameraEvents cameralEvents = mCallout.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameralEvents != null)
            {
                // Removing with a newly built delegate works because delegate equality compares
                // target and method, so this removes the handler that Advice added for this
                // instance.
                cameralEvents.OnCameraEventChange -= new CameraEventContextHandler(cameralEvents_OnCameraEventChange);
            }
            mCallout.Application.EventManager.DocumentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            mCallout.Application.EventManager.DocumentEvents.OnDocumentEventActivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);

            ViewEvents viewEvents = mCallout.Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;

            if (viewEvents != null)
            {
                viewEvents.ViewDirtied -= new ViewEventHandler(ViewEvents_OnViewImageRendering);
            }
        }

        private void SetMiddlePointForElbow()
        {
            // Works in the window coordinates of the active sheet's view. The middle point shares
            // the end point's window y and sits ElbowLength points from it, toward the start
            // point's side.
            View view = mCallout.Document.ActiveModelSheet.Scene.View;
            Point2d startPoint2d = view.WorldToWindow(StartPoint);
            Point2d endPoint2d = view.WorldToWindow(EndPoint);

            // For example, start x 300 and end x 100 pick +x; with ElbowLength 22 and
            // PixelsPerPoint 1 the middle point lands at window x 122. Equal x values pick the
            // negative direction.
            Vector2d xDirection = startPoint2d.x > endPoint2d.x ? new Vector2d(1, 0) : new Vector2d(-1, 0);
            Point2d middlePoint2d = endPoint2d + xDirection * ElbowLength * view.PixelsPerPoint;
            Point3d middlePoint3d = view.WindowToWorld(middlePoint2d);

            // The first call creates the trait and registers it in Traits. Later calls go through
            // the MiddlePoint setter, so an unchanged position within tolerance is not reassigned.
            if (mMiddlePointTrait == null)
            {
                mMiddlePointTrait = new MiddlePointTrait(this, middlePoint3d);
                Traits.Add(mMiddlePointTrait);
            }
            else
            {
                MiddlePoint = middlePoint3d;
            }
        }

        private void SetScreenEndPoint()
        {
            // Applies only to position-locked callouts whose document has an MDI child window.
            // Position2d is read in points and scaled to window pixels before being mapped back to
            // world space; for example, (50, 20) at 2 pixels per point becomes window (100, 40).
            if (mCallout.LockPosition && mCallout.Document.MDIChild != null)
            {
                View view = mCallout.Document.ActiveModelSheet.Scene.View;
                // Goes through the EndPoint setter, so a real move also recomputes the middle
                // point.
                EndPoint = view.WindowToWorld(new Point2d(mCallout.Position2d.x * view.PixelsPerPoint, mCallout.Position2d.y * view.PixelsPerPoint));
            }
        }

        public void HandleWindowResize()
        {
            // A deleted leader skips both the end point and the middle point refresh.
            if (_StorageState == StorageObjectStates.Deleted)
                return;

            SetScreenEndPoint();

            // Only elbow leaders request an explicit attributes update here, after their middle
            // point has been recomputed against the current view.
            if (LeaderType == LeaderType.Elbow)
            {
                SetMiddlePointForElbow();
                UpdateGraphics(UpdateFlags.Attributes);
            }
        }

        private void UpdateGraphics(UpdateFlags flag)
        {
            // Wraps this node in a pathed object and hands it, with the given flags, to the node's
            // own graphics factory, which is the shared LeaderGraphicsFactory.
            TypedPathedObject<IDisplayNode, IDisplayNode> pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, flag);
            pathedObject.Object.GraphicsFactory.Update(request);
        }

        #region Event Handler

        void cameralEvents_OnCameraEventChange(CameraEventContext context)
        {
            // Camera changes in other documents are ignored. A matching change runs the same
            // refresh as a dirtied view, passing a null context, which that handler does not read.
            if (context.Document != mCallout.Document)
            {
                return;
            }
            ViewEvents_OnViewImageRendering(this, null);
        }

        /// <summary>
        /// Handles the event when the document is closed.
        /// </summary>
        void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Unsubscribes only once this callout's document has finished closing; notifications
            // before the close and for other documents are ignored.
            if (context.Timing == EventContextTiming.After && mCallout.Document == context.Document)
            {
                UnAdvice();
            }
        }

        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            // On the after-timing of activating this leader's own document, elbow leaders
            // recompute the middle point against the newly active view and request a redraw.
            if (context.Timing == EventContextTiming.After)
            {
                if (context.Document != mCallout.Document)
                {
                    return;
                }
                if (LeaderType == LeaderType.Elbow)
                {
                    SetMiddlePointForElbow();
                    UpdateGraphics(UpdateFlags.Attributes);
                }
            }
        }


        /// <summary>
        /// Handles the event when the image is rendering.
        /// </summary>
        void ViewEvents_OnViewImageRendering(object sender, ViewEventContext context)
        {
            // No refresh runs while a detail-view preview image is being updated.
            if (CanvasCellPreviewDetailViewRepresentor.IsUpdatingPreviewImage)
            {
                return;
            }

            if (!mCallout.Visibility)
            {
                return;
            }

            // Only locked callouts, elbow leaders and cone leaders need a screen-dependent
            // refresh. All other visible leaders return here without recomputing or redrawing.
            if (!mCallout.LockPosition && LeaderType != LeaderType.Elbow && LeaderType != LeaderType.Cone)
                return;

            // The point updates run between a push and a pop of the local trait system mode on the
            // callout's document. The graphics update is requested only after the pop.
            AnnotationUtility.PushLocalTraitSystemMode(mCallout.Document);
            SetScreenEndPoint();

            if (LeaderType == LeaderType.Elbow)
            {
                SetMiddlePointForElbow();
            }
            AnnotationUtility.PopLocalTraitSystemMode(mCallout.Document);
            UpdateGraphics(UpdateFlags.Attributes);
        }

        #endregion

        #region IStorageObject Members

        public override void Save(IStorageContext context)
        {
            // Base data is written inside a named base scope. Load's version 3 branch reads it
            // back in the same scope, so the key names and order must stay in step with that
            // branch.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveStorageObject<Callout>("Callout", mCallout);
            context.CurrentStream.SaveStorageObject<Arrowhead>("Arrowhead", mArrowhead);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);

            context.CurrentStream.SaveTrait<StartPointTrait>("StartPointTrait", mStartPointTrait);
            context.CurrentStream.SaveTrait<EndPointTrait>("EndPointTrait", mEndPointTrait);
            // For non-elbow leaders built by the constructor, mMiddlePointTrait can be null at
            // this point.
            context.CurrentStream.SaveTrait<MiddlePointTrait>("MiddlePointTrait", mMiddlePointTrait);
            //Leader type has been deprecated
        }

        public override void Load(IStorageContext context)
        {
            // The stored version selects the layout. Versions 0 to 2 read raw points and rebuild
            // the traits, version 3 reads the traits directly, and any other version reads nothing
            // and subscribes to no events.
            ulong version = context.CurrentObject.StorageObjectVersion;

            switch (version)
            {
                case 0://Version 0
                    {
                        // Versions 0 to 2 read no base data; a new identifier is acquired instead.
                        AcquireIdentifier();
                        context.CurrentStream.LoadStorageObject<Callout>("Callout", out mCallout);
                        context.CurrentStream.LoadStorageObject<Arrowhead>("Arrowhead", out mArrowhead);

                        Point3d startPoint = Point3d.kOrigin;
                        Point3d endPoint = Point3d.kOrigin;
                        Point3d middlePoint = Point3d.kOrigin;

                        context.CurrentStream.LoadPoint3d("StartPoint", out startPoint);
                        context.CurrentStream.LoadPoint3d("EndPoint", out endPoint);
                        // The middle point is read and turned into a trait for every old version,
                        // whatever the leader type.
                        context.CurrentStream.LoadPoint3d("MiddlePoint", out middlePoint);

                        //LoadLeadertype
                        short leadertype = (short)LeaderType.None;
                        context.CurrentStream.LoadInt16("LeaderType", ref leadertype);
                        // The stored type is not kept on the leader. It is registered with the
                        // migrator, which the context is told it requires.
                        context.RequiresMigration(LeaderTypeMigrator.Instance);
                        LeaderTypeMigrator.Instance.AddLeaderType(this, (LeaderType)leadertype);

                        StorageObject graphicsCacheStorageObject = null;
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out graphicsCacheStorageObject);
                        // Version 0 stored the whole cache object. Only a DisplayNodeGraphicsCache
                        // yields a handle; any other type, or null, leaves the leader without a
                        // cache.
                        DisplayNodeGraphicsCache graphicsCache = graphicsCacheStorageObject as DisplayNodeGraphicsCache;
                        if (graphicsCache != null)
                        {
                            mGraphicsCache = graphicsCache.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }

                        mStartPointTrait = new StartPointTrait(this, startPoint);
                        mEndPointTrait = new EndPointTrait(this, endPoint);
                        mMiddlePointTrait = new MiddlePointTrait(this, middlePoint);
                        Advice();
                    }

                    break;

                case 1://Version 1
                    {
                        AcquireIdentifier();
                        context.CurrentStream.LoadStorageObject<Callout>("Callout", out mCallout);
                        context.CurrentStream.LoadStorageObject<Arrowhead>("Arrowhead", out mArrowhead);

                        Point3d startPoint = Point3d.kOrigin;
                        Point3d endPoint = Point3d.kOrigin;
                        Point3d middlePoint = Point3d.kOrigin;

                        context.CurrentStream.LoadPoint3d("StartPoint", out startPoint);
                        context.CurrentStream.LoadPoint3d("EndPoint", out endPoint);
                        context.CurrentStream.LoadPoint3d("MiddlePoint", out middlePoint);
                        //LoadLeadertype
                        short leadertype = (short)LeaderType.None;
                        context.CurrentStream.LoadInt16("LeaderType", ref leadertype);
                        context.RequiresMigration(LeaderTypeMigrator.Instance);
                        LeaderTypeMigrator.Instance.AddLeaderType(this, (LeaderType)leadertype);
                        // Version 1 differs from version 0 only in storing the graphics cache as a
                        // handle.
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);

                        mStartPointTrait = new StartPointTrait(this, startPoint);
                        mEndPointTrait = new EndPointTrait(this, endPoint);
                        mMiddlePointTrait = new MiddlePointTrait(this, middlePoint);
                        Advice();
                    }
                    break;

                case 2:
                    {
                        AcquireIdentifier();
                        context.CurrentStream.LoadStorageObject<Callout>("Callout", out mCallout);
                        context.CurrentStream.LoadStorageObject<Arrowhead>("Arrowhead", out mArrowhead);

                        Point3d startPoint = Point3d.kOrigin;
                        Point3d endPoint = Point3d.kOrigin;
                        Point3d middlePoint = Point3d.kOrigin;

                        context.CurrentStream.LoadPoint3d("StartPoint", out startPoint);
                        context.CurrentStream.LoadPoint3d("EndPoint", out endPoint);
                        context.CurrentStream.LoadPoint3d("MiddlePoint", out middlePoint);
                        // Version 2 no longer carries a leader type, so no migration is
                        // registered.
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);

                        mStartPointTrait = new StartPointTrait(this, startPoint);
                        mEndPointTrait = new EndPointTrait(this, endPoint);
                        mMiddlePointTrait = new MiddlePointTrait(this, middlePoint);
                        Advice();
                    }
                    break;
                case 3:
                    {
                        // Reads exactly what Save writes, in the same order and under the same
                        // keys.
                        context.CurrentStream.PushBase("StorageObjectIdentified");
                        base.Load(context);
                        context.CurrentStream.PopBase();
                        context.CurrentStream.LoadStorageObject<Callout>("Callout", out mCallout);
                        context.CurrentStream.LoadStorageObject<Arrowhead>("Arrowhead", out mArrowhead);
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);

                        context.CurrentStream.LoadTrait<StartPointTrait>("StartPointTrait", out mStartPointTrait);
                        context.CurrentStream.LoadTrait<EndPointTrait>("EndPointTrait", out mEndPointTrait);
                        context.CurrentStream.LoadTrait<MiddlePointTrait>("MiddlePointTrait", out mMiddlePointTrait);
                        // Each known version ends with Advice, which dereferences mCallout, so the
                        // callout must have been loaded above.
                        Advice();
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion


        #region ITraitSystem members

        /// <summary>
        /// Gets the trait system that makes this object eligible to own traits.
        /// </summary>
        /// <value></value>
        public virtual TraitSystem TraitSystem
        {
            get
            {
                return TraitSystem.GetTraitSystem(this);
            }
        }

        /// <summary>
        /// Gets a collection of the traits owned by this <see cref="T:ITraitOwner"/>.
        /// </summary>
        /// <value>The traits.</value>
        public virtual TraitDictionary Traits
        {
            get
            {
                // The field is null after the storage constructor. The first read adds whichever
                // point traits exist at that moment; a middle trait created later is added by
                // SetMiddlePointForElbow instead.
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    if (mStartPointTrait != null)
                    {
                        mTraits.Add(mStartPointTrait);
                    }
                    if (mEndPointTrait != null)
                    {
                        mTraits.Add(mEndPointTrait);
                    }
                    if (mMiddlePointTrait != null)
                    {
                        mTraits.Add(mMiddlePointTrait);
                    }
                }

                return mTraits;
            }
        }

        #endregion


        #region ITraitOwner Members

        /// <summary>
        /// Called when [trait changed].
        /// </summary>
        public virtual void OnTraitChanged(TraitChangedContext context)
        {
            // Only after-change notifications lead to a redraw. A change to any of the three point
            // traits requests an Attributes update, while any other trait still sends a request
            // with None.
            if (context.Timing == ValueChangedTiming.After)
            {
                UpdateFlags flag = UpdateFlags.None;

                if (mEndPointTrait != null && context.Trait.Type == mEndPointTrait.Type)
                    flag |= UpdateFlags.Attributes;
                else if (mMiddlePointTrait != null && (context.Trait.Type == mMiddlePointTrait.Type))
                    flag |= UpdateFlags.Attributes;
                else if (mStartPointTrait != null && (context.Trait.Type == mStartPointTrait.Type))
                    flag |= UpdateFlags.Attributes;
                else
                    flag |= UpdateFlags.None;
                TypedPathedObject<IDisplayNode, IDisplayNode> pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, flag);

                pathedObject.Object.GraphicsFactory.Update(request);
            }
        }


        #endregion

        #endregion
    }
}
