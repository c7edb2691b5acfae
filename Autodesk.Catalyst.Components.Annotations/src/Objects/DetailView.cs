/*
 * Implements a callout annotation whose image block shows a rendered, magnified crop of the model
 * as seen through a second trait layer, the detail view snapshot, which is tied to the main
 * snapshot the view was created from. Leader moves, snapshot dirty notifications, bounding box
 * changes and style changes all lead to UpdateDetailView, which only queues an
 * UpdateDetailViewMessage. UpdateDetailViewImage does the render: it activates the detail
 * snapshot, optionally moves the camera by Scale, draws and crops the window, then restores the
 * camera and the layer and stores the bitmap as the shape texture. When Associated is set, scope
 * edits on the main layer are diffed and replayed into the detail snapshot inside transactions.
 * Advise and UnAdvise keep event subscriptions in step with a flag set, and a static counter
 * shared by every instance suppresses bounding-box driven renders while any render or activation
 * is in progress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Messages;
using Autodesk.Catalyst.Components.Annotations.Migrators;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Properties;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Annotations.Traits.DetailViewTraits;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using InterfaceEvents = Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Storyboard = Autodesk.Catalyst.Components.Framework.Objects.Storyboard;
using TransactionManager = Autodesk.Catalyst.Components.Framework.Objects.TransactionManager;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{

    /// <summary>
    /// Represents a DetailView annotation in scene.
    /// </summary> 
    public class DetailView : Callout, IActionOwner, IAuxiliaryView
    {
        #region Fields

        /// <summary>
        /// Starting frame size for new and pasted views, in the same pixel units the image crop
        /// compares against; 250 by 250 gives a square frame before any aspect-ratio fit.
        /// </summary>
        public static readonly Size DEFAULTSIZE = new Size(250, 250);
        /// <summary>
        /// Largest per-dimension difference that UpdateCircumscribeBoundingBox ignores, so a fitted
        /// size within one unit of the current box is not written back.
        /// </summary>
        public static readonly int SIZE_TOLERANCE = 1;
        /// <summary>
        /// Blank placeholder shared by all instances: it is the first image of a new view, and
        /// DrawDetailViewImage returns it when the capture window lies wholly outside the view.
        /// </summary>
        private static readonly Bitmap DEFAULT_IMAGE = new Bitmap(64, 64);

        /// <summary>
        /// Keys used with UseStylePropertyValue, CheckAndSetPropertyOverridden and
        /// OverriddenProperties to decide, per property, whether the style value or the local field
        /// wins.
        /// </summary>
        public static readonly string LockAspectRatioProperty = "LockAspectRatio";
        public static readonly string ScaleProperty = "Scale";
        public static readonly string AssociatedProperty = "Associated";
        public static readonly string FocalLockedProperty = "FocalLocked";

        /// <summary>
        /// Static, so shared by all detail views: raised while a detail snapshot is activated for
        /// editing or an image is being rendered, and OnBoundingboxChanged renders only when it
        /// reads zero. Interlocked keeps the raises and drops atomic.
        /// </summary>
        private static long mUpdateCount = 0;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Activation constructor used before Load; the fields keep their defaults until Load or
        /// the style initialisers fill them, and this constructor hooks no events itself.
        /// </summary>
        public DetailView(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailView"/> class.
        /// </summary>
        /// <param name="componentDefinition">The ownerComponentDefinition that we are to created under.</param>
        /// <param name="anchorPosition">The anchor position.</param>
        /// <param name="calloutPosition">The callout position.</param>
        /// <param name="settings">The settings.</param>
        public DetailView(ComponentDefinition componentDefinition, Point3d anchorPosition, Point3d calloutPosition, DVStyleSettings settings) :
            base(componentDefinition, anchorPosition, calloutPosition)
        {
            // This constructor reads the style values, or the supplied settings values when there
            // is no style.
            var calloutStyle = StyleHandle == null ? null : StyleHandle.Style as DetailViewStyle;
            // A style handle whose style is not a DetailViewStyle also counts as no style here, so
            // the caller's settings are used.
            mLockAspectRatio = calloutStyle != null ? calloutStyle.LockAspectRatio : settings.LockAspectRatio;
            mScale = calloutStyle != null ? calloutStyle.Scale : settings.Scale;
            mAssociated = calloutStyle != null ? calloutStyle.Associated : settings.Associated;
            mFocalLocked = calloutStyle != null ? calloutStyle.FocalLocked : settings.FocalLocked;

            // The default name is produced from the owner's annotation collection and the resource
            // base name.
            DisplayName = Utility.DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Resources.DetailViewDefaultName);
            // DetailViewImage goes through UpdateShape, which calls Shape.SetImage, so the shape
            // type is switched to an image block before the placeholder is assigned.
            Shape.ShapeType = ShapeType.kUseImageBlock;
            DetailViewImage = DEFAULT_IMAGE;
            Size size = DEFAULTSIZE;
            // The same size goes to the shape, the circumscribed box and the default box so all
            // three agree before the first render.
            Shape.UpdateShape(size, false, ShapeGuid);
            CircumscribedBoundingBox = size;
            SetDefaultCircumscribedBoundingBox(size);


            // The main snapshot is whatever trait layer is active on the active sheet at creation;
            // if that layer is not a Snapshot the cast yields null.
            mMainSnapshot = ((Document)Document).ActiveSheet.TraitSystem.ActiveTraitLayer as Snapshot;

            // The anchor is projected into window device coordinates so the new detail snapshot's
            // mask window starts at the leader's anchor.
            Point2d leaderDpPosition = Document.DefaultModelWindow.WorldToDevice(anchorPosition);
            mDetailViewSnapshot = new DetailViewSnapshot(MainSnapshot, this, ShapeGuid, size, leaderDpPosition);
            
            // The first render is queued rather than drawn and follows the leader position instead
            // of the mask; Advise(All) then hooks leader, snapshot, sequence, document and
            // scope-edit events.
            UpdateDetailView(MainSnapshot, false);
            Advise(AdviseState.All);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailView"/> class.
        /// </summary>
        /// <param name="componentDefinition">The componentDefinition.</param>
        /// <param name="anchorPosition">The anchor position.</param>
        /// <param name="calloutPosition">The callout position.</param>
        /// <param name="settings">The user settings.</param>
        /// <param name="displayName">The displayName, used when copy and paste.</param>
        /// <param name="image">The detail view image, used when copy and paste.</param>
        /// <param name="mainSnapshot">The main snapshot, used when copy and paste.</param>
        /// <param name="detailViewSnapshot">The detailview snapshot, used when copy and paste.</param>
        public DetailView(ComponentDefinition componentDefinition, Point3d anchorPosition, Point3d calloutPosition, DVStyleSettings settings, string displayName, Bitmap image, Snapshot mainSnapshot, DetailViewSnapshot detailViewSnapshot)
            : base(componentDefinition, anchorPosition, calloutPosition, settings)
        {
            // Unlike the creating constructor, the paste path takes every setting from the caller
            // even when a style is present.
            mLockAspectRatio = settings.LockAspectRatio;
            mScale = settings.Scale;
            mAssociated = settings.Associated;
            mFocalLocked = settings.FocalLocked;

            DisplayName = displayName;
            Shape.ShapeType = ShapeType.kUseImageBlock;
            DetailViewImage = image;
            Size size = DEFAULTSIZE;
            Shape.UpdateShape(size, false, ShapeGuid);
            CircumscribedBoundingBox = size;
            SetDefaultCircumscribedBoundingBox(size);
            // AutoFit is turned off after the frame size is set, and the pasted bitmap, not the
            // placeholder, becomes the texture.
            AutoFit = false;

            // The main snapshot is the one handed in, while a new DetailViewSnapshot is built from
            // the pasted one and bound to this view.
            mMainSnapshot = mainSnapshot;
            mDetailViewSnapshot = new DetailViewSnapshot(this, detailViewSnapshot);

            // Only the sequence and other event groups are hooked here; ObjectEvents, which holds
            // the leader and snapshot dirty handlers, needs a later Advise call such as the one in
            // the document-opened handler.
            Advise(AdviseState.SequeceAddedEvents | AdviseState.AllOtherEvents);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailView"/> class.
        /// </summary>
        /// <param name="detailView">the source object to copy the properties of.</param>
        /// <param name="isTransient"> </param>
        protected DetailView(DetailView detailView, bool isTransient)
            : base(detailView, isTransient)
        {
            // Copy constructor: the main snapshot is the layer active on the active model sheet at
            // copy time, not the source's; settings are read through the source's properties, so
            // style-resolved values become this copy's local fields.
            Shape.ShapeType = detailView.Shape.ShapeType;

            mMainSnapshot = ActiveTraitLayer as Snapshot;

            mLockAspectRatio = detailView.LockAspectRatio;
            mScale = detailView.Scale;
            mAssociated = detailView.Associated;
            mFocalLocked = detailView.FocalLocked;
            DetailViewImage = detailView.DetailViewImage;
            // A detail snapshot is rebuilt for this instance from the source's, and then every
            // event group is hooked.
            mDetailViewSnapshot = new DetailViewSnapshot(this, detailView.DetailViewSnapshot);
            Advise(AdviseState.All);

        }

        #endregion

        #region var

        /// <summary>
        /// Storage handles, so both snapshots are saved and loaded by reference through SaveHandle
        /// and LoadHandle; the MainSnapshot and DetailViewSnapshot getters return null when a
        /// handle is null.
        /// </summary>
        private Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectHandle<Snapshot> mMainSnapshot;
        private bool mAssociated;
        private bool mFocalLocked;
        private Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectHandle<DetailViewSnapshot> mDetailViewSnapshot;
        /// <summary>
        /// Together these let callers postpone renders: while DelayUpdate is set, Dirty can record
        /// that a render is owed, and clearing DelayUpdate performs it once.
        /// </summary>
        private bool mDelayUpdate;
        private bool mDirty;
        /// <summary>
        /// Cached copy of the image with fully transparent pixels replaced by FillColor;
        /// mFilledImageDirty marks it stale after a new image, a committed fill colour change or a
        /// style update.
        /// </summary>
        private Texture mFilledImage;
        private bool mFilledImageDirty;
        /// <summary>
        /// Set only while UpdateDetailViewImage runs; UpdateDetailView checks it so no further
        /// render is queued while the render itself switches layers and moves the camera.
        /// </summary>
        private bool mIsUpdating;
        /// <summary>
        /// State for one associated scope edit: the baseline copy of the active layer, the diff
        /// computed from it, and the transaction that receives the replayed changes.
        /// </summary>
        private TraitLayer mInitialTraitLayer;
        private TraitSystemDetailViewComparer mChangedTraits;
        private TransactionForTraitChange mAssociatedTransaction;
        /// <summary>
        /// Transactions opened when a focal-locked leader moves inside a multi-transaction; while
        /// non-null, the scope-edit end handler commits these instead of the associated
        /// transaction.
        /// </summary>
        private List<Transaction> mTransactionsForLeaderUpdate;
        /// <summary>
        /// Groups of event subscriptions; mAdviseState holds the groups currently hooked so Advise
        /// and UnAdvise do not add or remove a group twice. After Load, for example, the state is
        /// SequeceAddedEvents | AllOtherEvents (6), and Advise(All) then hooks only ObjectEvents.
        /// </summary>
        [Flags]
        private enum AdviseState
        {
            None = 0,
            ObjectEvents = 1,
            SequeceAddedEvents = 2,
            AllOtherEvents = 4,
            All = ObjectEvents | SequeceAddedEvents | AllOtherEvents
        }
        private AdviseState mAdviseState;

        /// <summary>
        /// Defaults kept until a constructor, Load or InitializeNonTraitProps assigns them.
        /// </summary>
        private bool mLockAspectRatio = true;
        private float mScale = 1.0f;

        #endregion


        #region public properties
        /// <summary>
        /// Gets the snapshot taken when the detail view is created.
        /// </summary>
        public Snapshot MainSnapshot
        {
            get
            {
                // Resolves the handle's target, or null when no handle was set or loaded.
                return mMainSnapshot == null ? null : mMainSnapshot.Target;
                
            }
        }

        /// <summary>
        /// Determines whether the aspect ratio of the shape is locked.
        /// </summary>
        public bool LockAspectRatio
        {
            get
            {
                // The style value wins only when UseStylePropertyValue says so and the style is a
                // DetailViewStyle; otherwise the local field is returned. Scale, Associated and
                // FocalLocked follow the same rule.
                if (UseStylePropertyValue(LockAspectRatioProperty))
                {
                    var style = DetailViewStyle;
                    if (style != null) return style.LockAspectRatio;
                }
                return mLockAspectRatio;
            }
            // The field and the override flag are set before the property is read back, so the
            // getter returns the new value.
            set
            {
                mLockAspectRatio = value;
                CheckAndSetPropertyOverridden(LockAspectRatioProperty, true);
                // Only a non-circle frame is refitted to the image's aspect ratio, and only when
                // locking; a circle just refreshes its geometry, and unlocking a non-circle leaves
                // the current box as it is.
                if (!IsCircleShape && LockAspectRatio)
                {
                    UpdateCircumscribeBoundingBox();
                }
                else if (IsCircleShape)
                {
                    UpdateGraphics(Shape.ImageBlock, UpdateFlags.Geometry);
                }
            }
        }

        /// <summary>
        /// Gets the aspect ratio of the detail view image.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                if (Shape.ImageBlock != null && Shape.ImageBlock.Texture != null)
                {
                    // Width over height of the current texture bitmap, so 500 by 250 gives 2.0;
                    // without an image block or texture the ratio is 1.
                    return ((float)Shape.ImageBlock.Texture.Bitmap.Width) / ((float)Shape.ImageBlock.Texture.Bitmap.Height);
                }

                return 1.0f;
            }
        }

        /// <summary>
        /// Determines the scale.
        /// </summary>
        public float Scale
        {
            get
            {
                if (UseStylePropertyValue(ScaleProperty))
                {
                    var style = DetailViewStyle;
                    if (style != null) return style.Scale;
                }
                return mScale;
            }
        }

        /// <summary>
        /// Determines whether the detail view's snapshot is associated with the main snapshot.
        /// </summary>
        public bool Associated
        {
            get
            {
                if (UseStylePropertyValue(AssociatedProperty))
                {
                    var style = DetailViewStyle;
                    if (style != null) return style.Associated;
                }
                return mAssociated;
            }
            set
            {
                mAssociated = value;
                CheckAndSetPropertyOverridden(AssociatedProperty, true);
            }
        }

        /// <summary>
        /// Determines whether the point is locked, applies only if the detail view is in association mode.
        /// </summary>
        public bool FocalLocked
        {
            get
            {
                if (UseStylePropertyValue(FocalLockedProperty))
                {
                    var style = DetailViewStyle;
                    if (style != null) return style.FocalLocked;
                }
                return mFocalLocked;
            }
            set
            {
                // True only on the step from unlocked to locked: if the view is already locked the
                // result is false, otherwise it equals the new value. Only that step re-renders,
                // following the leader rather than the mask.
                var prevUpdateValue = FocalLocked ? false : value;
                mFocalLocked = value;
                CheckAndSetPropertyOverridden(FocalLockedProperty, true); 
                if (prevUpdateValue && MainSnapshot != null)
                    UpdateDetailView(MainSnapshot,false);
            }
        }

        /// <summary>
        /// Gets the detail view image.
        /// </summary>
        public Bitmap DetailViewImage
        {
            get
            {
                if (Shape.ImageBlock != null && Shape.ImageBlock.Texture != null)
                {
                    return Shape.ImageBlock.Texture.Bitmap;
                }
                else
                    return null;
            }

            set
            {
                // UpdateShape swaps the texture through the texture cache, marks the filled copy
                // stale and refreshes the image block graphics.
                UpdateShape(value);
            }
        }

        /// <summary>
        /// Gets the detail view snapshot.
        /// </summary>
        public DetailViewSnapshot DetailViewSnapshot
        {
            get
            {
                return mDetailViewSnapshot == null ? null : mDetailViewSnapshot.Target;
            }
        }

        /// <summary>
        /// Gets the texture with white background.
        /// </summary>
        public Texture FilledImage
        {
            get
            {
                // A fill colour whose ARGB value is 0, transparent black, needs no filling, so the
                // plain texture is returned and the cache is not touched.
                if (this.FillColor.ToArgb() == 0)
                {
                    return Shape.ImageBlock.Texture;
                }

                // The filled copy is rebuilt when none exists yet, or when it is stale and the
                // view is visible; a stale hidden view keeps returning the old copy.
                bool updateFilledImage = (mFilledImage == null ||
                    (mFilledImageDirty && Visibility));

                if (updateFilledImage && Shape.ImageBlock.Texture.Bitmap != null)
                {
                    var oldBit = mFilledImage != null ? mFilledImage.Bitmap : null;
                    // The texture bitmap is cloned so filling leaves the shape's own image
                    // untouched; the previous filled bitmap is handed to the texture cache along
                    // with the new one.
                    var newBit = (Bitmap)Shape.ImageBlock.Texture.Bitmap.Clone();
                    FillTransparentPixels(newBit, FillColor);

                    mFilledImage = TextureCacheManager.Instance.GetTexture(newBit, oldBit);
                    mFilledImageDirty = false;
                }

                return mFilledImage;
            }
        }


        /// <summary>
        /// whether the detailview image will be updated
        /// </summary>
        public bool DelayUpdate
        {
            get
            {
                return mDelayUpdate;
            }
            set
            {
                mDelayUpdate = value;
                // Clearing the delay performs one render with scale applied if Dirty was set
                // meanwhile; with nothing pending, only the flag changes.
                if (!mDelayUpdate && mDirty)
                {
                    UpdateDetailViewImage(true);
                    mDirty = false;
                }
            }
        }

        /// <summary>
        /// set the image dirty
        /// </summary>
        public bool Dirty
        {
            set
            {
                mDirty = value;
            }
        }

        #endregion public properties

        #region public methods

        public void SetScale(float scale, bool updateImage)
        {
            // Scale is flagged overridden only when the value actually changes, so passing the
            // current scale keeps following the style.
            if (mScale != scale)
            {
                mScale = scale;
                CheckAndSetPropertyOverridden(ScaleProperty, true);
            }
            // The requested re-render keeps the current mask position instead of moving it back to
            // the leader.
            if (updateImage)
                UpdateDetailView(MainSnapshot, true);
        }

        /// <summary>
        /// When the traits changed, call this.
        /// </summary>
        public void Sync(TraitLayer traitLayer, bool update)
        {
            // A null layer or the detail snapshot itself is ignored, so the detail snapshot is not
            // synced from its own contents.
            if (traitLayer == null || traitLayer is DetailViewSnapshot)
                return;

            DetailViewSnapshot.Sync(traitLayer);

            // When focal-locked the render follows the leader; otherwise it keeps the mask
            // position.
            if (update)
                UpdateDetailView(MainSnapshot, !FocalLocked);
        }
        /// <summary>
        /// Activates the detail view snapshot and shows its mask.
        /// </summary>
        public void ActivateDetailView()
        {
            if (DetailViewSnapshot == null)
                return;

            // Entering the detail snapshot for editing: every event group is unhooked so edits
            // inside it queue no renders or replays, and the shared counter stays raised until
            // ReturnToMainSnapshot lowers it.
            UnAdvise(AdviseState.All);

            var id = ShapeGuid;
            var mask = DetailViewSnapshot.DetailViewMask;
            Interlocked.Increment(ref mUpdateCount);
            
            Document.ActiveModelSheet.TraitSystem.ActivateTraitLayer(DetailViewSnapshot);

            // If the mask's position lies outside the client rectangle, the camera is dollied so
            // its target reaches the leader start, and the mask is moved to that point's new
            // device position.
            if (!Document.DefaultModelWindow.ClientWindowRectangle.Contains((int)mask.DetailViewVisibleWindow.Position.x, (int)mask.DetailViewVisibleWindow.Position.y))
            {
                var camera = Document.ActiveModelSheet.ActiveCamera;
                camera.Dolly(Leaders.PrimaryLeader.StartPoint - camera.Target);
                mask.DetailViewVisibleWindow.Position = Document.DefaultModelWindow.WorldToDevice(Leaders.PrimaryLeader.StartPoint);

            }

            if (mask != null)
            {
                mask.Show(id);
            }
        }

        /// <summary>
        /// Returns from the detail view snapshot to the main snapshot.
        /// </summary>
        public void ReturnToMainSnapshot()
        {
            //remove overlay mask
            var curLayer = ActiveTraitLayer as DetailViewSnapshot;
            if (curLayer.DetailViewMask != null)
            curLayer.DetailViewMask.Hide();
            var maskCenter = Document.DefaultModelWindow.DeviceToWorld(curLayer.DetailViewMask.DetailViewVisibleWindow.Position);
            // The main snapshot is reactivated and the counter raised by ActivateDetailView is
            // lowered; the queued render keeps the mask position left by the user, and events are
            // hooked again only after it is queued.
            Document.ActiveModelSheet.TraitSystem.ActivateTraitLayer(MainSnapshot);
            Interlocked.Decrement(ref mUpdateCount);
            UpdateDetailView(MainSnapshot, true);
            Advise(AdviseState.All);
        }

        /// <summary>
        /// Performs the actual render for the queued update requests. It returns early without a
        /// renderer, when this object is in the Deleted state, or without a detail snapshot.
        /// </summary>
        internal void UpdateDetailViewImage(bool applyScale = false, bool useMaskPosition = false)
        {
            if (Document.DefaultModelWindow.Renderer == null) return;
            if ((_StorageState & Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Deleted) == Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Deleted) return;
            if (DetailViewSnapshot == null) return;

            // The frame size is read while the original layer is still active, before the detail
            // snapshot is switched in.
            var rect = CircumscribedBoundingBox;
            // Leader event pauses, the updating flag, the shared counter and draw suspension are
            // taken here and released near the end; the pause keeps leader events held while
            // layers and camera change.
            Leaders.PrimaryLeader.LeaderEvents.IncrementPauses();
            mIsUpdating = true;
            Interlocked.Increment(ref mUpdateCount);
            Document.DrawSuspend();
            var leaderPos = Leaders.PrimaryLeader.StartPoint;

            // Without useMaskPosition the mask window is moved to the leader's projected start;
            // with it, the point used for scaling is instead derived from the mask position once
            // the detail layer is active.
            if (!useMaskPosition)
            {
                DetailViewSnapshot.DetailViewMask.DetailViewVisibleWindow.Position = Document.DefaultModelWindow.WorldToDevice(leaderPos);
            }

            var scale = this.Scale;
            // The previously active layer is remembered for restoring; when it is missing or
            // empty, this node first gets a display-style refresh.
            var layer = ActiveTraitLayer;
            
            Document.ActiveModelSheet.TraitSystem.ActivateTraitLayer(DetailViewSnapshot);
            
            if (layer == null || layer.Count == 0)
            {
                UpdateGraphics(this, UpdateFlags.DisplayStyle);
            }

            if (useMaskPosition)
            {
                leaderPos = Document.DefaultModelWindow.DeviceToWorld(DetailViewSnapshot.DetailViewMask.DetailViewVisibleWindow.Position);
            }

            if (applyScale)
            {
                // ApplyScale saves the camera state, so RestoreScale has to run after drawing and
                // before the previous layer is switched back in.
                ApplyScale(leaderPos, scale);
            }

            //calculate, draw, restore
            var detailViewSnapshot = ActiveTraitLayer as DetailViewSnapshot;
            // The capture rectangle is the mask window's top-left corner with its circumscribed
            // size in device pixels, while rect is the frame size the image is cropped to.
            var window = detailViewSnapshot.DetailViewMask.DetailViewVisibleWindow;
            var dpRect = new System.Drawing.Rectangle(new System.Drawing.Point((int)window.LeftCornerPostion.x, (int)window.LeftCornerPostion.y),window.CircumscribedBoundingBox);
            var image = DrawDetailViewImage(dpRect, rect);
            if (applyScale)
            {
                RestoreScale();
            }

            // The earlier layer is reactivated, or the detail layer is popped when there was none.
            if (layer != null)
            {
                Document.ActiveModelSheet.TraitSystem.ActivateTraitLayer(layer);
            }
            else
            {
                Document.ActiveModelSheet.TraitSystem.PopTraitLayer();
            }
            // The bitmap replaces the texture, and only then is the main snapshot marked dirty.
            DetailViewImage = image;
            Dirty = false;
            Leaders.PrimaryLeader.LeaderEvents.DecrementPauses();
            Document.DrawResume(false);
            mIsUpdating = false;
            Interlocked.Decrement(ref mUpdateCount);
            if (MainSnapshot != null)
            {
                MainSnapshot.Dirty = true;
            }

        }

        #endregion public methods

        /// <summary>
        /// Gets the trait system this callout uses to store traits.
        /// </summary>
        public override TraitSystem TraitSystem
        {
            get
            {
                // The callout's own trait system when it has one, otherwise the active sheet's.
                var callTraits = base.TraitSystem;
                return callTraits ?? Document.ActiveSheet.TraitSystem;
            }
        }

        #region IStorageObject Members

        /// <summary>
        /// Clones a new object.
        /// </summary>
        /// <param name="isTransient">Specifies whether the new object is transient.</param>
        /// <returns>
        /// A newly cloned object.
        /// </returns>
        public override Annotation CloneForCopy(bool isTransient)
        {
            // The copy constructor resolves settings and snapshots; the initializer then names the
            // copy from the source name against the owner's annotations.
            return new DetailView(this, isTransient)
            {
                DisplayName = Utility.DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName)
            };
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be selected.
        /// </summary>
        /// <value>
        /// handled
        /// </value>
        public override bool IsSelectable
        {
            // Tied to ShowInBrowser, which returns false, so detail views are neither listed in
            // the browser nor selectable.
            get { return ShowInBrowser; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance should be shown in browser.
        /// </summary>
        /// <value>
        /// handled
        /// </value>
        public override bool ShowInBrowser
        {
            get { return false; }
        }

        #endregion

        #region IStorageObject State

        /// <summary>
        /// Marks all child nodes of hierarchical nodes as 'Deleted'
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            // Events are unhooked first so no handler runs on a deleted view; cached textures are
            // invalidated and the deleted state is passed to the detail snapshot before the base
            // call.
            UnAdvise(AdviseState.All);

            if (Shape.ImageBlock != null && Shape.ImageBlock.Texture != null)
            {
                Shape.ImageBlock.Texture.InvalidateCache();
            }
            if (mFilledImage != null)
            {
                mFilledImage.InvalidateCache();
            }

            mDetailViewSnapshot._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Deleted);

            base._StorageStateChangedToDeleted();
        }

        /// <summary>
        /// Undeletes all child nodes of hierarchical nodes.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            // The reverse of deletion: the base is restored first, then the detail snapshot's
            // state is reset to None and every event group is hooked again.
            base._StorageStateChangedFromDeleted();

            mDetailViewSnapshot._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.None);
            Advise(AdviseState.All);
        }

        #endregion

        public override void OnTraitChanged(TraitChangedContext context)
        {
            // A committed fill colour change only marks the filled image stale; FilledImage
            // rebuilds it when next read.
            if (context.Timing == ValueChangedTiming.Committed && context.Trait.Owner.TraitSystem != null && context.Trait.Owner.TraitSystem.ActiveTraitLayer != null)
            {
                if (context.Trait.Type is CalloutFillColorTraitType)
                {
                    mFilledImageDirty = true;
                }
            }

            base.OnTraitChanged(context);

            // The remaining handling needs the detail snapshot, so views without one stop after
            // the base call.
            if (DetailViewSnapshot == null) return;

            if (context.Timing == ValueChangedTiming.Committed && context.Trait.Owner.TraitSystem != null && context.Trait.Owner.TraitSystem.ActiveTraitLayer != null)
            {
                var traitType = context.Trait.Type;
                if (traitType is CalloutShapeGuidTraitType ||
                    traitType is CalloutCircumscribedBoundingBoxTraitType)
                {
                    // A shape or box change refits a locked non-circle frame to the image's aspect
                    // ratio; the tolerance in UpdateCircumscribeBoundingBox keeps the refit from
                    // writing nearly identical sizes.
                    if (LockAspectRatio && !IsCircleShape)
                    {
                        UpdateCircumscribeBoundingBox();
                    }
                }

                // During undo or redo, a box change, or a shape change while the ratio is
                // unlocked, re-renders through OnBoundingboxChanged, which itself waits until no
                // render or activation is in progress.
                if (((traitType is CalloutShapeGuidTraitType) && !LockAspectRatio) || (traitType is CalloutCircumscribedBoundingBoxTraitType))
                {

                    if (Application.TransactionManager != null && Application.TransactionManager.IsUndoingOrRedoing)
                    {
                        OnBoundingboxChanged();
                    }
                }

                // While the document is opening, a visibility change on a cone-leader view asks
                // this node's graphics factory for a geometry update, the same request
                // UpdateGraphics builds.
                if (traitType is VisibilityTraitType && Document != null && Document.IsOpening &&
                    this.LeaderType == LeaderType.Cone)
                {
                        var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                        var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Geometry);
                        pathedObject.Object.GraphicsFactory.Update(updateRequest);
                }

            }
        }

        /// <summary>
        /// Save the object into IStorageContext
        /// </summary>
        /// <param name="context">The stream of IStorageContext </param>
        public override void Save(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // Base callout data goes in its own "Callout" section so Load can read it back inside
            // a matching PushBase and PopBase; the four local fields are stored raw, not the
            // style-resolved property values.
            context.CurrentStream.PushBase("Callout");
            base.Save(context);
            context.CurrentStream.PopBase();

            //Save MainSnapshot handle
            context.CurrentStream.SaveHandle("MainSnapshot", mMainSnapshot);

            context.CurrentStream.SaveBoolean("LockAspectRatio", mLockAspectRatio);
            context.CurrentStream.SaveFloat("Scale", mScale);
            context.CurrentStream.SaveBoolean("Associated", mAssociated);
            context.CurrentStream.SaveBoolean("FocalLocked", mFocalLocked);

            // With no handle or no target, only the handle is written.
            if(mDetailViewSnapshot == null || !mDetailViewSnapshot.HasTarget )
            {  
                context.CurrentStream.SaveHandle("DetailViewSnapshot", mDetailViewSnapshot);
                return;
            }

            // A view counts as deleted when it has no parent or its parent no longer contains it;
            // a present view in the None state writes its detail snapshot handle unchanged.
            var isDeleted = Parent == null || !Parent.Contains(this);
            var isCreated = !isDeleted && (_StorageState == StorageObjectStates.None);

            if (isCreated)
            {
                context.CurrentStream.SaveHandle("DetailViewSnapshot", mDetailViewSnapshot);
                return;
            }

            // In every other case the detail snapshot's traits are copied into a temporary
            // Snapshot, the target is emptied, the handle is written while the target is empty,
            // and the traits are copied back.
            var cloneSnapshot = new Snapshot(mDetailViewSnapshot.Target);
            mDetailViewSnapshot.Target.Clear();

            context.CurrentStream.SaveHandle("DetailViewSnapshot", mDetailViewSnapshot);

            cloneSnapshot.CopyTo(mDetailViewSnapshot.Target);
        }


        /// <summary>
        /// Load the object from IStorageContext
        /// </summary>
        /// <param name="context">The stream of the IStorageContext </param>
        public override void Load(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // Versions 0 to 3 read older layouts and register a migrator; version 4 reads the
            // names Save writes; any other version loads nothing at all, not even the base callout
            // data.
            var uiVersion = context.CurrentObject.StorageObjectVersion;
            switch ((int)uiVersion)
            {
                case 0:
                    context.CurrentStream.PushBase("Callout");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    // Version 0 holds both snapshot handles and a lock-aspect trait, which is read
                    // from the stream before DetailViewMigratorRemoveTraits is registered.
                    context.CurrentStream.LoadHandle("DetailViewSnapshot", out mDetailViewSnapshot);
                    context.CurrentStream.LoadHandle("MainSnapshot", out mMainSnapshot);

                    ImageCalloutLockAspectRatioTrait LockAspectRatio1 = null;
                    context.CurrentStream.LoadTrait("LockAspectRatio", out LockAspectRatio1);
                    context.RequiresMigration(DetailViewMigratorRemoveTraits.Instance);
                    break;
                case 1:
                    context.CurrentStream.PushBase("Callout");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // Version 1 holds only the detail snapshot handle, so mMainSnapshot is not
                    // loaded here.
                    context.CurrentStream.LoadHandle("DetailViewSnapshot", out mDetailViewSnapshot);

                    ImageCalloutLockAspectRatioTrait LockAspectRatio = null;
                    context.CurrentStream.LoadTrait("LockAspectRatio", out LockAspectRatio);
                    context.RequiresMigration(DetailViewMigratorRemoveTraits.Instance);

                    break;
                case 2:
                    context.CurrentStream.PushBase("Callout");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // Version 2 stores a DetailViewImp object, which is registered for this view
                    // on DetailViewMigratorRemoveDetailViewImp after that migrator is requested.
                    DetailViewImp detailViewImp;
                    context.CurrentStream.LoadStorageObject("DetailViewImp", out detailViewImp);

                    ImageCalloutLockAspectRatioTrait LockAspectRatio2 = null;
                    context.CurrentStream.LoadTrait("LockAspectRatio", out LockAspectRatio2);
                    context.RequiresMigration(DetailViewMigratorRemoveDetailViewImp.Instance);

                    DetailViewMigratorRemoveDetailViewImp.Instance.AddDetailViewImp(this, detailViewImp);

                    break;
                case 3:
                    context.CurrentStream.PushBase("Callout");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    ImageCalloutLockAspectRatioTrait LockAspectRatio3 = null;
                    DetailViewScaleTrait Scale = null;
                    DetailViewAssociatedTrait Associated = null;
                    DetailViewFocalLockedTrait FocalLocked = null;
                    DetailViewImageTrait detailViewImage = null;
                    DetailViewSnapshotTrait ds = null;
                    Dictionary<Snapshot, DetailViewSnapshot> dss;

                    // Version 3 stored each setting, the image and the snapshot as traits plus a
                    // snapshot dictionary, all read in stream order before
                    // DetailViewMigratorRemoveTraits is registered.
                    context.CurrentStream.LoadTrait("LockAspectRatio", out LockAspectRatio3);
                    context.CurrentStream.LoadTrait("Scale", out Scale);
                    context.CurrentStream.LoadTrait("Associated", out Associated);
                    context.CurrentStream.LoadTrait("FocalLocked", out FocalLocked);
                    context.CurrentStream.LoadTrait("Image", out detailViewImage);
                    context.CurrentStream.LoadTrait("DetailViewSnapshot", out ds);
                    context.CurrentStream.LoadDictionary<Snapshot, DetailViewSnapshot>("DetailViewSnapshots", out dss);

                    context.RequiresMigration(DetailViewMigratorRemoveTraits.Instance);
                    break;

                case 4:
                    context.CurrentStream.PushBase("Callout");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // Fields are loaded directly rather than through the setters, so no override
                    // flag is set and no render is queued while loading.
                    context.CurrentStream.LoadHandle("MainSnapshot", out mMainSnapshot);
                    context.CurrentStream.LoadBoolean("LockAspectRatio", out mLockAspectRatio);
                    context.CurrentStream.LoadFloat("Scale", out mScale);
                    context.CurrentStream.LoadBoolean("Associated", out mAssociated);
                    context.CurrentStream.LoadBoolean("FocalLocked", out mFocalLocked);

                    context.CurrentStream.LoadHandle("DetailViewSnapshot", out mDetailViewSnapshot);

                    Advise(AdviseState.SequeceAddedEvents | AdviseState.AllOtherEvents); //mainsnapshot and detailviewsnapshot raise some unnecessary messages
                    break;
                default:
                    break;
            }
        }

        private bool IsCircleShape
        {
            // A circle frame is recognised by its shape identifier; circles skip aspect-ratio
            // refits.
            get { return ShapeGuid == Circle.gUniqueIdentifier; }
        }

        private TraitLayer ActiveTraitLayer
        {
            // Read afresh on every access, so it follows layer switches made during a render.
            get { return Document.ActiveModelSheet.TraitSystem.ActiveTraitLayer; }
        }

        private TransactionForTraitChange AssociatedTransaction
        {
            get { return mAssociatedTransaction; }
        }

        private TransactionForTraitChange ScopeEditTransaction { get; set; }

        private void UpdateDetailView(Snapshot snapshotToActivate, bool useMaskPosition = false, bool applyScale = true)
        {
            // Queues rather than renders: no request is queued while a render is running or when
            // there is no model window.
            if (mIsUpdating)
            {
                System.Diagnostics.Trace.WriteLine("****************Do not repeatedly update the image****************");
                return;
            }
            else if (Document.DefaultModelWindow == null)
            {
                return;
            }

            var message = new UpdateDetailViewMessage(this, snapshotToActivate, applyScale, useMaskPosition);

            // The message carries the flags UpdateDetailViewImage uses; it goes on the urgent
            // series when the main snapshot is the active layer and on the non-urgent series
            // otherwise.
            if (MainSnapshot == ActiveTraitLayer)
            {
                Document.DefaultModelWindow.MessageQueue.AddSeriesUrgent(message);
            }
            else
            {
                Document.DefaultModelWindow.MessageQueue.AddSeriesNonUrgent(message);
            }
        }

        private void ApplyScale(Point3d anchorPosition, float scale)
        {
            var camera = Document.ActiveModelSheet.ActiveCamera;
            camera.SaveState();

            // For scale 2, dit = 1 - 1/2 = 0.5: the camera moves halfway from its target toward
            // the anchor and zooms by 0.5. Scale 1 gives 0 and leaves the camera unchanged; scale
            // 0.5 gives -1.
            double dit = 1.0f - 1.0f / scale;
            camera.Dolly((anchorPosition - camera.Target) * dit);
            camera.Zoom(dit);
        }

        private void RestoreScale()
        {
            // Returns the camera to the state ApplyScale saved, so the two calls have to be
            // paired.
            var camera = Document.ActiveModelSheet.ActiveCamera;
            camera.RestoreState();
        }

        private Bitmap DrawDetailViewImage(System.Drawing.Rectangle rect, Size shape)
        {
            // A capture window wholly outside the child window's size yields the shared
            // placeholder without drawing.
            if (rect.Bottom <= 0 || rect.Top >= Document.MDIChild.Size.Height ||
               rect.Right <= 0 || rect.Left >= Document.MDIChild.Size.Width)
            {
                return DEFAULT_IMAGE;
            }

            var drawFlags = DrawImageFlags.NoVectorOutput | DrawImageFlags.UseMattes | DrawImageFlags.DisableProgressCallback;
            // The whole window is drawn at 72 dpi into a bitmap of the child window's size and
            // then cropped.
            Bitmap bitmap = Document.DefaultWindow.DrawImage(Document.MDIChild.Size.Width, Document.MDIChild.Size.Height, 72, drawFlags);

            // A negative frame size falls back to the capture rectangle's size.
            if (shape.Width < 0 || shape.Height < 0)
            {
                shape = rect.Size;
            }

            float scale = this.Scale;

            // The capture rectangle grows on each side by half its size times (scale - 1): 200 by
            // 100 at scale 2 gives dx 100, dy 50 and a 400 by 200 rectangle; a scale below 1
            // shrinks it.
            int dx = (int)(rect.Width * (scale - 1.0) * 0.5);
            int dy = (int)(rect.Height * (scale - 1.0) * 0.5);

            var expanedRect = System.Drawing.Rectangle.Inflate(rect, dx, dy);

            //the left and top relative to the rectectangle to shape is computed.
            var size = expanedRect.Size;
            // left and top are the margins between the frame and the grown rectangle on each side.
            // Continuing with a 250 by 250 frame: left = round(150 * 0.5) = 75 and top = round(-50
            // * 0.5) = -25.
            int left = (int)Math.Round((size.Width - shape.Width) * 0.5f);
            int top = (int)Math.Round((expanedRect.Size.Height - shape.Height) * 0.5f);

            // A positive margin trims that axis to the frame size around the centre, here width
            // 250 starting at X + 75; a negative margin leaves the axis as is and is padded below.
            if (left > 0)
            {
                expanedRect.Width = shape.Width;
                expanedRect.X += left;
            }
            if (top > 0)
            {
                expanedRect.Height = shape.Height;
                expanedRect.Y += top;
            }

            // These shift the crop back inside the drawn bitmap edge by edge, without changing its
            // size.
            if (expanedRect.Top < 0) expanedRect.Y = 0;
            if (expanedRect.Bottom > bitmap.Height) expanedRect.Y = bitmap.Height - expanedRect.Height;
            if (expanedRect.Left < 0) expanedRect.X = 0;
            if (expanedRect.Right > bitmap.Width) expanedRect.X = bitmap.Width - expanedRect.Width;

            Bitmap newimg = null;
            try
            {
                //If out of rect, clone the fixed bitmap and draw on the bitmap.
                if (left < 0 || top < 0)
                {
                    // When the frame is larger than the crop on an axis, the output grows by twice
                    // the deficit and the crop is copied into the middle. In the example the
                    // height becomes 200 + 50 = 250, and rows 25 to 224 receive source rows Y to Y
                    // + 199, leaving 25 rows above and below unset.
                    int width = expanedRect.Width;
                    int height = expanedRect.Height;

                    int jl, ir;
                    if (left < 0)
                    {
                        width -= left * 2;
                        jl = -left;
                        ir = width + left;
                    }
                    else
                    {
                        // An axis without deficit needs no padding; its margin is reset to 0
                        // because the crop was already moved, and the copy spans the full width.
                        left = 0;
                        jl = 0;
                        ir = width;
                    }

                    int it, ib;
                    if (top < 0)
                    {
                        height -= top * 2;
                        it = -top;
                        ib = height + top;
                    }
                    else
                    {
                        top = 0;
                        it = 0;
                        ib = height;
                    }

                    newimg = new Bitmap(width, height, bitmap.PixelFormat);
                    for (int i = it; i < ib; i++)
                        for (int j = jl; j < ir; j++)
                        {
                            // kl and kt map each output pixel back into the crop; the loop bounds
                            // keep them within the crop's width and height.
                            int kl = j + left;
                            int kt = i + top;
                            if (kl >= 0 && kt >= 0)
                            {
                                var clr = bitmap.GetPixel(kl + expanedRect.Left, kt + expanedRect.Top);
                                newimg.SetPixel(j, i, clr);
                            }
                        }
                }
                else
                {
                    // With no negative margin the crop is copied out in one call.
                    newimg = bitmap.Clone(expanedRect, bitmap.PixelFormat);
                }
            }
            catch
            { }
            finally
            {
                // The full-window bitmap is disposed whether or not the copy succeeded.
                bitmap.Dispose();
                bitmap = null;
            }

            return newimg;
        }

        private void UpdateShape(Bitmap detailViewImage)
        {
            // The current bitmap is passed to the texture cache together with the new one before
            // the image block receives the resulting texture.
            Bitmap oldBitmap = null;
            if (Shape != null && Shape.ImageBlock != null && Shape.ImageBlock.Texture != null)
            {
                oldBitmap = Shape.ImageBlock.Texture.Bitmap;
            }

            // Create a new image in the image block.
            Texture texture = TextureCacheManager.Instance.GetTexture(detailViewImage, oldBitmap);
            Shape.SetImage(texture);
            mFilledImageDirty = true;

            UpdateGraphics(Shape.ImageBlock, UpdateFlags.Texture);
        }

        private void UpdateGraphics(Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode dispalynode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags flags)
        {
            // Wraps the node in a pathed object and asks its graphics factory to update only the
            // parts named by flags.
            var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(dispalynode);
            var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, flags);
            pathedObject.Object.GraphicsFactory.Update(updateRequest);
        }

        private void Advise(AdviseState state)
        {
            // A group is hooked only when requested and not already recorded in mAdviseState, so
            // repeated Advise calls do not stack handlers; the requested bits are merged into the
            // state at the end.
            if ((state & AdviseState.ObjectEvents) == AdviseState.ObjectEvents && (state & mAdviseState & AdviseState.ObjectEvents) != AdviseState.ObjectEvents)
            {
                // The leader and snapshot handlers attach only to objects present now; the
                // primary-leader handler moves the leader subscription when the leader is
                // replaced.
                if (Leaders.PrimaryLeader != null)
                {
                    Leaders.PrimaryLeader.LeaderEvents.OnStartPositionUpdated += new LeaderEventContextHandler(LeaderEvents_OnStartPositionUpdated);
                }
                if (MainSnapshot != null)
                {
                    MainSnapshot.OnDirty += new Snapshot.DirtyHandle(OnMainSnapshotDirty);
                }
                if (DetailViewSnapshot != null)
                {
                    DetailViewSnapshot.OnDirty += new Snapshot.DirtyHandle(OnDetailViewSnapshotDirty);
                }
                //delegate change
                CalloutEvents.OnPrimaryLeaderChanged += new CalloutEventContextHandler(CalloutEvents_OnPrimaryLeaderChanged);
            }
            if ((state & AdviseState.SequeceAddedEvents) == AdviseState.SequeceAddedEvents && (state & mAdviseState & AdviseState.SequeceAddedEvents) != AdviseState.SequeceAddedEvents)
            {
                Application.EventManager.SequenceEvents.OnSequenceEntryAdded += new SequenceEventHandler(SequenceEvents_OnSequenceEntryAdded);
            }
            if ((state & AdviseState.AllOtherEvents) == AdviseState.AllOtherEvents && (state & mAdviseState & AdviseState.AllOtherEvents) != AdviseState.AllOtherEvents)
            {
                // These attach to the application-wide event manager, so each handler receives
                // events for every document and compares the context's document with this view's
                // own.
                Application.EventManager.DocumentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
                Application.EventManager.DocumentEvents.OnDocumentEventOpened += new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);

                var scopeEvents = Application.EventManager.ScopeEditEvents;
                scopeEvents.OnScopeEditEventBegin += new ScopeEditEventHandler(scopeEvents_OnScopeEditEventEndBegin);
                scopeEvents.OnScopeEditEventBegin += new ScopeEditEventHandler(scopeEvents_OnScopeEditEventEndEnd);
                scopeEvents.OnScopeEditEventEnd += new ScopeEditEventHandler(scopeEvents_OnScopeEditEventBegin);

                Application.EventManager.SequenceEvents.OnSequenceEntryRemoved += new SequenceEventHandler(SequenceEvents_OnSequenceEntryRemoved);
            }
            mAdviseState |= state;
        }

        private void UnAdvise(AdviseState state)
        {
            // Mirror of Advise: a group is unhooked only when requested and currently recorded.
            // Removal works because delegates for the same instance method on the same target
            // compare equal. The requested bits are cleared at the end.
            if ((state & AdviseState.ObjectEvents) == AdviseState.ObjectEvents && (state & mAdviseState & AdviseState.ObjectEvents) == AdviseState.ObjectEvents)
            {
                if (Leaders.PrimaryLeader != null)
                {
                    Leaders.PrimaryLeader.LeaderEvents.OnStartPositionUpdated -= new LeaderEventContextHandler(LeaderEvents_OnStartPositionUpdated);
                }
                if (MainSnapshot != null)
                {
                    MainSnapshot.OnDirty -= new Snapshot.DirtyHandle(OnMainSnapshotDirty);
                }
                if (DetailViewSnapshot != null)
                {
                    DetailViewSnapshot.OnDirty -= new Snapshot.DirtyHandle(OnDetailViewSnapshotDirty);
                }
                CalloutEvents.OnPrimaryLeaderChanged -= new CalloutEventContextHandler(CalloutEvents_OnPrimaryLeaderChanged);
            }
            if ((state & AdviseState.SequeceAddedEvents) == AdviseState.SequeceAddedEvents && (state & mAdviseState & AdviseState.SequeceAddedEvents) == AdviseState.SequeceAddedEvents)
            {
                Application.EventManager.SequenceEvents.OnSequenceEntryAdded -= new SequenceEventHandler(SequenceEvents_OnSequenceEntryAdded);
            }
            if ((state & AdviseState.AllOtherEvents) == AdviseState.AllOtherEvents && (state & mAdviseState & AdviseState.AllOtherEvents) == AdviseState.AllOtherEvents)
            {
                Application.EventManager.DocumentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
                Application.EventManager.DocumentEvents.OnDocumentEventOpened -= new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);

                var scopeEvents = Application.EventManager.ScopeEditEvents;
                scopeEvents.OnScopeEditEventBegin -= new ScopeEditEventHandler(scopeEvents_OnScopeEditEventEndBegin);
                scopeEvents.OnScopeEditEventBegin -= new ScopeEditEventHandler(scopeEvents_OnScopeEditEventEndEnd);
                scopeEvents.OnScopeEditEventEnd -= new ScopeEditEventHandler(scopeEvents_OnScopeEditEventBegin);

                Application.EventManager.SequenceEvents.OnSequenceEntryRemoved -= new SequenceEventHandler(SequenceEvents_OnSequenceEntryRemoved);
            }
            mAdviseState &= ~state;
        }

        private void FillTransparentPixels(Bitmap bmp, System.Drawing.Color fillColor)
        {
            // Replaces only pixels whose ARGB is exactly 0, transparent black; partly transparent
            // pixels and other colours are kept. GetPixel and SetPixel on every pixel make the
            // cost proportional to width times height.
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    if (bmp.GetPixel(x, y).ToArgb() == 0)
                    {
                        bmp.SetPixel(x, y, fillColor);
                    }
                }
            }
        }

        private bool OnSequenceRemoved(SequenceEntry sequenceEntry)
        {
            // Walks storyboard entries depth first and returns true once the main snapshot's entry
            // is found, which stops the walk at every level.
            bool isStop = false;
            if (sequenceEntry is StoryboardSequenceEntry)
            {
                foreach (var subSequenceEntry in (sequenceEntry as StoryboardSequenceEntry).Storyboard.Sequence)
                {
                    isStop = OnSequenceRemoved(subSequenceEntry);
                    if (isStop) break;
                }
            }
            else if (sequenceEntry is SnapshotSequenceEntry)
            {
                var snapshot = (sequenceEntry as SnapshotSequenceEntry).Snapshot;
                if (!(snapshot is DetailViewSnapshot) && snapshot == MainSnapshot)
                {
                    // Removing the main snapshot deletes this view through a
                    // TransactionForDeleteAnnotation, with the view marked deleted before the
                    // transaction is started and committed; during undo or redo only the stop
                    // result is returned.
                    var transactionManager = Document.Application.TransactionManager;
                    if (!transactionManager.IsUndoingOrRedoing)
                    {
                        Transaction transaction = new TransactionForDeleteAnnotation(transactionManager, Parent, this);

                        _StorageChangeState(StorageObjectStates.Deleted);
                        transactionManager.StartTransaction(Document, transaction);
                        transaction.Commit();
                    }

                    isStop = true;
                }
            }
            return isStop;
        }

        private bool OnSequenceAdded(SequenceEntry sequenceEntry)
        {
            // isStop is only assigned from recursive calls and the base case never sets it, so
            // every nested entry is visited.
            bool isStop = false;
            if (sequenceEntry is StoryboardSequenceEntry)
            {
                foreach (var subSequenceEntry in (sequenceEntry as StoryboardSequenceEntry).Storyboard.Sequence)
                {
                    isStop = OnSequenceAdded(subSequenceEntry);
                    if (isStop) break;
                }
            }
            else if (sequenceEntry is SnapshotSequenceEntry)
            {
                var snapshot = (sequenceEntry as SnapshotSequenceEntry).Snapshot;
                // For each added snapshot other than the main one, if this view is marked visible
                // there, that visibility trait and every trait collected for this view are removed
                // and the snapshot is marked dirty.
                if (!(snapshot is DetailViewSnapshot) && snapshot != MainSnapshot)
                {
                    // A VisibilityTrait owned by this view is the lookup key; a match counts only
                    // when it exists and its value is true.
                    VisibilityTrait visibilityTrait = new VisibilityTrait(this, true);
                    ITrait visibilityTrait2 = null;

                    if (snapshot.TryGetValue(visibilityTrait, out visibilityTrait2) && visibilityTrait2 != null && (bool)visibilityTrait2.Value)
                    {
                        snapshot.Remove(visibilityTrait2);

                        var annotaitons = new List<Annotation>();
                        annotaitons.Add(this);

                        var traits = DetailViewUtility.CollectDetailViewTraits(snapshot, annotaitons);                       
                        foreach(var t in traits)
                        {
                            snapshot.Remove(t);
                        }

                        snapshot.Dirty = true;
                    }
                }
            }
            return isStop;
        }

        private void UpdateCircumscribeBoundingBox()
        {
            // The fitted size is written back only when a dimension differs by more than the
            // tolerance: a fitted 250 by 125 against a 250 by 126 box differs by 1 and is left
            // alone, while 250 by 125 against 250 by 250 is written.
            var size = AnnotationUtility.ComputerSizeUsingAspectRatioFit(AspectRatio, CircumscribedBoundingBox);

            bool isUpdatingCircumscribedBox =
                Math.Abs(size.Height - CircumscribedBoundingBox.Height) > SIZE_TOLERANCE ||
                Math.Abs(size.Width - CircumscribedBoundingBox.Width) > SIZE_TOLERANCE;

            if (isUpdatingCircumscribedBox)
                CircumscribedBoundingBox = size;
        }

        internal PathedObject GetPathedObject()
        {
            // Path from the scene's top node through the active sheet, active component instance,
            // owner and parent down to this view, used for highlighting.
            var pathedObject = new PathedObject();
            pathedObject.Push(base.Owner.Document.ActiveModelSheet.Scene.TopNode);
            pathedObject.Push(base.Owner.Document.ActiveModelSheet);
            pathedObject.Push(base.Owner.Document.ActiveComponentInstance);
            pathedObject.Push(base.Owner);
            pathedObject.Push(base.Parent);
            pathedObject.Push(this);

            return pathedObject;
        }

        #region properties

        private DetailViewStyle DetailViewStyle
        {
            // Null when there is no style handle or its style is not a DetailViewStyle, which
            // makes the property getters fall back to local fields.
            get
            {
                var styleHandle = StyleHandle;
                if (styleHandle == null)
                    return null;
                var style = styleHandle.Style as DetailViewStyle;
                return style;
            }
        }

        #endregion properties

        #region internal callback functions

        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Closing this view's document unhooks every group; opening it hooks only
            // ObjectEvents, and only at the Committed timing.
            if (context.Document == Document)
            {
                UnAdvise(AdviseState.All);
            }
        }

        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            if (context.Document == Document)
            {
                if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.Committed)
                {
                    Advise(AdviseState.ObjectEvents);
                }
            }
        }

        [InterfaceEvents.EventHandlerPriority(0)]
        private void scopeEvents_OnScopeEditEventBegin(ScopeEditEventContext context)
        {
            // Clears any leader-move list, then, for an associated view on its own document with
            // the main layer active, takes a transient copy of the active layer as the diff
            // baseline and resets the diff and both transactions.
            mTransactionsForLeaderUpdate = null;
            if (context.Document != Document || !Associated || ActiveTraitLayer is DetailViewSnapshot)
                return;

            mInitialTraitLayer = ActiveTraitLayer.TransientClone();
            mChangedTraits = null;
            mAssociatedTransaction = null;
            ScopeEditTransaction = null;
        }

        [InterfaceEvents.EventHandlerPriority(255)]
        private void scopeEvents_OnScopeEditEventEndBegin(ScopeEditEventContext context)
        {
            // A pending leader-move list wins: the baseline is dropped and no diff is made.
            if (mTransactionsForLeaderUpdate != null)
            {
                mInitialTraitLayer = null;
                return;
            }

            if (context.Document != Document || !Associated || ActiveTraitLayer is DetailViewSnapshot)
                return;

            if (mInitialTraitLayer == null)
                return;

            // The baseline and the current active layer are compared with a
            // TraitSystemDetailViewComparer whose filter is the traits collected for every detail
            // view of the owner; a TransactionForTraitChange is started only when a difference is
            // found, and the baseline is cleared and released either way.
            mChangedTraits = new TraitSystemDetailViewComparer(false);
            TraitLayerStack fromStack = new TraitLayerStack(mInitialTraitLayer);
            TraitLayerStack toStack = new TraitLayerStack(ActiveTraitLayer, false);

            if (ActiveTraitLayer != null && Owner != null)
            {
                var detailViews = Owner.Annotations.Where(annotation => annotation is DetailView).ToList();
                mChangedTraits.FilterTraits = DetailViewUtility.CollectDetailViewTraits(ActiveTraitLayer, detailViews);
            }

            Document.ActiveSheet.TraitSystem.CompareTraitLayerStacks(fromStack, toStack, mChangedTraits);

            if(mChangedTraits.HasDifference)
            {
                mAssociatedTransaction = new TransactionForTraitChange(Application.TransactionManager, Document);
                Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.TransactionManager.StartTransaction(Document, mAssociatedTransaction);
            }
            else
            {
                mChangedTraits = null;
            }

            mInitialTraitLayer.Clear();
            mInitialTraitLayer = null;
        }

        [InterfaceEvents.EventHandlerPriority(0)]
        private void scopeEvents_OnScopeEditEventEndEnd(ScopeEditEventContext context)
        {
            if (context.Document != Document || ActiveTraitLayer is DetailViewSnapshot)
                return;

            // Leader-move transactions, when present, are committed in the order they were opened
            // and all scope-edit state is reset; otherwise an associated view commits the
            // transaction started by the diff.
            if (mTransactionsForLeaderUpdate != null)
            {
                foreach (Transaction transaction in mTransactionsForLeaderUpdate)
                {
                    transaction.Commit();
                }
                mTransactionsForLeaderUpdate = null;
                mAssociatedTransaction = null;
                mChangedTraits = null;
                return;
            }
            else if (!Associated || mAssociatedTransaction == null )
            {
                return;
            }
            TransactionForTraitChange transForTraitChange2 = mAssociatedTransaction;
            mAssociatedTransaction = null;

            if (ScopeEditTransaction != null)
            {
                // Only the first entry is examined: if the scope-edit transaction already has that
                // key it is removed, and the loop exits at once, so the collection is not
                // enumerated after a removal.
                foreach(var change in transForTraitChange2.Changes)
                {
                    if (ScopeEditTransaction.Changes.ContainsKey(change.Key))
                    {
                        transForTraitChange2.Changes.Remove(change.Key);
                    }
                    break;
                }

                ScopeEditTransaction = null;
            }

            transForTraitChange2.Commit();
            mChangedTraits = null;
        }

        private void SequenceEvents_OnSequenceEntryRemoved(SequenceEventContext context)
        {
            // Removals are acted on at the Notified timing and additions at Committed, both only
            // for this view's document.
            if (context.Document == Document && context.Timing == InterfaceEvents.EventContextTiming.Notified && context.SequenceEntry != null)
            {
                OnSequenceRemoved(context.SequenceEntry);
            }
        }

        private void SequenceEvents_OnSequenceEntryAdded(SequenceEventContext context)
        {
            if (context.Document == Document && context.Timing == InterfaceEvents.EventContextTiming.Committed && context.SequenceEntry != null)
            {
                OnSequenceAdded(context.SequenceEntry);
            }
        }

        private void LeaderEvents_OnStartPositionUpdated(LeaderEventContext context)
        {
            // Only a focal-locked view follows its leader, and not during undo or redo. Inside a
            // multi-transaction the first move opens sync, detail view and mask transactions in
            // that order and keeps them for the scope-edit end handler to commit; later moves
            // reuse them.
            if (FocalLocked && !Application.TransactionManager.IsUndoingOrRedoing)
            {
                // Multi Transaction support
                if (Application.TransactionManager.IsMultiTransaction() && mTransactionsForLeaderUpdate == null)
                {
                    mTransactionsForLeaderUpdate = new List<Transaction>();

                    TransactionForSyncDetailView transForSyncDetailView = new TransactionForSyncDetailView(Application.TransactionManager, this);
                    Application.TransactionManager.StartTransaction(Document, transForSyncDetailView);
                    mTransactionsForLeaderUpdate.Add(transForSyncDetailView);

                    TransactionForDetailView transForDetailView = new TransactionForDetailView(Application.TransactionManager, this);
                    Application.TransactionManager.StartTransaction(Document, transForDetailView);
                    mTransactionsForLeaderUpdate.Add(transForDetailView);

                    TransactionForDetailViewMask transForDetailViewMask = new TransactionForDetailViewMask(Application.TransactionManager, DetailViewSnapshot.DetailViewMask);
                    Application.TransactionManager.StartTransaction(Document, transForDetailViewMask);
                    mTransactionsForLeaderUpdate.Add(transForDetailViewMask);
                }

                Leader leader = context.Leader;
                if (leader != null)
                {
                    // Each of the leader's traits in the main snapshot is cloned into the detail
                    // snapshot, replacing its copy there, before a render that follows the leader.
                    foreach (var trait in MainSnapshot)
                    {
                        if (trait.Owner == leader)
                        {
                            var leaderTrait = trait.Clone(leader);
                            DetailViewSnapshot.Replace(leaderTrait);
                        }
                    }
                }

                UpdateDetailView(MainSnapshot, false);
            }
        }

        private void CalloutEvents_OnPrimaryLeaderChanged(CalloutEventContext context)
        {
            PrimaryLeaderChangedEventContext context2 = context as PrimaryLeaderChangedEventContext;
            // Events for other callouts are ignored; the start-position subscription moves from
            // the old leader to the new one, and a focal-locked view re-renders.
            if (context2 != null && context2.Callout == this)
            {
                if (context2.OldLeader != null)
                {
                    context2.OldLeader.LeaderEvents.OnStartPositionUpdated -= new LeaderEventContextHandler(LeaderEvents_OnStartPositionUpdated);
                }
                if (context2.NewLeader != null)
                {
                    context2.NewLeader.LeaderEvents.OnStartPositionUpdated += new LeaderEventContextHandler(LeaderEvents_OnStartPositionUpdated);
                }
                if (FocalLocked)
                {
                    UpdateDetailView(MainSnapshot, false);
                }
            }
        }

        private void OnDetailViewSnapshotDirty()
        {
            // Ignored while the detail snapshot is the active layer, as during ActivateDetailView
            // editing or a render; otherwise the image is re-rendered.
            if (ActiveTraitLayer == DetailViewSnapshot) return;

            UpdateDetailView(MainSnapshot, !FocalLocked);
        }

        private void OnMainSnapshotDirty()
        {
            // Replays the diff from the last scope edit into the detail snapshot. Nothing happens
            // when the view is not associated or during undo or redo.
            if (!Associated || Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.TransactionManager.IsUndoingOrRedoing)
                return;

            // The diff is taken and cleared before use, so a diff is applied at most once, and an
            // empty one ends the call.
            var theChange = mChangedTraits;
            mChangedTraits = null;
            var theTransaction = AssociatedTransaction;

            if (theChange == null || !theChange.HasDifference)
                return;

            // The closest open TransactionForTraitChange other than the associated one is
            // remembered as the scope edit's transaction; if it already records changes for the
            // detail snapshot, the replay is skipped.
            if (ScopeEditTransaction == null)
            {
                var transaction = Document.Application.TransactionManager.CurrentTransactions.PeekClosest() as TransactionForTraitChange;
                if (AssociatedTransaction != transaction)
                    ScopeEditTransaction = transaction;
            }

            if (ScopeEditTransaction != null && ScopeEditTransaction.Changes.ContainsKey(DetailViewSnapshot))
                return;

            TraitChanges traitChanges = new TraitChanges();
            Snapshot snapshot = DetailViewSnapshot;

            // Added and changed traits become before/after pairs when the detail snapshot holds a
            // non-null match and additions otherwise, while removals pass through; a colour
            // changed in the main layer that the detail snapshot also holds becomes the pair of
            // the old detail value and the new main value.
            foreach (var trait in theChange.AddedTraits)
            {
                ITrait trait2 = null;
                bool hasMatchingTrait = snapshot.TryGetValue(trait, out trait2);
                if (hasMatchingTrait && (trait2 == null))
                    hasMatchingTrait = false;

                if (hasMatchingTrait)
                {
                    traitChanges.BeforeChanged.Add(trait2);
                    traitChanges.AfterChanged.Add(trait);
                }
                else
                {
                    traitChanges.Added.Add(trait);
                }
            }

            foreach (var trait in theChange.RemovedTraits)
            {
                traitChanges.Removed.Add(trait);
            }

            foreach (var trait in theChange.ChangedTraits)
            {
                ITrait trait2 = null;
                bool hasMatchingTrait = snapshot.TryGetValue(trait, out trait2);
                if (hasMatchingTrait && (trait2 == null))
                    hasMatchingTrait = false;

                if (hasMatchingTrait)
                {
                    traitChanges.BeforeChanged.Add(trait2);
                    traitChanges.AfterChanged.Add(trait);
                }
                else
                {
                    traitChanges.Added.Add(trait);
                }
            }
            // The changes are recorded on the associated transaction, keyed by the detail
            // snapshot, which the scope-edit end handler commits.
            if(AssociatedTransaction != null)
            AssociatedTransaction.Changes.Add(snapshot, traitChanges);
        }

        #endregion internal callback functions

        #region IHighlightable

        public override void HighlightSickObject()
        {
            // Highlighting uses the full scene path built by GetPathedObject.
            Document.HighlightSickObject(GetPathedObject());
        }

        public override void UnHighlightSickObject()
        {
            Document.UnHighlightSickObject(GetPathedObject());
        }
        #endregion

        protected override void OnBoundingboxChanged()
        {
            // Reads the static counter, so a resize while any detail view is activated or
            // rendering queues nothing; otherwise the render follows the leader when focal-locked
            // and keeps the mask position when not.
            if (Interlocked.Read(ref mUpdateCount) == 0)
            {
                if (mMainSnapshot != null)
                {
                    UpdateDetailView(MainSnapshot,!FocalLocked);
                }
            }
        }

        /// <summary>
        /// Version up the non-trait properties of the style class
        /// </summary>
        public override void MigrateStyleNonTraitValues()
        {
            base.MigrateStyleNonTraitValues();

            // After the base migration, each of the four fields that differs from the document's
            // default style for this type is flagged overridden, so it keeps its own value instead
            // of the style's.
            var tmpStyleHandle = Document.GetDefaultStyleHandle(GetType());
            System.Diagnostics.Debug.Assert(tmpStyleHandle != null);
            var dvStyle = tmpStyleHandle.Style as DetailViewStyle;
            if (dvStyle != null)
            {
                if (mScale != dvStyle.Scale)
                    SetNonTraitPropertyOverridden(ScaleProperty, true);
                if (mLockAspectRatio != dvStyle.LockAspectRatio)
                    SetNonTraitPropertyOverridden(LockAspectRatioProperty, true);
                if (mAssociated != dvStyle.Associated)
                    SetNonTraitPropertyOverridden(AssociatedProperty, true);
                if (mFocalLocked != dvStyle.FocalLocked)
                    SetNonTraitPropertyOverridden(FocalLockedProperty, true);
            }
        }

        /// <summary>
        /// Initializes the non-trait properties.
        /// </summary>
        protected override void InitializeNonTraitProps()
        {
            // Copies the four settings from the current style into the fields before the base
            // initialisation; a style that is not a DetailViewStyle leaves them unchanged.
            var tmpStyleHandle = StyleHandle;
            System.Diagnostics.Debug.Assert(tmpStyleHandle != null);
            var dvStyle = tmpStyleHandle.Style as DetailViewStyle;
            if (dvStyle != null)
            {
                mLockAspectRatio = dvStyle.LockAspectRatio;
                mScale = dvStyle.Scale;
                mAssociated = dvStyle.Associated;
                mFocalLocked = dvStyle.FocalLocked;
            }
            base.InitializeNonTraitProps();
        }

        protected override void InitializeNonTraitPropsOverridden()
        {
            base.InitializeNonTraitPropsOverridden();
            // A false override flag is added for each of the four properties only when no entry
            // exists, so flags already loaded or set are kept.
            if (!OverriddenProperties.ContainsKey(LockAspectRatioProperty))
            {
                OverriddenProperties[LockAspectRatioProperty] = false;
            }
            if (!OverriddenProperties.ContainsKey(ScaleProperty))
            {
                OverriddenProperties[ScaleProperty] = false;
            }
            if (!OverriddenProperties.ContainsKey(AssociatedProperty))
            {
                OverriddenProperties[AssociatedProperty] = false;
            }
            if (!OverriddenProperties.ContainsKey(FocalLockedProperty))
            {
                OverriddenProperties[FocalLockedProperty] = false;
            }
        }

        public override Style GenerateFlattenedStyle()
        {
            // Builds a standalone style named after the current style, or the default name when
            // there is none, and writes the effective values, from style or local fields, into it.
            var assetProvider = Parent.Document as IStyleAssetProvider;
            var asset = assetProvider.GetActiveStyleAsset();
            DetailViewStyle flattenedStyle = null;
            if (StyleHandle != null)
            {
                flattenedStyle = new DetailViewStyle(asset, StyleHandle.Style.DisplayName, StyleHandle.Style.Description);
            }else{
                flattenedStyle = new DetailViewStyle(asset, Autodesk.Catalyst.Components.Interfaces.Core.Style.DEFAULT_DISPLAYNAME, String.Empty);
            }

            InitializeStyle(flattenedStyle);

            flattenedStyle.LockAspectRatio = LockAspectRatio;
            flattenedStyle.Scale = Scale;
            flattenedStyle.Associated = Associated;
            flattenedStyle.FocalLocked = FocalLocked;

            flattenedStyle.UpdateDescription();
            return flattenedStyle;
        }

        /// <summary>
        /// Called when a style is updated.
        /// </summary>
        public override void StyleUpdated()
        {
            // Marks the filled copy stale so FilledImage rebuilds it with the fill colour in
            // effect after the update.
            mFilledImageDirty = true;
            base.StyleUpdated();
        }

        /// <summary>
        /// Sets the Style for this annotation
        /// </summary>
        /// <param name="styleHandle">The style handle.</param>
        public override void SetStyleHandle(IStyleHandle styleHandle)
        {
            // Scale and focal lock are captured before and after the base switch; a change in
            // either re-queues a render.
            var prevScale = Scale;
            var prevFocalLocked = FocalLocked;
            base.SetStyleHandle(styleHandle);
            var currScale = Scale;
            var currFocalLocked = mFocalLocked;

            if (prevScale != currScale || prevFocalLocked != currFocalLocked)
                UpdateDetailView(MainSnapshot, !FocalLocked);
        }

        #region IAuxiliaryView Members

        ModelDocument IAuxiliaryView.Document
        {
            // Explicit interface member exposing the annotation's Document as the ModelDocument
            // that IAuxiliaryView expects.
            get { return Document; }
        }

        #endregion IAuxiliaryView Members

    }
}
