using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// The model's paths as the documents give them: a scene path is [scene top node, sheet, top
    /// instance, its definition, the definition's instances, instance, ...]; a model path is the
    /// same without the scene's part, starting at the top instance. The transforms compose the
    /// transforms of the instances on the path, each read for its own part of the path so that
    /// occurrences count. Set into Singletons.PathedObjectUtility when the model's plug-in is activated.
    /// </summary>
    public class PathedObjectUtility : IPathedObjectUtility
    {
        public PathedObject CreatePathForScene(object[] path)
        {
            return EnsurePathForScene(CreatePath(path));
        }

        /// <summary>
        /// The path of the objects that the scene nodes stand for, as a selection holds them.
        /// </summary>
        public PathedObject CreatePathForModel(object[] path)
        {
            return EnsurePathForScene(CreatePath(path));
        }

        public PathedObject EnsurePathForScene(PathedObject pathedObject)
        {
            if (pathedObject == null || pathedObject.Length == 0)
                return pathedObject;
            object first = pathedObject.ToArray()[0];
            if (first is Node || first is ModelSheet)
                return pathedObject;
            ModelDocument document = GetTopMostDocument(pathedObject) as ModelDocument;
            if (document == null)
                document = Singletons.Application != null ? Singletons.Application.ActiveDocument as ModelDocument : null;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            if (sheet == null)
                return pathedObject;
            PathedObject result = new PathedObject(pathedObject);
            result.AddFirst(sheet);
            if (sheet.Scene != null)
                result.AddFirst(sheet.Scene.TopNode);
            return result;
        }

        public PathedObject EnsurePathForModel(PathedObject pathedObject)
        {
            if (pathedObject == null)
                return null;
            PathedObject result = new PathedObject();
            bool inModel = false;
            foreach (object item in pathedObject)
            {
                if (!inModel && !(item is ComponentInstance))
                    continue;
                inModel = true;
                result.Push(item);
            }
            // A path with no instance (an annotation, a sheet) has no model part: it stays whole.
            return inModel ? result : new PathedObject(pathedObject);
        }

        public Matrix3d CalculateTransformFromWorldToObject(PathedObject pathedObject)
        {
            Matrix3d m = CalculateTransformFromObjectToWorld(pathedObject);
            m.invert();
            return m;
        }

        public Matrix3d CalculateTransformFromObjectToWorld(PathedObject pathedObject)
        {
            return Compose(pathedObject, true);
        }

        public Matrix3d CalculateTransformFromWorldToObjectPath(PathedObject pathedObject)
        {
            Matrix3d m = CalculateTransformFromObjectPathToWorld(pathedObject);
            m.invert();
            return m;
        }

        public Matrix3d CalculateTransformFromObjectPathToWorld(PathedObject pathedObject)
        {
            return Compose(pathedObject, false);
        }

        public Matrix3d CalculateTransformFromViewportObjectPathToWorld(PathedObject pathedObject)
        {
            return Compose(pathedObject, false);
        }

        public IDocument GetTopMostDocument(PathedObject pathedObject)
        {
            if (pathedObject == null)
                return null;
            foreach (object item in pathedObject)
            {
                IDocument document = item as IDocument;
                if (document == null && item is ModelSheet)
                    document = ((ModelSheet)item).ModelDocument;
                if (document == null && item is ComponentInstance)
                    document = ((ComponentInstance)item).Document;
                if (document == null && item is ComponentDefinition)
                    document = ((ComponentDefinition)item).Document;
                if (document != null)
                    return document;
            }
            return null;
        }

        /// <summary>
        /// The objects a path of scene graph nodes stands for (each node's data object), or the
        /// objects themselves.
        /// </summary>
        private static PathedObject CreatePath(object[] path)
        {
            PathedObject result = new PathedObject();
            if (path == null)
                return result;
            foreach (object item in path)
            {
                Node node = item as Node;
                object data = node != null ? node.UserData : item;
                // The scene's top node stands before its sheet.
                if (data is ModelSheet && node != null)
                    result.Push(node);
                // A node that stands for the object of the node above it adds nothing to the path.
                if (data != null && (result.Length == 0 || result.Object != data))
                    result.Push(data);
            }
            return result;
        }

        /// <summary>
        /// The product of the instances' transforms along the path, from world to the object's
        /// parent, and with the object's own transform when withObject and the object is an instance.
        /// </summary>
        private static Matrix3d Compose(PathedObject pathedObject, bool withObject)
        {
            Matrix3d world = Matrix3d.Identity;
            if (pathedObject == null)
                return world;
            object[] items = pathedObject.ToArray();
            int count = withObject ? items.Length : items.Length - 1;
            PathedObject prefix = new PathedObject();
            for (int i = 0; i < items.Length; i++)
            {
                prefix.Push(items[i]);
                if (i >= count)
                    break;
                ComponentInstance instance = items[i] as ComponentInstance;
                if (instance != null)
                {
                    object value = instance.GetTraitValue(ComponentInstanceTraitName.Transform, new PathedObject(prefix));
                    Matrix3d local = value is Matrix3d ? (Matrix3d)value : instance.ChildToParentTransform;
                    world = world * local;
                }
            }
            return world;
        }
    }
}
