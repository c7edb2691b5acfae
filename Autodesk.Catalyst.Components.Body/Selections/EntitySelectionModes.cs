using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Body.Selections
{
    /// <summary>
    /// Lets only the pickable geometry of a body (meshes, faces, lines and edges) be picked.
    /// </summary>
    public class EntitySelectionMode : FilterSelectionMode
    {
        public static EntitySelectionMode Instance = new EntitySelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Entity;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Entity) };
        }
    }

    /// <summary>
    /// Lets only meshes of a body (faces too) be picked.
    /// </summary>
    public class MeshSelectionMode : FilterSelectionMode
    {
        public static MeshSelectionMode Instance = new MeshSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Mesh;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Mesh) };
        }
    }

    /// <summary>
    /// Lets only faces of a body be picked.
    /// </summary>
    public class FaceSelectionMode : FilterSelectionMode
    {
        public static FaceSelectionMode Instance = new FaceSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Face;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Face) };
        }
    }

    /// <summary>
    /// Lets only lines of a body (edges too) be picked.
    /// </summary>
    public class LineSelectionMode : FilterSelectionMode
    {
        public static LineSelectionMode Instance = new LineSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Line;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Line) };
        }
    }

    /// <summary>
    /// Lets only vertices of a body be picked.
    /// </summary>
    public class VertexSelectionMode : FilterSelectionMode
    {
        public static VertexSelectionMode Instance = new VertexSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Vertex;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Vertex) };
        }
    }

    /// <summary>
    /// Lets only edges of a body be picked.
    /// </summary>
    public class EdgeSelectionMode : FilterSelectionMode
    {
        public static EdgeSelectionMode Instance = new EdgeSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is Edge;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(Edge) };
        }
    }
}
