/*
 * Keeps an ordered list of annotations owned by a component definition, and acts as the display
 * node and trait owner for them. Add and Remove keep the list, the graphics factory and the
 * annotation events in step: each change attaches or detaches the annotation's graphics under this
 * node and then fires an added or removed event. A visibility trait drives Visibility, and a
 * post-change trait notification becomes a graphics update request on this node. Save writes
 * handles to the parent, the annotations and the graphics cache, and Load reads three stored
 * version layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Display.Graph;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Collection of annotations in a design.
    /// </summary>
    public class Annotations :
        StorageObjectIdentified,
        IStorageObjectCloneable,
        IEnumerable<Annotation>,
        IDisplayNode,
        ITraitOwner
    {
        /// <summary>
        /// Handle to the owning definition, which Document reads through. The activation-context
        /// constructor leaves it null until Load fills it.
        /// </summary>
        protected StorageObjectHandle<ComponentDefinition> mParent;
        /// <summary>
        /// Holds handles, not the annotations themselves; enumeration resolves each handle through
        /// StorageObjectHandleEnumerator.
        /// </summary>
        protected LinkedList<StorageObjectHandle<Annotation>> mAnnotations;
        /// <summary>
        /// Null means there is no cache, and GraphicsCache then returns null.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        // Traits
        private VisibilityTrait mVisibility;
        /// <summary>
        /// Not set by the activation-context constructor or by Load; ITraitOwner.Traits builds it
        /// on first access in that case.
        /// </summary>
        private TraitDictionary mTraits;

        /// <summary>
        /// Used when the object is activated from storage. Load then fills the parent, the list,
        /// the cache and the visibility trait.
        /// </summary>
        public Annotations(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mParent = null;
            mAnnotations = new LinkedList<StorageObjectHandle<Annotation>>();
        }

        /// <summary>
        /// Creates a collection tied to the definition and sharing its storage provider.
        /// </summary>
        public Annotations(ComponentDefinition componentDefinition)
            : base(componentDefinition._StorageProvider)
        {
            mParent = componentDefinition;
            mAnnotations = new LinkedList<StorageObjectHandle<Annotation>>();

            mTraits = new TraitDictionary(this);

            // A new collection starts visible.
            mVisibility = new VisibilityTrait(this, true);
        }

        #region Pub/Sub

        /// <summary>
        /// Appends with no duplicate check, so adding an annotation twice stores it twice. The
        /// annotation is converted to a handle implicitly. Its graphics are attached with this node
        /// as parent before the added event fires, so listeners see it already attached.
        /// </summary>
        public void Add(Annotation annotation)
        {
            mAnnotations.AddLast(annotation);
            TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(annotation);
            DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(parent, child);
            parent.Object.GraphicsFactory.Attach(request);

            AnnotationEventContexts context = new AnnotationEventContexts
                                                    (this.Application, this, this.Document, annotation);
            PlugInImplementation.PlugIn.gAnnotationEvents.FireAnnotationAdded(context);
        }

        /// <summary>
        /// An annotation not in the list causes no detach and no event. Graphics are detached
        /// before the handle is removed, and the removed event fires last. LinkedList.Remove drops
        /// only the first match, so an annotation added twice remains once.
        /// </summary>
        public void Remove(Annotation annotation)
        {
            if (mAnnotations.Contains(annotation))
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(annotation);
                DisplayNodeGraphicsFactoryDetachRequest request = new DisplayNodeGraphicsFactoryDetachRequest(parent, child);
                parent.Object.GraphicsFactory.Detach(request);

                mAnnotations.Remove(annotation);

                AnnotationEventContexts context = new AnnotationEventContexts
                                                    (this.Application, this, this.Document, annotation);
                PlugInImplementation.PlugIn.gAnnotationEvents.FireAnnotationRemoved(context);
            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Application
        /// </summary>
        public Application Application
        {
            get
            {
                // Ignores this collection and returns the application-wide instance.
                return Application.ApplicationInstance;
            }
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public ModelDocument Document
        {
            get
            {
                // Dereferences mParent, so it fails while mParent is null, as after
                // activation-context construction before Load.
                return mParent.Target.Document;
            }
        }

        /// <summary>
        /// Get/Set for visibility of annotations.
        /// </summary>
        public bool Visibility
        {
            get
            {
                // A missing trait counts as visible.
                if (mVisibility == null)
                    return true;
                else
                    return mVisibility.ActiveValue;
            }

            set
            {
                // With no trait yet, setting creates one holding the value instead of changing an
                // existing trait.
                if (mVisibility == null)
                {
                    mVisibility = new VisibilityTrait(this, value);
                }
                else
                {
                    // Equal values are skipped, so setting the current value makes no trait
                    // change.
                    if (mVisibility.ActiveValue != value)
                    {
                        mVisibility.ActiveValue = value;
                    }
                }
            }
        }

        #endregion

        #region	Storage
        /// <summary>
        /// Save this object's data.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Save(IStorageContext context)
        {
            // The base part goes into its own named section; Load versions 1 and 2 read it back
            // the same way.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The field order and names here match the version 2 branch of Load.
            context.CurrentStream.SaveHandle<ComponentDefinition>("ComponentDefinition", mParent);
            context.CurrentStream.SaveLinkedListHandles<Annotation>("Annotations", mAnnotations);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveTrait<VisibilityTrait>("mVisibility", mVisibility);
        }

        /// <summary>
        /// Load this object's data.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Load(IStorageContext context)
        {
            // Get the object's major version.
            ulong objectMajorVersion = context.CurrentObject.StorageObjectVersion;

            // Version 0 has no base section, version 1 adds it, and version 2 stores the graphics
            // cache as a plain handle instead of a whole object. Any other version loads nothing
            // and leaves the fields as the constructor set them.
            switch (objectMajorVersion)
            {
                case 0:
                    // Version 0 has no stored base section, so the identifier comes from
                    // AcquireIdentifier instead.
                    AcquireIdentifier();
                    context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mParent);
                    context.CurrentStream.LoadLinkedListHandles<Annotation>("Annotations", out mAnnotations);
                    {
                        StorageObject storageObject = null;
                        // Older layouts stored the cache object itself. Only its node handle is
                        // kept, and a stored object of any other type gives a null cache.
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out storageObject);
                        DisplayNodeGraphicsCache displayNodeGraphicsCache = storageObject as DisplayNodeGraphicsCache;
                        if (displayNodeGraphicsCache != null)
                            mGraphicsCache = displayNodeGraphicsCache.NodeHandle;
                        else
                            mGraphicsCache = null;
                    }
                    context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
                    break;
                case 1:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mParent);
                    context.CurrentStream.LoadLinkedListHandles<Annotation>("Annotations", out mAnnotations);
                    {
                        StorageObject storageObject = null;
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out storageObject);
                        DisplayNodeGraphicsCache displayNodeGraphicsCache = storageObject as DisplayNodeGraphicsCache;
                        if (displayNodeGraphicsCache != null)
                            mGraphicsCache = displayNodeGraphicsCache.NodeHandle;
                        else
                            mGraphicsCache = null;
                    }
                    context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
                    break;
                case 2:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mParent);
                    context.CurrentStream.LoadLinkedListHandles<Annotation>("Annotations", out mAnnotations);
                    // Version 2 reads the cache handle directly, matching what Save writes.
                    context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
                    break;
            }
        }

        #endregion

        #region IEnumerable<Annotation> Members

        IEnumerator<Annotation> IEnumerable<Autodesk.Catalyst.Components.Model.Objects.Annotation>.GetEnumerator()
        {
            // Both enumerators wrap the list's own enumerator, so annotations come back in the
            // order they were added, duplicates included.
            StorageObjectHandleEnumerator<Annotation> enumerator = new StorageObjectHandleEnumerator<Annotation>
                                                                                    (mAnnotations.GetEnumerator());
            return enumerator;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            StorageObjectHandleEnumerator<Annotation> enumerator = new StorageObjectHandleEnumerator<Annotation>
                                                                                    (mAnnotations.GetEnumerator());
            return enumerator;
        }


        #endregion

        #region Properties
        /// <summary>
        /// Counts stored handles, so an annotation added twice counts twice.
        /// </summary>
        public int Count
        {
            get
            {
                return mAnnotations.Count;
            }
        }
        #endregion

        #region IDisplayNode Members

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
                // Assigning null clears the handle. Assigning the object already held keeps the
                // existing handle, so a new handle is made only when the target changes.
                if (value == null)
                {
                    if (mGraphicsCache != null)
                        mGraphicsCache = null;
                }
                else if (mGraphicsCache == null ||
                        mGraphicsCache.Target != value)
                {
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        /// <summary>
        /// Accessor method for the GraphicsFactory property.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Every collection returns the same factory, which Add, Remove and OnTraitChanged
                // call.
                return AnnotationsGraphicsFactory.Instance;
            }
        }




        #endregion

        #region ITraitOwner Members

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
            // Pre-change notifications are ignored, so graphics update only after the new value is
            // in place.
            if (context.Timing == ValueChangedTiming.Post)
            {
                // A trait other than visibility still sends an update, but with no flags set.
                UpdateFlags flags = 0;
                if (mVisibility != null && context.Trait.Type == mVisibility.Type)
                    flags |= UpdateFlags.Visibility;

                // The request targets this node itself, not its annotations.
                TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(child, flags);
                child.Object.GraphicsFactory.Update(request);
            }
        }

        TraitSystem ITraitOwner.TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        TraitDictionary ITraitOwner.Traits
        {
            get
            {
                // Built on first access when the activation-context constructor or Load left it
                // null, and the visibility trait is added then. A dictionary made by the
                // ComponentDefinition constructor is returned as it is.
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    mTraits.Add(mVisibility);
                }

                return mTraits;
            }
        }

        #endregion

        #region IStorageObjectCloneable Members

        public override void PrepareForCloning(ClonePreparationContext context)
        {
            // The annotations, the visibility trait and the trait dictionary are prepared along
            // with this object. The graphics cache handle is passed to SetCutOff instead of being
            // prepared.
            context.PrepareForCloning(mAnnotations);
            context.PrepareForCloning(mVisibility);
            context.PrepareForCloning(mTraits);
            context.SetCutOff(mGraphicsCache);
        }

        public override void PostPasteFixup(PasteContainerContext context)
        {
            // Fix-up covers the same three members that were prepared for cloning, and the base
            // fix-up runs last.
            context.PostPasteFixup(mAnnotations);
            context.PostPasteFixup(mVisibility);
            context.PostPasteFixup(mTraits);
            base.PostPasteFixup(context);
        }

        #endregion
    }
}
