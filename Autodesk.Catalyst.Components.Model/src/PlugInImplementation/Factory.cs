/*
 * Rebuilds the model assembly's objects from a small per-type number. The constructor registers 91
 * types with a RegisteredTypes collection. Each call passes the CLR type, its version and GUID
 * string from PlugIn.Globals, and a private number from 1 to 91. Create later receives a
 * RegisteredType, switches on its FactoryTypeIdentifier and calls the matching constructor with
 * the activation context. Instance holds one factory built when Factory is first used. The Globals
 * entries, the constants, the Register calls and the Create cases must stay in step, so a type
 * added to one needs the other three.
 */
using System;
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
        /// <summary>
        /// The numbers start at 1, so no type answers to 0, and Create returns null for it. They
        /// must stay distinct: two equal values would make two case labels equal, which the
        /// compiler rejects.
        /// </summary>
        private const uint kEvaluatorsComponentDefinitionAbsolutePositionEvaluator = 1;
        /// <summary>
        /// This number and the version are unrelated values. Both happen to be 2 for Annotations,
        /// whereas Image has number 18 and version 2, and Dimensions has number 15 and version 1.
        /// </summary>
        private const uint kAnnotations = 2;
        private const uint kCamera = 3;
        private const uint kCameraSettings = 4;
        private const uint kCameras = 5;
        /// <summary>
        /// The three lighting mode types are numbered apart, CloudLightingMode at 6,
        /// HeadlightLightingMode at 17 and SunLightingMode at 32, because the numbers follow name
        /// order rather than grouping by kind.
        /// </summary>
        private const uint kCloudLightingMode = 6;
        private const uint kComponentDefinition = 7;
        private const uint kComponentDefinitionObjectId = 8;
        private const uint kComponentInstance = 9;
        private const uint kComponentInstanceOccurrence = 10;
        private const uint kComponentInstances = 11;
        private const uint kDataColumn = 12;
        private const uint kDataRow = 13;
        private const uint kDimensionText = 14;
        private const uint kDimensions = 15;
        private const uint kGrid = 16;
        private const uint kHeadlightLightingMode = 17;
        private const uint kImage = 18;
        private const uint kImages = 19;
        private const uint kLight = 20;
        private const uint kLights = 21;
        private const uint kModelBlock = 22;
        /// <summary>
        /// ModelDocument, 23, is an ordinary entry in the switch; nothing in Create treats it
        /// differently from the objects it may contain.
        /// </summary>
        private const uint kModelDocument = 23;
        private const uint kModelSheet2D = 24;
        private const uint kModelSheet3D = 25;
        private const uint kPartsList = 26;
        private const uint kPartsListComponentItem = 27;
        private const uint kPartsListItems = 28;
        private const uint kSectionGroup = 29;
        private const uint kSectionPlane = 30;
        private const uint kSectionPlanes = 31;
        private const uint kSunLightingMode = 32;
        private const uint kSymbol2dCollection = 33;
        private const uint kTableMaster = 34;
        private const uint kTableView = 35;
        private const uint kTableViews = 36;
        private const uint kViewCell = 37;
        private const uint kViewColumn = 38;
        private const uint kViewRow = 39;
        private const uint kVisualizationSettings = 40;
        private const uint kWorkAxis = 41;
        private const uint kWorkPoint = 42;
        private const uint kObjectsModelGeometriesSymbol2d = 43;
        /// <summary>
        /// Up to here the numbers follow the order of the Globals lists one for one. In Globals,
        /// RenderingStyleSettings comes next, but it gets 90, and the traits take 45 onward.
        /// </summary>
        private const uint kHomeViewSettings = 44;
        /// <summary>
        /// Trait numbers run from 45 to 89 by owner: annotation plane, camera, component instance
        /// occurrence, component instance, model sheet 3D and section plane.
        /// </summary>
        private const uint kTraitsAnnotationPlaneTraitsVisibilityTrait = 45;
        private const uint kTraitsCameraTraitsFarTrait = 46;
        private const uint kTraitsCameraTraitsHeightTrait = 47;
        private const uint kTraitsCameraTraitsNearTrait = 48;
        private const uint kTraitsCameraTraitsPositionTrait = 49;
        private const uint kTraitsCameraTraitsProjectionTrait = 50;
        private const uint kTraitsCameraTraitsTargetTrait = 51;
        private const uint kTraitsCameraTraitsUpTrait = 52;
        /// <summary>
        /// The eight camera traits take 46 to 53 in name order, from FarTrait to WidthTrait.
        /// </summary>
        private const uint kTraitsCameraTraitsWidthTrait = 53;
        private const uint kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait = 54;
        private const uint kTraitsComponentInstanceOccurrenceTraitsMaterialTrait = 55;
        private const uint kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait = 56;
        private const uint kTraitsComponentInstanceOccurrenceTraitsOpacityTrait = 57;
        private const uint kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait = 58;
        private const uint kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait = 59;
        private const uint kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait = 60;
        /// <summary>
        /// After the occurrence VisibleTrait at 61, the instance traits start at 62. The occurrence
        /// InclusionTrait, which Globals lists between them, is numbered 91 instead.
        /// </summary>
        private const uint kTraitsComponentInstanceOccurrenceTraitsVisibleTrait = 61;
        private const uint kTraitsComponentInstanceTraitsEnabledTrait = 62;
        private const uint kTraitsComponentInstanceTraitsGroundedTrait = 63;
        private const uint kTraitsComponentInstanceTraitsHatchingStyleTrait = 64;
        /// <summary>
        /// MaterialResolutionTrait appears twice, here at 65 for ComponentInstanceTraits and at 54
        /// for ComponentInstanceOccurrenceTraits. They are distinct types and keep distinct
        /// numbers.
        /// </summary>
        private const uint kTraitsComponentInstanceTraitsMaterialResolutionTrait = 65;
        private const uint kTraitsComponentInstanceTraitsMaterialTrait = 66;
        private const uint kTraitsComponentInstanceTraitsOpacityTrait = 67;
        private const uint kTraitsComponentInstanceTraitsProteinMaterialTrait = 68;
        private const uint kTraitsComponentInstanceTraitsRenderingStyleHandleTrait = 69;
        private const uint kTraitsComponentInstanceTraitsRenderingStyleTrait = 70;
        private const uint kTraitsComponentInstanceTraitsScalingTrait = 71;
        private const uint kTraitsComponentInstanceTraitsSuppressedTrait = 72;
        private const uint kTraitsComponentInstanceTraitsTrailOffsetTrait = 73;
        private const uint kTraitsComponentInstanceTraitsTrailPointsTrait = 74;
        private const uint kTraitsComponentInstanceTraitsTrailVisibleTrait = 75;
        private const uint kTraitsComponentInstanceTraitsTransformationTrait = 76;
        private const uint kTraitsComponentInstanceTraitsVisibleTrait = 77;
        private const uint kTraitsModelSheet3DTraitsBackgroundTrait = 78;
        private const uint kTraitsModelSheet3DTraitsDisplayModeTrait = 79;
        private const uint kTraitsModelSheet3DTraitsFloorReflectionTrait = 80;
        private const uint kTraitsModelSheet3DTraitsGroundShadowTrait = 81;
        private const uint kTraitsModelSheet3DTraitsIsolatedObjectsTrait = 82;
        private const uint kTraitsModelSheet3DTraitsLightingModeTrait = 83;
        private const uint kTraitsSectionPlaneTraitsCapMaterialTrait = 84;
        private const uint kTraitsSectionPlaneTraitsFlippedTrait = 85;
        private const uint kTraitsSectionPlaneTraitsNormalTrait = 86;
        private const uint kTraitsSectionPlaneTraitsPositionTrait = 87;
        private const uint kTraitsSectionPlaneTraitsUnitedTrait = 88;
        /// <summary>
        /// 89 is the highest number that still follows the list order.
        /// </summary>
        private const uint kTraitsSectionPlaneTraitsVisibilityTrait = 89;
        /// <summary>
        /// RenderingStyleSettings and the occurrence InclusionTrait take 90 and 91, even though
        /// their Register calls and Create cases sit earlier, beside HomeViewSettings and the
        /// occurrence VisibleTrait. The next unused number is 92.
        /// </summary>
        private const uint kRenderingStyleSettings = 90;
        private const uint kTraitsComponentInstanceOccurrenceTraitsInclusionTrait = 91;
        #endregion

        /// <summary>
        /// Created by the static field initializer, so the 91 registrations run the first time
        /// Factory is used. The field is public and writable, and calling new Factory() elsewhere
        /// builds a second, separate RegisteredTypes with the same entries.
        /// </summary>
        public static Factory Instance = new Factory();

        /// <summary>
        /// Set once, in the constructor, and never replaced afterwards.
        /// </summary>
        private RegisteredTypes mRegisteredTypes;

        /// <summary>
        /// Reads Globals.RegisteredTypeFactories.Default on each call instead of caching it, so
        /// every Factory instance reports the same GUID.
        /// </summary>
        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        /// <summary>
        /// Returns the field itself, so a caller holding it reaches the very collection the
        /// constructor filled, including anything registered through it later.
        /// </summary>
        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        /// <summary>
        /// The Register calls follow the Globals order, not number order. The call for 91 runs
        /// before the one for 62, and the call for 90 runs right after the one for 44. Each call
        /// passes this factory, the type, the version, the GUID string and the number, in that
        /// order.
        /// </summary>
        public Factory()
        {
            // Must exist before the first Register call, which adds to it. Called on a null field,
            // Register would throw a NullReferenceException.
            mRegisteredTypes = new RegisteredTypes();
            // Trace of the first entry: ComponentDefinitionAbsolutePositionEvaluator is registered
            // with version 0, its GUID string from Globals and number 1. A later Create whose
            // FactoryTypeIdentifier is 1 lands on the first case and returns a new evaluator built
            // from the context.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Evaluators.ComponentDefinitionAbsolutePositionEvaluator), Globals.RegisteredTypeVersions.EvaluatorsComponentDefinitionAbsolutePositionEvaluator, Globals.RegisteredTypes.EvaluatorsComponentDefinitionAbsolutePositionEvaluator, kEvaluatorsComponentDefinitionAbsolutePositionEvaluator);
            // Annotations goes in with version 2. The version is handed to Register only; Create
            // never reads it.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Annotations), Globals.RegisteredTypeVersions.Annotations, Globals.RegisteredTypes.Annotations, kAnnotations);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Camera), Globals.RegisteredTypeVersions.Camera, Globals.RegisteredTypes.Camera, kCamera);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.CameraSettings), Globals.RegisteredTypeVersions.CameraSettings, Globals.RegisteredTypes.CameraSettings, kCameraSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Cameras), Globals.RegisteredTypeVersions.Cameras, Globals.RegisteredTypes.Cameras, kCameras);
            // Each lighting mode type registers on its own line with version 0. Adding a mode
            // means a new constant, Globals entries, a call here and a case in Create.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.CloudLightingMode), Globals.RegisteredTypeVersions.CloudLightingMode, Globals.RegisteredTypes.CloudLightingMode, kCloudLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition), Globals.RegisteredTypeVersions.ComponentDefinition, Globals.RegisteredTypes.ComponentDefinition, kComponentDefinition);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentDefinitionObjectId), Globals.RegisteredTypeVersions.ComponentDefinitionObjectId, Globals.RegisteredTypes.ComponentDefinitionObjectId, kComponentDefinitionObjectId);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstance), Globals.RegisteredTypeVersions.ComponentInstance, Globals.RegisteredTypes.ComponentInstance, kComponentInstance);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstanceOccurrence), Globals.RegisteredTypeVersions.ComponentInstanceOccurrence, Globals.RegisteredTypes.ComponentInstanceOccurrence, kComponentInstanceOccurrence);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ComponentInstances), Globals.RegisteredTypeVersions.ComponentInstances, Globals.RegisteredTypes.ComponentInstances, kComponentInstances);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.DataColumn), Globals.RegisteredTypeVersions.DataColumn, Globals.RegisteredTypes.DataColumn, kDataColumn);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.DataRow), Globals.RegisteredTypeVersions.DataRow, Globals.RegisteredTypes.DataRow, kDataRow);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.DimensionText), Globals.RegisteredTypeVersions.DimensionText, Globals.RegisteredTypes.DimensionText, kDimensionText);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Dimensions), Globals.RegisteredTypeVersions.Dimensions, Globals.RegisteredTypes.Dimensions, kDimensions);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Grid), Globals.RegisteredTypeVersions.Grid, Globals.RegisteredTypes.Grid, kGrid);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.HeadlightLightingMode), Globals.RegisteredTypeVersions.HeadlightLightingMode, Globals.RegisteredTypes.HeadlightLightingMode, kHeadlightLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Image), Globals.RegisteredTypeVersions.Image, Globals.RegisteredTypes.Image, kImage);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Images), Globals.RegisteredTypeVersions.Images, Globals.RegisteredTypes.Images, kImages);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Light), Globals.RegisteredTypeVersions.Light, Globals.RegisteredTypes.Light, kLight);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Lights), Globals.RegisteredTypeVersions.Lights, Globals.RegisteredTypes.Lights, kLights);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelBlock), Globals.RegisteredTypeVersions.ModelBlock, Globals.RegisteredTypes.ModelBlock, kModelBlock);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelDocument), Globals.RegisteredTypeVersions.ModelDocument, Globals.RegisteredTypes.ModelDocument, kModelDocument);
            // The two sheet types take numbers 24 and 25 and share version 2. Register receives
            // the RegisteredTypeVersions consts, never the ModelSheet enum.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet2D), Globals.RegisteredTypeVersions.ModelSheet2D, Globals.RegisteredTypes.ModelSheet2D, kModelSheet2D);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D), Globals.RegisteredTypeVersions.ModelSheet3D, Globals.RegisteredTypes.ModelSheet3D, kModelSheet3D);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsList), Globals.RegisteredTypeVersions.PartsList, Globals.RegisteredTypes.PartsList, kPartsList);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsListComponentItem), Globals.RegisteredTypeVersions.PartsListComponentItem, Globals.RegisteredTypes.PartsListComponentItem, kPartsListComponentItem);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.PartsListItems), Globals.RegisteredTypeVersions.PartsListItems, Globals.RegisteredTypes.PartsListItems, kPartsListItems);
            // SectionGroup and SectionPlane pass version 1 and SectionPlanes passes 0. Each of the
            // three carries its own version, even though they are registered side by side.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionGroup), Globals.RegisteredTypeVersions.SectionGroup, Globals.RegisteredTypes.SectionGroup, kSectionGroup);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionPlane), Globals.RegisteredTypeVersions.SectionPlane, Globals.RegisteredTypes.SectionPlane, kSectionPlane);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SectionPlanes), Globals.RegisteredTypeVersions.SectionPlanes, Globals.RegisteredTypes.SectionPlanes, kSectionPlanes);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.SunLightingMode), Globals.RegisteredTypeVersions.SunLightingMode, Globals.RegisteredTypes.SunLightingMode, kSunLightingMode);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.Symbol2dCollection), Globals.RegisteredTypeVersions.Symbol2dCollection, Globals.RegisteredTypes.Symbol2dCollection, kSymbol2dCollection);
            // TableMaster, TableView and TableViews register as three separate types, 34 to 36,
            // and only TableView passes a nonzero version.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.TableMaster), Globals.RegisteredTypeVersions.TableMaster, Globals.RegisteredTypes.TableMaster, kTableMaster);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.TableView), Globals.RegisteredTypeVersions.TableView, Globals.RegisteredTypes.TableView, kTableView);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.TableViews), Globals.RegisteredTypeVersions.TableViews, Globals.RegisteredTypes.TableViews, kTableViews);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ViewCell), Globals.RegisteredTypeVersions.ViewCell, Globals.RegisteredTypes.ViewCell, kViewCell);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ViewColumn), Globals.RegisteredTypeVersions.ViewColumn, Globals.RegisteredTypes.ViewColumn, kViewColumn);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ViewRow), Globals.RegisteredTypeVersions.ViewRow, Globals.RegisteredTypes.ViewRow, kViewRow);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.VisualizationSettings), Globals.RegisteredTypeVersions.VisualizationSettings, Globals.RegisteredTypes.VisualizationSettings, kVisualizationSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.WorkAxis), Globals.RegisteredTypeVersions.WorkAxis, Globals.RegisteredTypes.WorkAxis, kWorkAxis);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.WorkPoint), Globals.RegisteredTypeVersions.WorkPoint, Globals.RegisteredTypes.WorkPoint, kWorkPoint);
            // Number 43 goes with a type two namespace levels below the root,
            // Objects.ModelGeometries.Symbol2d, which the global:: qualified name spells out in
            // full.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Objects.ModelGeometries.Symbol2d), Globals.RegisteredTypeVersions.ObjectsModelGeometriesSymbol2d, Globals.RegisteredTypes.ObjectsModelGeometriesSymbol2d, kObjectsModelGeometriesSymbol2d);
            // The two Settings types register one after the other with numbers 44 and 90.
            // Neighbours in the call list need not have neighbouring numbers.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Settings.HomeViewSettings), Globals.RegisteredTypeVersions.HomeViewSettings, Globals.RegisteredTypes.HomeViewSettings, kHomeViewSettings);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Settings.RenderingStyleSettings), Globals.RegisteredTypeVersions.RenderingStyleSettings, Globals.RegisteredTypes.RenderingStyleSettings, kRenderingStyleSettings);
            // First trait registration, number 45. Every trait from here to the end passes version
            // 0.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits.VisibilityTrait), Globals.RegisteredTypeVersions.TraitsAnnotationPlaneTraitsVisibilityTrait, Globals.RegisteredTypes.TraitsAnnotationPlaneTraitsVisibilityTrait, kTraitsAnnotationPlaneTraitsVisibilityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.FarTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsFarTrait, Globals.RegisteredTypes.TraitsCameraTraitsFarTrait, kTraitsCameraTraitsFarTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.HeightTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsHeightTrait, Globals.RegisteredTypes.TraitsCameraTraitsHeightTrait, kTraitsCameraTraitsHeightTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.NearTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsNearTrait, Globals.RegisteredTypes.TraitsCameraTraitsNearTrait, kTraitsCameraTraitsNearTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.PositionTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsPositionTrait, Globals.RegisteredTypes.TraitsCameraTraitsPositionTrait, kTraitsCameraTraitsPositionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.ProjectionTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsProjectionTrait, Globals.RegisteredTypes.TraitsCameraTraitsProjectionTrait, kTraitsCameraTraitsProjectionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.TargetTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsTargetTrait, Globals.RegisteredTypes.TraitsCameraTraitsTargetTrait, kTraitsCameraTraitsTargetTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.UpTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsUpTrait, Globals.RegisteredTypes.TraitsCameraTraitsUpTrait, kTraitsCameraTraitsUpTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.WidthTrait), Globals.RegisteredTypeVersions.TraitsCameraTraitsWidthTrait, Globals.RegisteredTypes.TraitsCameraTraitsWidthTrait, kTraitsCameraTraitsWidthTrait);
            // Occurrence traits and instance traits reuse short names such as MaterialTrait,
            // OpacityTrait and VisibleTrait. Only the fully qualified typeof picks the right
            // class, so a copied line with the wrong namespace would register the other class
            // under this GUID and number.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialResolutionTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait, kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsMaterialTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsMaterialTrait, kTraitsComponentInstanceOccurrenceTraitsMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait, kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsOpacityTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsOpacityTrait, kTraitsComponentInstanceOccurrenceTraitsOpacityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.ProteinMaterialTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait, kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.RenderingStyleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait, kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.TrailVisibleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait, kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.VisibleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsVisibleTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsVisibleTrait, kTraitsComponentInstanceOccurrenceTraitsVisibleTrait);
            // InclusionTrait registers here, between the occurrence and instance traits, with
            // number 91; its Create case sits in the same position.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.InclusionTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceOccurrenceTraitsInclusionTrait, Globals.RegisteredTypes.TraitsComponentInstanceOccurrenceTraitsInclusionTrait, kTraitsComponentInstanceOccurrenceTraitsInclusionTrait);
            // Instance traits start here at 62 and run in name order to VisibleTrait at 77.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.EnabledTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsEnabledTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsEnabledTrait, kTraitsComponentInstanceTraitsEnabledTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.GroundedTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsGroundedTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsGroundedTrait, kTraitsComponentInstanceTraitsGroundedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.HatchingStyleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsHatchingStyleTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsHatchingStyleTrait, kTraitsComponentInstanceTraitsHatchingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialResolutionTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsMaterialResolutionTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsMaterialResolutionTrait, kTraitsComponentInstanceTraitsMaterialResolutionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsMaterialTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsMaterialTrait, kTraitsComponentInstanceTraitsMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsOpacityTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsOpacityTrait, kTraitsComponentInstanceTraitsOpacityTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ProteinMaterialTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsProteinMaterialTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsProteinMaterialTrait, kTraitsComponentInstanceTraitsProteinMaterialTrait);
            // RenderingStyleHandleTrait and RenderingStyleTrait are separate registrations, 69 and
            // 70, each with its own GUID string and version.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleHandleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsRenderingStyleHandleTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsRenderingStyleHandleTrait, kTraitsComponentInstanceTraitsRenderingStyleHandleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.RenderingStyleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsRenderingStyleTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsRenderingStyleTrait, kTraitsComponentInstanceTraitsRenderingStyleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsScalingTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsScalingTrait, kTraitsComponentInstanceTraitsScalingTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.SuppressedTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsSuppressedTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsSuppressedTrait, kTraitsComponentInstanceTraitsSuppressedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailOffsetTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsTrailOffsetTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailOffsetTrait, kTraitsComponentInstanceTraitsTrailOffsetTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailPointsTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsTrailPointsTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailPointsTrait, kTraitsComponentInstanceTraitsTrailPointsTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TrailVisibleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsTrailVisibleTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTrailVisibleTrait, kTraitsComponentInstanceTraitsTrailVisibleTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsTransformationTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsTransformationTrait, kTraitsComponentInstanceTraitsTransformationTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait), Globals.RegisteredTypeVersions.TraitsComponentInstanceTraitsVisibleTrait, Globals.RegisteredTypes.TraitsComponentInstanceTraitsVisibleTrait, kTraitsComponentInstanceTraitsVisibleTrait);
            // The six model sheet 3D traits, numbers 78 to 83.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.BackgroundTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsBackgroundTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsBackgroundTrait, kTraitsModelSheet3DTraitsBackgroundTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.DisplayModeTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsDisplayModeTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsDisplayModeTrait, kTraitsModelSheet3DTraitsDisplayModeTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.FloorReflectionTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsFloorReflectionTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsFloorReflectionTrait, kTraitsModelSheet3DTraitsFloorReflectionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.GroundShadowTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsGroundShadowTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsGroundShadowTrait, kTraitsModelSheet3DTraitsGroundShadowTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.IsolatedObjectsTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsIsolatedObjectsTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsIsolatedObjectsTrait, kTraitsModelSheet3DTraitsIsolatedObjectsTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.LightingModeTrait), Globals.RegisteredTypeVersions.TraitsModelSheet3DTraitsLightingModeTrait, Globals.RegisteredTypes.TraitsModelSheet3DTraitsLightingModeTrait, kTraitsModelSheet3DTraitsLightingModeTrait);
            // Section plane traits, 84 to 89, close the list. Their VisibilityTrait shares its
            // short name with the annotation plane trait at 45, but not its number or GUID.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.CapMaterialTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsCapMaterialTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsCapMaterialTrait, kTraitsSectionPlaneTraitsCapMaterialTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.FlippedTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsFlippedTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsFlippedTrait, kTraitsSectionPlaneTraitsFlippedTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.NormalTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsNormalTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsNormalTrait, kTraitsSectionPlaneTraitsNormalTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.PositionTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsPositionTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsPositionTrait, kTraitsSectionPlaneTraitsPositionTrait);
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.UnitedTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsUnitedTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsUnitedTrait, kTraitsSectionPlaneTraitsUnitedTrait);
            // Last call; by now Register has been called 91 times, once per constant above.
            mRegisteredTypes.Register(this, typeof(global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.VisibilityTrait), Globals.RegisteredTypeVersions.TraitsSectionPlaneTraitsVisibilityTrait, Globals.RegisteredTypes.TraitsSectionPlaneTraitsVisibilityTrait, kTraitsSectionPlaneTraitsVisibilityTrait);
        }

        /// <summary>
        /// Only FactoryTypeIdentifier is read from registeredType. The context passes through
        /// unchanged to whichever constructor is chosen, so each new object sets itself up in its
        /// own constructor, not here.
        /// </summary>
        public override Object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            // Each case returns at once, so no case falls through. The case order copies the
            // Register order, but only the values decide which constructor runs.
            switch (registeredType.FactoryTypeIdentifier)
            {
                // For example, an identifier of 1 returns a new
                // ComponentDefinitionAbsolutePositionEvaluator, and an identifier of 2 matches the
                // next case and returns a new Annotations.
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
                case kDataColumn: return new global::Autodesk.Catalyst.Components.Model.Objects.DataColumn(context);
                case kDataRow: return new global::Autodesk.Catalyst.Components.Model.Objects.DataRow(context);
                case kDimensionText: return new global::Autodesk.Catalyst.Components.Model.Objects.DimensionText(context);
                case kDimensions: return new global::Autodesk.Catalyst.Components.Model.Objects.Dimensions(context);
                case kGrid: return new global::Autodesk.Catalyst.Components.Model.Objects.Grid(context);
                case kHeadlightLightingMode: return new global::Autodesk.Catalyst.Components.Model.Objects.HeadlightLightingMode(context);
                case kImage: return new global::Autodesk.Catalyst.Components.Model.Objects.Image(context);
                case kImages: return new global::Autodesk.Catalyst.Components.Model.Objects.Images(context);
                case kLight: return new global::Autodesk.Catalyst.Components.Model.Objects.Light(context);
                case kLights: return new global::Autodesk.Catalyst.Components.Model.Objects.Lights(context);
                case kModelBlock: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelBlock(context);
                // Number 23 yields a new ModelDocument. Like every other case, it builds a fresh
                // object with new on each call, so two calls never return the same instance.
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
                case kTableMaster: return new global::Autodesk.Catalyst.Components.Model.Objects.TableMaster(context);
                case kTableView: return new global::Autodesk.Catalyst.Components.Model.Objects.TableView(context);
                case kTableViews: return new global::Autodesk.Catalyst.Components.Model.Objects.TableViews(context);
                case kViewCell: return new global::Autodesk.Catalyst.Components.Model.Objects.ViewCell(context);
                case kViewColumn: return new global::Autodesk.Catalyst.Components.Model.Objects.ViewColumn(context);
                case kViewRow: return new global::Autodesk.Catalyst.Components.Model.Objects.ViewRow(context);
                case kVisualizationSettings: return new global::Autodesk.Catalyst.Components.Model.Objects.VisualizationSettings(context);
                case kWorkAxis: return new global::Autodesk.Catalyst.Components.Model.Objects.WorkAxis(context);
                case kWorkPoint: return new global::Autodesk.Catalyst.Components.Model.Objects.WorkPoint(context);
                case kObjectsModelGeometriesSymbol2d: return new global::Autodesk.Catalyst.Components.Model.Objects.ModelGeometries.Symbol2d(context);
                // Numbers 44 and 90 both lead into the Settings namespace, to HomeViewSettings and
                // RenderingStyleSettings. Their cases are adjacent even though their values are
                // not.
                case kHomeViewSettings: return new global::Autodesk.Catalyst.Components.Model.Settings.HomeViewSettings(context);
                case kRenderingStyleSettings: return new global::Autodesk.Catalyst.Components.Model.Settings.RenderingStyleSettings(context);
                case kTraitsAnnotationPlaneTraitsVisibilityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits.VisibilityTrait(context);
                case kTraitsCameraTraitsFarTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.FarTrait(context);
                case kTraitsCameraTraitsHeightTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.HeightTrait(context);
                case kTraitsCameraTraitsNearTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.NearTrait(context);
                // Camera trait cases, 46 to 53, each build the trait class of the same name under
                // Traits.CameraTraits.
                case kTraitsCameraTraitsPositionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.PositionTrait(context);
                case kTraitsCameraTraitsProjectionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.ProjectionTrait(context);
                case kTraitsCameraTraitsTargetTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.TargetTrait(context);
                case kTraitsCameraTraitsUpTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.UpTrait(context);
                case kTraitsCameraTraitsWidthTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.CameraTraits.WidthTrait(context);
                // Cases 54 to 61 and 91 build occurrence traits. The namespace in each new
                // expression must match the one in the Register call with the same number;
                // otherwise Create would return a different class from the one registered.
                case kTraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialResolutionTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsOpacityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.ProteinMaterialTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.RenderingStyleTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.TrailVisibleTrait(context);
                case kTraitsComponentInstanceOccurrenceTraitsVisibleTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.VisibleTrait(context);
                // Value 91 sits here, after 61, in the same place as its Register call.
                case kTraitsComponentInstanceOccurrenceTraitsInclusionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.InclusionTrait(context);
                // Cases 62 to 77 build component instance traits.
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
                // Model sheet 3D trait cases, 78 to 83.
                case kTraitsModelSheet3DTraitsBackgroundTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.BackgroundTrait(context);
                case kTraitsModelSheet3DTraitsDisplayModeTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.DisplayModeTrait(context);
                case kTraitsModelSheet3DTraitsFloorReflectionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.FloorReflectionTrait(context);
                case kTraitsModelSheet3DTraitsGroundShadowTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.GroundShadowTrait(context);
                case kTraitsModelSheet3DTraitsIsolatedObjectsTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.IsolatedObjectsTrait(context);
                case kTraitsModelSheet3DTraitsLightingModeTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits.LightingModeTrait(context);
                // Section plane trait cases, 84 to 89.
                case kTraitsSectionPlaneTraitsCapMaterialTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.CapMaterialTrait(context);
                case kTraitsSectionPlaneTraitsFlippedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.FlippedTrait(context);
                case kTraitsSectionPlaneTraitsNormalTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.NormalTrait(context);
                case kTraitsSectionPlaneTraitsPositionTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.PositionTrait(context);
                case kTraitsSectionPlaneTraitsUnitedTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.UnitedTrait(context);
                // Last case, 89. The value 0, and any value from 92 upward, matches no case.
                case kTraitsSectionPlaneTraitsVisibilityTrait: return new global::Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits.VisibilityTrait(context);
            }
            // Reached for any identifier outside 1 to 91, so the caller gets null instead of an
            // exception and has to cope with a null result.
            return null;
        }
    }
}
