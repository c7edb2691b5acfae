/*
 * Builds and rebuilds the scene node for a triad. On create it makes a new group, and on update it
 * empties the existing group; both then fill it the same way in Build. Build sets the group's
 * transform, opacity, pixel scaling and depth layer, then adds one line figure per handle, ten in
 * all: the origin cross, plus a segment, a plane corner and a ring for each of the three axes.
 * Each figure is made from a list of segments of six floats each, giving two xyz end points.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Graphics
{
    /// <summary>
    /// Makes the scene node of a triad: a group at the triad's frame, drawn at a fixed pixel size
    /// over the model (in the top depth layer) and at the triad's opacity, holding a line figure
    /// for each handle (an axis, a corner across each plane, a ring around each axis and a cross
    /// at the origin); each figure's node carries its handle, so a pick of it finds the handle.
    /// </summary>
    public class TriadModifierGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// The ring radius of 45 lies between the corner size and the axis length: the plane
        /// corner's far point (20, 20) is about 28.3 from the origin and the axis tip is 60, so
        /// rings pass outside the corners and inside the axis tips.
        /// </summary>
        private const float AXIS_LENGTH = 60f;
        private const float PLANE_SIZE = 20f;
        private const float RING_RADIUS = 45f;
        private const float ORIGIN_SIZE = 4f;
        private const int RING_SEGMENTS = 32;
        private const byte ApplicationPriority = 193;

        private static TriadModifierGraphicsFactory mInstance;

        public static TriadModifierGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new TriadModifierGraphicsFactory();
                }
                return mInstance;
            }
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            TriadModifier triad = request.DisplayNode.Object as TriadModifier;
            if (triad == null)
            {
                // Anything but a triad gets no node, and Result is left unset.
                return;
            }
            Group group = new Group(triad.Document._StorageProvider);
            group.UserData = triad;
            Build(triad, group);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            TriadModifier triad = request.DisplayNode.Object as TriadModifier;
            Group group = GetNodeFromRequest(request) as Group;
            if (triad == null || group == null)
            {
                return;
            }
            // Nodes and attributes are cleared first, so the rebuild does not add a second set of
            // figures or a second pixel-scaling attribute beside the old ones.
            group.ClearNodes();
            group.Attributes.Clear();
            Build(triad, group);
        }

        private void Build(TriadModifier triad, Group group)
        {
            IStorageProvider provider = triad.Document._StorageProvider;
            group.Attributes.SetTransform(triad.CurrentTransformation, ApplicationPriority, false, null);
            group.Attributes.SetOpacity((float)triad.AnimatedOpacity, ApplicationPriority);
            group.Attributes.Add(new PixelScalingAttribute(1f));
            group.Attributes.SetDepthLayer(0xFF, ApplicationPriority);

            Add(group, triad.Origin, Figure(provider, Cross()));
            // Each index i gives three handles: the segment along axis i, the corner in the plane
            // normal to axis i, and the ring around axis i.
            for (int i = 0; i < 3; i++)
            {
                Add(group, triad.Axis(i), Figure(provider, Segment(i)));
                Add(group, triad.Plane(i), Figure(provider, Corner(i)));
                Add(group, triad.Rotation(i), Figure(provider, Ring(i)));
            }
        }

        private static void Add(Group group, TriadComponent component, Lines figure)
        {
            Instance instance = new Instance(figure);
            instance.UserData = component;
            group.AddNode(instance);
        }

        private static Lines Figure(IStorageProvider provider, List<float[]> segments)
        {
            // Each segment takes six floats and two indices. For two segments, positions holds 12
            // floats and indices reads 0, 1, 2, 3, so each segment is drawn between its own pair
            // of points.
            float[] positions = new float[segments.Count * 6];
            int[] indices = new int[segments.Count * 2];
            for (int i = 0; i < segments.Count; i++)
            {
                Array.Copy(segments[i], 0, positions, i * 6, 6);
                indices[i * 2] = i * 2;
                indices[i * 2 + 1] = i * 2 + 1;
            }
            return new Lines(provider, LineFormat.List, segments.Count, positions, indices);
        }

        private static float[] Point(int axis, float length)
        {
            float[] point = new float[3];
            // All other coordinates stay zero; Point(1, 60) gives (0, 60, 0).
            point[axis] = length;
            return point;
        }

        private static float[] Join(float[] from, float[] to)
        {
            return new float[] { from[0], from[1], from[2], to[0], to[1], to[2] };
        }

        private static List<float[]> Segment(int axis)
        {
            return new List<float[]> { Join(new float[3], Point(axis, AXIS_LENGTH)) };
        }

        /// <summary>
        /// The corner between the two axes the plane holds.
        /// </summary>
        private static List<float[]> Corner(int normal)
        {
            // These are the two axes other than the normal. For normal 2, u is 0 and v is 1, so
            // the corner point is (20, 20, 0) and the segments run from (20, 0, 0) to (20, 20, 0)
            // and on to (0, 20, 0).
            int u = (normal + 1) % 3;
            int v = (normal + 2) % 3;
            float[] corner = Point(u, PLANE_SIZE);
            corner[v] = PLANE_SIZE;
            return new List<float[]> { Join(Point(u, PLANE_SIZE), corner), Join(corner, Point(v, PLANE_SIZE)) };
        }

        private static List<float[]> Ring(int axis)
        {
            int u = (axis + 1) % 3;
            int v = (axis + 2) % 3;
            List<float[]> segments = new List<float[]>();
            float[] previous = null;
            // i runs up to RING_SEGMENTS inclusive, so 33 points give 32 segments, and the last
            // point, at angle 2π, returns to the first so the ring closes.
            for (int i = 0; i <= RING_SEGMENTS; i++)
            {
                double angle = 2 * Math.PI * i / RING_SEGMENTS;
                float[] point = new float[3];
                point[u] = (float)(RING_RADIUS * Math.Cos(angle));
                point[v] = (float)(RING_RADIUS * Math.Sin(angle));
                if (previous != null)
                {
                    segments.Add(Join(previous, point));
                }
                previous = point;
            }
            return segments;
        }

        private static List<float[]> Cross()
        {
            List<float[]> segments = new List<float[]>();
            for (int axis = 0; axis < 3; axis++)
            {
                // One segment per axis runs from -4 to 4 through the origin, three in all.
                segments.Add(Join(Point(axis, -ORIGIN_SIZE), Point(axis, ORIGIN_SIZE)));
            }
            return segments;
        }
    }
}
