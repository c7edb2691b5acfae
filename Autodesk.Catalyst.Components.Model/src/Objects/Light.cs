/*
 * Represents one light as a storable object that is also a display node. Its fields hold the
 * light's placement, colour, intensity, size and shadow settings, a handle to the owning lights
 * collection and a handle to a graphics cache. Most public setters store the new value and then
 * ask the shared light graphics factory to refresh this node. Save writes every field under a
 * named key, and Load reads those keys back in a layout chosen by the stored object version. The
 * cache handle is also registered with the cloning context during clone preparation.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Framework;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class Light : StorageObject, IStorageObjectCloneable, IDisplayNode
    {
        /// <summary>
        /// Position and direction are plain values, so reading the properties returns copies of the
        /// stored values.
        /// </summary>
        private Point3d mPosition = new Point3d(0.0, 0.0, 0.0);
        /// <summary>
        /// The default direction points along positive Z.
        /// </summary>
        private Vector3d mDirection = new Vector3d(0.0, 0.0, 1.0);
        /// <summary>
        /// Hotspot and falloff have no public property here; they are set only by these defaults
        /// and by Load, and Save writes them back.
        /// </summary>
        private double mfHotspot = 0.5;
        private double mfFalloff = 1.0;
        private Color mclrColor = Color.White;
        private double mfIntensity = 1.0;
        private double mfShadowAmount = 1.0;
        /// <summary>
        /// Set by the constructor that takes a Lights collection, or by Load; the other two
        /// constructors leave it unset.
        /// </summary>
        private StorageObjectHandle<Lights> mParent;
        private string mName;
        private LightType mLightType;
        /// <summary>
        /// mbViewSpace is only changed by Load and is written back by Save.
        /// </summary>
        private bool mbViewSpace = false, mbShadow = false;
        private double mfSize = 0.0;

        /// <summary>
        /// Null means no cache is attached; the cache is kept as a handle rather than a direct
        /// reference.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        /// <summary>
        /// Takes the storage provider from the owning collection, so the light lives in the same
        /// store. The assignment relies on an implicit conversion from Lights to a handle.
        /// </summary>
        public Light(Lights lights) : base(lights._StorageProvider)
        {
            mParent = lights;
        }
        /// <summary>
        /// Parent is left unset and fields keep their initial values until Load overwrites them.
        /// </summary>
        public Light(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// A light of a lighting mode, which belongs to no collection of lights.
        /// </summary>
        public Light(IStorageProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// The kinds of lights, as a lighting mode names them.
        /// </summary>
        public enum TypeEnum : short
        {
            /// <summary>
            /// Each member takes its value from LightType, so the casts in Type convert between the
            /// two enums with no change in number.
            /// </summary>
            Directional = LightType.Directional,
            Point = LightType.Point,
            Spot = LightType.Spot
        }

        /// <summary>
        /// Unlike the LightType property, this setter stores the value without asking the display
        /// to refresh.
        /// </summary>
        public TypeEnum Type
        {
            get { return (TypeEnum)mLightType; }
            set { mLightType = (LightType)value; }
        }

        /// <summary>
        /// Neither Shadow nor ShadowAmount triggers a display refresh when set.
        /// </summary>
        public bool Shadow
        {
            get { return mbShadow; }
            set { mbShadow = value; }
        }

        public double ShadowAmount
        {
            get { return mfShadowAmount; }
            set { mfShadowAmount = value; }
        }

        #region Properties

        /// <summary>
        /// Name is assigned a new GUID string by InitializeNew, and no display refresh follows a
        /// change.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Lights Parent
        {
            get
            {
                // Returns whatever the parent handle currently resolves to.
                return mParent.Target;
            }
        }

        public LightType LightType
        {
            get
            {
                return mLightType;
            }
            set
            {
                // The field is stored before the refresh request is built, so the factory reads
                // the new type when it updates the node.
                mLightType = value;
                // Wraps this light as a pathed display node, which the update request needs in
                // order to locate the node.
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                // The request always carries the UpdateTransform flag, and so do the matching
                // requests in the Position, Direction, Color, Intensity and Size setters.
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                // Through GraphicsFactory this resolves to the shared light graphics factory
                // instance.
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        public Point3d Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                // Stores the point, then sends the same transform refresh as LightType.
                mPosition = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        public Vector3d Direction
        {
            get
            {
                return mDirection;
            }
            set
            {
                // Stores the vector as given, then sends the same transform refresh.
                mDirection = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        public Color Color
        {
            get
            {
                return mclrColor;
            }

            set
            {
                // Colour changes go through the same UpdateTransform request as the geometric
                // properties.
                mclrColor = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        public double Intensity
        {
            get
            {
                return mfIntensity;
            }
            set
            {
                // Intensity is stored unchecked; any double, including zero or a negative value,
                // is accepted before the refresh.
                mfIntensity = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        public double Size
        {
            get
            {
                return mfSize;
            }
            set
            {
                // Size starts at 0.0 and is stored unchecked before the same refresh request.
                mfSize = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> tpoDisplayNode =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest displInvalidateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        tpoDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateTransform);
                tpoDisplayNode.Object.GraphicsFactory.Update(displInvalidateRequest);
            }
        }

        #endregion //Properties

        #region Implementation of the IStorageObject interface
        public void InitializeNew()
        {
            // Gives a new light a unique name, for example a 36-character hyphenated GUID string.
            Name = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Each key written here is read back by the version 1 branch of Load, and the cache is
        /// written as a handle, which matches that branch.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle<Lights>("Parent", mParent);
            context.CurrentStream.SaveString("Name", mName);
            // The light type is written as a 16-bit integer, so Load reads it into a short and
            // casts it back.
            context.CurrentStream.SaveInt16("LightType", (short)mLightType);
            context.CurrentStream.SavePoint3d("Position", mPosition);
            context.CurrentStream.SaveVector3d("Direction", mDirection);
            context.CurrentStream.SaveDouble("Hotspot", mfHotspot);
            context.CurrentStream.SaveDouble("Falloff", mfFalloff);
            context.CurrentStream.SaveColor("Color", mclrColor);
            context.CurrentStream.SaveDouble("Intensity", mfIntensity);
            context.CurrentStream.SaveBoolean("ViewSpace", mbViewSpace);
            context.CurrentStream.SaveBoolean("Shadow", mbShadow);
            context.CurrentStream.SaveDouble("ShadowAmount", mfShadowAmount);
            context.CurrentStream.SaveDouble("Size", mfSize);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            // The version comes from the stored object and selects which layout the switch reads.
            ulong docVersion = context.CurrentObject.StorageObjectVersion; // for future extensions
            switch (docVersion)
            {
                // Version 0 files hold the graphics cache as a whole storage object rather than a
                // handle.
                case 0:
                    {
                        context.CurrentStream.LoadHandle<Lights>("Parent", out mParent);
                        context.CurrentStream.LoadString("Name", out mName);
                        short tempLightType = 0;
                        context.CurrentStream.LoadInt16("LightType", ref tempLightType);
                        mLightType = (LightType)tempLightType;
                        context.CurrentStream.LoadPoint3d("Position", out mPosition);
                        context.CurrentStream.LoadVector3d("Direction", out mDirection);
                        context.CurrentStream.LoadDouble("Hotspot", out mfHotspot);
                        context.CurrentStream.LoadDouble("Falloff", out mfFalloff);
                        context.CurrentStream.LoadColor("Color", out mclrColor);
                        context.CurrentStream.LoadDouble("Intensity", out mfIntensity);
                        context.CurrentStream.LoadBoolean("ViewSpace", out mbViewSpace);
                        context.CurrentStream.LoadBoolean("Shadow", out mbShadow);
                        context.CurrentStream.LoadDouble("ShadowAmount", out mfShadowAmount);
                        context.CurrentStream.LoadDouble("Size", out mfSize);
                        // Loads that object, then keeps its node handle only when it is a
                        // DisplayNodeGraphicsCache; any other object or null leaves the light with
                        // no cache.
                        StorageObject graphicsCache = null;
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out graphicsCache);
                        if (graphicsCache as DisplayNodeGraphicsCache != null)
                            mGraphicsCache = ((DisplayNodeGraphicsCache)graphicsCache).NodeHandle;
                        else
                            mGraphicsCache = null;
                    }
                    break;
                // Version 1 matches the current Save layout, with the cache read directly as a
                // handle.
                case 1:
                    {
                        context.CurrentStream.LoadHandle<Lights>("Parent", out mParent);
                        context.CurrentStream.LoadString("Name", out mName);
                        short tempLightType = 0;
                        context.CurrentStream.LoadInt16("LightType", ref tempLightType);
                        mLightType = (LightType)tempLightType;
                        context.CurrentStream.LoadPoint3d("Position", out mPosition);
                        context.CurrentStream.LoadVector3d("Direction", out mDirection);
                        context.CurrentStream.LoadDouble("Hotspot", out mfHotspot);
                        context.CurrentStream.LoadDouble("Falloff", out mfFalloff);
                        context.CurrentStream.LoadColor("Color", out mclrColor);
                        context.CurrentStream.LoadDouble("Intensity", out mfIntensity);
                        context.CurrentStream.LoadBoolean("ViewSpace", out mbViewSpace);
                        context.CurrentStream.LoadBoolean("Shadow", out mbShadow);
                        context.CurrentStream.LoadDouble("ShadowAmount", out mfShadowAmount);
                        context.CurrentStream.LoadDouble("Size", out mfSize);
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                    }
                    break;
                // Any other version returns without reading, so every field keeps the value it had
                // before Load.
                default:
                    return;
            }
        }
        #endregion

        #region Implementation of the IDisplayNode interface

        public virtual IStorageObject GraphicsCache
        {
            get
            {
                // Returns null when no handle is held, otherwise the handle's target.
                return (mGraphicsCache == null ? null : mGraphicsCache.Target);
            }
            set
            {
                // A null value clears the handle, and a handle is created only when none is held
                // or the target differs. Setting the object that is already attached keeps the
                // existing handle.
                if (value == null)
                {
                    if (mGraphicsCache != null)
                        mGraphicsCache = null;
                }
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                {
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // All lights share this one factory instance, and the property setters send their
                // refresh requests to it.
                return LightGraphicsFactory.Instance;
            }
        }
        #endregion

        #region Implementation of the IStorageObjectCloneable interface
        public void PrepareForCloning(ClonePreparationContext context)
        {
            // Registers the graphics cache handle as a cut-off with the clone preparation context.
            context.SetCutOff<IStorageObject>(mGraphicsCache);
        }

        /// <summary>
        /// Nothing is adjusted after a paste, so the parent handle and the other fields stay as
        /// they were loaded.
        /// </summary>
        public void PostPasteFixup(PasteContainerContext context)
        {
        }
        #endregion
    }
}
