/*
 * Gathers the constants the model assembly registers itself under. These are its own simple name,
 * the GUID of its type factory, the name of the table view event group and, for each of 91
 * registered types, a GUID string in RegisteredTypes and a version number in
 * RegisteredTypeVersions under the same member name. PlugInImplementation.Factory reads the
 * factory GUID and pairs each GUID and version by name in its calls to RegisteredTypes.Register,
 * adding a small number of its own per type. A type added to one of the two lists therefore needs
 * an entry of the same name in the other, plus a Register call and a Create case in Factory.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Model
{
    public partial class PlugIn
    {
        /// <summary>
        /// Names, identifiers and storage versions of the model assembly.
        /// </summary>
        public class Globals
        {
            /// <summary>
            /// Computed once, when Globals is first used. GetExecutingAssembly returns the assembly
            /// that holds this code, so the value is that assembly's simple name, without version
            /// or culture, and it changes if the assembly is renamed.
            /// </summary>
            public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

            /// <summary>
            /// A nested class with a single member, so callers such as Factory name the GUID as
            /// Globals.RegisteredTypeFactories.Default.
            /// </summary>
            public class RegisteredTypeFactories
            {
                /// <summary>
                /// Parsed from the braced string when RegisteredTypeFactories is first used.
                /// Factory.UniqueIdentifier returns this field on every read. The field is not
                /// readonly, so an assignment made anywhere would change what the factory reports.
                /// </summary>
                public static Guid Default = new Guid("{6A1D3C52-0F64-4B7E-9C1A-3E58B0D27F41}");
            }

            /// <summary>
            /// Event objects of this assembly, under the names the event manager holds them by.
            /// </summary>
            public class RegisteredEvents
            {
                /// <summary>
                /// Wraps its constant in a class of its own so that callers write
                /// RegisteredEvents.TableViewEvents.UniqueId; no other event group has an entry
                /// here.
                /// </summary>
                public class TableViewEvents
                {
                    /// <summary>
                    /// A const, so its text is copied into each assembly that reads it when that
                    /// assembly is compiled; a changed name reaches those assemblies only after
                    /// they are rebuilt.
                    /// </summary>
                    public const string UniqueId = "Catalyst-Events-TableView";
                }
            }

            /// <summary>
            /// Member names join the namespace segments below the assembly root with the type name,
            /// as the typeof calls in Factory show:
            /// Evaluators.ComponentDefinitionAbsolutePositionEvaluator becomes
            /// EvaluatorsComponentDefinitionAbsolutePositionEvaluator and
            /// Traits.CameraTraits.FarTrait becomes TraitsCameraTraitsFarTrait. Types directly
            /// under Objects and Settings drop that segment. Values are GUIDs written as braced
            /// strings and reach Register as strings.
            /// </summary>
            public class RegisteredTypes
            {
                /// <summary>
                /// The only entry from the Evaluators namespace; Factory gives it number 1, the
                /// lowest it uses.
                /// </summary>
                public const string EvaluatorsComponentDefinitionAbsolutePositionEvaluator = "{F8C902CD-5BE6-5B29-9D46-009664E3C61A}";
                public const string Annotations = "{F704B443-3411-5B2B-90B2-C1908EAB447E}";
                public const string Camera = "{86DE17EB-CB87-5959-94E9-75E4EA46C4C8}";
                public const string CameraSettings = "{CDF44BD7-F4F4-5277-AB0C-3918DDCAB0A0}";
                public const string Cameras = "{96B23CEF-0AE5-5ACE-A12B-5FAC12DA2B76}";
                public const string CloudLightingMode = "{6B9B23FA-796C-58C6-AC05-3E3CC33165CD}";
                public const string ComponentDefinition = "{28FF067D-A87E-5546-8578-AB3D9175C58C}";
                public const string ComponentDefinitionObjectId = "{9E8BA2F6-2DBD-5695-811A-DE27F0107CE9}";
                public const string ComponentInstance = "{C9C48C1C-650A-5393-9559-9D3019E204E0}";
                public const string ComponentInstanceOccurrence = "{07EB5D4F-260B-541F-A462-AEAC7B6EB1E1}";
                public const string ComponentInstances = "{D3C99329-A965-5DB9-A945-B27F4E475A65}";
                public const string DataColumn = "{DABE29D7-3139-5D49-9923-C780F80A6D0F}";
                public const string DataRow = "{AFCB9A1F-DF41-528C-A228-7CCD1752FE3F}";
                public const string DimensionText = "{C99F6608-E791-53F5-9579-F26BC28A20CC}";
                public const string Dimensions = "{2E52CA0E-47AA-5619-91D9-76F629A069F3}";
                public const string Grid = "{473122A5-9992-5DDC-BDFC-C38DFED65AAF}";
                public const string HeadlightLightingMode = "{FEB7499F-8EDB-5F7E-B58A-9D95CD84D6DF}";
                public const string Image = "{B1036D2F-D4D9-574A-AFC1-672B82A6A13B}";
                public const string Images = "{4FD1DF80-44AA-50F6-BC04-E8920500DEEC}";
                public const string Light = "{910521BD-11B4-55FD-94FB-A71D4B970F2B}";
                public const string Lights = "{1EDE5370-ED0B-5574-9790-E6FF7A60E77E}";
                public const string ModelBlock = "{14979D04-31A1-53C9-8282-267C6DE21635}";
                public const string ModelDocument = "{91470464-BFFC-5F7E-84EB-945EECD08D81}";
                public const string ModelSheet2D = "{008FFB51-38AD-5993-A116-81539C1C40F2}";
                public const string ModelSheet3D = "{2FDEAC8C-1B25-5205-A432-233AB024E7B6}";
                public const string PartsList = "{80A60C20-3070-5D22-8B43-890B1664FAD0}";
                public const string PartsListComponentItem = "{22454A93-D299-5AD3-AA3A-5F625A00D964}";
                public const string PartsListItems = "{BD596B4B-8E52-5E67-BFFF-E1DFFF6DBA9F}";
                public const string SectionGroup = "{1B738C0B-4195-53D6-95C6-C354956F25F7}";
                public const string SectionPlane = "{6355563B-293A-5E79-A4AF-A2926208303C}";
                public const string SectionPlanes = "{27A3CE8A-9A1C-544D-922B-6725AD4A795C}";
                public const string SunLightingMode = "{B5A9271B-E65A-58FC-AD9E-D2602A537FCF}";
                public const string Symbol2dCollection = "{2C51103D-E5AC-5C82-BA01-A97B197313B4}";
                public const string TableMaster = "{23B88896-BD4B-5366-A0FA-13AB2947147A}";
                public const string TableView = "{F2D3E9FB-5E3A-5399-81C6-2112912FDA6D}";
                public const string TableViews = "{908DA134-EA23-5F29-82D3-34A324E6AB50}";
                public const string ViewCell = "{BAA0A2A9-4E71-5188-8B5E-140C2AAC68FF}";
                public const string ViewColumn = "{B74CBE51-A06E-504A-8017-F2811BE067ED}";
                public const string ViewRow = "{174EDF49-F022-547E-83D5-3BA8680208FD}";
                public const string VisualizationSettings = "{E6BD5034-F9E8-51C4-83B4-6EF014B7B98C}";
                public const string WorkAxis = "{13CEDD5A-4C90-502E-9166-089238DE3EBF}";
                public const string WorkPoint = "{BC85875E-CD18-5702-BED1-B5DF322E7258}";
                /// <summary>
                /// Unlike the other Objects types, this name keeps both segments of
                /// Objects.ModelGeometries.Symbol2d.
                /// </summary>
                public const string ObjectsModelGeometriesSymbol2d = "{9513E044-6937-5FD9-BD4C-A78F24FC53B5}";
                /// <summary>
                /// HomeViewSettings and RenderingStyleSettings come from the Settings namespace but
                /// carry no Settings prefix. Factory numbers them 44 and 90, so a position in this
                /// list says nothing about a factory number.
                /// </summary>
                public const string HomeViewSettings = "{64EDED17-6214-57C2-8D8B-374EAF256B17}";
                public const string RenderingStyleSettings = "{A9BEA4ED-8F6B-588C-9D36-7314F6331C51}";
                /// <summary>
                /// From here to the end the entries are traits, grouped by their owner class. The
                /// same short name occurs under several owners, such as VisibilityTrait under
                /// AnnotationPlaneTraits and SectionPlaneTraits, or MaterialTrait under both
                /// component instance groups, and the prefix keeps the constants apart.
                /// </summary>
                public const string TraitsAnnotationPlaneTraitsVisibilityTrait = "{1A077305-AE63-5BB0-9D0C-FBFF432F973F}";
                public const string TraitsCameraTraitsFarTrait = "{5901769B-1988-5028-85F9-48688FDF9465}";
                public const string TraitsCameraTraitsHeightTrait = "{07D79404-110E-5CDE-9EB4-387AC6B09B28}";
                public const string TraitsCameraTraitsNearTrait = "{115C396C-13CC-5E64-9015-9142AB3F04D2}";
                public const string TraitsCameraTraitsPositionTrait = "{F610EA13-F169-513A-8167-D695605BB1C9}";
                public const string TraitsCameraTraitsProjectionTrait = "{70A88DEC-D487-58FC-B140-2C65BBB6DB55}";
                public const string TraitsCameraTraitsTargetTrait = "{20CC23E7-1637-58DC-A047-A396F9F0573C}";
                public const string TraitsCameraTraitsUpTrait = "{CA54D22B-DD98-5B3C-AE5C-85B008FAACE3}";
                public const string TraitsCameraTraitsWidthTrait = "{62301D7D-B676-5F8F-906E-09CB9E6CC4C1}";
                public const string TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait = "{6225EB23-22CD-5963-BD75-69F08EF790D0}";
                public const string TraitsComponentInstanceOccurrenceTraitsMaterialTrait = "{613D1E76-94F0-58F7-AA74-9CDCB595264A}";
                public const string TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait = "{C20D520B-7472-5735-BD62-55C35A2B8199}";
                public const string TraitsComponentInstanceOccurrenceTraitsOpacityTrait = "{36F409C8-D52F-531B-96E6-79BE77A2E2F4}";
                public const string TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait = "{D09BADE3-F7E5-517A-9E91-CF7BA7E68DC1}";
                public const string TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait = "{F99A6D5C-790E-576E-A251-DE9B2BA427DA}";
                public const string TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait = "{1A52CAEB-4B4B-544C-AF16-3D0B7B3BD15E}";
                public const string TraitsComponentInstanceOccurrenceTraitsVisibleTrait = "{E8F682A3-ECA9-53A3-A0DF-FBB17EE61D5D}";
                /// <summary>
                /// InclusionTrait follows VisibleTrait instead of sitting in name order. Factory
                /// calls Register in this same order but gives it number 91.
                /// </summary>
                public const string TraitsComponentInstanceOccurrenceTraitsInclusionTrait = "{1C61684C-6B60-5775-A7B7-E5249985F05E}";
                public const string TraitsComponentInstanceTraitsEnabledTrait = "{2115C00C-4F8D-5EBE-8D05-B07F43A3A38C}";
                public const string TraitsComponentInstanceTraitsGroundedTrait = "{E8CD1973-7F0D-5A9A-87FA-EC08E0104BAA}";
                public const string TraitsComponentInstanceTraitsHatchingStyleTrait = "{AE6F9693-93AA-53DD-A6F1-6A4E20A5ED9F}";
                public const string TraitsComponentInstanceTraitsMaterialResolutionTrait = "{49AB2126-9467-5996-8CBF-943EEF886376}";
                public const string TraitsComponentInstanceTraitsMaterialTrait = "{2D1949A5-31A6-5AB0-AE09-90ACDE1C1C19}";
                public const string TraitsComponentInstanceTraitsOpacityTrait = "{F32C9D62-55B9-5439-B511-DDC5AC741F57}";
                public const string TraitsComponentInstanceTraitsProteinMaterialTrait = "{418682BD-E09D-5EDB-AD16-4F392346BD99}";
                public const string TraitsComponentInstanceTraitsRenderingStyleHandleTrait = "{BC7A1DF8-D712-567A-BBD4-867C038712B7}";
                public const string TraitsComponentInstanceTraitsRenderingStyleTrait = "{A5D9F89F-BA0C-5188-B024-1582B845F82D}";
                public const string TraitsComponentInstanceTraitsScalingTrait = "{A848BDD5-EAC7-5138-8A7B-7A9E757641AF}";
                public const string TraitsComponentInstanceTraitsSuppressedTrait = "{E527D062-A51E-500D-B4AD-D97592E832DD}";
                public const string TraitsComponentInstanceTraitsTrailOffsetTrait = "{468E70FD-9859-5ABB-BF59-C4531C34A367}";
                public const string TraitsComponentInstanceTraitsTrailPointsTrait = "{E1AF0D9E-7440-51B7-BD1D-260E5203FB17}";
                public const string TraitsComponentInstanceTraitsTrailVisibleTrait = "{51F26B2A-D547-5AD2-A56E-22B2A0917DC4}";
                public const string TraitsComponentInstanceTraitsTransformationTrait = "{BCE05F12-1C27-508D-84AB-EE79F73B857D}";
                public const string TraitsComponentInstanceTraitsVisibleTrait = "{C695B23E-A5C4-5AF2-9140-C06C8F49C9D8}";
                public const string TraitsModelSheet3DTraitsBackgroundTrait = "{889849BB-89B0-5BC9-9B69-5B179A9D37AA}";
                public const string TraitsModelSheet3DTraitsDisplayModeTrait = "{39970976-44C1-531E-BAE6-522AE622D8FB}";
                public const string TraitsModelSheet3DTraitsFloorReflectionTrait = "{79AC4F03-660D-5B7D-BFD4-7DE1F0B0B66B}";
                public const string TraitsModelSheet3DTraitsGroundShadowTrait = "{A981803C-E6CA-5C9A-9E08-876B60938AA0}";
                public const string TraitsModelSheet3DTraitsIsolatedObjectsTrait = "{8A875AFD-B6DB-5913-93C0-C967E3CC3618}";
                public const string TraitsModelSheet3DTraitsLightingModeTrait = "{6B623AF2-4097-5675-B878-64B057A37522}";
                public const string TraitsSectionPlaneTraitsCapMaterialTrait = "{EF10AE86-F52A-5E32-ACF4-A14F82D5C062}";
                public const string TraitsSectionPlaneTraitsFlippedTrait = "{86EBF0A0-63AB-5E8C-A00B-FEFA91EB1AFB}";
                public const string TraitsSectionPlaneTraitsNormalTrait = "{FE26F97A-7398-5FEE-B6FD-57E6D61310DB}";
                public const string TraitsSectionPlaneTraitsPositionTrait = "{104B0584-64F4-5922-A874-8C3305547D07}";
                public const string TraitsSectionPlaneTraitsUnitedTrait = "{5E5563AB-DADB-51CD-A08C-8BE9D25AB3BC}";
                public const string TraitsSectionPlaneTraitsVisibilityTrait = "{5DA03E1A-5970-5D51-8C04-71298DEB4ED9}";
            }

            /// <summary>
            /// Each member pairs by name with the RegisteredTypes entry above and reaches Register
            /// as the version argument. Most are 0. The ten nonzero values are Annotations, Image,
            /// ModelSheet2D and ModelSheet3D at 2, and Dimensions, Light, Lights, SectionGroup,
            /// SectionPlane and TableView at 1.
            /// </summary>
            public class RegisteredTypeVersions
            {
                public const ulong EvaluatorsComponentDefinitionAbsolutePositionEvaluator = 0;
                public const ulong Annotations = 2;
                public const ulong Camera = 0;
                public const ulong CameraSettings = 0;
                public const ulong Cameras = 0;
                public const ulong CloudLightingMode = 0;
                public const ulong ComponentDefinition = 0;
                public const ulong ComponentDefinitionObjectId = 0;
                public const ulong ComponentInstance = 0;
                public const ulong ComponentInstanceOccurrence = 0;
                public const ulong ComponentInstances = 0;
                public const ulong DataColumn = 0;
                public const ulong DataRow = 0;
                public const ulong DimensionText = 0;
                /// <summary>
                /// Dimensions is at 1 while DimensionText, registered just before it, stays at 0.
                /// </summary>
                public const ulong Dimensions = 1;
                public const ulong Grid = 0;
                public const ulong HeadlightLightingMode = 0;
                public const ulong Image = 2;
                public const ulong Images = 0;
                /// <summary>
                /// Light and Lights both stand at 1. SectionPlane at 1 sits beside SectionPlanes at
                /// 0, and TableView at 1 beside TableViews at 0, so an item class and its
                /// collection class carry separate numbers that move independently.
                /// </summary>
                public const ulong Light = 1;
                public const ulong Lights = 1;
                public const ulong ModelBlock = 0;
                public const ulong ModelDocument = 0;
                /// <summary>
                /// Both sheet types hold 2, the same value as ModelSheet.Current below. The consts
                /// and the enum are separate declarations, so changing one leaves the other as it
                /// is.
                /// </summary>
                public const ulong ModelSheet2D = 2;
                public const ulong ModelSheet3D = 2;
                public const ulong PartsList = 0;
                public const ulong PartsListComponentItem = 0;
                public const ulong PartsListItems = 0;
                public const ulong SectionGroup = 1;
                public const ulong SectionPlane = 1;
                public const ulong SectionPlanes = 0;
                public const ulong SunLightingMode = 0;
                public const ulong Symbol2dCollection = 0;
                public const ulong TableMaster = 0;
                public const ulong TableView = 1;
                public const ulong TableViews = 0;
                public const ulong ViewCell = 0;
                public const ulong ViewColumn = 0;
                public const ulong ViewRow = 0;
                public const ulong VisualizationSettings = 0;
                public const ulong WorkAxis = 0;
                public const ulong WorkPoint = 0;
                public const ulong ObjectsModelGeometriesSymbol2d = 0;
                public const ulong HomeViewSettings = 0;
                public const ulong RenderingStyleSettings = 0;
                /// <summary>
                /// Every trait version from here to the end of the list is 0.
                /// </summary>
                public const ulong TraitsAnnotationPlaneTraitsVisibilityTrait = 0;
                public const ulong TraitsCameraTraitsFarTrait = 0;
                public const ulong TraitsCameraTraitsHeightTrait = 0;
                public const ulong TraitsCameraTraitsNearTrait = 0;
                public const ulong TraitsCameraTraitsPositionTrait = 0;
                public const ulong TraitsCameraTraitsProjectionTrait = 0;
                public const ulong TraitsCameraTraitsTargetTrait = 0;
                public const ulong TraitsCameraTraitsUpTrait = 0;
                public const ulong TraitsCameraTraitsWidthTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsMaterialTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsOpacityTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsVisibleTrait = 0;
                public const ulong TraitsComponentInstanceOccurrenceTraitsInclusionTrait = 0;
                public const ulong TraitsComponentInstanceTraitsEnabledTrait = 0;
                public const ulong TraitsComponentInstanceTraitsGroundedTrait = 0;
                public const ulong TraitsComponentInstanceTraitsHatchingStyleTrait = 0;
                public const ulong TraitsComponentInstanceTraitsMaterialResolutionTrait = 0;
                public const ulong TraitsComponentInstanceTraitsMaterialTrait = 0;
                public const ulong TraitsComponentInstanceTraitsOpacityTrait = 0;
                public const ulong TraitsComponentInstanceTraitsProteinMaterialTrait = 0;
                public const ulong TraitsComponentInstanceTraitsRenderingStyleHandleTrait = 0;
                public const ulong TraitsComponentInstanceTraitsRenderingStyleTrait = 0;
                public const ulong TraitsComponentInstanceTraitsScalingTrait = 0;
                public const ulong TraitsComponentInstanceTraitsSuppressedTrait = 0;
                public const ulong TraitsComponentInstanceTraitsTrailOffsetTrait = 0;
                public const ulong TraitsComponentInstanceTraitsTrailPointsTrait = 0;
                public const ulong TraitsComponentInstanceTraitsTrailVisibleTrait = 0;
                public const ulong TraitsComponentInstanceTraitsTransformationTrait = 0;
                public const ulong TraitsComponentInstanceTraitsVisibleTrait = 0;
                public const ulong TraitsModelSheet3DTraitsBackgroundTrait = 0;
                public const ulong TraitsModelSheet3DTraitsDisplayModeTrait = 0;
                public const ulong TraitsModelSheet3DTraitsFloorReflectionTrait = 0;
                public const ulong TraitsModelSheet3DTraitsGroundShadowTrait = 0;
                public const ulong TraitsModelSheet3DTraitsIsolatedObjectsTrait = 0;
                public const ulong TraitsModelSheet3DTraitsLightingModeTrait = 0;
                public const ulong TraitsSectionPlaneTraitsCapMaterialTrait = 0;
                public const ulong TraitsSectionPlaneTraitsFlippedTrait = 0;
                public const ulong TraitsSectionPlaneTraitsNormalTrait = 0;
                public const ulong TraitsSectionPlaneTraitsPositionTrait = 0;
                public const ulong TraitsSectionPlaneTraitsUnitedTrait = 0;
                public const ulong TraitsSectionPlaneTraitsVisibilityTrait = 0;
                /// <summary>
                /// Named steps for model sheets: Initial is 0, WithEdgeFlag_V2 is 1 and
                /// RemoveDisplayNodeGraphicsCache is 2. The enum's underlying type is int, so
                /// comparing it with the ulong constants above needs a cast.
                /// </summary>
                public enum ModelSheet
                {
                    Initial,
                    WithEdgeFlag_V2,
                    RemoveDisplayNodeGraphicsCache,
                    /// <summary>
                    /// Current is an alias sharing the value 2 with RemoveDisplayNodeGraphicsCache,
                    /// not a step of its own. A member appended below without an explicit value
                    /// would take 3, and Current would stay at 2 until this line names the new
                    /// member.
                    /// </summary>
                    Current = RemoveDisplayNodeGraphicsCache
                }
            }
        }
    }
}
