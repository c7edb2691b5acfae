/*
 * Abstract base for model dimensions owned by a component definition. It holds the dimension text,
 * a handle to cached display graphics, a visibility trait and the sick and ignored flags, and it
 * serializes them in three stream versions. A dimension can be pinned a fixed screen distance from
 * an anchor point that the subclass supplies. When a camera operation ends, the plug-in's camera
 * event recomputes that location and asks the node's graphics factory for an update. Changing the
 * sick or ignore flag fires a sick-object event and calls the virtual highlight or unhighlight
 * hooks. Event subscriptions are made when a dimension is created or loaded, and are dropped when
 * the owning document closes or, for screen-positioned dimensions, when the dimension is deleted.
 */
using Autodesk.Catalyst.Components.Model.Properties;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Graph;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Cloning;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Environments;
    using Autodesk.Catalyst.Components.Interfaces.Events;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.States;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Style;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Events;
    using Autodesk.Catalyst.Components.Model.PlugInImplementation;
    using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;

    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
    using PlugIn = Autodesk.Catalyst.Components.Model.PlugIn;

    public abstract class Dimension : StorageObjectIdentified, IStorageObjectCloneable, IDisplayNode, ITraitOwner, IStorageObject, ISickObject
    {        
        /// <summary>
        /// The owning component definition
        /// </summary>
        StorageObjectHandle<ComponentDefinition> mComponentDefinition;

        /// <summary>
        /// The text for this dimension
        /// </summary>
        StorageObjectHandle<DimensionText> mDimensionText;

        /// <summary>
        /// The cached graphics for this dimension
        /// </summary>
        StorageObjectHandle<IStorageObject> mGraphicsCache;

        /// <summary>
        /// The current location of the dimension
        /// </summary>
        Point3d mPointOnDimension;

        /// <summary>
        /// Flag to indicate if the dimension is attached at a screen position
        /// </summary>
        bool mScreenPositioning;

        /// <summary>
        /// Direction from start of dimension to end of dimension
        /// </summary>
        Vector3d mScreenPositioningDirection;

        /// <summary>
        /// Attachement distance from point on screen
        /// </summary>
        double mScreenPositioningDistance = 20;

        /// <summary>
        /// Flag to see if OverrideColor should be used
        /// </summary>
        bool mOverrideColorUsed;

        /// <summary>
        /// Back end color for the dimension
        /// </summary>
        System.Drawing.Color mOverrideColor = System.Drawing.Color.Empty;

        /// <summary>
        /// Only read and written through ShowDimensionText. It is not part of Save or Load, so a
        /// loaded dimension starts with its text shown.
        /// </summary>
        bool mShowDimensionText = true;

        /// <summary>
        /// The Visibility getter treats a null trait as visible. The trait is saved and loaded
        /// under "mVisibility" and is also fixed up after a paste.
        /// </summary>
        VisibilityTrait mVisibility;

        /// <summary>
        /// Trait collection for this owner. It is not written by Save, so after Load it stays null
        /// until the Traits getter builds it.
        /// </summary>
        TraitDictionary mTraits;

        /// <summary>
        /// Let us know if the dimension is sick. If it is sick then it needs to be highlight. 
        /// If the dimension is ignored, then it's never highlight.
        /// </summary>
        private bool mbSick;
        /// <summary>
        /// While set, IsSick reports false whatever mbSick holds. Both flags are saved, and IsSick
        /// turning false clears this one.
        /// </summary>
        private bool mIgnoreSick;

        #region construction
        /// <summary>
        /// Activation constructor used for loading. It sets no fields and does not subscribe to
        /// events; Load does that by calling Advise.
        /// </summary>
        public Dimension(IRegisteredTypeActivationContext context)
            : base(context) { }

        public Dimension(ComponentDefinition componentDefinition, bool isTransient = false)
            : base(componentDefinition._StorageProvider)
        {
            // A transient dimension changes its storage state first, before the text and traits
            // are created against it.
            if (isTransient)
            {
                _StorageChangeState(StorageObjectStates.Transient);
            }

            mComponentDefinition = componentDefinition;
            mDimensionText = new DimensionText(this);

            // default for newly created dimension
            mTraits = new TraitDictionary(this);
            // The trait starts hidden and the next line turns it on, so the value goes through the
            // Visibility setter's change branch (false to true) rather than being created visible.
            mVisibility = new VisibilityTrait(this, false);

            Visibility = true;

            // Subscribing here pairs with UnAdvise on document close or delete. Loaded dimensions
            // subscribe again in Load.
            Advise();
        }

        /// <summary>
        /// Listen for camera and document changes.
        /// </summary>
        protected virtual void Advise()
        {
            // The camera event source is reached through a plug-in global, so the subscription
            // keeps a reference to this dimension until UnAdvise removes the handler.
            var ctx = PlugIn.gCameraEvents;
            ctx.OnCameraEventOperationEnd += cameraEvents_OnCameraEventOperationEnd;
            Application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;
        }

        /// <summary>
        /// Remove camera and document listener
        /// </summary>
        protected virtual void UnAdvise()
        {
            var ctx = PlugIn.gCameraEvents;
            ctx.OnCameraEventOperationEnd -= cameraEvents_OnCameraEventOperationEnd;
            Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
        }

        #endregion

        #region methods
        /// <summary>
        /// Update the dimension location.
        /// </summary>
        private void UpdatePointOnDimension()
        {
            // Without a document or a default window there is no view to measure pixels against,
            // so the stored point is left unchanged.
            if ((Document == null) || (Document.DefaultWindow == null))
            {
                return;
            }

            // The ray starts at the subclass's anchor point and points along the stored,
            // normalized direction.
            var ray = new Ray3d(ScreenPositioningPoint, ScreenPositioningDirection);

            // A direction of zero length within the default tolerance gives no offset to apply,
            // for example when the direction was never set to a non-zero vector.
            if (ray.direction.isZeroLength(Tol.defaultTol))
            {
                return;
            }

            // Converts ScreenPositioningDistance, in device units, to a world length along the
            // ray, so the offset is measured on screen. Example: anchor (10,0,0), direction
            // (0,1,0), and 20 device units mapping to 0.5 world units gives PointOnDimension
            // (10,0.5,0).
            var pixelSize = Document.DefaultModelWindow.GetWorldSizeForDeviceSize(ray, ScreenPositioningDistance);
            PointOnDimension = ScreenPositioningPoint + (ray.direction * pixelSize);

            // Requests a redraw so the display picks up the moved point.
            UpdateGraphics();
        }

        /// <summary>
        /// Mark for graphics update
        /// </summary>
        protected void UpdateGraphics()
        {
            // No request is made until a graphics cache is attached, so a dimension without a
            // cache skips the update.
            var cache = this.GraphicsCache;
            if (cache != null)
            {
                // The request names this dimension as the display path and is handed to its
                // GraphicsFactory, which is null in this base class.
                var path = new TypedPathedObject<IDisplayNode,IDisplayNode>(this);
                var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path);
                path.Object.GraphicsFactory.Update(updateRequest);
            }
        }

        /// <summary>
        /// Hook run for each camera operation end on this dimension's document, before the screen
        /// position is recomputed. It is empty here.
        /// </summary>
        protected virtual void OnCameraChange(CameraEventContext context)
        {
        }
        
        /// <summary>
        /// When a dimension is updated then check its current state. If the state says it's sick then highlight!
        /// </summary>
        public virtual void CheckSickState() { }

        /// <summary>
        /// Called from the IsSick and IgnoreSick setters and from Load; UnHighlightSickDimension is
        /// also called before delete. Both hooks are empty in this base class.
        /// </summary>
        public virtual void HighlightSickDimension() { }

        public virtual void UnHighlightSickDimension() { }

        #endregion

        #region listeners

        /// <summary>
        /// Events from other documents are ignored. For this document the subclass hook runs first;
        /// then a screen-positioned dimension recomputes its point, because the camera change
        /// alters the world size of a pixel.
        /// </summary>
        private void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            if (context.Document == Document)
            {
                this.OnCameraChange(context);
                if (this.ScreenPositioning)
                {
                    this.UpdatePointOnDimension();
                }
            }
        }

        /// <summary>
        /// Document events listener.
        /// </summary>
        /// <param name="context">Document event context.</param>
        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Subscriptions are dropped only on the After timing of a close of this dimension's
            // own document. Before notifications and other documents are ignored.
            if (context.Timing == EventContextTiming.After)
            {
                if (Document == context.Document)
                {
                    UnAdvise();
                }
            }
        }

        #endregion

        #region Properties

        public Application Application
        {
            get
            {
                return Document.Application;
            }
        }

        public ModelDocument Document
        {
            get
            {
                return ComponentDefinition.Document;
            }
        }

        public ComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        /// <summary>
        /// Backend for OverrideColor
        /// </summary>
        public System.Drawing.Color OverrideColor
        {
            get { return mOverrideColor; }
            // Assigning a color also turns the override on. Clearing OverrideColorUsed later keeps
            // the stored color.
            set
            {
                mOverrideColor = value;
                mOverrideColorUsed = true;
            }
        }

        /// <summary>
        /// Backend for OverrideColorUsed
        /// </summary>
        public bool OverrideColorUsed
        {
            get { return mOverrideColorUsed; }
            set
            {
                mOverrideColorUsed = value;
            }
        }

        /// <summary>
        /// Gets or sets the current position.
        /// </summary>
        public Point3d PointOnDimension
        {
            get { return mPointOnDimension; }
            set { mPointOnDimension = value; }
        }

        /// <summary>
        /// Gets or sets the screen positioning flag.
        /// </summary>
        public bool ScreenPositioning
        {
            get { return mScreenPositioning; }
            // Only switching on recomputes the point. Switching off leaves the last computed
            // PointOnDimension in place.
            set
            {
                mScreenPositioning = value;
                if (mScreenPositioning)
                {
                    UpdatePointOnDimension();
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction from circumference start to circumference end.
        /// </summary>
        public Vector3d ScreenPositioningDirection
        {
            get { return mScreenPositioningDirection; }
            // The value is stored normalized, so the offset along it equals the converted screen
            // distance. The point is recomputed at once, even when ScreenPositioning is off.
            set
            {
                mScreenPositioningDirection = value;
                mScreenPositioningDirection.normalize();
                UpdatePointOnDimension();
            }
        }

        public double ScreenPositioningDistance
        {
            get { return mScreenPositioningDistance; }
            // Like the direction setter, this recomputes the point whatever ScreenPositioning is.
            // The default distance of 20 is in device units.
            set
            {
                mScreenPositioningDistance = value;
                UpdatePointOnDimension();
            }
        }
        
        /// <summary>
        /// Gets the dimension text.
        /// </summary>
        public DimensionText Text
        {
            get
            {
                return mDimensionText;
            }
        }

        /// <summary>
        /// Gets or sets ShowDimensionText
        /// </summary>
        public bool ShowDimensionText
        {
            get { return mShowDimensionText; }
            set { mShowDimensionText = value; }
        }
        #endregion

        /// <summary>
        /// Unhighlighting runs before the base state change. The dimension then leaves its
        /// definition's collection if it is in it, and only screen-positioned dimensions drop their
        /// event subscriptions here.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            if (this.IsSick)
            {
                this.UnHighlightSickDimension();
            }

            base._StorageStateChangedToDeleted();

            if (ComponentDefinition.Dimensions != null && ComponentDefinition.Dimensions.Contains(this))
            {
                ComponentDefinition.Dimensions.Remove(this);
            }

            if (this.ScreenPositioning)
            {
                UnAdvise();
            }
        }

        /// <summary>
        /// Reads the trait's active value, or true when there is no trait. Setting creates the
        /// trait if it is missing; otherwise it writes only when the value differs, so repeated
        /// sets cause no trait change.
        /// </summary>
        public bool Visibility
        {
            get
            {
                if (mVisibility != null)
                {
                    return mVisibility.ActiveValue;
                }
                return true;
            }
            set
            {
                if (mVisibility == null)
                {
                    mVisibility = new VisibilityTrait(this, value);
                }
                else if (mVisibility.ActiveValue != value)
                {
                    mVisibility.ActiveValue = value;
                }
            }
        }

        public Dimensions Parent
        {
            get { return mComponentDefinition.Target.Dimensions; }
        }

        /// <summary>
        /// Name of this object
        /// </summary>
        public virtual string Name
        {
            get
            {
                return Properties.Resources.DimensionName;
            }
        }

        /// <summary>
        /// Base class returns null
        /// </summary>
        public virtual IStyle Style
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual bool IsSick
        {
            get
            {
                // Even if the dimension is rotten, if the IgnoreSick flag is true then the dimension shouldn't be highlighted
                if (this.IgnoreSick)
                {
                    return false;
                }
                else
                {
                    return mbSick;
                }
            }
            // On a real change the setter stores the flag and fires the sick-object event. When
            // the dimension becomes healthy it clears IgnoreSick, which can fire its own event and
            // hook. Last it highlights or unhighlights according to IsSick, which still returns
            // false while the dimension is ignored.
            protected set
            {
                if (mbSick != value)
                {
                    mbSick = value;
                    var ctx = new SickObjectEventContext(Application, Document, this);
                    var eventHandler = Application.EventManager["Catalyst-Events-SickObjects"] as SickObjectEvents;

                    eventHandler.FireSickObjectStateChanged(ctx);

                    // Whether we're sick or updated, we need to reset the ignored flag!
                    if (!mbSick)
                    {
                        this.IgnoreSick = false;
                    }

                    if (this.IsSick)
                    {
                        this.HighlightSickDimension();
                    }
                    else
                    {
                        this.UnHighlightSickDimension();
                    }
                }
            }
        }

        public virtual bool IgnoreSick 
        {
            get { return mIgnoreSick; }
            set
            {
                // Changing the flag fires the same sick-object event and re-applies highlighting.
                // Ignoring a sick dimension unhighlights it, and un-ignoring highlights it again
                // if mbSick is still set.
                if (mIgnoreSick != value)
                {
                    mIgnoreSick = value;
                    var ctx = new SickObjectEventContext(Application, Document, this);
                    var eventHandler = Application.EventManager["Catalyst-Events-SickObjects"] as SickObjectEvents;

                    eventHandler.FireSickObjectStateChanged(ctx);
                    
                    if (this.IsSick)
                    {
                        this.HighlightSickDimension();
                    }
                    else
                    {
                        this.UnHighlightSickDimension();
                    }
                }
            }
        }

        #region Event Firing

        protected void FireVisibilityChangedEvent()
        {
            // Raised from OnTraitChanged when the visibility trait changes, passing this dimension
            // in both of the context's object slots.
            PlugIn.gDimensionEvents.FireAnnotationVisibilityChanged(new DimensionEventContexts(Application, this, Document, this));
        }

        #endregion

        #region Serialization Methods
        public override void Save(IStorageContext context)
        {
            // Base fields are written inside a base section pushed under the base class's name,
            // matching the PushBase/PopBase pair in Load.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("ComponentDefinition", mComponentDefinition);
            context.CurrentStream.SaveHandle("Text", mDimensionText);
            context.CurrentStream.SavePoint3d("PointOnDimension", mPointOnDimension);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveTrait("mVisibility", mVisibility);
            
            // The sick flags are written last. Only version 2 in Load reads them, and the Save
            // layout matches that version.
            context.CurrentStream.SaveBoolean("IsSick", mbSick);
            context.CurrentStream.SaveBoolean("IgnoreSick", mIgnoreSick);
        }

        public override void Load(IStorageContext context)
        {
            // Every version reads the same base, handle, point and trait fields. Versions differ
            // in how the graphics cache is stored and in whether the sick flags are present. A
            // version outside 0 to 2 reads nothing.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    {
                        context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                        context.CurrentStream.LoadHandle("Text", out mDimensionText);
                        context.CurrentStream.LoadPoint3d("PointOnDimension", out mPointOnDimension);
                        StorageObject cache;
                        // In version 0 streams the cache is stored as a storage object. Only a
                        // DisplayNodeGraphicsCache is kept, through its NodeHandle; anything else
                        // leaves the cache unset.
                        context.CurrentStream.LoadStorageObject("GraphicsCache", out cache);
                        var nodeCache = cache as DisplayNodeGraphicsCache;
                        mGraphicsCache = nodeCache != null ? nodeCache.NodeHandle : null;
                        context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
                        // Loaded objects come from the activation constructor, which does not
                        // subscribe, so each version subscribes here.
                        Advise();
                    }
                    break;
                case 1:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    {
                        context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                        context.CurrentStream.LoadHandle("Text", out mDimensionText);
                        context.CurrentStream.LoadPoint3d("PointOnDimension", out mPointOnDimension);
                        context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                        context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
                        Advise();
                    }
                    break;
                case 2:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    {
                        context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                        context.CurrentStream.LoadHandle("Text", out mDimensionText);
                        context.CurrentStream.LoadPoint3d("PointOnDimension", out mPointOnDimension);
                        context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                        context.CurrentStream.LoadTrait("mVisibility", out mVisibility);

                        context.CurrentStream.LoadBoolean("IsSick", out mbSick);
                        context.CurrentStream.LoadBoolean("IgnoreSick", out mIgnoreSick);
                        Advise();
                        // The flag fields are set directly, so no sick-object event fires on load.
                        // Highlighting is restored only if IsSick is true, which it is not when
                        // IgnoreSick was loaded as true.
                        if (this.IsSick)
                        {
                            HighlightSickDimension();
                        }
                    }
                    break;
            }
        }
        #endregion

        public virtual IStorageObject GraphicsCache
        {
            get
            {
                if (mGraphicsCache == null)
                    return null;
                return mGraphicsCache.Target;
            }
            set
            {
                // Null clears the handle. A different object gets a new handle, and assigning the
                // current target again keeps the existing handle.
                if (value == null)
                {
                    if (mGraphicsCache != null)
                    {
                        mGraphicsCache = null;
                    }
                }
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                {
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Null in this base class. UpdateGraphics and OnTraitChanged call through this
            // property.
            get { return null; }
        }

        
        #region UI IDisplayTraits
        public virtual void OnTraitChanged(TraitChangedContext context)
        {   
            // Only After notifications do any work. A visibility change adds the Selected flag and
            // fires the visibility event, and every change sends a graphics update request for
            // this node; for example, a non-visibility trait change sends a request with flags 0.
            if (context.Timing == ValueChangedTiming.After)
            {
                UpdateFlags updateFlags = 0;

                if ((mVisibility != null) && (context.Trait.Type == mVisibility.Type))
                {
                    updateFlags = updateFlags | UpdateFlags.Selected;
                    FireVisibilityChangedEvent();
                }

                var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, updateFlags);
                path.Object.GraphicsFactory.Update(updateRequest);
            }
        }

        public virtual TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        public virtual TraitDictionary Traits
        {
            get
            {
                // Built when absent, as after Load; the visibility trait is added so it can be
                // reached through the dictionary.
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    mTraits.Add(mVisibility);
                }

                return mTraits;
            }
        }
        #endregion

        /// <summary>
        /// Anchor of the screen-positioning ray. UpdatePointOnDimension offsets PointOnDimension
        /// from it.
        /// </summary>
        public abstract Point3d ScreenPositioningPoint { get;}

        public abstract double Value { get; }

        #region Storage Object Clone

        public override void PrepareForCloning(ClonePreparationContext context)
        {
            // A dimension is cloned only together with its component definition. If the definition
            // was not already processed, cloning stops with an exception.
            if (!context.IsObjectProcessedForClone(mComponentDefinition))
            {
                throw new Exception("Cloning of Dimension independent of the component definition not supported");
            }

            // The graphics cache handle is marked as a cut-off point before the base class
            // prepares the rest.
            context.SetCutOff(mGraphicsCache);
            base.PrepareForCloning(context);
        }

        public override void PostPasteFixup(PasteContainerContext context)
        {
            // The text and visibility trait handles are fixed up for the pasted copy before the
            // base class does its own fixup.
            context.PostPasteFixup(mDimensionText);
            context.PostPasteFixup(mVisibility);
            
            base.PostPasteFixup(context);
        }
        #endregion
    }
}
