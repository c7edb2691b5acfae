/*
 * Provides the scene graphics of annotation shapes and their parts. ProfileGraphics holds two
 * helpers shared by the factories. CreateOutline turns a profile's discretized borders into a
 * line-segment instance, and CreatePlacedGroup makes a group translated to a point and tagged with
 * user data. ShapeGraphicsFactory combines them into a billboarded, pixel-scaled group holding the
 * outline followed by the text and image blocks. On update it rebuilds the outline in first place
 * and keeps the other children, while the text, image and preview factories each draw one part.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Draws the outline of a profile: the lines of its borders, placed at a point of the window.
    /// </summary>
    internal static class ProfileGraphics
    {
        /// <summary>
        /// Each consecutive pair of border indices becomes one line segment with both endpoints
        /// written out, so points shared by two segments are stored twice. For a border [0, 1, 2],
        /// the loop emits segments (0,1) and (1,2): four points, twelve floats with z = 0, indices
        /// 0 to 3 and a line count of 2. A null profile or a null border list yields a Lines object
        /// with no segments.
        /// </summary>
        internal static Instance CreateOutline(IStorageProvider provider, Profile profile)
        {
            var positions = new List<float>();
            var indices = new List<int>();
            if (profile != null)
            {
                List<Point2d> vertices;
                List<List<int>> borders;
                List<int> triangles;
                profile.GetDiscretization(out vertices, out borders, out triangles, 0);
                if (borders != null)
                {
                    foreach (List<int> border in borders)
                    {
                        // The loop stops one short of the end so border[i + 1] stays in range; a
                        // border with fewer than two indices adds nothing.
                        for (int i = 0; i + 1 < border.Count; i++)
                        {
                            foreach (int index in new[] { border[i], border[i + 1] })
                            {
                                // The index is taken before the three floats are added, so each
                                // new point's index equals its place in the point list: 0, 1, 2
                                // and so on.
                                indices.Add(positions.Count / 3);
                                positions.Add((float)vertices[index].x);
                                positions.Add((float)vertices[index].y);
                                positions.Add(0f);
                            }
                        }
                    }
                }
            }
            // Each segment has two indices, so the line count is indices.Count / 2.
            var lines = new Lines(provider, LineFormat.kXY, indices.Count / 2, positions.ToArray(), indices.ToArray());
            return new Instance(lines);
        }

        internal static Group CreatePlacedGroup(IStorageProvider provider, object userData, Point3d position)
        {
            var group = new Group(provider);
            group.UserData = userData;
            // Only the translation is set; the group carries no rotation or scale of its own.
            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(position);
            group.Attributes.SetTransform(transform, Clients.Catalyst, false);
            return group;
        }
    }

    /// <summary>
    /// Draws the shape of an annotation: its outline, and its text or image block.
    /// </summary>
    public class ShapeGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly ShapeGraphicsFactory Instance = new ShapeGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Shape shape = request.DisplayNode.Object as Shape;
            if (shape == null)
                return;
            // What the outline and the text in it draw stands for the annotation they belong to.
            Group group = ProfileGraphics.CreatePlacedGroup(shape._StorageProvider, shape.Annotation, shape.Position);
            // The outline is in window pixels about the position, facing the screen.
            group.Attributes.Add(new BillboardingAttribute());
            // Billboarding and pixel scaling are set only here; OnUpdate replaces the transform
            // but leaves these attributes in place.
            group.Attributes.Add(new PixelScalingAttribute(1f));
            // The outline is added before the text and image blocks, which OnUpdate relies on when
            // it keeps every child after the first.
            group.AddNode(ProfileGraphics.CreateOutline(shape._StorageProvider, shape.Profile));
            if (shape.TextBlock != null)
                AttachChild(group, shape.TextBlock);
            if (shape.ImageBlock != null)
                AttachChild(group, shape.ImageBlock);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            Shape shape = request.DisplayNode.Object as Shape;
            if (group == null || shape == null)
                return;
            // The transform is rebuilt from the position alone, as in CreatePlacedGroup, so moving
            // a shape needs only an update.
            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(shape.Position);
            group.Attributes.SetTransform(transform, Clients.Catalyst, false);
            // The outline is the first child; the text and image blocks after it are kept.
            var children = new List<Node>(group.GetChildrenList());
            group.ClearNodes();
            group.AddNode(ProfileGraphics.CreateOutline(shape._StorageProvider, shape.Profile));
            for (int i = 1; i < children.Count; i++)
                group.AddNode(children[i]);
            base.OnUpdate(request);
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }
    }

    /// <summary>
    /// Draws a text block: its text at its position.
    /// </summary>
    public class TextBlockGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly TextBlockGraphicsFactory Instance = new TextBlockGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            TextBlock textBlock = request.DisplayNode.Object as TextBlock;
            if (textBlock == null)
                return;
            Group group = new Group(textBlock._StorageProvider);
            group.AddNode(new Instance(textBlock.Text));
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            TextBlock textBlock = request.DisplayNode.Object as TextBlock;
            if (group == null || textBlock == null)
                return;
            // Only the text's position is synced from the block before the base update; the group
            // and its instance stay as created.
            textBlock.Text.Position = textBlock.Position;
            base.OnUpdate(request);
        }
    }

    /// <summary>
    /// Draws an image block: its texture on a square the size of the shape.
    /// </summary>
    public class ImageBlock : BaseGraphicsFactory
    {
        public static readonly ImageBlock Instance = new ImageBlock();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Objects.ImageBlock imageBlock = request.DisplayNode.Object as Objects.ImageBlock;
            if (imageBlock == null)
                return;
            Group group = ProfileGraphics.CreatePlacedGroup(imageBlock._StorageProvider, imageBlock, imageBlock.Position);
            // Without a texture the placed group is returned with no material. Otherwise the
            // texture becomes the diffuse map of a new standard material applied to the whole
            // group.
            if (imageBlock.Texture != null)
            {
                StdMaterial material = new StdMaterial(imageBlock._StorageProvider);
                material.DiffuseTexture = imageBlock.Texture;
                group.Attributes.SetAppearance(material, Clients.Catalyst);
            }
            request.Result = group;
        }
    }

    /// <summary>
    /// Draws the outline a shape will have while it is being placed.
    /// </summary>
    public class ShapePreviewGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly ShapePreviewGraphicsFactory Instance = new ShapePreviewGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            ShapePreview preview = request.DisplayNode.Object as ShapePreview;
            // No result is produced for a preview without a profile, since the storage provider is
            // taken from the profile.
            if (preview == null || preview.Profile == null)
                return;
            IStorageProvider provider = preview.Profile._StorageProvider;
            Group group = ProfileGraphics.CreatePlacedGroup(provider, preview, new Point3d(preview.Position.x, preview.Position.y, 0));
            // Visibility is applied only when the group is created.
            group.Attributes.SetVisibility(preview.Visible);
            group.AddNode(ProfileGraphics.CreateOutline(provider, preview.Profile));
            request.Result = group;
        }
    }
}
