/*
 * Models one section plane owned by a ComponentDefinition and optionally grouped under a
 * SectionGroup. Its visibility, flip state, position, normal and cap material live in traits,
 * while the display name, parent and valid flag are plain fields. Trait changes reported with
 * After timing raise visibility or flipped events through the plug-in's section-plane events, and
 * clipping requests are forwarded to the parent group. Save writes the version-1 layout, and Load
 * also accepts version 0, which has no parent handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Properties;
using Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class SectionPlane : StorageObjectIdentified, 
        IStorageObjectCloneable, IActionOwner, ITraitOwner, IStorageObject
    {
        #region Fields

        private StorageObjectHandle<ComponentDefinition> mOwner;
        private StorageObjectHandle<SectionGroup> mParent;

        private string mName = String.Empty;
        /// <summary>
        /// Neither Save nor Load touches this field, so a loaded plane starts valid.
        /// </summary>
        private bool mValid = true;

        private VisibilityTrait mVisibility;
        private FlippedTrait mFlipped;
        private PositionTrait mPosition;
        private NormalTrait mNormal;

        private CapMaterialTrait mCapMaterial;

        /// <summary>
        /// This is null after Load; the Traits getter then fills it from the five loaded traits.
        /// </summary>
        private TraitDictionary mTraits;

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading; Load fills the handles and traits afterwards.
        /// </summary>
        public SectionPlane(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mOwner = null;
            mParent = null;
        }

        /// <summary>
        /// Visibility starts false in its trait and is then set to true through the setter, so a
        /// new plane ends up visible after an ActiveValue change made by the setter. Flipped stays
        /// false.
        /// </summary>
        public SectionPlane(ComponentDefinition owner,
            Point3d position, Vector3d normal, StdMaterial capMaterial)
            : base(owner._StorageProvider)
        {
            mOwner = owner;

            mTraits = new TraitDictionary(this);
            mVisibility = new VisibilityTrait(this, false);
            mFlipped = new FlippedTrait(this, false);

            mPosition = new PositionTrait(this, position);
            mNormal = new NormalTrait(this, normal);

            mCapMaterial = new CapMaterialTrait(this, capMaterial);

            Visibility = true;
        }

        /// <summary>
        /// Same as the owner constructor, then records the group; the group itself is not told
        /// about the plane here.
        /// </summary>
        public SectionPlane(SectionGroup parent, ComponentDefinition owner, Point3d position, Vector3d normal, 
            StdMaterial capMaterial)
            : this(owner, position, normal, capMaterial)
        {
            mParent = parent;
        }

        #endregion
        #region Public Properties

        public Application Application
        {
            get
            {
                return Application.ApplicationInstance;
            }
        }

        public ModelDocument Document
        {
            get
            {
                // Returns null for a plane without an owner handle instead of dereferencing it.
                if (null == mOwner)
                    return null;

                return mOwner.Target.Document;
            }
        }

        public ComponentDefinition Owner
        {
            get
            {
                return mOwner;
            }
        }

        public bool Visibility
        {
            get
            {
                // A missing trait reads as visible; the setter then creates the trait with the
                // given value instead of changing an existing one.
                if (null == mVisibility)
                    return true;

                return mVisibility.ActiveValue;
            }

            set
            {
                if (null == mVisibility)
                {
                    mVisibility = new VisibilityTrait(this, value);
                    return;
                }

                // Assigns only on a real change, so setting the current value never reaches the
                // trait's ActiveValue setter.
                if (mVisibility.ActiveValue != value)
                    mVisibility.ActiveValue = value;
            }
        }

        public bool Flipped
        {
            get
            {
                // A missing trait reads as flipped, which differs from the false that a new plane
                // starts with.
                if (null == mFlipped)
                    return true;

                return mFlipped.ActiveValue;
            }

            set
            {
                if (null == mFlipped)
                {
                    mFlipped = new FlippedTrait(this, value);
                    return;
                }

                if (mFlipped.ActiveValue != value)
                    mFlipped.ActiveValue = value;
            }
        }

        /// <summary>
        /// Unlike Visibility and Flipped, Position, Normal and CapMaterial read and write their
        /// traits without a null check, so the trait must exist.
        /// </summary>
        public Point3d Position
        {
            get { return mPosition.ActiveValue; }
            set { mPosition.ActiveValue = value; }
        }

        public Vector3d Normal
        {
            get { return mNormal.ActiveValue; }
            set { mNormal.ActiveValue = value; }
        }

        public Appearance CapMaterial
        {
            get { return mCapMaterial.ActiveValue; }
            set { mCapMaterial.ActiveValue = value; }
        }

        public String DisplayName
        {
            get { return mName; }
            set { mName = value; }
        }

        public SectionGroup Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Plain flag with no event and no persistence.
        /// </summary>
        public bool Valid
        {
            get { return mValid; }
            set { mValid = value; }
        }

        protected TraitDictionary TraitDictionary
        {
            get { return mTraits; }
            set { mTraits = value; }
        }

        #endregion

        #region StorageObjectIdentified Overrides

        /// <summary>
        /// Base state handling runs first, then the plane removes itself from its group.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            if (null != Parent)
                Parent.Remove(this);
        }

        /// <summary>
        /// Only the base handling runs; the plane is not added back to Parent here.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
        }

        #endregion
        #region StorageObject Overrides

        /// <summary>
        /// Base-class data goes inside a pushed "StorageObjectIdentified" section so it stays
        /// separate from this class's keys; Load pushes the same name before reading it.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Writes the version-1 layout, the only layout with a "Parent" handle.
            context.CurrentStream.SaveHandle<ComponentDefinition>("ComponentDefinition", mOwner);
            context.CurrentStream.SaveHandle<SectionGroup>("Parent", mParent);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveTrait<VisibilityTrait>("Visibility", mVisibility);
            context.CurrentStream.SaveTrait<FlippedTrait>("Flipped", mFlipped);
            context.CurrentStream.SaveTrait<PositionTrait>("Position", mPosition);
            context.CurrentStream.SaveTrait<NormalTrait>("Normal", mNormal);
            context.CurrentStream.SaveTrait<CapMaterialTrait>("CapMaterial", mCapMaterial);
        }

        public override void Load(IStorageContext context)
        {
            // The version is read before the base section is entered. The base part is loaded for
            // every version, and an unknown version loads nothing else.
            ulong version = context.CurrentObject.StorageObjectVersion;

            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            switch (version)
            {
                case 1:
                    {
                        context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mOwner);
                        context.CurrentStream.LoadHandle<SectionGroup>("Parent", out mParent);
                        context.CurrentStream.LoadString("Name", out mName);
                        context.CurrentStream.LoadTrait<VisibilityTrait>("Visibility", out mVisibility);
                        context.CurrentStream.LoadTrait<FlippedTrait>("Flipped", out mFlipped);
                        context.CurrentStream.LoadTrait<PositionTrait>("Position", out mPosition);
                        context.CurrentStream.LoadTrait<NormalTrait>("Normal", out mNormal);
                        context.CurrentStream.LoadTrait<CapMaterialTrait>("CapMaterial", out mCapMaterial);
                        break;
                    }

                // Version 0 has no parent handle, so mParent stays null as the activation
                // constructor set it, and clipping calls on such a plane return null.
                case 0:
                    {
                        context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mOwner);

                        context.CurrentStream.LoadString("Name", out mName);
                        context.CurrentStream.LoadTrait<VisibilityTrait>("Visibility", out mVisibility);
                        context.CurrentStream.LoadTrait<FlippedTrait>("Flipped", out mFlipped);
                        context.CurrentStream.LoadTrait<PositionTrait>("Position", out mPosition);
                        context.CurrentStream.LoadTrait<NormalTrait>("Normal", out mNormal);
                        context.CurrentStream.LoadTrait<CapMaterialTrait>("CapMaterial", out mCapMaterial);
                        break;
                    }
            }
        }

        #endregion

        #region Trait Changed

        /// <summary>
        /// Acts only once a value has changed (After timing) and matches by trait type. A
        /// visibility change fires the visibility event, a flipped change fires the flipped event,
        /// and position, normal or cap material changes fire nothing here.
        /// </summary>
        public virtual void OnTraitChanged(TraitChangedContext context)
        {
            if(context.Timing == ValueChangedTiming.After)
            {
                if(context.Trait.Type == mVisibility.Type)
                {
                    PlugIn.gSectionPlaneEvents.FireSectionPlaneVisibilityChanged(
                        new SectionPlaneEventContexts(Application, this, Document, this));
                }
                else if(context.Trait.Type == mFlipped.Type)
                {
                    PlugIn.gSectionPlaneEvents.FireSectionPlaneFlippedChanged(
                        new SectionPlaneEventContexts(Application, this, Document, this));
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clipping belongs to the section group: all three methods forward to Parent, and a plane
        /// without a group gets null back or does nothing.
        /// </summary>
        internal List<ClippingAdorner> UpdateClipping()
        {
            if (null == Parent)
                return null;
            return Parent.UpdateClipping();
        }

        internal List<ClippingAdorner> AddClipping()
        {
            if (null == Parent)
                return null;
            return Parent.AddClipping();
        }

        internal void RemoveClipping()
        {
            if (null != Parent)
                Parent.RemoveClipping();
        }

        #endregion

        #region IStorageObject Override

        public virtual TraitSystem TraitSystem
        {
            get
            {
                // Looked up on each access, not cached on the plane.
                return TraitSystem.GetTraitSystem(this);
            }
        }

        public virtual TraitDictionary Traits
        {
            get
            {
                // Built on first access for planes that came from Load; for a constructed plane
                // mTraits already exists and this block is skipped.
                if (null == mTraits)
                {
                    mTraits = new TraitDictionary(this);
                    mTraits.Add(mVisibility);
                    mTraits.Add(mFlipped);
                    mTraits.Add(mPosition);
                    mTraits.Add(mNormal);
                    mTraits.Add(mCapMaterial);
                }
                return mTraits;
            }
        }

        #endregion

        #region IActionOwner Members

        String IActionOwner.DisplayName
        {
            get { return DisplayName; }
        }

        /// <summary>
        /// Every plane returns the same icon.
        /// </summary>
        Bitmap IActionOwner.DisplayImage
        {
            get { return Resources.IconSectionPlane; }
        }

        #endregion

        #region IStorageObjectCloneable Members

        /// <summary>
        /// Passes the Traits property, so a loaded plane builds its lazy dictionary first.
        /// </summary>
        public override void PrepareForCloning(ClonePreparationContext context)
        {
            context.PrepareForCloning(Traits);
        }

        public override void PostPasteFixup(PasteContainerContext context)
        {
            // Reads the field rather than the Traits getter. For a loaded plane it is non-null
            // only after Traits has been read, which PrepareForCloning does. Traits are fixed up
            // before the base object.
            context.PostPasteFixup(mTraits);
            base.PostPasteFixup(context);
        }

        #endregion
    }
}
