using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using OccurrenceTraits = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// One place of an instance in the assembly tree, given by the path of instances from the top
    /// instance of the model down to it, with the values the instance has there and nowhere else.
    /// A scene path reaches the same place through the display nodes: each instance is followed by
    /// its child definition and that definition's instances.
    /// </summary>
    public class ComponentInstanceOccurrence : StorageObject, IComponentInstanceOccurrence, ITraitOwner
    {
        private StorageObjectHandle<ComponentInstance> mComponentInstance;
        private PathedObject mPath;
        private List<StorageObjectHandle<ComponentInstance>> mPathInstances;
        private Dictionary<string, object> mValues = new Dictionary<string, object>();
        private bool mSuspend;
        private TraitDictionary mTraits;

        public ComponentInstanceOccurrence(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The occurrence of the instance at the given occurrence path.
        /// </summary>
        public ComponentInstanceOccurrence(ComponentInstance componentInstance, PathedObject occurrencePath)
            : base(componentInstance._StorageProvider)
        {
            mComponentInstance = componentInstance;
            mPath = new PathedObject(occurrencePath);
        }

        #region Properties

        public ComponentInstance ComponentInstance
        {
            get { return mComponentInstance; }
        }

        IComponentInstance IComponentInstanceOccurrence.ComponentInstance
        {
            get { return ComponentInstance; }
        }

        /// <summary>
        /// The instances from the top of the model down to this one.
        /// </summary>
        public PathedObject Path
        {
            get
            {
                // A loaded occurrence's path is made of the instances it was saved with.
                if (mPath == null && mPathInstances != null)
                {
                    mPath = new PathedObject();
                    foreach (StorageObjectHandle<ComponentInstance> instance in mPathInstances)
                        mPath.Push(instance.Target);
                }
                return mPath;
            }
        }

        public ModelDocument Document
        {
            get { return ComponentInstance != null ? ComponentInstance.Document : null; }
        }

        /// <summary>
        /// While suspended, the occurrence's values don't reach the graphics.
        /// </summary>
        public bool Suspend
        {
            get { return mSuspend; }
            set { mSuspend = value; }
        }

        public bool HasValues
        {
            get { return mValues.Count > 0; }
        }

        #endregion

        #region Values

        public bool TryGetValue(string traitName, out object value)
        {
            return mValues.TryGetValue(traitName, out value);
        }

        public void SetValue(string traitName, object value)
        {
            mValues[traitName] = value;
        }

        public void RemoveValue(string traitName)
        {
            mValues.Remove(traitName);
        }

        /// <summary>
        /// The occurrence's trait of a value that snapshots keep (the transform, the visibility, the
        /// inclusion, the rendering style), through which the active snapshot holds the value; null for other values.
        /// With create set, a missing trait is made, the given value its own.
        /// </summary>
        public ITrait GetTrait(string traitName, bool create, object value)
        {
            switch (traitName)
            {
                case ComponentInstanceTraitName.Transform:
                    return Traits[OccurrenceTraits.OccurrenceTransformationTraitType.Instance]
                        ?? (create ? new OccurrenceTraits.OccurrenceTransformationTrait(this, (Core.Math.Matrix3d)value) : null);
                case ComponentInstanceTraitName.Visibility:
                    return Traits[OccurrenceTraits.VisibleTraitType.Instance]
                        ?? (create ? new OccurrenceTraits.VisibleTrait(this, (bool)value) : null);
                case ComponentInstanceTraitName.InclusionTrait:
                    return Traits[OccurrenceTraits.InclusionTraitType.Instance]
                        ?? (create ? new OccurrenceTraits.InclusionTrait(this, (bool)value) : null);
                case ComponentInstanceTraitName.RenderingStyle:
                    return Traits[OccurrenceTraits.RenderingStyleHandleType.Instance]
                        ?? (create ? new OccurrenceTraits.RenderingStyleHandleTrait(this, (RenderingStyleHandle)value) : null);
                default:
                    return null;
            }
        }

        #endregion

        #region Traits

        /// <summary>
        /// The traits of the occurrence (those a snapshot's layer holds for this place).
        /// </summary>
        public TraitDictionary Traits
        {
            get
            {
                if (mTraits == null)
                    mTraits = new TraitDictionary(this);
                return mTraits;
            }
        }

        /// <summary>
        /// That of the document whose model the path starts at, which an inserted model's
        /// instance, held by the inserted document, is not.
        /// </summary>
        public TraitSystem TraitSystem
        {
            get
            {
                ComponentInstance top = (Path != null ? Path.First as ComponentInstance : null) ?? ComponentInstance;
                return top != null ? top.TraitSystem : null;
            }
        }

        /// <summary>
        /// The value a layer gives one of the occurrence's traits becomes its own value here, under
        /// the name of the trait's type.
        /// </summary>
        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
            TraitType type = context.Trait != null ? context.Trait.Type as TraitType : null;
            if (context.Timing == ValueChangedTiming.After && type != null)
                SetValue(type.Name, context.Trait.ActiveValue);
        }

        #endregion

        #region Paths

        /// <summary>
        /// The occurrence path of a scene path: only its instances, in order.
        /// </summary>
        public static PathedObject ConvertComponentScenePathToOccurrence(PathedObject scenePath)
        {
            PathedObject occurrencePath = new PathedObject();
            if (scenePath == null)
                return occurrencePath;
            foreach (object item in scenePath)
            {
                if (item is ComponentInstance)
                    occurrencePath.Push(item);
            }
            return occurrencePath;
        }

        /// <summary>
        /// Like ConvertComponentScenePathToOccurrence, for any path that holds instances, such as
        /// a storage path that also holds the document.
        /// </summary>
        public static PathedObject ConvertGenericPathedObjectToOccurrence(PathedObject pathedObject)
        {
            return ConvertComponentScenePathToOccurrence(pathedObject);
        }

        /// <summary>
        /// The scene path of an occurrence path: each instance followed by its child definition,
        /// and, before the next instance, that definition's instances.
        /// </summary>
        public static TypedPathedObject<IDisplayNode, IDisplayNode> ConvertOccurrenceToComponentScenePath(PathedObject occurrencePath)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> scenePath = new TypedPathedObject<IDisplayNode, IDisplayNode>();
            if (occurrencePath == null)
                return scenePath;
            bool first = true;
            foreach (object item in occurrencePath)
            {
                ComponentInstance instance = item as ComponentInstance;
                if (instance == null)
                    continue;
                if (!first && instance.Parent != null)
                    scenePath.Push(instance.Parent.ReferencedComponentInstances);
                scenePath.Push(instance);
                if (instance.Child != null)
                    scenePath.Push(instance.Child);
                first = false;
            }
            // The path ends at the last instance, not at its definition.
            if (scenePath.Length > 0 && !(scenePath.Object is ComponentInstance))
                scenePath.Pop();
            return scenePath;
        }

        /// <summary>
        /// The scene path of an occurrence.
        /// </summary>
        public static TypedPathedObject<IDisplayNode, IDisplayNode> ConvertOccurrenceToComponentScenePath(ComponentInstanceOccurrence occurrence)
        {
            return ConvertOccurrenceToComponentScenePath(occurrence != null ? occurrence.Path : null);
        }

        /// <summary>
        /// The path of scene graph nodes that shows the objects of the scene path: the graphics of
        /// each object that has any.
        /// </summary>
        public static NodePath ConvertScenePathToRelativeNodePath(PathedObject scenePath)
        {
            NodePath nodePath = null;
            if (scenePath == null)
                return null;
            foreach (object item in scenePath)
            {
                IDisplayNode displayNode = item as IDisplayNode;
                Node node = displayNode != null ? displayNode.GraphicsCache as Node : null;
                if (node == null)
                    continue;
                if (nodePath == null)
                    nodePath = new NodePath(((StorageObject)item)._StorageProvider);
                nodePath.PushLast(node);
            }
            return nodePath;
        }

        /// <summary>
        /// The occurrence manager for a path: that of the definition of the top instance on it.
        /// </summary>
        public static ComponentInstanceOccurrenceManager GetComponentInstanceOccurrenceManager(PathedObject path)
        {
            if (path == null)
                return null;
            foreach (object item in path)
            {
                ComponentInstance instance = item as ComponentInstance;
                if (instance != null)
                {
                    ModelDocument document = instance.Document;
                    ComponentInstance top = document != null ? document.ActiveComponentInstance : null;
                    if (top != null && top.Child != null)
                        return top.Child.ComponentInstanceOccurrenceManager;
                    return instance.Child != null ? instance.Child.ComponentInstanceOccurrenceManager : null;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the instance at the end of the path has an occurrence there, which is handed
        /// out.
        /// </summary>
        public static bool IsCIO(PathedObject path, out ComponentInstanceOccurrence occurrence)
        {
            occurrence = null;
            ComponentInstanceOccurrenceManager manager = GetComponentInstanceOccurrenceManager(path);
            if (manager == null)
                return false;
            occurrence = manager.FindOccurrence(path) as ComponentInstanceOccurrence;
            return occurrence != null;
        }

        /// <summary>
        /// Makes the occurrence at the path show the given bodies; bodies equal to those of the
        /// instance's definition remove the occurrence's own.
        /// </summary>
        public static void ShowBodies(Bodies bodies, PathedObject path)
        {
            ComponentInstanceOccurrence occurrence;
            if (!IsCIO(path, out occurrence))
                return;
            ComponentInstance instance = occurrence.ComponentInstance;
            if (instance == null || bodies == null || bodies == instance.OriginalBodies)
                occurrence.RemoveValue(ComponentInstanceTraitName.Bodies);
            else
                occurrence.SetValue(ComponentInstanceTraitName.Bodies, bodies);
        }

        #endregion

        #region Storage

        /// <summary>
        /// The instance, the path's instances and the traits (those that the snapshots' traits of
        /// this occurrence are found by).
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("ComponentInstance", mComponentInstance);
            List<StorageObjectHandle<ComponentInstance>> path = new List<StorageObjectHandle<ComponentInstance>>();
            foreach (object instance in Path)
                path.Add((ComponentInstance)instance);
            context.CurrentStream.SaveListHandles("Path", path);
            context.CurrentStream.SaveStorageObject("Traits", Traits);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("ComponentInstance", out mComponentInstance);
                context.CurrentStream.LoadListHandles("Path", out mPathInstances);
                context.CurrentStream.LoadStorageObject("Traits", out mTraits);
            }
        }

        #endregion
    }

    /// <summary>
    /// The occurrences below a top definition that have values of their own, found by their
    /// occurrence paths.
    /// </summary>
    public class ComponentInstanceOccurrenceManager : IComponentInstanceOccurrenceManager
    {
        private ComponentDefinition mOwner;
        private List<ComponentInstanceOccurrence> mOccurrences = new List<ComponentInstanceOccurrence>();
        private int mSuspendCount;

        public ComponentInstanceOccurrenceManager(ComponentDefinition owner)
        {
            mOwner = owner;
        }

        public ComponentDefinition Owner
        {
            get { return mOwner; }
        }

        public IComponentInstanceOccurrence[] Occurrences
        {
            get { return mOccurrences.ToArray(); }
        }

        public IComponentInstanceOccurrence FindOccurrence(PathedObject pathedObj)
        {
            PathedObject key = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(pathedObj);
            foreach (ComponentInstanceOccurrence occurrence in mOccurrences)
            {
                if (SamePath(occurrence.Path, key))
                    return occurrence;
            }
            return null;
        }

        public IComponentInstanceOccurrence GetOccurrence(PathedObject pathedObj)
        {
            return FindOccurrence(pathedObj);
        }

        public IComponentInstanceOccurrence MakeOccurrence(PathedObject pathedObj)
        {
            ComponentInstance instance = pathedObj != null ? pathedObj.Object as ComponentInstance : null;
            return instance != null ? CreateOccurrence(instance, pathedObj) : null;
        }

        /// <summary>
        /// The occurrence of the instance at the path, made when there is none.
        /// </summary>
        public ComponentInstanceOccurrence CreateOccurrence(ComponentInstance instance, PathedObject path)
        {
            ComponentInstanceOccurrence occurrence = FindOccurrence(path) as ComponentInstanceOccurrence;
            if (occurrence == null)
            {
                occurrence = new ComponentInstanceOccurrence(instance, ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(path));
                occurrence.Suspend = mSuspendCount > 0;
                mOccurrences.Add(occurrence);
            }
            return occurrence;
        }

        /// <summary>
        /// Takes in an occurrence loaded with the owner.
        /// </summary>
        internal void Add(ComponentInstanceOccurrence occurrence)
        {
            if (occurrence != null)
                mOccurrences.Add(occurrence);
        }

        public void RemoveOccurrence(IComponentInstanceOccurrence icio)
        {
            mOccurrences.Remove(icio as ComponentInstanceOccurrence);
        }

        /// <summary>
        /// An occurrence is needed where an instance is reached through an instance of a definition
        /// that is placed more than once, since only there can one place differ from another.
        /// </summary>
        public bool IsOccurrenceNecessary(PathedObject pathedObj)
        {
            PathedObject path = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(pathedObj);
            return path.Length > 1;
        }

        public PathedObject ConvertToPathedComponentInstance(IComponentInstance iCI)
        {
            ComponentInstance target = iCI as ComponentInstance;
            Dictionary<ComponentInstance, List<PathedObject>> paths = new Dictionary<ComponentInstance, List<PathedObject>>();
            PathedObject start = new PathedObject();
            CollectComponentInstances(mOwner.ReferencedComponentInstances, ref start, ref paths);
            List<PathedObject> found;
            if (target != null && paths.TryGetValue(target, out found) && found.Count > 0)
                return found[0];
            return null;
        }

        /// <summary>
        /// Every occurrence path the instance is reached by below the top definition; empty when
        /// it is not below it.
        /// </summary>
        public List<PathedObject> GetAllPathedCI(ComponentInstance instance)
        {
            Dictionary<ComponentInstance, List<PathedObject>> paths = new Dictionary<ComponentInstance, List<PathedObject>>();
            PathedObject start = new PathedObject();
            CollectComponentInstances(mOwner.ReferencedComponentInstances, ref start, ref paths);
            List<PathedObject> found;
            return instance != null && paths.TryGetValue(instance, out found) ? found : new List<PathedObject>();
        }

        public void Suspend()
        {
            if (mSuspendCount++ == 0)
            {
                foreach (ComponentInstanceOccurrence occurrence in mOccurrences)
                    occurrence.Suspend = true;
            }
        }

        public void Resume()
        {
            if (mSuspendCount > 0 && --mSuspendCount == 0)
            {
                foreach (ComponentInstanceOccurrence occurrence in mOccurrences)
                    occurrence.Suspend = false;
            }
        }

        /// <summary>
        /// Walks the instances below, depth first, and lists for each instance the occurrence
        /// paths it is reached by, each starting with the given path. The given path is the same
        /// on return.
        /// </summary>
        public static void CollectComponentInstances(ComponentInstances instances, ref PathedObject path,
            ref Dictionary<ComponentInstance, List<PathedObject>> instanceToPaths)
        {
            if (instances == null)
                return;
            foreach (ComponentInstance instance in instances)
            {
                path.Push(instance);
                List<PathedObject> paths;
                if (!instanceToPaths.TryGetValue(instance, out paths))
                {
                    paths = new List<PathedObject>();
                    instanceToPaths[instance] = paths;
                }
                paths.Add(new PathedObject(path));
                if (instance.Child != null)
                    CollectComponentInstances(instance.Child.ReferencedComponentInstances, ref path, ref instanceToPaths);
                path.Pop();
            }
        }

        private static bool SamePath(PathedObject a, PathedObject b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (!ReferenceEquals(a[i], b[i]))
                    return false;
            }
            return true;
        }
    }
}
