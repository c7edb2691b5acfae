using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A sheet that shows the document's 3D model. The model is a block whose definition holds the
    /// top instance of the assembly tree. The sheet keeps how the model is displayed: the display
    /// style, the lighting, the background, the ground shadow and floor reflection, and the grid.
    /// </summary>
    public class ModelSheet3D : ModelSheet, ITraitOwner
    {
        /// <summary>
        /// The display styles a user can pick for the sheet.
        /// </summary>
        public enum DisplayOptions
        {
            Shaded,
            ShadedWithEdges,
            ShadedDepthCue,
            Realistic,
            HiddenLine,
            Wireframe,
            WireframeModelEdges,
            WireframeHiddenLine,
            WireframeOcclusionCull
        }

        #region Fields

        private StorageObjectHandle<ModelBlock> mModel;
        private StorageObjectHandle<Grid> mGrid;
        private DisplayOptions mDisplay = DisplayOptions.ShadedWithEdges;
        private string mOrbitType;
        private bool mShowSilhouette;
        private bool mShowAmbientOcclusion;
        private BackgroundTrait mBackground;
        private LightingModeTrait mLightingMode;
        private GroundShadowTrait mGroundShadow;
        private FloorReflectionTrait mFloorReflection;
        private TraitDictionary mTraits;
        private Dictionary<string, LightInstance> mLights = new Dictionary<string, LightInstance>();

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading.
        /// </summary>
        public ModelSheet3D(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A new sheet of the document with an empty model.
        /// </summary>
        public ModelSheet3D(ModelDocument document)
            : base(document)
        {
            mModel = new ModelBlock(this);
            mGrid = new Grid(document._StorageProvider);
            mTraits = new TraitDictionary(this);
            mBackground = new BackgroundTrait(this, null);
            mLightingMode = new LightingModeTrait(this, new HeadlightLightingMode(document._StorageProvider));
            mGroundShadow = new GroundShadowTrait(this, false);
            mFloorReflection = new FloorReflectionTrait(this, false);
            AddTraits();
        }

        private void AddTraits()
        {
            mTraits.Add(mBackground);
            mTraits.Add(mLightingMode);
            mTraits.Add(mGroundShadow);
            mTraits.Add(mFloorReflection);
        }

        #endregion

        #region Model

        /// <summary>
        /// The block that holds the model shown on the sheet.
        /// </summary>
        public ModelBlock Model
        {
            get { return mModel; }
        }

        public Grid ActiveGrid
        {
            get
            {
                if (mGrid == null || mGrid.Target == null)
                {
                    mGrid = new Grid(_StorageProvider);
                }
                return mGrid;
            }
        }

        #endregion

        #region Display

        public DisplayOptions Display
        {
            get { return mDisplay; }
            set
            {
                mDisplay = value;
                ShowModelEdges = (value == DisplayOptions.ShadedWithEdges || value == DisplayOptions.WireframeModelEdges);
            }
        }

        /// <summary>
        /// The control context under which the display commands of this sheet live.
        /// </summary>
        public virtual string DisplayUIIdentifier
        {
            get { return null; }
        }

        /// <summary>
        /// The unique identifier of the orbit command that orbits this sheet's camera.
        /// </summary>
        public string OrbitType
        {
            get { return mOrbitType; }
            set { mOrbitType = value; }
        }

        public bool ShowSilhouette
        {
            get { return mShowSilhouette; }
        }

        public void ToggleSilhouette()
        {
            mShowSilhouette = !mShowSilhouette;
        }

        public bool ShowAmbientOcclusion
        {
            get { return mShowAmbientOcclusion; }
        }

        public void ToggleAmbientOcclusion()
        {
            mShowAmbientOcclusion = !mShowAmbientOcclusion;
        }

        public bool ShowGroundShadow
        {
            get { return mGroundShadow != null && mGroundShadow.ActiveValue; }
            set
            {
                if (mGroundShadow == null)
                {
                    mGroundShadow = new GroundShadowTrait(this, value);
                    return;
                }
                if (mGroundShadow.ActiveValue != value)
                    mGroundShadow.ActiveValue = value;
            }
        }

        public void ToggleGroundShadow()
        {
            ShowGroundShadow = !ShowGroundShadow;
        }

        public bool ShowFloorReflection
        {
            get { return mFloorReflection != null && mFloorReflection.ActiveValue; }
            set
            {
                if (mFloorReflection == null)
                {
                    mFloorReflection = new FloorReflectionTrait(this, value);
                    return;
                }
                if (mFloorReflection.ActiveValue != value)
                    mFloorReflection.ActiveValue = value;
            }
        }

        public void ToggleFloorReflection()
        {
            ShowFloorReflection = !ShowFloorReflection;
        }

        public BackgroundTrait Background
        {
            get { return mBackground; }
        }

        #endregion

        #region Lighting

        /// <summary>
        /// The lighting of the sheet. Setting it removes the lights of the previous mode and lets
        /// the new mode add its own.
        /// </summary>
        public LightingMode LightingMode
        {
            get { return mLightingMode != null ? mLightingMode.ActiveValue : null; }
            set
            {
                RemoveLights();
                if (mLightingMode == null)
                    mLightingMode = new LightingModeTrait(this, value);
                else
                    mLightingMode.ActiveValue = value;
                if (value != null)
                    value.ApplyLights(this);
            }
        }

        /// <summary>
        /// Adds a light to the scene under a name; a light already there under the name is
        /// replaced.
        /// </summary>
        public void AddLight(string name, LightInstance lightInstance)
        {
            LightInstance old;
            if (mLights.TryGetValue(name, out old) && Scene != null)
            {
                Scene.Lighting.GlobalLights.Remove(old);
            }
            mLights[name] = lightInstance;
            if (Scene != null)
            {
                Scene.Lighting.GlobalLights.Add(lightInstance);
            }
        }

        private void RemoveLights()
        {
            if (Scene != null)
            {
                foreach (LightInstance light in mLights.Values)
                {
                    Scene.Lighting.GlobalLights.Remove(light);
                }
            }
            mLights.Clear();
        }

        /// <summary>
        /// The document's visualization settings, made when the document has none yet.
        /// </summary>
        public VisualizationSettings GetVisualizationSettings()
        {
            ModelDocument document = ModelDocument;
            string id = Autodesk.Catalyst.Components.Interfaces.Names.Settings.VisualizationSettings.UniqueIdentifier;
            VisualizationSettings settings = null;
            if (document.Settings.Contains(id))
            {
                settings = document.Settings[id] as VisualizationSettings;
            }
            if (settings == null)
            {
                settings = new VisualizationSettings(document);
                document.Settings.Add(settings);
            }
            return settings;
        }

        #endregion

        #region ITraitOwner

        public virtual TraitDictionary Traits
        {
            get
            {
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    AddTraits();
                }
                return mTraits;
            }
        }

        TraitSystem ITraitOwner.TraitSystem
        {
            get { return TraitSystem; }
        }

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("ModelSheet");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Model", mModel);
            context.CurrentStream.SaveHandle("Grid", mGrid);
            context.CurrentStream.SaveInt32("Display", (int)mDisplay);
            context.CurrentStream.SaveTrait("Background", mBackground);
            context.CurrentStream.SaveTrait("LightingMode", mLightingMode);
            context.CurrentStream.SaveTrait("GroundShadow", mGroundShadow);
            context.CurrentStream.SaveTrait("FloorReflection", mFloorReflection);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("ModelSheet");
            base.Load(context);
            context.CurrentStream.PopBase();

            // The sheet's version is that of ModelSheet; every version holds these fields.
            {
                int display;
                context.CurrentStream.LoadHandle("Model", out mModel);
                context.CurrentStream.LoadHandle("Grid", out mGrid);
                context.CurrentStream.LoadInt32("Display", out display);
                mDisplay = (DisplayOptions)display;
                context.CurrentStream.LoadTrait("Background", out mBackground);
                context.CurrentStream.LoadTrait("LightingMode", out mLightingMode);
                context.CurrentStream.LoadTrait("GroundShadow", out mGroundShadow);
                context.CurrentStream.LoadTrait("FloorReflection", out mFloorReflection);
            }
        }

        #endregion
    }

    /// <summary>
    /// A sheet that shows a 2D drawing. Its storage keys carry a suffix so that several 2D sheets
    /// can share one stream.
    /// </summary>
    public class ModelSheet2D : ModelSheet
    {
        private int mStorageSuffix;

        public ModelSheet2D(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ModelSheet2D(ModelDocument document)
            : base(document)
        {
        }

        public int StorageSuffix
        {
            get { return mStorageSuffix; }
            set { mStorageSuffix = value; }
        }

        protected override bool DefaultEdgeDisplayState
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The model a 3D sheet shows: the top instance of the model and its definition, which holds
    /// the model's instances (the inserted models of an illustration, the file's top instance of a
    /// translated document). The top instance is held by a definition of its own, which nothing
    /// else holds, so that the paths of the model start at it.
    /// </summary>
    public class ModelBlock : StorageObject
    {
        private StorageObjectHandle<ModelSheet> mSheet;
        private StorageObjectHandle<ComponentDefinition> mComponentDefinition;
        private StorageObjectHandle<ComponentDefinition> mRootDefinition;

        public ModelBlock(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ModelBlock(ModelSheet3D sheet)
            : base(sheet._StorageProvider)
        {
            mSheet = sheet;
            mComponentDefinition = sheet.ModelDocument.CreateComponentDefinition();
            ComponentDefinition root = sheet.ModelDocument.CreateComponentDefinition();
            mRootDefinition = root;
            root.ReferencedComponentInstances.Add(mComponentDefinition);
        }

        public ModelSheet Sheet
        {
            get { return mSheet; }
        }

        /// <summary>
        /// The definition that holds the model: the top instance's definition.
        /// </summary>
        public ComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        /// <summary>
        /// The top instance of the model, whose definition is the block's; the paths of the model's
        /// occurrences start at it.
        /// </summary>
        public ComponentInstance ComponentInstance
        {
            get
            {
                ComponentDefinition root = mRootDefinition;
                if (root == null)
                    return null;
                foreach (ComponentInstance instance in root.ReferencedComponentInstances)
                {
                    return instance;
                }
                return null;
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("Sheet", mSheet);
            context.CurrentStream.SaveHandle("ComponentDefinition", mComponentDefinition);
            context.CurrentStream.SaveHandle("RootDefinition", mRootDefinition);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("Sheet", out mSheet);
                context.CurrentStream.LoadHandle("ComponentDefinition", out mComponentDefinition);
                context.CurrentStream.LoadHandle("RootDefinition", out mRootDefinition);
            }
        }
    }

    /// <summary>
    /// The grid and axes shown on a 3D sheet.
    /// </summary>
    public class Grid : StorageObject
    {
        private bool mVisible;
        private bool mAxis;

        public Grid(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Grid(IStorageProvider provider)
            : base(provider)
        {
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public bool Axis
        {
            get { return mAxis; }
            set { mAxis = value; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveBoolean("Visible", mVisible);
            context.CurrentStream.SaveBoolean("Axis", mAxis);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadBoolean("Visible", out mVisible);
                context.CurrentStream.LoadBoolean("Axis", out mAxis);
            }
        }
    }

    /// <summary>
    /// How a 3D sheet is lit. A mode adds its lights to the sheet when it becomes the sheet's
    /// mode.
    /// </summary>
    public abstract class LightingMode : StorageObject
    {
        protected LightingMode(IStorageProvider provider)
            : base(provider)
        {
        }

        protected LightingMode(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public virtual void ApplyLights(ModelSheet3D modelSheet3D)
        {
        }

        public override void Save(IStorageContext context)
        {
        }

        public override void Load(IStorageContext context)
        {
        }
    }

    /// <summary>
    /// Lighting by a light at the camera, which the renderer gives every view; it adds no light.
    /// </summary>
    public class HeadlightLightingMode : LightingMode
    {
        public HeadlightLightingMode(IStorageProvider provider)
            : base(provider)
        {
        }

        public HeadlightLightingMode(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// Even lighting from all around, as under a cloudy sky; the renderer's ambient light, so it
    /// adds no light.
    /// </summary>
    public class CloudLightingMode : LightingMode
    {
        public CloudLightingMode(IStorageProvider provider)
            : base(provider)
        {
        }

        public CloudLightingMode(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }
}
