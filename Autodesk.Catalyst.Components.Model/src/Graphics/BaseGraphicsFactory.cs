using System.Collections;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    /// <summary>
    /// The base of the factories that make the scene graph of the model: each object that shows
    /// (a display node) keeps the scene node its factory made in its graphics cache, and a node of
    /// a container holds the nodes of what the container holds.
    /// </summary>
    public abstract class BaseGraphicsFactory : IDisplayNodeGraphicsFactory
    {
        #region IDisplayNodeGraphicsFactory

        public void Attach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            OnAttach(request);
        }

        public void Create(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            OnCreate(request);
        }

        public void Update(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            OnUpdate(request);
        }

        public void Delete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            OnDelete(request);
        }

        public void Detach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            OnDetach(request);
        }

        public void Dirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            OnDirty(request);
        }

        #endregion

        #region Overridables

        protected virtual void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        protected virtual void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
        }

        protected virtual void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
        }

        /// <summary>
        /// The object no longer shows: its node is let go of.
        /// </summary>
        protected virtual void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            IDisplayNode displayNode = request.DisplayNode.Object;
            if (displayNode != null)
            {
                displayNode.GraphicsCache = null;
            }
        }

        protected virtual void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }

        protected virtual void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            ProcessDirty(request);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Puts the node of the child under the parent's node, making it when the child has none
        /// yet.
        /// </summary>
        protected void ProcessAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            Group parentNode = GetNodeFromRequest(request) as Group;
            IDisplayNode child = request.DisplayNodeChild != null ? request.DisplayNodeChild.Object : null;
            if (parentNode != null && child != null)
            {
                AttachChild(parentNode, child);
            }
        }

        protected void ProcessDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            Group parentNode = GetNodeFromRequest(request) as Group;
            IDisplayNode child = request.DisplayNodeChild != null ? request.DisplayNodeChild.Object : null;
            Node childNode = child != null ? child.GraphicsCache as Node : null;
            if (parentNode != null && childNode != null)
            {
                parentNode.RemoveNode(childNode);
            }
        }

        /// <summary>
        /// Makes the node of the object again, in the place of the old one.
        /// </summary>
        protected void ProcessDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            IDisplayNode displayNode = request.DisplayNode.Object;
            Node oldNode = displayNode != null ? displayNode.GraphicsCache as Node : null;
            if (oldNode == null || displayNode.GraphicsFactory == null)
                return;
            DisplayNodeGraphicsFactoryCreateRequest create = new DisplayNodeGraphicsFactoryCreateRequest(request.DisplayNode);
            displayNode.GraphicsFactory.Create(create);
            Node newNode = create.Result as Node;
            if (newNode == null)
                return;
            foreach (Group parent in new System.Collections.Generic.List<Group>(oldNode.Parents))
            {
                parent.RemoveNode(oldNode);
                parent.AddNode(newNode);
            }
            displayNode.GraphicsCache = newNode;
        }

        /// <summary>
        /// Adds the node of a child under a node, making the child's node when it has none yet.
        /// </summary>
        protected void AttachChild(Group parentNode, IDisplayNode child)
        {
            if (parentNode == null || child == null)
                return;
            Node childNode = child.GraphicsCache as Node;
            if (childNode == null && child.GraphicsFactory != null)
            {
                DisplayNodeGraphicsFactoryCreateRequest create =
                    new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(child));
                child.GraphicsFactory.Create(create);
                childNode = create.Result as Node;
                child.GraphicsCache = childNode;
            }
            if (childNode != null && !parentNode.ContainsNode(childNode))
            {
                parentNode.AddNode(childNode);
            }
        }

        /// <summary>
        /// Adds the nodes of every display node of a collection under a node.
        /// </summary>
        protected void AttachChildren(Group parentNode, IEnumerable children)
        {
            if (children == null)
                return;
            foreach (object child in children)
            {
                AttachChild(parentNode, child as IDisplayNode);
            }
        }

        protected Node GetNodeFromRequest(DisplayNodeGraphicsFactoryRequest request)
        {
            IDisplayNode displayNode = request.DisplayNode != null ? request.DisplayNode.Object : null;
            return displayNode != null ? displayNode.GraphicsCache as Node : null;
        }

        /// <summary>
        /// The node of the request's object and the path of nodes from the top of the scene to it.
        /// </summary>
        protected Node GetNodeAndPathFromRequest(DisplayNodeGraphicsFactoryRequest request, out NodePath nodePath)
        {
            return GetNodeAndPathForPathedObject(request.DisplayNode, out nodePath);
        }

        protected Node GetNodeAndPathForPathedObject(PathedObject pathedObject, out NodePath nodePath)
        {
            return Scene.GetNodeAndPathForPathedObject(pathedObject, out nodePath);
        }

        /// <summary>
        /// The renderer's material for a material of the model.
        /// </summary>
        protected StdMaterial GetMaterial(Material material)
        {
            StdMaterial stdMaterial = new StdMaterial(material._StorageProvider);
            stdMaterial.DiffuseColor = material.DiffuseColor;
            stdMaterial.AmbientColor = material.AmbientColor;
            stdMaterial.SpecularColor = material.SpecularColor;
            stdMaterial.EmissiveColor = material.EmissiveColor;
            stdMaterial.Opacity = (float)material.Opacity;
            stdMaterial.Glossiness = (float)material.Glossiness;
            return stdMaterial;
        }

        /// <summary>
        /// The renderer's material for a material of the material library.
        /// </summary>
        protected StdProteinMaterial GetProteinMaterial(ProteinMaterial proteinMaterial)
        {
            StdProteinMaterial stdMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
            stdMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
            stdMaterial.LibraryName = proteinMaterial.LibraryName;
            return stdMaterial;
        }

        #endregion
    }

    /// <summary>
    /// Makes the node of a collection of display nodes: a group holding the nodes of its items.
    /// </summary>
    public class CollectionGraphicsFactory : BaseGraphicsFactory
    {
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            object collection = request.DisplayNode.Object;
            StorageObject storageObject = collection as StorageObject;
            if (storageObject == null)
                return;
            Group group = new Group(storageObject._StorageProvider);
            group.UserData = collection;
            request.Result = group;
            // The items' nodes are made once the group is the collection's node.
            request.DisplayNode.Object.GraphicsCache = group;
            AttachChildren(group, collection as IEnumerable);
        }
    }

    public class AnnotationsGraphicsFactory : CollectionGraphicsFactory
    {
        public static readonly AnnotationsGraphicsFactory Instance = new AnnotationsGraphicsFactory();
    }

    public class DimensionsGraphicsFactory : CollectionGraphicsFactory
    {
        public static readonly DimensionsGraphicsFactory Instance = new DimensionsGraphicsFactory();
    }

    public class ImagesGraphicsFactory : CollectionGraphicsFactory
    {
        public static readonly ImagesGraphicsFactory Instance = new ImagesGraphicsFactory();
    }

    public class LightsGraphicsFactory : CollectionGraphicsFactory
    {
        public static readonly LightsGraphicsFactory Instance = new LightsGraphicsFactory();
    }

    public class ComponentInstancesGraphicsFactory : CollectionGraphicsFactory
    {
        public static readonly ComponentInstancesGraphicsFactory Instance = new ComponentInstancesGraphicsFactory();
    }

    /// <summary>
    /// Makes the node of a light: a light instance in the scene's lighting.
    /// </summary>
    public class LightGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly LightGraphicsFactory Instance = new LightGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            IDisplayNode light = request.DisplayNode.Object;
            if (light == null)
                return;
            LightInstance instance = new LightInstance(light);
            instance.UserData = light;
            request.Result = instance;
        }
    }

    /// <summary>
    /// Makes the node of a sheet: the top node of its scene, holding its model.
    /// </summary>
    public class ModelSheetGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly ModelSheetGraphicsFactory Instance = new ModelSheetGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            ModelSheet sheet = request.DisplayNode.Object as ModelSheet;
            if (sheet == null || sheet.Scene == null)
                return;
            Group top = sheet.Scene.TopNode;
            top.UserData = sheet;
            request.Result = top;
            sheet.GraphicsCache = top;
            ModelSheet3D sheet3D = sheet as ModelSheet3D;
            if (sheet3D != null && sheet3D.Model != null)
            {
                AttachChild(top, sheet3D.Model.ComponentInstance);
            }
        }
    }
}
