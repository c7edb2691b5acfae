using System;
using Autodesk.Catalyst.Components.Framework.Types;
using Autodesk.Catalyst.Components.Interfaces.Types;
using static Autodesk.Catalyst.Components.Model.PlugIn;

namespace Autodesk.Catalyst.Components.Model.PlugInImplementation
{
    /// <summary>
    /// Makes the objects of this assembly again when a document is read.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        #region Constants
        private const uint kEvaluatorsComponentDefinitionAbsolutePositionEvaluator = 1;
        private const uint kAnnotations = 2;
        private const uint kCamera = 3;
        private const uint kCameraSettings = 4;
        private const uint kCameras = 5;
        private const uint kCloudLightingMode = 6;
        private const uint kComponentDefinition = 7;
        private const uint kComponentDefinitionObjectId = 8;
        private const uint kComponentInstance = 9;
        private const uint kComponentInstanceOccurrence = 10;
        private const uint kComponentInstances = 11;
        private const uint kDimensionText = 12;
        private const uint kDimensions = 13;
        private const uint kGrid = 14;
        private const uint kHeadlightLightingMode = 15;
        private const uint kImage = 16;
        private const uint kImages = 17;
        private const uint kLight = 18;
        private const uint kLights = 19;
        private const uint kModelBlock = 20;
        private const uint kModelDocument = 21;
        private const uint kModelSheet2D = 22;
        private const uint kModelSheet3D = 23;
        private const uint kPartsList = 24;
        private const uint kPartsListComponentItem = 25;
        private const uint kPartsListItems = 26;
        private const uint kSectionGroup = 27;
        private const uint kSectionPlane = 28;
        private const uint kSectionPlanes = 29;
        private const uint kSunLightingMode = 30;
        private const uint kSymbol2dCollection = 31;
        private const uint kTableView = 32;
        private const uint kViewCell = 33;
        private const uint kVisualizationSettings = 34;
        private const uint kWorkPoint = 35;
        private const uint kHomeViewSettings = 36;
        private const uint kTraitsAnnotationPlaneTraitsVisibilityTrait = 37;
        private const uint kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait = 38;
        private const uint kTraitsComponentInstanceOccurrenceTraitsMaterialTrait = 39;
        private const uint kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait = 40;
        private const uint kTraitsComponentInstanceOccurrenceTraitsOpacityTrait = 41;
        private const uint kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait = 42;
        private const uint kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait = 43;
        private const uint kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait = 44;
        private const uint kTraitsComponentInstanceOccurrenceTraitsVisibleTrait = 45;
        private const uint kTraitsComponentInstanceTraitsEnabledTrait = 46;
        private const uint kTraitsComponentInstanceTraitsGroundedTrait = 47;
        private const uint kTraitsComponentInstanceTraitsHatchingStyleTrait = 48;
        private const uint kTraitsComponentInstanceTraitsMaterialResolutionTrait = 49;
        private const uint kTraitsComponentInstanceTraitsMaterialTrait = 50;
        private const uint kTraitsComponentInstanceTraitsOpacityTrait = 51;
        private const uint kTraitsComponentInstanceTraitsProteinMaterialTrait = 52;
        private const uint kTraitsComponentInstanceTraitsRenderingStyleHandleTrait = 53;
        private const uint kTraitsComponentInstanceTraitsRenderingStyleTrait = 54;
        private const uint kTraitsComponentInstanceTraitsScalingTrait = 55;
        private const uint kTraitsComponentInstanceTraitsSuppressedTrait = 56;
        private const uint kTraitsComponentInstanceTraitsTrailOffsetTrait = 57;
        private const uint kTraitsComponentInstanceTraitsTrailPointsTrait = 58;
        private const uint kTraitsComponentInstanceTraitsTrailVisibleTrait = 59;
        private const uint kTraitsComponentInstanceTraitsTransformationTrait = 60;
        private const uint kTraitsComponentInstanceTraitsVisibleTrait = 61;
        private const uint kTraitsModelSheet3DTraitsBackgroundTrait = 62;
        private const uint kTraitsModelSheet3DTraitsDisplayModeTrait = 63;
        private const uint kTraitsModelSheet3DTraitsFloorReflectionTrait = 64;
        private const uint kTraitsModelSheet3DTraitsGroundShadowTrait = 65;
        private const uint kTraitsModelSheet3DTraitsIsolatedObjectsTrait = 66;
        private const uint kTraitsModelSheet3DTraitsLightingModeTrait = 67;
        private const uint kTraitsSectionPlaneTraitsCapMaterialTrait = 68;
        private const uint kTraitsSectionPlaneTraitsFlippedTrait = 69;
        private const uint kTraitsSectionPlaneTraitsNormalTrait = 70;
        private const uint kTraitsSectionPlaneTraitsPositionTrait = 71;
        private const uint kTraitsSectionPlaneTraitsUnitedTrait = 72;
        private const uint kTraitsSectionPlaneTraitsVisibilityTrait = 73;
        #endregion

