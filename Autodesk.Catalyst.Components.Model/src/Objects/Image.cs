/*
 * Represents an image resource placed on a bounded plane inside a component definition, stored as
 * an identified object and drawn as a display node. Changing Location or Visible immediately sends
 * an update request to the node's graphics factory, while the other appearance settings are only
 * stored. Save writes the base state and then the fields in a fixed order. Load reads them back
 * according to the stored object version, so older files simply leave the newer fields at their
 * defaults. The graphics-cache handle is marked as a cut-off point for cloning, and only the
 * resource handle is passed to paste fixup.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using Math = System.Math;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class Image : StorageObjectIdentified, IDisplayNode
    {
        /// <summary>
        /// Leaves the definition, resource and location unset; Load is the method that assigns all
        /// three from storage.
        /// </summary>
        public Image(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mComponentDefinition = null;
            mResource = null;
            mLocation = null;
        }

        /// <summary>
        /// The image is created in its definition's storage provider, and both arguments are
        /// converted to storage handles rather than held as direct references.
        /// </summary>
        public Image(ComponentDefinition componentDefinition, ResourceImage image)
            : base(componentDefinition._StorageProvider)
        {
            mResource = (StorageObjectHandle<ResourceImage>)image;
            mComponentDefinition = (StorageObjectHandle<ComponentDefinition>)componentDefinition;

            // These three corners define a 1 by 1 plane in the XY plane at the origin.
            // OriginalLocation is not set here and stays null.
            var lowerLeftPoint = new Point3d(0, 0, 0);
            var lowerRightPoint = new Point3d(1, 0, 0);
            var upperLeftPoint = new Point3d(0, 1, 0);
            mLocation = new BoundedPlane(lowerLeftPoint, lowerRightPoint, upperLeftPoint);
        }

        /// <summary>
        /// Kept in memory only; neither Save nor Load reads or writes this flag, so a reloaded
        /// image gets the field default of true.
        /// </summary>
        public bool IsScaled
        {
            get { return mScaled; }
            set { mScaled = value; }
        }

        /// <summary>
        /// Defaults to 18 and, like IsScaled, is not written by Save.
        /// </summary>
        public byte DepthPriority
        {
            get { return mDepthPriority; }
            set { mDepthPriority = value; }
        }

        /// <summary>
        /// Defaults to 1 and is not range-checked, so any float is stored and persisted as given.
        /// </summary>
        public float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        /// <summary>
        /// Resolves through Document and then ComponentDefinition, so it needs the definition
        /// handle to be set.
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return Document.Application; }
        }

        public ModelDocument Document
        {
            get { return ComponentDefinition.Document; }
        }

        public ComponentDefinition ComponentDefinition
        {
            get
            {
                return (ComponentDefinition)mComponentDefinition;
            }
        }

        public ResourceImage Resource
        {
            get
            {
                return mResource;
            }
        }

        /// <summary>
        /// The setter stores the new plane and then asks the graphics factory to recompute the
        /// bounding body for this node.
        /// </summary>
        public BoundedPlane Location
        {
            get
            {
                return mLocation;
            }
            set
            {
                mLocation = value;
                // path.Object is this image, so the update goes to whatever the virtual
                // GraphicsFactory returns for it.
                var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                var request = new DisplayNodeGraphicsFactoryUpdateRequest(path,
                    UpdateFlags.ComputeBoundingBody);
                path.Object.GraphicsFactory.Update(request);
            }
        }

        /// <summary>
        /// Unlike Location, setting this sends no graphics update. It is persisted only from
        /// storage version 2 onward.
        /// </summary>
        public BoundedPlane OriginalLocation
        {
            get
            {
                return mOriginalLocation;
            }
            set
            {
                mOriginalLocation = value;
            }
        }

        /// <summary>
        /// The setter sends a hide-status update instead of a bounding-body update.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                mVisible = value;
                var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                var request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.HidesStatusChanged);
                path.Object.GraphicsFactory.Update(request);
            }
        }

        /// <summary>
        /// The base state goes inside a "StorageObjectIdentified" section bracketed by PushBase and
        /// PopBase. The following writes must keep the order and names that the version 2 branch of
        /// Load reads.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("ComponentDefinition", mComponentDefinition);
            context.CurrentStream.SaveEntity3d("Location", mLocation);
            context.CurrentStream.SaveHandle("Resource", mResource);
            // Only the cache handle is written here, which is the form that versions 1 and 2 load.
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveFloat("Opacity", mOpacity);
            context.CurrentStream.SaveBoolean("Visibility",mVisible);
            context.CurrentStream.SaveEntity3d("OriginalLocation", mOriginalLocation);
        }

        /// <summary>
        /// Any version other than 0, 1 or 2 matches no case, so the object keeps its constructor
        /// and field defaults.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            Entity3d location;
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                    context.CurrentStream.LoadEntity3d("Location", out location);
                    // The stored entity has to be a BoundedPlane, otherwise this explicit cast
                    // throws.
                    mLocation = (BoundedPlane)location;
                    context.CurrentStream.LoadHandle("Resource", out mResource);
                    {
                        // Version 0 stored the cache as a whole object. The handle comes from its
                        // NodeHandle when it is a DisplayNodeGraphicsCache and is null for any
                        // other type.
                        StorageObject cache;
                        context.CurrentStream.LoadStorageObject("GraphicsCache", out cache);
                        var displayCache = cache as DisplayNodeGraphicsCache;
                        if (displayCache != null)
                        {
                            mGraphicsCache = displayCache.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }
                    }
                    break;
                case 1:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                    context.CurrentStream.LoadEntity3d("Location", out location);
                    mLocation = (BoundedPlane)location;
                    context.CurrentStream.LoadHandle("Resource", out mResource);
                    // Opacity, visibility and original location were not stored in version 1, so
                    // they stay at 1, true and null.
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    break;

                case 2:

                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                    context.CurrentStream.LoadEntity3d("Location", out location);
                    mLocation = (BoundedPlane)location;
                    context.CurrentStream.LoadHandle("Resource", out mResource);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadFloat("Opacity", out mOpacity);
                    context.CurrentStream.LoadBoolean("Visibility", out mVisible);
                    context.CurrentStream.LoadEntity3d("OriginalLocation", out location);
                    mOriginalLocation = (BoundedPlane)location;
                
                    break;
            }
        }

        /// <summary>
        /// The getter returns the handle's target, or null when there is no handle.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                return (mGraphicsCache != null) ? mGraphicsCache.Target : null;
            }
            set
            {
                // A null value drops the handle. Passing the object that is already the target
                // keeps the existing handle, and any other object gets a fresh handle.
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
            // Every image shares the single ImageGraphicsFactory instance.
            get { return ImageGraphicsFactory.Instance; }
        }

        public override void PrepareForCloning(ClonePreparationContext context)
        {            
            // The graphics-cache handle is registered as a cut-off before the base preparation
            // runs.
            context.SetCutOff(mGraphicsCache);
            base.PrepareForCloning(context);
        }

        public override void PostPasteFixup(PasteContainerContext context)
        {
            // Only the resource handle is passed for fixup, and the base method is not called.
            context.PostPasteFixup(mResource);
        }

        private BoundedPlane mOriginalLocation;
        private BoundedPlane mLocation;
        private StorageObjectHandle<ComponentDefinition> mComponentDefinition;
        private StorageObjectHandle<ResourceImage> mResource;
        /// <summary>
        /// Holds a handle rather than the cache itself; the GraphicsCache property resolves it
        /// through Target.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private float mOpacity =1f ;
        private bool mVisible = true;
        private bool mScaled = true;
        private byte mDepthPriority = 18;
    }
}
