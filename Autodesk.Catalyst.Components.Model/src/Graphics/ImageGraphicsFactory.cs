/*
 * Builds and refreshes the display nodes for Image objects. OnCreate wraps each Image in a Group
 * whose UserData is the image and adds one Instance holding a two-sided plane through the image's
 * four location points, given a texture material built from the image resource and opacity.
 * OnUpdate finds that Group again from the request and, by flag, rebuilds the geometry and
 * material, reapplies only the material, or sets visibility, writing the depth priority again in
 * each of those cases. Attach, detach and dirty requests are passed to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    /// <summary>
    /// Contains information about the ImageGraphicsFactory class.
    /// </summary>
    public class ImageGraphicsFactory : BaseGraphicsFactory
    {
        #region Data Members

        /// <summary>
        /// Backing field for Instance; stays null until the property is first read.
        /// </summary>
        private static ImageGraphicsFactory mInstance = null;

        /// <summary>
        /// Priority passed with every depth priority, visibility and transform setting this factory
        /// makes on its nodes.
        /// </summary>
        private const byte ApplicationPriority = 193;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs the instance 
        /// </summary>
        public ImageGraphicsFactory()
            : base()
        {

        }

        /// <summary>
        /// Lazily creates one shared factory on first access and returns that same object
        /// afterwards.
        /// </summary>
        public static ImageGraphicsFactory Instance
        {
            get
            {
                if(mInstance == null)
                {
                    mInstance = new ImageGraphicsFactory();
                }


                return mInstance;
            }
        }

        /// <summary>
        /// Builds a quad from the four corners of image.Location in the image's storage provider.
        /// </summary>
        Geometry CreateGeometry(Image image)
        {
            Triangles triGeom = Geometry.CreatePlane(image._StorageProvider, image.Location.point1, image.Location.point2,
                image.Location.point3, image.Location.point4);

            // Normals are dropped and the plane is two-sided, so the image shows from either side.
            triGeom.Normals = null;
            triGeom.TwoSided = true;

            return triGeom;
        }

        /// <summary>
        /// Gives topNode a single image material, replacing any appearance it already had.
        /// </summary>
        void ApplyAppearance(Image image, Instance topNode)
        {
            // Removing the old attribute first keeps one appearance on the node when this is
            // called again on update.
            AppearanceAttribute appearance = topNode.Attributes.AppearanceAttribute;
            if(appearance != null)
            {
                // Remove the existing attribute 
                topNode.Attributes.Remove(appearance);
            }

            StdMaterial material = new StdMaterial(image._StorageProvider);
            // We want to make a new attribute 
            material.Opacity = image.Opacity;
            // Fixed to be the image uri 
            material.DiffuseTexture = new Texture(image._StorageProvider, image.Resource.Image);

            appearance = new AppearanceAttribute(material);
            appearance.Priority = 255; // Keep it locked at the highest priority, it is our image material !
            // the AddAttribute is responsible for dirtying the proper states
            topNode.Attributes.Add(appearance);
        }

        /// <summary>
        /// Creates the Instance that shows the image, sets its material and depth priority, and
        /// adds it under parent.
        /// </summary>
        Instance AddImage(Image image, Group parent)
        {
            Geometry geom = this.CreateGeometry(image);

            // Create the primary instance, which will own the appearence 
            Instance topNode = new Instance(geom);
            ApplyAppearance(image, topNode);

            // Depth priority is set here on creation and set again in each OnUpdate branch that
            // touches the Instance.
            topNode.Attributes.SetDepthPriority(image.DepthPriority, ApplicationPriority);

            parent.AddNode(topNode);

            return topNode;
        }

        /// <summary>
        /// For resolution based images, we need to apply a pixel scaling attribute
        /// </summary>
        /// <param name="image"></param>
        /// <param name="node"></param>
        private void AddPixelScalingAttribute(Image image, Group node)
        {
            // Applies only to images that are not scaled: the group gets an identity transform
            // translated to the center of the location, plus a pixel scaling factor of 1.
            if (!image.IsScaled)
            {
                Matrix3d matrix = new Matrix3d();
                matrix.makeIdentity();
                // offset each point from the center, to its coorindates 

                var center = image.Location.Center;

                matrix.setTranslation(center);

                new TransformAttribute(matrix);

                // The transform goes on the group node, so it applies to the Instance beneath it.
                node.Attributes.SetTransform(matrix, ApplicationPriority, false, null);

                PixelScalingAttribute scaling = new PixelScalingAttribute(1f);
                node.Attributes.Add(scaling);
            }
        }

        #endregion

        #region Callback Routines

        /// <summary>
        /// Attachment is handled by the base class.
        /// </summary>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        /// <summary>
        /// Requests whose object is not an Image are left without a Result.
        /// </summary>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Image image = request.DisplayNode.Object as Image;

            if (image == null)
            {
                return;
            }
            
            // We need to create a Group as our generated node.
            // all nodes will be added as children to this group, and peers will 
            // share the same tag.
            Group group = new Group(image._StorageProvider);
            // UserData ties the generated Group back to its Image.
            group.UserData = image;

            AddImage(image, group);

            // The Group, not the Instance, is handed back as the generated node.
            request.Result = group;
        }

        /// <summary>
        /// The node is found again from the request; if either the object is not an Image or the
        /// node is not a Group, nothing changes.
        /// </summary>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            Image image = request.DisplayNode.Object as Image;
            if (image == null)
            {
                return;
            }

            NodePath path;

            Group group = GetNodeAndPathFromRequest(request, out path) as Group;

            if (group == null)
            {
                return;
            }

            // Each update is matched against one flag value at a time.
            switch (request.Flags)
            {
                case UpdateFlags.Content:
                    // Content clears the group's own attributes before the child Instance is
                    // rebuilt.
                    group.Attributes.Clear();

                    // The image is always the group's first child, as created by AddImage.
                    Instance node = group.FirstChild as Instance;

                    if (node == null)
                    {
                        break;
                    }

                    // Replace the geometry
                    Geometry geom = CreateGeometry(image);
                    // The geometry is replaced on the existing Instance rather than by creating a
                    // new node, and the material is rebuilt as well.
                    node.Geometry = geom;
                    ApplyAppearance(image, node);
                    node.Attributes.SetDepthPriority(image.DepthPriority, ApplicationPriority);

                    break;

                // Appearance keeps the geometry and rebuilds only the material and depth priority.
                case UpdateFlags.Appearance:
                    {
                        Instance inst = group.FirstChild as Instance;
                        if (inst == null)
                        {
                            break;
                        }

                        ApplyAppearance(image, inst);
                        inst.Attributes.SetDepthPriority(image.DepthPriority, ApplicationPriority);
                        break;
                    }
                // Visibility is applied to the Instance only, and only when it exists.
                case UpdateFlags.Visibility:
                    {
                        Instance instM = group.FirstChild as Instance;
                        if (instM != null)
                        {
                            instM.Attributes.SetVisibility(image.Visible, ApplicationPriority);
                            instM.Attributes.SetDepthPriority(image.DepthPriority, ApplicationPriority);
                        }
                        break;
                    }
                case UpdateFlags.KeyCache:
                case UpdateFlags.MetadataChanged:
                case UpdateFlags.NameChanged:
                case UpdateFlags.Pick:
                case UpdateFlags.Reset:
                case UpdateFlags.ResizeCamera:
                case UpdateFlags.Selection:
                case UpdateFlags.StoreLoaded:
                case UpdateFlags.Transform:
                    // Nothing needed  since its parent transforms are factoried ont he app level
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Delete requests take no action here.
        /// </summary>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {

        }

        /// <summary>
        /// Detach and dirty requests go straight to the base class handlers.
        /// </summary>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }



        #endregion

    }
}
