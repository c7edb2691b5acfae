using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// What changed in the style of an annotation.
    /// </summary>
    [Flags]
    public enum UpdateStyleFlags
    {
        None = 0,
        Traits = 1,
        NonTraits = 2,
        All = Traits | NonTraits
    }

    /// <summary>
    /// The base of the notes placed on a component definition: callouts, labels, tables, detail
    /// views. An annotation has a name, a visibility and a position on the screen; it takes its
    /// look from a style, and remembers which of the values not held by traits the user set
    /// himself, so that a change of the style leaves those alone.
    /// </summary>
    public abstract class Annotation : StorageObjectIdentified, ITraitOwner, IDisplayNode, Interfaces.Style.IStyleOwner
    {
        /// <summary>
        /// Names of the values not held by traits that a style gives.
        /// </summary>
        public const string HaloProperty = "Halo";
        public const string LockPositionProperty = "LockPosition";

        #region Fields

        private StorageObjectHandle<ComponentDefinition> mOwner;
        private string mDisplayName = string.Empty;
        private VisibilityTrait mVisibility;
        private Position2dTrait mPosition2d;
        private bool mLockPosition;
        private bool mHalo;
        protected IStyleHandle mStyleHandle;
        private Dictionary<string, bool> mOverriddenProperties = new Dictionary<string, bool>();
        private Stack<bool> mStackSettingOverridden = new Stack<bool>();
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private TraitDictionary mTraits;

        #endregion

        #region Construction

        protected Annotation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A new annotation of the definition, shown, with the document's default style for its
        /// type.
        /// </summary>
        protected Annotation(ComponentDefinition owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
            mTraits = new TraitDictionary(this);
            mVisibility = new VisibilityTrait(this, true);
            mPosition2d = new Position2dTrait(this, new Point2d(0, 0));
            if (owner.Document != null)
            {
                mStyleHandle = owner.Document.GetDefaultStyleHandle(GetType());
            }
            InitializeNonTraitPropsOverridden();
            if (mStyleHandle != null)
            {
                InitializeNonTraitProps();
            }
        }

        /// <summary>
        /// A copy of another annotation, for copy and paste; a transient copy is not stored.
        /// </summary>
        protected Annotation(Annotation source, bool isTransient)
            : base(source._StorageProvider)
        {
            if (isTransient)
            {
                _StorageChangeState(StorageObjectStates.Transient);
            }
            mOwner = source.Owner;
            mTraits = new TraitDictionary(this);
            mVisibility = new VisibilityTrait(this, source.Visibility);
            mPosition2d = new Position2dTrait(this, source.Position2d);
            mDisplayName = source.DisplayName;
            mLockPosition = source.mLockPosition;
            mHalo = source.mHalo;
            mStyleHandle = source.mStyleHandle;
            mOverriddenProperties = new Dictionary<string, bool>(source.mOverriddenProperties);
        }

        #endregion

        #region Properties

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance; }
        }

        /// <summary>
        /// The definition the annotation is placed on.
        /// </summary>
        public ComponentDefinition Owner
        {
            get { return mOwner; }
        }

        /// <summary>
        /// The annotations of the owner, which hold this one.
        /// </summary>
        public Annotations Parent
        {
            get { return Owner != null ? Owner.Annotations : null; }
        }

        public ModelDocument Document
        {
            get { return Owner != null ? Owner.Document : null; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value ?? string.Empty; }
        }

        public virtual bool Visibility
        {
            get { return mVisibility == null || mVisibility.ActiveValue; }
            set
            {
                if (mVisibility == null)
                {
                    mVisibility = new VisibilityTrait(this, value);
                    return;
                }
                if (mVisibility.ActiveValue != value)
                {
                    mVisibility.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Where the annotation stands in the window, in pixels.
        /// </summary>
        public virtual Point2d Position2d
        {
            get { return mPosition2d != null ? mPosition2d.ActiveValue : new Point2d(0, 0); }
            set
            {
                if (mPosition2d == null)
                {
                    mPosition2d = new Position2dTrait(this, value);
                    return;
                }
                mPosition2d.ActiveValue = value;
            }
        }

        /// <summary>
        /// A locked annotation keeps its place on the screen when the camera moves.
        /// </summary>
        public virtual bool LockPosition
        {
            get { return mLockPosition; }
            set
            {
                mLockPosition = value;
                CheckAndSetPropertyOverridden(LockPositionProperty, true);
            }
        }

        /// <summary>
        /// Whether the annotation is drawn with a halo that sets it off from the model.
        /// </summary>
        public bool Halo
        {
            get { return mHalo; }
            set
            {
                if (mHalo != value)
                {
                    mHalo = value;
                    UpdateGraphics(UpdateFlags.Paint);
                }
            }
        }

        public virtual bool IsSelectable
        {
            get { return true; }
        }

        public virtual bool ShowInBrowser
        {
            get { return true; }
        }

        /// <summary>
        /// An annotation is valid while it is neither deleted nor without an owner.
        /// </summary>
        public virtual bool Valid
        {
            get { return Owner != null && _StorageState != StorageObjectStates.Deleted; }
        }

        /// <summary>
        /// Makes a copy of the annotation to paste; a transient copy is not stored.
        /// </summary>
        public abstract Annotation CloneForCopy(bool isTransient);

        #endregion

        #region Style

        public IStyleHandle StyleHandle
        {
            get { return mStyleHandle; }
        }

        public IStyleHandle GetStyleHandle()
        {
            return mStyleHandle;
        }

        /// <summary>
        /// True when the user set any of the values the style gives.
        /// </summary>
        public bool HasOverride()
        {
            return mOverriddenProperties != null && mOverriddenProperties.ContainsValue(true);
        }

        /// <summary>
        /// Gives the annotation another style: the values the user did not set himself follow it.
        /// </summary>
        public virtual void SetStyleHandle(IStyleHandle styleHandle)
        {
            mStyleHandle = styleHandle;
            if (mStyleHandle != null)
            {
                InitializeNonTraitProps();
            }
            StyleUpdated();
        }

        /// <summary>
        /// Called when the style changed; the graphics follow.
        /// </summary>
        public virtual void StyleUpdated()
        {
            UpdateGraphics(UpdateFlags.UpdateAll);
        }

        public virtual void OnStyleUpdate(UpdateStyleFlags flag)
        {
            if ((flag & UpdateStyleFlags.NonTraits) != 0 && mStyleHandle != null)
            {
                InitializeNonTraitProps();
            }
            StyleUpdated();
        }

        /// <summary>
        /// A style holding the annotation's current look, for making a style of it. Each kind of
        /// annotation makes its own kind of style.
        /// </summary>
        public virtual Style GenerateFlattenedStyle()
        {
            return null;
        }

        /// <summary>
        /// Writes the annotation's look into a style made of it.
        /// </summary>
        protected virtual void InitializeStyle(Style style)
        {
            // The values of the base annotation (visibility, place) are not held by styles; each
            // kind of annotation writes its own after this.
        }

        /// <summary>
        /// Annotations read from older files take the document's default style.
        /// </summary>
        public virtual void MigrateStyleHandle()
        {
            if (mStyleHandle == null && Document != null)
            {
                mStyleHandle = Document.GetDefaultStyleHandle(GetType());
            }
        }

        /// <summary>
        /// Marks the values of older files that differ from the style as set by the user.
        /// </summary>
        public virtual void MigrateStyleNonTraitValues()
        {
            InitializeNonTraitPropsOverridden();
        }

        /// <summary>
        /// Puts into the layer the trait values of older files that differ from the style.
        /// </summary>
        public virtual void MigrateStyleTraitValues(TraitLayer layer)
        {
        }

        /// <summary>
        /// Takes from the style the values the user did not set himself.
        /// </summary>
        protected virtual void InitializeNonTraitProps()
        {
        }

        /// <summary>
        /// Starts every value not held by traits as not set by the user.
        /// </summary>
        protected virtual void InitializeNonTraitPropsOverridden()
        {
            if (!mOverriddenProperties.ContainsKey(HaloProperty))
                mOverriddenProperties[HaloProperty] = false;
            if (!mOverriddenProperties.ContainsKey(LockPositionProperty))
                mOverriddenProperties[LockPositionProperty] = false;
        }

        public Dictionary<string, bool> OverriddenProperties
        {
            get { return mOverriddenProperties; }
            set { mOverriddenProperties = value ?? new Dictionary<string, bool>(); }
        }

        /// <summary>
        /// Whether setting a value marks it as set by the user, one entry for each suspension; the
        /// top entry applies.
        /// </summary>
        public Stack<bool> StackSettingOverridden
        {
            get { return mStackSettingOverridden; }
            set { mStackSettingOverridden = value ?? new Stack<bool>(); }
        }

        /// <summary>
        /// Until the matching ResumePropertyOverridden, values set are not marked as set by the
        /// user (a value changed for a while by the program itself).
        /// </summary>
        public void SuspendPropertyOverridden()
        {
            mStackSettingOverridden.Push(false);
        }

        public void ResumePropertyOverridden()
        {
            if (mStackSettingOverridden.Count > 0)
                mStackSettingOverridden.Pop();
        }

        /// <summary>
        /// True when the value is to be taken from the style: a style is set and the user did not
        /// set the value himself.
        /// </summary>
        public bool UseStylePropertyValue(string propertyName)
        {
            return mStyleHandle != null && !IsNonTraitPropertyOverridden(propertyName);
        }

        /// <summary>
        /// Marks the value as set by the user or not, unless marking is suspended.
        /// </summary>
        public void CheckAndSetPropertyOverridden(string propertyName, bool overridden)
        {
            if (mStackSettingOverridden.Count > 0 && !mStackSettingOverridden.Peek())
                return;
            mOverriddenProperties[propertyName] = overridden;
        }

        /// <summary>
        /// Tells the listeners of the annotations that this one was shown or hidden.
        /// </summary>
        public void FireVisibilityChangedEvent()
        {
            AnnotationEvents events = PlugIn.gAnnotationEvents;
            if (events != null)
            {
                events.FireAnnotationVisibilityChanged(new AnnotationEventContexts(Application, this, Document, this));
            }
        }

        public bool IsNonTraitPropertyOverridden(string propertyName)
        {
            bool overridden;
            return mOverriddenProperties.TryGetValue(propertyName, out overridden) && overridden;
        }

        public void SetNonTraitPropertyOverridden(string propertyName, bool overridden)
        {
            mOverriddenProperties[propertyName] = overridden;
        }

        #endregion

        #region Graphics

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }

        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        protected void UpdateGraphics(UpdateFlags flags)
        {
            if (GraphicsCache == null || GraphicsFactory == null)
                return;
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, flags));
        }

        #endregion

        #region ITraitOwner

        public virtual TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        public virtual TraitDictionary Traits
        {
            get
            {
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    if (mVisibility != null)
                        mTraits.Add(mVisibility);
                    if (mPosition2d != null)
                        mTraits.Add(mPosition2d);
                }
                return mTraits;
            }
        }

        /// <summary>
        /// A change of visibility is announced, and the graphics follow every change.
        /// </summary>
        public virtual void OnTraitChanged(TraitChangedContext context)
        {
            if (context.Timing != ValueChangedTiming.After)
                return;
            if (mVisibility != null && context.Trait.Type == mVisibility.Type)
            {
                FireVisibilityChangedEvent();
                UpdateGraphics(UpdateFlags.Visibility);
            }
            else
            {
                UpdateGraphics(UpdateFlags.UpdateAll);
            }
        }

        #endregion

        #region Storage

        /// <summary>
        /// A deleted annotation leaves the annotations of its owner; undoing the deletion adds it
        /// back.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            if (Parent != null)
            {
                Parent.Remove(this);
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Owner", mOwner);
            context.CurrentStream.SaveString("DisplayName", mDisplayName);
            context.CurrentStream.SaveTrait("Visibility", mVisibility);
            context.CurrentStream.SaveTrait("Position2d", mPosition2d);
            context.CurrentStream.SaveBoolean("LockPosition", mLockPosition);
            context.CurrentStream.SaveBoolean("Halo", mHalo);
            context.CurrentStream.SaveStorageObject("StyleHandle", mStyleHandle as StorageObject);
            context.CurrentStream.SaveDictionary("OverriddenProperties", mOverriddenProperties);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            if (version == 0)
            {
                StorageObject styleHandle;
                context.CurrentStream.LoadHandle("Owner", out mOwner);
                context.CurrentStream.LoadString("DisplayName", out mDisplayName);
                context.CurrentStream.LoadTrait("Visibility", out mVisibility);
                context.CurrentStream.LoadTrait("Position2d", out mPosition2d);
                context.CurrentStream.LoadBoolean("LockPosition", out mLockPosition);
                context.CurrentStream.LoadBoolean("Halo", out mHalo);
                context.CurrentStream.LoadStorageObject("StyleHandle", out styleHandle);
                mStyleHandle = styleHandle as IStyleHandle;
                context.CurrentStream.LoadDictionary("OverriddenProperties", out mOverriddenProperties);
                context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
            }
        }

        #endregion
    }
}
