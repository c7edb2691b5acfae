/*
 * Keeps a list of handles to Light objects owned by one component definition and serves as their
 * display node. Add creates and initializes a light, stores it, and attaches its display node
 * through the lights graphics factory. Remove detaches the node and then drops the list entry.
 * Save and Load keep the parent handle, the light handles and the graphics cache handle. Version 0
 * data stored the cache as a full object, and it is converted to a handle on load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Display.Graph;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class Lights : StorageObject, IStorageObjectCloneable, 
                          IEnumerable<Light>, IEnumerable, 
                          IDisplayNode
    {
        #region Constructors

        /// <summary>
        /// The ComponentDefinition is stored into the parent handle, which Document reads later.
        /// </summary>
        public Lights(ComponentDefinition componentDefinition) : base(componentDefinition._StorageProvider)
        {
            mParent = componentDefinition;
            mLights = new List<StorageObjectHandle<Light>>();
        }

        /// <summary>
        /// Type activation leaves the list and the parent handle null until Load fills them.
        /// </summary>
        public Lights(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        #endregion

        #region Public Members

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get
            {
                // Returns the global application instance, not one reached through the parent
                // definition.
                return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance;
            }
        }

        public ModelDocument Document
        {
            get
            {
                // Goes through the parent handle, so a Lights whose parent was never set or loaded
                // cannot supply a document.
                return mParent.Target.Document;
            }
        }

        public Light Add()
        {
            // The new light gets this collection as its owner and is initialized before it is
            // stored, so it is never listed while uninitialized.
            Light l = new Light(this);

            l.InitializeNew();
            mLights.Add(l);

            TypedPathedObject<IDisplayNode, IDisplayNode> sourceNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> targetNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(l);

            DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(sourceNode, targetNode);

            // Attaches the light's display node under this collection's node. Unlike
            // Dimensions.Add, no event is fired.
            sourceNode.Object.GraphicsFactory.Attach(request);

            return l;
        }

        public void Remove(Light light)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> sourceNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> targetNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(light);

            DisplayNodeGraphicsFactoryDetachRequest request = new DisplayNodeGraphicsFactoryDetachRequest(sourceNode, targetNode);

            // The display node is detached before the light leaves the list.
            sourceNode.Object.GraphicsFactory.Detach(request);

            // List.Remove drops only the first matching entry and does nothing if none matches.
            mLights.Remove(light);
        }

        #endregion

        #region Storage/Loading

        public override void Save(IStorageContext context)
        {
            // The fields are written in this order: parent, light handles, graphics cache handle.
            // Load case 1 reads them back in the same order.
            context.CurrentStream.SaveHandle("Parent", mParent);
            context.CurrentStream.SaveListHandles("Lights", mLights);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // A version other than 0 or 1 matches no case, so nothing is read and the fields keep
            // their constructor values.
            switch (version)
            {
                case 0:
                    {
                        context.CurrentStream.LoadHandle("Parent", out mParent);
                        context.CurrentStream.LoadListHandles("Lights", out mLights);

                        StorageObject obj;
                        // Version 0 stored the graphics cache as an object, so the node handle is
                        // taken from it when it is a DisplayNodeGraphicsCache. Otherwise the cache
                        // is cleared.
                        context.CurrentStream.LoadStorageObject("GraphicsCache", out obj);

                        var goCache = obj as DisplayNodeGraphicsCache;
                        if (goCache != null)
                        {
                            mGraphicsCache = goCache.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }
                        break;
                    }

                case 1:
                    {
                        context.CurrentStream.LoadHandle("Parent", out mParent);
                        context.CurrentStream.LoadListHandles("Lights", out mLights);
                        context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                        break;
                    }
            }
        }
        #endregion

        #region Interface IEnumerable<Light>, IEnumerable (IEnumerable<>, IEnumerable)

        IEnumerator<Light> IEnumerable<Light>.GetEnumerator()
        {
            // Wraps the handle enumerator so callers get Light objects in list order.
            return 
                new StorageObjectHandleEnumerator<Light>(mLights.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return 
                new StorageObjectHandleEnumerator<Light>(mLights.GetEnumerator());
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
                // No handle means no cache, so the getter returns null.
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
                    // A new handle is made only when the target changes, so assigning the same
                    // cache again keeps the existing handle.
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
                // Every Lights instance uses the same factory singleton.
                return LightsGraphicsFactory.Instance;
            }
        }

        #endregion

        #region Interface IStorageObjectCloneable

        public void PrepareForCloning(ClonePreparationContext context)
        {
            // The light handles are included in the clone, and the graphics cache handle is marked
            // as a cut-off. Unlike Dimensions, the parent definition does not need to be part of
            // the clone.
            context.PrepareForCloning(mLights);
            context.SetCutOff(mGraphicsCache);
        }

        public void PostPasteFixup(PasteContainerContext context)
        {
        }

        #endregion

        #region Private Members

        private List<StorageObjectHandle<Light>> mLights;
        private StorageObjectHandle<ComponentDefinition> mParent;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        #endregion
    }
}
