using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Services;
using GraphicalAdorner = Autodesk.Catalyst.Components.Adorners.Adorners.GraphicalAdorner;

namespace Autodesk.Catalyst.Components.Model.Adorners
{
    /// <summary>
    /// Creates a Clipping adorner to represent a clipping plane. Common Components code
    /// restricts planes to a current scene, so this clipping adorner can only be applied
    /// in a single overlay. 
    /// </summary>
    public class ClippingAdorner : GraphicalAdorner
    {
        /// <summary>
        /// Returns true if the adorned object needs resiliency.
        /// </summary>
        /// <returns> Returns true if the adorned object needs resiliency.</returns>
        private Boolean CheckResiliency()
        {
            // Without a resiliency service, an object whose ProviderInformation is null is treated
            // as needing resiliency; with the service, the service decides.
            var isResiElevationNeeded = false;
            var plugIn = PlugIn.Instance;
            //Declare a resiliency service to delete resiliency keys saved in included components.
            ClippingPlaneResiliencyServiceBase clippingResiliencyService = plugIn.ClippingPlaneResiliencyService as
                                                                                ClippingPlaneResiliencyServiceBase;
            // Each branch tries three adorned-object shapes in turn: an instance collection, a
            // definition, and a single instance.
            if (clippingResiliencyService == null)
            {
                // When its instances.
                var componentInstances =
                    ((AdornedObject.Object as ComponentInstances));
                if (componentInstances != null)
                {
                    // One child without provider information is enough, so the scan stops at the
                    // first match.
                    foreach (ComponentInstance childReference in componentInstances)
                    {
                        if (childReference.Child.ProviderInformation == null)
                        {
                            isResiElevationNeeded = true;
                            break;
                        }
                    }
                }
                // When its componentdefinitions.
                var componentDefinition = ((AdornedObject.Object as ComponentDefinition));
                if (componentDefinition != null)
                {
                    // A definition result overwrites whatever the collection check set.
                    isResiElevationNeeded = (componentDefinition.ProviderInformation == null);
                }

                // When its childreference.
                var componentInstance = ((AdornedObject.Object as ComponentInstance));
                if (componentInstance != null)
                {
                    if (componentInstance.Child.ProviderInformation == null)
                    {
                        isResiElevationNeeded = true;
                    }
                }
            }
            else
            {
                // When its instances.
                var componentInstances =
                    ((AdornedObject.Object as ComponentInstances));
                if (componentInstances != null)
                {
                    foreach (ComponentInstance childInstance in componentInstances)
                    {
                        if (clippingResiliencyService.IsResiliencyNeed(childInstance.Child))
                        {
                            isResiElevationNeeded = true;
                            break;
                        }
                    }
                }
                // When its componentdefinitions.
                var componentDefinition = ((AdornedObject.Object as ComponentDefinition));
                if (componentDefinition != null)
                {
                    // In the service branch, a definition returns at once, so the instance check
                    // below is never reached for it.
                    return clippingResiliencyService.IsResiliencyNeed(componentDefinition);
                }
                // When its childreference.
                var componentInstance = ((AdornedObject.Object as ComponentInstance));
                if (componentInstance != null)
                {
                    if (clippingResiliencyService.IsResiliencyNeed(componentInstance.Child))
                    {
                        isResiElevationNeeded = true;
                    }
                }
            }
            return isResiElevationNeeded;
        }

        #region GraphicalAdorner implementation

        Display.Attributes.ClippingPlaneAttribute mClippingPlaneAttribute;
        /// <summary>
        /// Clip plane collection based off of planes.
        /// </summary>
        private ClipPlanes mClipPlanes;
        private Display.Scene.Scene mScene;

