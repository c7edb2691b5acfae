using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Whether the file an instance was translated from is still the same as when it was read.
    /// </summary>
    public enum SourceFileState
    {
        UNKNOWN,
        UTD,
        OOD,
        MISSING,
        NOT,
        NOT_PRESENT = MISSING,
        UpToDate = UTD,
        OutOfDate = OOD,
        OutOfSync = OOD,
        Invalid = MISSING,
        FilePathInvalid = MISSING,
        InBusiness = OOD
    }

    /// <summary>
    /// The names of the values an instance has at each of its occurrences. Several names, old and
    /// new, stand for one value.
    /// </summary>
    public static class ComponentInstanceTraitName
    {
        public const string Visibility = "Visible";
        public const string Visible = Visibility;
        public const string VisibleTrait = Visibility;
        public const string Hide = "Hide";
        public const string Transform = "Transformation";
        public const string TransformationTrait = Transform;
        public const string ChildToParentTransform = Transform;
        public const string ScalingTransform = "Scaling";
        public const string Opacity = "Opacity";
        public const string OpacityTrait = Opacity;
        public const string Ghosting = "Ghosting";
        public const string Material = "Material";
        public const string MaterialTrait = Material;
        public const string ProteinMaterial = "ProteinMaterial";
        public const string ProteinMaterialTrait = ProteinMaterial;
        public const string ProteinAppearance = ProteinMaterial;
        public const string Bodies = "Bodies";
        public const string BodiesTrait = Bodies;
        public const string BodyTrait = Bodies;
        public const string OverrideBodies = Bodies;
        public const string RenderingStyle = "RenderingStyle";
        public const string RenderingStyleHandleTrait = RenderingStyle;
        public const string Style = RenderingStyle;
        public const string AppearanceStyle = RenderingStyle;
        public const string HatchingStyle = "HatchingStyle";
        public const string Enabled = "Enabled";
        public const string Graphics = "Graphics";
        public const string InclusionTrait = "Inclusion";
        public const string IsDefinitionLinked = "IsDefinitionLinked";
        /// <summary>
        /// The trail of an occurrence: the transforms it went through, a SequenceList of Matrix3d.
        /// </summary>
        public const string TrailPoints = "TrailPoints";
    }

    /// <summary>
    /// A placement of a component definition (the child) inside another (the parent), with the
    /// transform from the child's space to the parent's. An instance can appear at many places in
    /// the tree, once for each path of instances above it; each such place is an occurrence, and
    /// an occurrence may carry its own values (visibility, transform, material...) that snapshots
    /// change without touching the instance itself.
    /// </summary>
    public class ComponentInstance : StorageObjectIdentified, IDisplayNode, ITraitOwner, IComponentInstance, Interfaces.Actions.IActionOwner, IPositioningSupport
    {
        /// <summary>
        /// The name of the transform of an occurrence to world space.
        /// </summary>
        public const string WorldTransformTrait = "WorldTransform";

        #region Fields

        private StorageObjectHandle<ComponentDefinition> mParent;
        private StorageObjectHandle<ComponentDefinition> mChild;
        private string mName = string.Empty;
        private string mNumber = string.Empty;
        private Matrix3d mChildToParentTransform = Matrix3d.Identity;
        private Matrix3d mOriginalChildToParentTransform = Matrix3d.Identity;
        private bool mVisible = true;
        private float mOpacity = 1.0f;
        private StorageObjectHandle<Material> mMaterial;
        private StorageObjectHandle<ProteinMaterial> mProteinMaterial;
        private MaterialResolution mMaterialResolution = MaterialResolution.UseLocalMaterial;
        private ProteinMaterialResolution mProteinMaterialResolution = ProteinMaterialResolution.UseLocalMaterial;
        private SourceFileState mSourceFileState = SourceFileState.UNKNOWN;
        private bool mIsPositioning;
        private PropertySets mPropertySets;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private TraitDictionary mTraits;

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading.
        /// </summary>
        public ComponentInstance(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Places the child definition in the parent with the given transform; the transform is
        /// also the instance's home position.
        /// </summary>
        public ComponentInstance(ComponentDefinition parent, ComponentDefinition child, Matrix3d childToParent)
            : base(parent._StorageProvider)
        {
            mParent = parent;
            mChild = child;
            mChildToParentTransform = childToParent;
            mOriginalChildToParentTransform = childToParent;
            mName = child != null ? child.Name : string.Empty;
            mPropertySets = new PropertySets();
        }

        #endregion

        #region Properties

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance; }
        }

        public ModelDocument Document
        {
            get { return Parent != null ? Parent.Document : null; }
        }

        /// <summary>
        /// The definition that holds this instance.
        /// </summary>
        public ComponentDefinition Parent
        {
            get { return mParent; }
            internal set { mParent = value; }
        }

        /// <summary>
        /// The definition this instance places.
        /// </summary>
        public ComponentDefinition Child
        {
            get { return mChild; }
            set { mChild = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value ?? string.Empty; }
        }

        /// <summary>
        /// The name the actions on the instance show (that of the instance).
        /// </summary>
        public string DisplayName
        {
            get { return mName; }
        }

        /// <summary>
        /// The actions on an instance show no picture of their own.
        /// </summary>
        public System.Drawing.Bitmap DisplayImage
        {
            get { return null; }
        }

        /// <summary>
        /// The part number of the instance, by which a bill of materials counts alike parts.
        /// </summary>
        public string Number
        {
            get { return mNumber; }
            set { mNumber = value ?? string.Empty; }
        }

        public Matrix3d ChildToParentTransform
        {
            get { return mChildToParentTransform; }
            set
            {
                mChildToParentTransform = value;
                FireEvent(e => e.FireComponentInstanceTransformChanged);
            }
        }

        /// <summary>
        /// The transform the instance was placed with, its home position.
        /// </summary>
        public Matrix3d OriginalChildToParentTransform
        {
            get { return mOriginalChildToParentTransform; }
            set { mOriginalChildToParentTransform = value; }
        }

        public Material Material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public MaterialResolution MaterialResolution
        {
            get { return mMaterialResolution; }
            set { mMaterialResolution = value; }
        }

        public ProteinMaterial ProteinMaterial
        {
            get { return mProteinMaterial; }
            set { mProteinMaterial = value; }
        }

        public ProteinMaterialResolution ProteinMaterialResolution
        {
            get { return mProteinMaterialResolution; }
            set { mProteinMaterialResolution = value; }
        }

        public SourceFileState SourceFileState
        {
            get { return mSourceFileState; }
            set
            {
                if (mSourceFileState != value)
                {
                    mSourceFileState = value;
                    FireEvent(e => e.FireComponentInstanceSourceFileStateChanged);
                }
            }
        }

        /// <summary>
        /// True for an instance that only positions others, such as a placeholder that a command
        /// moves; it can't be selected.
        /// </summary>
        public bool IsPositioning
        {
            get { return mIsPositioning; }
            set { mIsPositioning = value; }
        }

        public PropertySets PropertySets
        {
            get
            {
                if (mPropertySets == null)
                    mPropertySets = new PropertySets();
                return mPropertySets;
            }
        }

        /// <summary>
        /// The bodies of the child definition, before any occurrence replaced them.
        /// </summary>
        public Bodies OriginalBodies
        {
            get { return Child != null ? Child.Bodies : null; }
        }

        #endregion

        #region Occurrence values

        /// <summary>
        /// The value of the instance itself, which every occurrence has until it is given its own.
        /// </summary>
        public object GetTraitOriginalValue(string traitName, PathedObject path)
        {
            switch (traitName)
            {
                case ComponentInstanceTraitName.Visibility: return mVisible;
                case ComponentInstanceTraitName.Hide: return !mVisible;
                case ComponentInstanceTraitName.Transform: return mChildToParentTransform;
                case ComponentInstanceTraitName.ScalingTransform: return Child != null ? Child.ScalingTransform : Matrix3d.Identity;
                case ComponentInstanceTraitName.Opacity: return mOpacity;
                case ComponentInstanceTraitName.Material: return Material;
                case ComponentInstanceTraitName.ProteinMaterial: return ProteinMaterial;
                case ComponentInstanceTraitName.Bodies: return OriginalBodies;
                case ComponentInstanceTraitName.Enabled: return true;
                case ComponentInstanceTraitName.Ghosting: return false;
                case ComponentInstanceTraitName.InclusionTrait: return true;
                case ComponentInstanceTraitName.IsDefinitionLinked: return true;
                case WorldTransformTrait: return GetWorldTransform(path, false);
                default: return null;
            }
        }

        /// <summary>
        /// The value of the occurrence at the path: its own value when it has one, else the
        /// instance's.
        /// </summary>
        public object GetTraitValue(string traitName, PathedObject path)
        {
            if (traitName == WorldTransformTrait)
            {
                return GetWorldTransform(path, true);
            }
            if (traitName == ComponentInstanceTraitName.Hide)
            {
                return !(bool)GetTraitValue(ComponentInstanceTraitName.Visibility, path);
            }
            // An occurrence shows its graphics where it is visible.
            if (traitName == ComponentInstanceTraitName.Graphics)
            {
                return GetTraitValue(ComponentInstanceTraitName.Visibility, path);
            }
            ComponentInstanceOccurrence occurrence = FindOccurrence(path);
            ITrait trait = occurrence != null ? occurrence.GetTrait(traitName, false, null) : null;
            if (trait != null)
            {
                return trait.ActiveValue;
            }
            object value;
            if (occurrence != null && occurrence.TryGetValue(traitName, out value))
            {
                return value;
            }
            return GetTraitOriginalValue(traitName, path);
        }

        /// <summary>
        /// The value of the instance itself, for callers that have no path.
        /// </summary>
        public object GetTraitValue(string traitName)
        {
            return GetTraitOriginalValue(traitName, null);
        }

        public void SetTraitValue(string traitName, PathedObject path, object value)
        {
            SetTraitValue(traitName, path, value, TraitSystemModes.None);
        }

        /// <summary>
        /// Gives the occurrence at the path its own value (in the active snapshot for a value that
        /// snapshots keep). Setting the instance's own value back removes the occurrence's other
        /// values. In translation mode the value becomes the instance's own.
        /// </summary>
        public void SetTraitValue(string traitName, PathedObject path, object value, TraitSystemModes mode)
        {
            if (traitName == WorldTransformTrait)
            {
                Matrix3d parentToWorld = GetParentToWorldTransform(path, true);
                SetTraitValue(ComponentInstanceTraitName.Transform, path, parentToWorld.invert() * (Matrix3d)value, mode);
                return;
            }
            if (traitName == ComponentInstanceTraitName.Hide)
            {
                SetTraitValue(ComponentInstanceTraitName.Visibility, path, !(bool)value, mode);
                return;
            }
            if (path == null || (mode & TraitSystemModes.Translation) != 0)
            {
                SetOriginalValue(traitName, value);
            }
            else
            {
                // A value a snapshot keeps goes to the occurrence's trait, and so to the active
                // snapshot; its trait is made once the occurrence differs from the instance.
                ComponentInstanceOccurrence occurrence = FindOccurrence(path);
                object original = GetTraitOriginalValue(traitName, path);
                if (occurrence == null && !Equals(original, value))
                    occurrence = CreateOccurrence(path);
                ITrait trait = occurrence != null ? occurrence.GetTrait(traitName, !Equals(original, value), original) : null;
                if (trait != null)
                {
                    trait.ActiveValue = value;
                }
                else if (Equals(original, value))
                {
                    if (occurrence != null)
                        occurrence.RemoveValue(traitName);
                }
                else
                {
                    occurrence.SetValue(traitName, value);
                }
            }
            if (traitName == ComponentInstanceTraitName.Visibility)
            {
                FireEvent(e => e.FireComponentInstanceVisibilityChanged);
                // A change that a step of the undo records is told again when it is undone or redone.
                TransactionManager manager = Application != null ? Application.TransactionManager : null;
                if (path != null && (mode & TraitSystemModes.Translation) == 0 && Document != null && manager != null
                    && manager.IsMultiTransaction() && !manager.IsUndoingOrRedoing)
                    manager.StartTransaction(Document, new VisibilityChangedTransaction(manager, this, Singletons.PathedObjectUtility.GetTopMostDocument(path) as Document));
            }
            else if (traitName == ComponentInstanceTraitName.Transform)
                FireEvent(e => e.FireComponentInstanceTransformChanged);
            else if (traitName == ComponentInstanceTraitName.Bodies)
                FireEvent(e => e.FireComponentInstanceBodiesChanged);
        }

        private void SetOriginalValue(string traitName, object value)
        {
            switch (traitName)
            {
                case ComponentInstanceTraitName.Visibility: mVisible = (bool)value; break;
                case ComponentInstanceTraitName.Transform: mChildToParentTransform = (Matrix3d)value; break;
                case ComponentInstanceTraitName.Opacity: mOpacity = Convert.ToSingle(value); break;
                case ComponentInstanceTraitName.Material: Material = value as Material; break;
                case ComponentInstanceTraitName.ProteinMaterial: ProteinMaterial = value as ProteinMaterial; break;
                case ComponentInstanceTraitName.Bodies: if (Child != null) Child.Bodies = value as Bodies; break;
            }
        }

        /// <summary>
        /// Puts the occurrence at the path back at the instance's home position.
        /// </summary>
        public void RestoreHomePosition(PathedObject path)
        {
            SetTraitValue(ComponentInstanceTraitName.Transform, path, mOriginalChildToParentTransform);
        }

        /// <summary>
        /// The transform from the parent's space to the child's at the given occurrence.
        /// </summary>
        public Matrix3d GetParentToChildTransform(PathedObject path)
        {
            return ((Matrix3d)GetTraitValue(ComponentInstanceTraitName.Transform, path)).invert();
        }

        /// <summary>
        /// The instance above this one on the path, or null at the top.
        /// </summary>
        public ComponentInstance GetParent(PathedObject path)
        {
            if (path == null)
                return null;
            ComponentInstance parent = null;
            foreach (object item in path)
            {
                if (item == this)
                    return parent;
                ComponentInstance instance = item as ComponentInstance;
                if (instance != null)
                    parent = instance;
            }
            return null;
        }

        /// <summary>
        /// A new material of the instance's storage, to be given to an occurrence or the instance.
        /// </summary>
        public Material CreateMaterial()
        {
            return new Material(Document.Materials);
        }

        private Matrix3d GetParentToWorldTransform(PathedObject path, bool withOccurrences)
        {
            Matrix3d world = Matrix3d.Identity;
            if (path == null)
                return world;
            PathedObject prefix = new PathedObject();
            foreach (object item in path)
            {
                if (item == this)
                    break;
                prefix.Push(item);
                ComponentInstance instance = item as ComponentInstance;
                if (instance != null)
                {
                    Matrix3d local = withOccurrences
                        ? (Matrix3d)instance.GetTraitValue(ComponentInstanceTraitName.Transform, new PathedObject(prefix))
                        : instance.ChildToParentTransform;
                    world = world * local;
                }
            }
            return world;
        }

        private Matrix3d GetWorldTransform(PathedObject path, bool withOccurrences)
        {
            Matrix3d local = withOccurrences
                ? (Matrix3d)GetTraitValue(ComponentInstanceTraitName.Transform, path)
                : mChildToParentTransform;
            return GetParentToWorldTransform(path, withOccurrences) * local;
        }

        private ComponentInstanceOccurrence FindOccurrence(PathedObject path)
        {
            if (path == null)
                return null;
            ComponentInstanceOccurrenceManager manager = ComponentInstanceOccurrence.GetComponentInstanceOccurrenceManager(path);
            if (manager == null)
                return null;
            return manager.FindOccurrence(path) as ComponentInstanceOccurrence;
        }

        private ComponentInstanceOccurrence CreateOccurrence(PathedObject path)
        {
            ComponentInstanceOccurrenceManager manager = ComponentInstanceOccurrence.GetComponentInstanceOccurrenceManager(path);
            if (manager == null)
            {
                ComponentDefinition top = Document != null ? Document.GetTopLevelComponentDefinition() : Parent;
                manager = top != null ? top.ComponentInstanceOccurrenceManager : null;
            }
            return manager != null ? manager.CreateOccurrence(this, path) : null;
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// The rendering style of the occurrence at the path, or null when it has none.
        /// </summary>
        public static RenderingStyleHandle GetStyleFromPathedObject(PathedObject pathedObject)
        {
            ComponentInstance instance = pathedObject != null ? pathedObject.Object as ComponentInstance : null;
            if (instance == null)
                return null;
            return instance.GetTraitValue(ComponentInstanceTraitName.RenderingStyle, pathedObject) as RenderingStyleHandle;
        }

        /// <summary>
        /// The occurrence at the path of an instance of an embedded document. With create set, an
        /// occurrence is made when the path has none yet.
        /// </summary>
        public static object GetCIOFromEmbedDoc(PathedObject pathedObject, bool create)
        {
            ComponentInstance instance = pathedObject != null ? pathedObject.Object as ComponentInstance : null;
            if (instance == null)
                return null;
            ComponentInstanceOccurrence occurrence = instance.FindOccurrence(pathedObject);
            if (occurrence == null && create)
                occurrence = instance.CreateOccurrence(pathedObject);
            return occurrence;
        }

        #endregion

        #region Events

        private void FireEvent(Func<ComponentInstanceEvents, Action<ComponentInstanceEventContext>> fire, Document document = null)
        {
            ComponentInstanceEvents events = PlugIn.gComponentInstanceEvents;
            if (events == null)
                return;
            fire(events)(new ComponentInstanceEventContext(Application, this, document ?? Document, this));
        }

        /// <summary>
        /// Tells of the visibility change of an instance once its step is undone or redone (after
        /// every change of the step is), as the change itself was told, to the document that holds
        /// the model of the path (an inserted model's instances are of the file's own document).
        /// </summary>
        private class VisibilityChangedTransaction : Transaction
        {
            private ComponentInstance mInstance;
            private Document mHolder;

            public VisibilityChangedTransaction(TransactionManager transactionManager, ComponentInstance instance, Document holder)
                : base(transactionManager, instance.Document)
            {
                mInstance = instance;
                mHolder = holder;
            }

            public override uint Size
            {
                get { return 0; }
            }

            public override void Undo()
            {
            }

            public override void Redo()
            {
            }

            public override void UndoForDiscard()
            {
            }

            public override void PostUndo()
            {
                mInstance.FireEvent(e => e.FireComponentInstanceVisibilityChanged, mHolder);
            }

            public override void PostRedo()
            {
                mInstance.FireEvent(e => e.FireComponentInstanceVisibilityChanged, mHolder);
            }

            public override void Commit()
            {
                TransactionManager.CommitTransaction(this);
            }

            public override void Abort()
            {
                TransactionManager.AbortTransaction(this);
            }
        }

        #endregion

        #region ITraitOwner, IComponentInstance

        public virtual TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        /// <summary>
        /// The traits of the instance itself; those of its occurrences belong to the occurrences.
        /// </summary>
        public virtual TraitDictionary Traits
        {
            get
            {
                if (mTraits == null)
                    mTraits = new TraitDictionary(this);
                return mTraits;
            }
        }

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
            if (context.Timing == ValueChangedTiming.After)
            {
                FireEvent(e => e.FireComponentInstanceTransformChanged);
            }
        }

        IComponentDefinition IComponentInstance.ComponentDefinition
        {
            get { return Child; }
        }

        Matrix3d IComponentInstance.Transformation
        {
            get { return ChildToParentTransform; }
            set { ChildToParentTransform = value; }
        }

        #endregion

        #region IDisplayNode

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ComponentInstanceGraphicsFactory.Instance; }
        }

        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Parent", mParent);
            context.CurrentStream.SaveHandle("Child", mChild);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("Number", mNumber);
            context.CurrentStream.SaveMatrix3d("ChildToParentTransform", mChildToParentTransform);
            context.CurrentStream.SaveMatrix3d("OriginalChildToParentTransform", mOriginalChildToParentTransform);
            context.CurrentStream.SaveBoolean("Visible", mVisible);
            context.CurrentStream.SaveDouble("Opacity", mOpacity);
            context.CurrentStream.SaveHandle("Material", mMaterial);
            context.CurrentStream.SaveHandle("ProteinMaterial", mProteinMaterial);
            context.CurrentStream.SaveInt32("MaterialResolution", (int)mMaterialResolution);
            context.CurrentStream.SaveInt32("ProteinMaterialResolution", (int)mProteinMaterialResolution);
            context.CurrentStream.SaveInt32("SourceFileState", (int)mSourceFileState);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            if (version == 0)
            {
                double opacity;
                int materialResolution, proteinMaterialResolution, sourceFileState;
                context.CurrentStream.LoadHandle("Parent", out mParent);
                context.CurrentStream.LoadHandle("Child", out mChild);
                context.CurrentStream.LoadString("Name", out mName);
                context.CurrentStream.LoadString("Number", out mNumber);
                context.CurrentStream.LoadMatrix3d("ChildToParentTransform", out mChildToParentTransform);
                context.CurrentStream.LoadMatrix3d("OriginalChildToParentTransform", out mOriginalChildToParentTransform);
                context.CurrentStream.LoadBoolean("Visible", out mVisible);
                context.CurrentStream.LoadDouble("Opacity", out opacity);
                mOpacity = (float)opacity;
                context.CurrentStream.LoadHandle("Material", out mMaterial);
                context.CurrentStream.LoadHandle("ProteinMaterial", out mProteinMaterial);
                context.CurrentStream.LoadInt32("MaterialResolution", out materialResolution);
                context.CurrentStream.LoadInt32("ProteinMaterialResolution", out proteinMaterialResolution);
                context.CurrentStream.LoadInt32("SourceFileState", out sourceFileState);
                mMaterialResolution = (MaterialResolution)materialResolution;
                mProteinMaterialResolution = (ProteinMaterialResolution)proteinMaterialResolution;
                mSourceFileState = (SourceFileState)sourceFileState;
            }
        }

        #endregion

        #region IPositioningSupport

        private Matrix3d mDefaultReferenceDelta = Matrix3d.Identity;
        private Dictionary<string, Matrix3d> mTriadReorientTransforms;

        /// <summary>
        /// The frame the move triad takes for the instance, in its parent's space: the instance's
        /// own placement.
        /// </summary>
        public Matrix3d DefaultReference
        {
            get { return mChildToParentTransform; }
        }

        /// <summary>
        /// The change of the triad's frame the user made (for instance by reorienting it).
        /// </summary>
        public Matrix3d DefaultReferenceDelta
        {
            get { return mDefaultReferenceDelta; }
            set { mDefaultReferenceDelta = value; }
        }

        /// <summary>
        /// Moves the instance by the given change, in its parent's space. The triad moves instances
        /// through their occurrence transforms; this is for callers without a path.
        /// </summary>
        public void MoveTo(Matrix3d destination)
        {
            ChildToParentTransform = destination * mChildToParentTransform;
        }

        /// <summary>
        /// The frame the triad was reoriented to at the occurrence of the path, or null when it
        /// keeps the default one.
        /// </summary>
        public Matrix3d? GetTriadReorientTransform(PathedObject pathedObj)
        {
            Matrix3d transform;
            if (mTriadReorientTransforms != null && mTriadReorientTransforms.TryGetValue(OccurrenceKey(pathedObj), out transform))
                return transform;
            return null;
        }

        public void SetTriadReorientTransform(PathedObject pathedObj, Matrix3d? transform)
        {
            string key = OccurrenceKey(pathedObj);
            if (transform.HasValue)
            {
                if (mTriadReorientTransforms == null)
                    mTriadReorientTransforms = new Dictionary<string, Matrix3d>();
                mTriadReorientTransforms[key] = transform.Value;
            }
            else if (mTriadReorientTransforms != null)
            {
                mTriadReorientTransforms.Remove(key);
            }
        }

        /// <summary>
        /// The occurrence a path reaches, as the instances along it.
        /// </summary>
        private static string OccurrenceKey(PathedObject pathedObj)
        {
            System.Text.StringBuilder key = new System.Text.StringBuilder();
            if (pathedObj != null)
            {
                foreach (object item in pathedObj)
                {
                    if (item is ComponentInstance)
                        key.Append(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(item)).Append('/');
                }
            }
            return key.ToString();
        }

        #endregion
    }

    /// <summary>
    /// The instances a component definition holds, in the order they were added.
    /// </summary>
    public class ComponentInstances : StorageObjectIdentified, IEnumerable<ComponentInstance>, IDisplayNode
    {
        private StorageObjectHandle<ComponentDefinition> mOwner;
        private List<StorageObjectHandle<ComponentInstance>> mInstances = new List<StorageObjectHandle<ComponentInstance>>();
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public ComponentInstances(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ComponentInstances(ComponentDefinition owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
        }

        public ComponentDefinition Owner
        {
            get { return mOwner; }
        }

        /// <summary>
        /// The instances, in order, as a list of their own.
        /// </summary>
        public static implicit operator List<ComponentInstance>(ComponentInstances instances)
        {
            return instances == null ? null : new List<ComponentInstance>(instances);
        }

        public int Count
        {
            get { return mInstances.Count; }
        }

        public ComponentInstance this[int index]
        {
            get { return mInstances[index]; }
        }

        /// <summary>
        /// Places a new, empty definition of the owner's document.
        /// </summary>
        public ComponentInstance Add()
        {
            return Add(Owner.Document.CreateComponentDefinition());
        }

        public ComponentInstance Add(ComponentDefinition child)
        {
            return Add(child, Matrix3d.Identity);
        }

        public ComponentInstance Add(ComponentDefinition child, Matrix3d childToParent)
        {
            return Add(new ComponentInstance(Owner, child, childToParent));
        }

        /// <summary>
        /// Adds an instance made elsewhere; it becomes the owner's. The instance is returned.
        /// </summary>
        public ComponentInstance Add(ComponentInstance instance)
        {
            if (Contains(instance))
                return instance;
            instance.Parent = Owner;
            mInstances.Add(instance);
            Attach(instance);
            ComponentInstanceEvents events = PlugIn.gComponentInstanceEvents;
            if (events != null)
            {
                events.FireComponentInstanceAdded(new ComponentInstanceEventContext(Owner.Application, this, Owner.Document, instance));
            }
            return instance;
        }

        /// <summary>
        /// Adds an instance just before another of the collection (at the end when the other is
        /// not in it).
        /// </summary>
        public ComponentInstance AddBefore(ComponentInstance instance, ComponentInstance reference)
        {
            return Insert(instance, IndexOf(reference));
        }

        /// <summary>
        /// Adds an instance just after another of the collection.
        /// </summary>
        public ComponentInstance AddAfter(ComponentInstance instance, ComponentInstance reference)
        {
            int index = IndexOf(reference);
            return Insert(instance, index < 0 ? -1 : index + 1);
        }

        private int IndexOf(ComponentInstance instance)
        {
            return mInstances.FindIndex(handle => handle.Target == instance);
        }

        private ComponentInstance Insert(ComponentInstance instance, int index)
        {
            if (Contains(instance))
                mInstances.RemoveAt(IndexOf(instance));
            if (index < 0 || index > mInstances.Count)
                index = mInstances.Count;
            instance.Parent = Owner;
            mInstances.Insert(index, instance);
            Attach(instance);
            ComponentInstanceEvents events = PlugIn.gComponentInstanceEvents;
            if (events != null)
            {
                events.FireComponentInstanceAdded(new ComponentInstanceEventContext(Owner.Application, this, Owner.Document, instance));
            }
            return instance;
        }

        public bool Remove(ComponentInstance instance)
        {
            int index = mInstances.FindIndex(handle => handle.Target == instance);
            if (index < 0)
                return false;
            // The listeners hear of the removal while the instance is still held (Before), and
            // once it is gone (After).
            ComponentInstanceEvents events = PlugIn.gComponentInstanceEvents;
            if (events != null)
            {
                events.FireComponentInstanceRemoved(new ComponentInstanceEventContext(Owner.Application, this, Owner.Document, instance, EventContextTiming.Before));
            }
            mInstances.RemoveAt(index);
            GraphicsFactory.Detach(new DisplayNodeGraphicsFactoryDetachRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(this), new TypedPathedObject<IDisplayNode, IDisplayNode>(instance)));
            if (events != null)
            {
                events.FireComponentInstanceRemoved(new ComponentInstanceEventContext(Owner.Application, this, Owner.Document, instance, EventContextTiming.After));
            }
            return true;
        }

        /// <summary>
        /// The instance's node goes under the collection's node, once the collection has one (as
        /// the lights and images of a definition are attached).
        /// </summary>
        private void Attach(ComponentInstance instance)
        {
            GraphicsFactory.Attach(new DisplayNodeGraphicsFactoryAttachRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(this), new TypedPathedObject<IDisplayNode, IDisplayNode>(instance)));
        }

        public bool Contains(ComponentInstance instance)
        {
            return mInstances.Exists(handle => handle.Target == instance);
        }

        public IEnumerator<ComponentInstance> GetEnumerator()
        {
            return new StorageObjectHandleEnumerator<ComponentInstance>(mInstances.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ComponentInstancesGraphicsFactory.Instance; }
        }

        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Owner", mOwner);
            context.CurrentStream.SaveListHandles("Instances", mInstances);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("Owner", out mOwner);
                context.CurrentStream.LoadListHandles("Instances", out mInstances);
            }
        }
    }
}