        public static Factory Instance = new Factory();

        private RegisteredTypes mRegisteredTypes;

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        public Factory()
        {
            mRegisteredTypes = new RegisteredTypes();
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Evaluators.ComponentDefinitionAbsolutePositionEvaluator), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.EvaluatorsComponentDefinitionAbsolutePositionEvaluator, kEvaluatorsComponentDefinitionAbsolutePositionEvaluator);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Annotations), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Annotations, kAnnotations);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Camera), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Camera, kCamera);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.CameraSettings), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.CameraSettings, kCameraSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Cameras), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Cameras, kCameras);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.CloudLightingMode), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.CloudLightingMode, kCloudLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ComponentDefinition, kComponentDefinition);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinitionObjectId), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ComponentDefinitionObjectId, kComponentDefinitionObjectId);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstance), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ComponentInstance, kComponentInstance);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstanceOccurrence), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ComponentInstanceOccurrence, kComponentInstanceOccurrence);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstances), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ComponentInstances, kComponentInstances);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.DimensionText), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.DimensionText, kDimensionText);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Dimensions), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Dimensions, kDimensions);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Grid), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Grid, kGrid);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.HeadlightLightingMode), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.HeadlightLightingMode, kHeadlightLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Image), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Image, kImage);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Images), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Images, kImages);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Light), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Light, kLight);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Lights), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Lights, kLights);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelBlock), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ModelBlock, kModelBlock);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelDocument), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ModelDocument, kModelDocument);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet2D), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ModelSheet2D, kModelSheet2D);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ModelSheet3D, kModelSheet3D);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsList), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.PartsList, kPartsList);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsListComponentItem), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.PartsListComponentItem, kPartsListComponentItem);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsListItems), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.PartsListItems, kPartsListItems);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionGroup), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.SectionGroup, kSectionGroup);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionPlane), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.SectionPlane, kSectionPlane);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionPlanes), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.SectionPlanes, kSectionPlanes);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SunLightingMode), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.SunLightingMode, kSunLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Symbol2dCollection), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.Symbol2dCollection, kSymbol2dCollection);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.TableView), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TableView, kTableView);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ViewCell), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.ViewCell, kViewCell);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.VisualizationSettings), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.VisualizationSettings, kVisualizationSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.WorkPoint), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.WorkPoint, kWorkPoint);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Settings.HomeViewSettings), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.HomeViewSettings, kHomeViewSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits.VisibilityTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsAnnotationPlaneTraitsVisibilityTrait, kTraitsAnnotationPlaneTraitsVisibilityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialResolutionTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait, kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsMaterialTrait, kTraitsComponentInstanceOccurrenceTraitsMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait, kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsOpacityTrait, kTraitsComponentInstanceOccurrenceTraitsOpacityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.ProteinMaterialTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait, kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.RenderingStyleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait, kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.TrailVisibleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait, kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.VisibleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsVisibleTrait, kTraitsComponentInstanceOccurrenceTraitsVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.EnabledTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsEnabledTrait, kTraitsComponentInstanceTraitsEnabledTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.GroundedTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsGroundedTrait, kTraitsComponentInstanceTraitsGroundedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.HatchingStyleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsHatchingStyleTrait, kTraitsComponentInstanceTraitsHatchingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialResolutionTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsMaterialResolutionTrait, kTraitsComponentInstanceTraitsMaterialResolutionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsMaterialTrait, kTraitsComponentInstanceTraitsMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsOpacityTrait, kTraitsComponentInstanceTraitsOpacityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ProteinMaterialTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsProteinMaterialTrait, kTraitsComponentInstanceTraitsProteinMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleHandleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsRenderingStyleHandleTrait, kTraitsComponentInstanceTraitsRenderingStyleHandleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsRenderingStyleTrait, kTraitsComponentInstanceTraitsRenderingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsScalingTrait, kTraitsComponentInstanceTraitsScalingTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.SuppressedTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsSuppressedTrait, kTraitsComponentInstanceTraitsSuppressedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailOffsetTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailOffsetTrait, kTraitsComponentInstanceTraitsTrailOffsetTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailPointsTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailPointsTrait, kTraitsComponentInstanceTraitsTrailPointsTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailVisibleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailVisibleTrait, kTraitsComponentInstanceTraitsTrailVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTransformationTrait, kTraitsComponentInstanceTraitsTransformationTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsComponentInstanceTraitsVisibleTrait, kTraitsComponentInstanceTraitsVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.BackgroundTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsBackgroundTrait, kTraitsModelSheet3DTraitsBackgroundTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.DisplayModeTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsDisplayModeTrait, kTraitsModelSheet3DTraitsDisplayModeTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.FloorReflectionTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsFloorReflectionTrait, kTraitsModelSheet3DTraitsFloorReflectionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.GroundShadowTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsGroundShadowTrait, kTraitsModelSheet3DTraitsGroundShadowTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.IsolatedObjectsTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsIsolatedObjectsTrait, kTraitsModelSheet3DTraitsIsolatedObjectsTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.LightingModeTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsModelSheet3DTraitsLightingModeTrait, kTraitsModelSheet3DTraitsLightingModeTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.CapMaterialTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsCapMaterialTrait, kTraitsSectionPlaneTraitsCapMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.FlippedTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsFlippedTrait, kTraitsSectionPlaneTraitsFlippedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.NormalTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsNormalTrait, kTraitsSectionPlaneTraitsNormalTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.PositionTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsPositionTrait, kTraitsSectionPlaneTraitsPositionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.UnitedTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsUnitedTrait, kTraitsSectionPlaneTraitsUnitedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.VisibilityTrait), (uint)RegisteredCreationMethods.UsingConstructors, Globals.RegisteredTypes.TraitsSectionPlaneTraitsVisibilityTrait, kTraitsSectionPlaneTraitsVisibilityTrait);
        }

        public override Object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            switch (registeredType.FactoryTypeIdentifier)
            {
                case kEvaluatorsComponentDefinitionAbsolutePositionEvaluator: return new global::Autodesk.Catalyst.Components.Model.Evaluators.ComponentDefinitionAbsolutePositionEvaluator(context);
                case kAnnotations: return new global::Autodesk.Catalyst.Components.Model.Objects.Annotations(context);
                case kCamera: return new global::Autodesk.Catalyst.Components.Model.Objects.Camera(context);
                case kCameraSettings: return new global::Autodesk.Catalyst.Components.Model.Objects.CameraSettings(context);
                case kCameras: return new global::Autodesk.Catalyst.Components.Model.Objects.Cameras(context);
                case kCloudLightingMode: return new global::Autodesk.Catalyst.Components.Model.Objects.CloudLightingMode(context);
                case kComponentDefinition: return new global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition(context);
                case kComponentDefinitionObjectId: return new global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinitionObjectId(context);
                case kComponentInstance: return new global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstance(context);
                case kComponentInstanceOccurrence: return new global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstanceOccurrence(context);
                case kComponentInstances: return new global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstances(context);
                case kDimensionText: return new global::Autodesk.Catalyst.Components.Model.Objects.DimensionText(context);
                case kDimensions: return new global::Autodesk.Catalyst.Components.Model.Objects.Dimensions(context);
                case kGrid: return new global::Autodesk.Catalyst.Components.Model.Objects.Grid(context);
                case kHeadlightLightingMode: return new global::Autodesk.Catalyst.Components.Model.Objects.HeadlightLightingMode(context);
                case kImage: return new global::Autodesk.Catalyst.Components.Model.Objects.Image(context);
                case kImages: return new global::Autodesk.Catalyst.Components.Model.Objects.Images(context);
                case kLight: return new global::Autodesk.Catalyst.Components.Model.Objects.Light(context);
                case kLights: return new global::Autodesk.Catalyst.Components.Model.Objects.Lights(context);
                case kModelBlock: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelBlock(context);
                case kModelDocument: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelDocument(context);
                case kModelSheet2D: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet2D(context);
                case kModelSheet3D: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D(context);
                case kPartsList: return new global::Autodesk.Catalyst.Components.Model.Objects.PartsList(context);
                case kPartsListComponentItem: return new global::Autodesk.Catalyst.Components.Model.Objects.PartsListComponentItem(context);
                case kPartsListItems: return new global::Autodesk.Catalyst.Components.Model.Objects.PartsListItems(context);
                case kSectionGroup: return new global::Autodesk.Catalyst.Components.Model.Objects.SectionGroup(context);
                case kSectionPlane: return new global::Autodesk.Catalyst.Components.Model.Objects.SectionPlane(context);
                case kSectionPlanes: return new global::Autodesk.Catalyst.Components.Model.Objects.SectionPlanes(context);
                case kSunLightingMode: return new global::Autodesk.Catalyst.Components.Model.Objects.SunLightingMode(context);
                case kSymbol2dCollection: return new global::Autodesk.Catalyst.Components.Model.Objects.Symbol2dCollection(context);
                case kTableView: return new global::Autodesk.Catalyst.Components.Model.Objects.TableView(context);
                case kViewCell: return new global::Autodesk.Catalyst.Components.Model.Objects.ViewCell(context);
                case kVisualizationSettings: return new global::Autodesk.Catalyst.Components.Model.Objects.VisualizationSettings(context);
                case kWorkPoint: return new global::Autodesk.Catalyst.Components.Model.Objects.WorkPoint(context);
                case kHomeViewSettings: return new global::Autodesk.Catalyst.Components.Model.Settings.HomeViewSettings(context);
                case kTraitsAnnotationPlaneTraitsVisibilityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits.VisibilityTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialResolutionTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsOpacityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.ProteinMaterialTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.RenderingStyleTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.TrailVisibleTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.VisibleTrait(context);
                case kTraitsComponentInstanceTraitsEnabledTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.EnabledTrait(context);
                case kTraitsComponentInstanceTraitsGroundedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.GroundedTrait(context);
                case kTraitsComponentInstanceTraitsHatchingStyleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.HatchingStyleTrait(context);
                case kTraitsComponentInstanceTraitsMaterialResolutionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialResolutionTrait(context);
                case kTraitsComponentInstanceTraitsMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait(context);
                case kTraitsComponentInstanceTraitsOpacityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait(context);
                case kTraitsComponentInstanceTraitsProteinMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ProteinMaterialTrait(context);
                case kTraitsComponentInstanceTraitsRenderingStyleHandleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleHandleTrait(context);
                case kTraitsComponentInstanceTraitsRenderingStyleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleTrait(context);
                case kTraitsComponentInstanceTraitsScalingTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait(context);
                case kTraitsComponentInstanceTraitsSuppressedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.SuppressedTrait(context);
                case kTraitsComponentInstanceTraitsTrailOffsetTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailOffsetTrait(context);
                case kTraitsComponentInstanceTraitsTrailPointsTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailPointsTrait(context);
                case kTraitsComponentInstanceTraitsTrailVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailVisibleTrait(context);
                case kTraitsComponentInstanceTraitsTransformationTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait(context);
                case kTraitsComponentInstanceTraitsVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait(context);
                case kTraitsModelSheet3DTraitsBackgroundTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.BackgroundTrait(context);
                case kTraitsModelSheet3DTraitsDisplayModeTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.DisplayModeTrait(context);
                case kTraitsModelSheet3DTraitsFloorReflectionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.FloorReflectionTrait(context);
                case kTraitsModelSheet3DTraitsGroundShadowTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.GroundShadowTrait(context);
                case kTraitsModelSheet3DTraitsIsolatedObjectsTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.IsolatedObjectsTrait(context);
                case kTraitsModelSheet3DTraitsLightingModeTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.LightingModeTrait(context);
                case kTraitsSectionPlaneTraitsCapMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.CapMaterialTrait(context);
                case kTraitsSectionPlaneTraitsFlippedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.FlippedTrait(context);
                case kTraitsSectionPlaneTraitsNormalTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.NormalTrait(context);
                case kTraitsSectionPlaneTraitsPositionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.PositionTrait(context);
                case kTraitsSectionPlaneTraitsUnitedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.UnitedTrait(context);
                case kTraitsSectionPlaneTraitsVisibilityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.VisibilityTrait(context);
            }
            return null;
        }
    }
}