        /// <summary>
        /// Construct a clipping plane adorner at a specific location and orientation.
        /// </summary>
        /// <param name="adornedObject">PathedObject that hosts this adorner.</param>
        /// <param name="position">Position in world space to place this adorner.</param>
        /// <param name="normal">Direction the normal of the plane should use.</param>
        public ClippingAdorner( PathedObject adornedObject, Point3d position, Vector3d normal,Appearance capMaterial, Display.Scene.Scene scene)
            : base(adornedObject)
        {
            // Identify the clipping plane.
            var plane = new Plane(position, normal);
            mClippingPlaneAttribute = new ClippingPlaneAttribute(plane);
            // Assumes the adorned object is a StorageObject; any other type causes a
            // NullReferenceException here.
            mClipPlanes = new ClipPlanes(((adornedObject.Object as StorageObject)._StorageProvider));
            mClipPlanes.Add(new ClipPlane(((adornedObject.Object as StorageObject)._StorageProvider), plane));
            // Suggest the capping attribute.
            mClippingPlaneAttribute.Cap = true;
            mClippingPlaneAttribute.CapPerBody = true;
            // Runs after the plane is set up but before the scene is stored, and needs only the
            // adorned object.
            mClippingPlaneAttribute.NeedsResiliency = CheckResiliency();
            mClippingPlaneAttribute.UnionPlanes = false;
            // When no cap material is given, a white standard material from the object's storage
            // provider is used.
            mClippingPlaneAttribute.Appearance = capMaterial != null ? capMaterial : new StdMaterial(((adornedObject.Object as StorageObject)._StorageProvider), Color.White);
            mClippingPlaneAttribute.BlendAppearnceWithBody = true;
            mScene = scene;
        }

        /// <summary>
        /// Construct a clipping plane adorner at origin. To be applied to a component.
        /// </summary>
        /// <param name="adornedObject">AdornedObject to host the clipping plane.</param>
        public ClippingAdorner(PathedObject adornedObject, bool united, Appearance capMaterial, Display.Scene.Scene scene)
            : this(adornedObject, Point3d.kOrigin, Vector3d.kAxisX, capMaterial, scene)
        {
            // This constructor starts with an empty set of planes; callers are expected to add
            // them through AddPlane.
            mClippingPlaneAttribute.UnionPlanes = united;
            // clear out the single plane
            mClippingPlaneAttribute.Planes.Clear();
            // The attribute and the clip collection are cleared together so they stay in step.
            mClipPlanes.Clear();
        }

        /// <summary>
        /// Overridden so that we can add in our own attributes.
        /// </summary>
        /// <param name="adorners">The Adorners instance that we can add new attributes to.</param>
        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);

            // add the clipping plane attribute
            AddAttribute(mClippingPlaneAttribute);
            // in Components-60483, Clipping Plane is erroneously combined with other clipping planes.  This hack
            // is necessary to do a backwards migration to this faulty behavior.
            if (mClippingPlaneAttribute.UnionPlanes)
            {
                // In union mode the whole collection goes into the scene as one entry; otherwise
                // each plane is added separately. OnEnd must remove them in the same mode.
                mScene.ClipPlaneList.Add(mClipPlanes);
            }
            else
            {
                foreach (ClipPlane clipPlane in mClipPlanes)
                {
                    mScene.ClipPlaneList.Add(clipPlane);
                }
            }
        }

        /// <summary>
        /// Overridden so that we can add in our own attributes.
        /// </summary>
        /// <param name="adorners">The Adorners instance that we want to remove the attribute from.</param>
        protected override void OnEnd(Framework.Objects.Adorners adorners)
        {
            // in Components-60483, Clipping Plane is erroneously combined with other clipping planes.  This hack
            // is necessary to do a backwards migration to this faulty behavior.
            if (mClippingPlaneAttribute.UnionPlanes)
            {
                // Removal mirrors OnBegin. Changing UnionPlanes between begin and end would leave
                // entries in the scene.
                mScene.ClipPlaneList.Remove(mClipPlanes);
            }
            else
            {
                foreach (ClipPlane clipPlane in mClipPlanes)
                {
                    mScene.ClipPlaneList.Remove(clipPlane);
                }                
            }

            // remove the clipping plane attribute
            RemoveAttribute(mClippingPlaneAttribute);

            // Base cleanup runs last, the reverse of OnBegin where the base runs first.
            base.OnEnd(adorners);
        }

        /// <summary>
        /// Add a new plane to the existing planes. May require sending in new capping material at each change.
        /// </summary>
        /// <param name="plane">Added plane to the scene.</param>
        public void AddPlane(Plane plane)
        {
            // Planes added after OnBegin are not pushed into the scene's clip plane list in
            // non-union mode, so they only take effect after the next begin.
            if (mClippingPlaneAttribute != null)
            {
                mClippingPlaneAttribute.AddPlane(plane);
                // The attribute and mClipPlanes receive each plane together so they keep the same
                // contents.
                mClipPlanes.Add(new ClipPlane(((AdornedObject.Object as StorageObject)._StorageProvider), plane));
            }
        }
        #endregion
    }
}
