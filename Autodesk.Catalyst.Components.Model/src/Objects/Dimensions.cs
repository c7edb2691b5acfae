/*
 * Keeps an ordered list of handles to Dimension objects that belong to one component definition
 * and serves as their display node. Add and Remove update the list, attach or detach the
 * dimension's display node through the shared graphics factory, and fire the plug-in's annotation
 * events. A visibility trait decides whether the group is visible, and changes to any trait are
 * passed on to the factory as update requests. The object saves and loads its definition handle,
 * dimension handles, graphics cache handle and visibility trait in a fixed order. It can be cloned
 * only together with its parent definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Autodesk.Catalyst.Components.Display.Graph;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A collection of dimensions describing an assembly.
    /// </summary>
    public class Dimensions : StorageObjectIdentified, IEnumerable<Dimension>, IStorageObjectCloneable, IDisplayNode, ITraitOwner
    {
        #region Constructor(s)

        /// <summary>
        /// Construct a new instance of Dimensions through type activation.
        /// </summary>
        /// <param name="context">
        /// The activation context of the registered type.
        /// </param>
        public Dimensions(IRegisteredTypeActivationContext context) : base(context)
        {
            // Type activation leaves the definition handle null and the list empty, and creates
            // neither the traits nor the visibility trait; Load fills these in later.
            mComponentDefinition = null;
            mDimensions = new LinkedList<StorageObjectHandle<Dimension>>();
        }

        /// <summary>
        /// Construct a new instance of Dimensions.
        /// </summary>
        /// <param name="componentDefinition">
        /// The parent definition of this collection.
        /// </param>
        public Dimensions(ComponentDefinition componentDefinition)
            : base(componentDefinition._StorageProvider)
        {
            // The ComponentDefinition is stored into a handle field. Add and Remove read it
            // through ComponentDefinition, so it must not be null when they run.
            mComponentDefinition = componentDefinition;
            mDimensions = new LinkedList<StorageObjectHandle<Dimension>>();

            mTraits = new TraitDictionary(this);
            // A new collection starts visible.
            mVisibility = new VisibilityTrait(this, true);
        }

        #endregion

        #region Interface IEnumerable<Dimension>, IEnumerable (IEnumerable<>, IEnumerable)

        IEnumerator<Dimension> IEnumerable<Dimension>.GetEnumerator()
        {
            // Wraps the handle enumerator so callers get Dimension objects in the order they were
            // added, not the handles themselves.
            StorageObjectHandleEnumerator<Dimension> enumerator =
                new StorageObjectHandleEnumerator<Dimension>(mDimensions.GetEnumerator());
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            StorageObjectHandleEnumerator<Dimension> enumerator =
                new StorageObjectHandleEnumerator<Dimension>(mDimensions.GetEnumerator());
            return enumerator;
        }

        #endregion

        #region Interface IDisplayNode

        /// <summary>
        /// The graphics cache associated with the IDisplayNode interface.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                // No handle means no cache, so the getter returns null instead of dereferencing.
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
                    // A new handle is made only when the target actually changes, so assigning the
                    // same cache again keeps the existing handle.
                    if ((mGraphicsCache == null) || (mGraphicsCache.Target != value))
                    {
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                    }
                }
            }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Every Dimensions instance uses the same factory singleton.
                return DimensionsGraphicsFactory.Instance;
            }
        }

        #endregion

        #region Interface ITraitOwner 

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
            // Only After notifications are handled, so each change sends one update request rather
            // than one before and one after.
            if (context.Timing == ValueChangedTiming.After)
            {
                UpdateFlags updateFlags = UpdateFlags.None;

                // A visibility change asks for an Appearance update; a change to any other trait
                // still sends a request, but with UpdateFlags.None.
                if (mVisibility != null && context.Trait.Type == mVisibility.Type)
                {
                    updateFlags |= UpdateFlags.Appearance;
                }

                TypedPathedObject<IDisplayNode, IDisplayNode> sourceNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

                DisplayNodeGraphicsFactoryUpdateRequest request =
                    new DisplayNodeGraphicsFactoryUpdateRequest(sourceNode, updateFlags);

                sourceNode.Object.GraphicsFactory.Update(request);
            }
        }
        
        TraitSystem ITraitOwner.TraitSystem
        {
            get
            {
                return TraitSystem.GetTraitSystem(this);
            }
        }

        TraitDictionary ITraitOwner.Traits 
        {
            get
            {
                if (mTraits == null)
                {
                    // After Load the dictionary is still null, so it is built here on first use
                    // and given the loaded visibility trait.
                    mTraits = new TraitDictionary(this);
                    mTraits.Add(mVisibility);
                }
         
                return mTraits;
            }
        }

        #endregion

        #region Interface IStorageObjectCloneable

        public override void PrepareForCloning(ClonePreparationContext context)
        {
            // Cloning this collection alone is refused: the parent definition must already be part
            // of the same clone operation, or an exception is thrown.
            if (!context.IsObjectProcessedForClone(mComponentDefinition))
            {
                throw new System.Exception("Cloning of Dimensions independent of the component definition not supported");
            }

            context.PrepareForCloning(mDimensions);
            // The graphics cache handle is marked as a cut-off in the clone context.
            context.SetCutOff(mGraphicsCache);
        }

        public override void PostPasteFixup(PasteContainerContext context)
        {
            // After a paste, the dimension handles and the visibility trait are fixed up before
            // the base class does its own fixup.
            context.PostPasteFixup(mDimensions);
            context.PostPasteFixup(mVisibility);

            base.PostPasteFixup(context);
        }

        #endregion

        /// <summary>
        /// The component definition parent of this dimension collection.
        /// </summary>
        public ComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        /// <summary>
        /// Add a new Dimension to this collection.
        /// </summary>
        /// <param name="dimension">
        /// The dimension to be added to this collection.
        /// </param>
        public void Add(Dimension dimension)
        {
            // Duplicates are not checked, so the same dimension can be appended twice. Contains
            // and enumeration would then see it twice.
            mDimensions.AddLast(dimension);

            TypedPathedObject<IDisplayNode, IDisplayNode> sourceNode =
                new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

            TypedPathedObject<IDisplayNode, IDisplayNode> targetNode =
                new TypedPathedObject<IDisplayNode, IDisplayNode>(dimension);

            DisplayNodeGraphicsFactoryAttachRequest request =
                new DisplayNodeGraphicsFactoryAttachRequest(sourceNode, targetNode);

            // The dimension's display node is attached under this collection's node before the
            // added event fires, so its graphics hookup is already in place when listeners run.
            sourceNode.Object.GraphicsFactory.Attach(request);

            DimensionEventContexts dimensionContex = new DimensionEventContexts(ComponentDefinition.Application,
                                                                                this,
                                                                                ComponentDefinition.Document,
                                                                                dimension);
            // The event context carries the application, this collection, the document and the new
            // dimension. All of these come from the parent definition, which must be set.
            PlugIn.gDimensionEvents.FireAnnotationAdded(dimensionContex);
        }

        /// <summary>
        /// True when the dimension is in this collection.
        /// </summary>
        public bool Contains(Dimension dimension)
        {
            // Linear scan with the == operator over the enumerated dimensions. The cost grows with
            // the number of dimensions, and the scan stops at the first match.
            foreach (Dimension item in this)
            {
                if (item == dimension)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove the specified dimension from this collection.
        /// </summary>
        /// <param name="dimension">
        /// The dimension to be removed from this collection.
        /// </param>
        internal void Remove(Dimension dimension)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> sourceNode =
                new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

            TypedPathedObject<IDisplayNode, IDisplayNode> targetNode =
                new TypedPathedObject<IDisplayNode, IDisplayNode>(dimension);

            DisplayNodeGraphicsFactoryDetachRequest request =
                new DisplayNodeGraphicsFactoryDetachRequest(sourceNode, targetNode);

            // The display node is detached before the list entry is removed, which is the reverse
            // of the order used in Add.
            sourceNode.Object.GraphicsFactory.Detach(request);

            // LinkedList.Remove drops only the first matching entry and does nothing if none
            // matches. The removed event below fires in either case.
            mDimensions.Remove(dimension);

            DimensionEventContexts dimensionContex = new DimensionEventContexts(ComponentDefinition.Application,
                                                                                this,
                                                                                ComponentDefinition.Document,
                                                                                dimension);
            PlugIn.gDimensionEvents.FireAnnotationRemoved(dimensionContex);
        }

        public bool Visibility 
        {
            get
            {
                // A missing visibility trait counts as visible.
                return mVisibility == null || mVisibility.ActiveValue;
            }
            set
            {
                if (mVisibility == null)
                {
                    // If no trait exists yet, one is created holding the requested value.
                    mVisibility = new VisibilityTrait(this, value);
                }
                else
                {
                    // The trait is written only when the value really changes.
                    if (mVisibility.ActiveValue != value)
                    {
                        mVisibility.ActiveValue = value;
                    }
                }
            }
        }

        public override void Save(IStorageContext context)
        {
            // The base fields are written inside their own pushed scope, and Load reads them back
            // the same way.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The fields that follow are written in this order: definition, dimension handles,
            // graphics cache handle, visibility trait. Both Load cases read them back in the same
            // order.
            context.CurrentStream.SaveHandle("ComponentDefinition",
                                             mComponentDefinition);

            context.CurrentStream.SaveLinkedListHandles("Dimensions",
                                                        mDimensions);

            context.CurrentStream.SaveHandle("GraphicsCache",
                                             mGraphicsCache);

            context.CurrentStream.SaveTrait("mVisibility",
                                            mVisibility);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // A version other than 0 or 1 matches no case, so nothing is read and the fields keep
            // their constructor values: a null definition and an empty list.
            switch (version)
            {
                case 0:
                    {
                        context.CurrentStream.PushBase("StorageObjectIdentified");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadHandle("ComponentDefinition",
                                                         out mComponentDefinition);

                        context.CurrentStream.LoadLinkedListHandles("Dimensions",
                                                                    out mDimensions);

                        StorageObject obj;
                        // Version 0 stored the graphics cache as a full object rather than a
                        // handle, so the node handle is taken from it when it is a
                        // DisplayNodeGraphicsCache. Otherwise the cache is cleared.
                        context.CurrentStream.LoadStorageObject("GraphicsCache",
                                                                out obj);

                        DisplayNodeGraphicsCache goCache = obj as DisplayNodeGraphicsCache;

                        if (goCache != null)
                        {
                            mGraphicsCache = goCache.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }

                        context.CurrentStream.LoadTrait("mVisibility",
                                                        out mVisibility);
                        break;
                    }
                case 1:
                    {
                        context.CurrentStream.PushBase("StorageObjectIdentified");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadHandle("ComponentDefinition",
                                                         out mComponentDefinition);

                        context.CurrentStream.LoadLinkedListHandles("Dimensions",
                                                                    out mDimensions);

                        // Version 1 stores the cache directly as a handle.
                        context.CurrentStream.LoadHandle("GraphicsCache",
                                                         out mGraphicsCache);

                        context.CurrentStream.LoadTrait("mVisibility",
                                                        out mVisibility);
                        break;
                    }
            }
        }

        #region Member Fields

        /// <summary>
        /// Null after type activation until Load sets it.
        /// </summary>
        private StorageObjectHandle<ComponentDefinition> mComponentDefinition;

        private LinkedList<StorageObjectHandle<Dimension>> mDimensions;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private VisibilityTrait mVisibility;

        /// <summary>
        /// Built on first access through ITraitOwner.Traits when no constructor has set it.
        /// </summary>
        private TraitDictionary mTraits;

        #endregion
    }
}
