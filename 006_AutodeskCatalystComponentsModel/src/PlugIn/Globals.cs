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
            public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

            public class RegisteredTypeFactories
            {
                public static Guid Default = new Guid("{6A1D3C52-0F64-4B7E-9C1A-3E58B0D27F41}");
            }

            public class RegisteredTypes
            {
                public static Guid EvaluatorsComponentDefinitionAbsolutePositionEvaluator = new Guid("{F8C902CD-5BE6-5B29-9D46-009664E3C61A}");
                public static Guid Annotations = new Guid("{F704B443-3411-5B2B-90B2-C1908EAB447E}");
                public static Guid Camera = new Guid("{86DE17EB-CB87-5959-94E9-75E4EA46C4C8}");
                public static Guid CameraSettings = new Guid("{CDF44BD7-F4F4-5277-AB0C-3918DDCAB0A0}");
                public static Guid Cameras = new Guid("{96B23CEF-0AE5-5ACE-A12B-5FAC12DA2B76}");
                public static Guid CloudLightingMode = new Guid("{6B9B23FA-796C-58C6-AC05-3E3CC33165CD}");
                public static Guid ComponentDefinition = new Guid("{28FF067D-A87E-5546-8578-AB3D9175C58C}");
                public static Guid ComponentDefinitionObjectId = new Guid("{9E8BA2F6-2DBD-5695-811A-DE27F0107CE9}");
                public static Guid ComponentInstance = new Guid("{C9C48C1C-650A-5393-9559-9D3019E204E0}");
                public static Guid ComponentInstanceOccurrence = new Guid("{07EB5D4F-260B-541F-A462-AEAC7B6EB1E1}");
                public static Guid ComponentInstances = new Guid("{D3C99329-A965-5DB9-A945-B27F4E475A65}");
                public static Guid DimensionText = new Guid("{C99F6608-E791-53F5-9579-F26BC28A20CC}");
                public static Guid Dimensions = new Guid("{2E52CA0E-47AA-5619-91D9-76F629A069F3}");
                public static Guid Grid = new Guid("{473122A5-9992-5DDC-BDFC-C38DFED65AAF}");
                public static Guid HeadlightLightingMode = new Guid("{FEB7499F-8EDB-5F7E-B58A-9D95CD84D6DF}");
                public static Guid Image = new Guid("{B1036D2F-D4D9-574A-AFC1-672B82A6A13B}");
                public static Guid Images = new Guid("{4FD1DF80-44AA-50F6-BC04-E8920500DEEC}");
                public static Guid Light = new Guid("{910521BD-11B4-55FD-94FB-A71D4B970F2B}");
                public static Guid Lights = new Guid("{1EDE5370-ED0B-5574-9790-E6FF7A60E77E}");
                public static Guid ModelBlock = new Guid("{14979D04-31A1-53C9-8282-267C6DE21635}");
                public static Guid ModelDocument = new Guid("{91470464-BFFC-5F7E-84EB-945EECD08D81}");
                public static Guid ModelSheet2D = new Guid("{008FFB51-38AD-5993-A116-81539C1C40F2}");
                public static Guid ModelSheet3D = new Guid("{2FDEAC8C-1B25-5205-A432-233AB024E7B6}");
                public static Guid PartsList = new Guid("{80A60C20-3070-5D22-8B43-890B1664FAD0}");
                public static Guid PartsListComponentItem = new Guid("{22454A93-D299-5AD3-AA3A-5F625A00D964}");
                public static Guid PartsListItems = new Guid("{BD596B4B-8E52-5E67-BFFF-E1DFFF6DBA9F}");
                public static Guid SectionGroup = new Guid("{1B738C0B-4195-53D6-95C6-C354956F25F7}");
                public static Guid SectionPlane = new Guid("{6355563B-293A-5E79-A4AF-A2926208303C}");
                public static Guid SectionPlanes = new Guid("{27A3CE8A-9A1C-544D-922B-6725AD4A795C}");
                public static Guid SunLightingMode = new Guid("{B5A9271B-E65A-58FC-AD9E-D2602A537FCF}");
                public static Guid Symbol2dCollection = new Guid("{2C51103D-E5AC-5C82-BA01-A97B197313B4}");
                public static Guid TableView = new Guid("{F2D3E9FB-5E3A-5399-81C6-2112912FDA6D}");
                public static Guid ViewCell = new Guid("{BAA0A2A9-4E71-5188-8B5E-140C2AAC68FF}");
                public static Guid VisualizationSettings = new Guid("{E6BD5034-F9E8-51C4-83B4-6EF014B7B98C}");
                public static Guid WorkPoint = new Guid("{BC85875E-CD18-5702-BED1-B5DF322E7258}");
                public static Guid HomeViewSettings = new Guid("{64EDED17-6214-57C2-8D8B-374EAF256B17}");
                public static Guid TraitsAnnotationPlaneTraitsVisibilityTrait = new Guid("{1A077305-AE63-5BB0-9D0C-FBFF432F973F}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsMaterialResolutionTrait = new Guid("{6225EB23-22CD-5963-BD75-69F08EF790D0}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsMaterialTrait = new Guid("{613D1E76-94F0-58F7-AA74-9CDCB595264A}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsOccurrenceTransformationTrait = new Guid("{C20D520B-7472-5735-BD62-55C35A2B8199}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsOpacityTrait = new Guid("{36F409C8-D52F-531B-96E6-79BE77A2E2F4}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsProteinMaterialTrait = new Guid("{D09BADE3-F7E5-517A-9E91-CF7BA7E68DC1}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsRenderingStyleTrait = new Guid("{F99A6D5C-790E-576E-A251-DE9B2BA427DA}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsTrailVisibleTrait = new Guid("{1A52CAEB-4B4B-544C-AF16-3D0B7B3BD15E}");
                public static Guid TraitsComponentInstanceOccurrenceTraitsVisibleTrait = new Guid("{E8F682A3-ECA9-53A3-A0DF-FBB17EE61D5D}");
                public static Guid TraitsComponentInstanceTraitsEnabledTrait = new Guid("{2115C00C-4F8D-5EBE-8D05-B07F43A3A38C}");
                public static Guid TraitsComponentInstanceTraitsGroundedTrait = new Guid("{E8CD1973-7F0D-5A9A-87FA-EC08E0104BAA}");
                public static Guid TraitsComponentInstanceTraitsHatchingStyleTrait = new Guid("{AE6F9693-93AA-53DD-A6F1-6A4E20A5ED9F}");
                public static Guid TraitsComponentInstanceTraitsMaterialResolutionTrait = new Guid("{49AB2126-9467-5996-8CBF-943EEF886376}");
                public static Guid TraitsComponentInstanceTraitsMaterialTrait = new Guid("{2D1949A5-31A6-5AB0-AE09-90ACDE1C1C19}");
                public static Guid TraitsComponentInstanceTraitsOpacityTrait = new Guid("{F32C9D62-55B9-5439-B511-DDC5AC741F57}");
                public static Guid TraitsComponentInstanceTraitsProteinMaterialTrait = new Guid("{418682BD-E09D-5EDB-AD16-4F392346BD99}");
                public static Guid TraitsComponentInstanceTraitsRenderingStyleHandleTrait = new Guid("{BC7A1DF8-D712-567A-BBD4-867C038712B7}");
                public static Guid TraitsComponentInstanceTraitsRenderingStyleTrait = new Guid("{A5D9F89F-BA0C-5188-B024-1582B845F82D}");
                public static Guid TraitsComponentInstanceTraitsScalingTrait = new Guid("{A848BDD5-EAC7-5138-8A7B-7A9E757641AF}");
                public static Guid TraitsComponentInstanceTraitsSuppressedTrait = new Guid("{E527D062-A51E-500D-B4AD-D97592E832DD}");
                public static Guid TraitsComponentInstanceTraitsTrailOffsetTrait = new Guid("{468E70FD-9859-5ABB-BF59-C4531C34A367}");
                public static Guid TraitsComponentInstanceTraitsTrailPointsTrait = new Guid("{E1AF0D9E-7440-51B7-BD1D-260E5203FB17}");
                public static Guid TraitsComponentInstanceTraitsTrailVisibleTrait = new Guid("{51F26B2A-D547-5AD2-A56E-22B2A0917DC4}");
                public static Guid TraitsComponentInstanceTraitsTransformationTrait = new Guid("{BCE05F12-1C27-508D-84AB-EE79F73B857D}");
                public static Guid TraitsComponentInstanceTraitsVisibleTrait = new Guid("{C695B23E-A5C4-5AF2-9140-C06C8F49C9D8}");
                public static Guid TraitsModelSheet3DTraitsBackgroundTrait = new Guid("{889849BB-89B0-5BC9-9B69-5B179A9D37AA}");
                public static Guid TraitsModelSheet3DTraitsDisplayModeTrait = new Guid("{39970976-44C1-531E-BAE6-522AE622D8FB}");
                public static Guid TraitsModelSheet3DTraitsFloorReflectionTrait = new Guid("{79AC4F03-660D-5B7D-BFD4-7DE1F0B0B66B}");
                public static Guid TraitsModelSheet3DTraitsGroundShadowTrait = new Guid("{A981803C-E6CA-5C9A-9E08-876B60938AA0}");
                public static Guid TraitsModelSheet3DTraitsIsolatedObjectsTrait = new Guid("{8A875AFD-B6DB-5913-93C0-C967E3CC3618}");
                public static Guid TraitsModelSheet3DTraitsLightingModeTrait = new Guid("{6B623AF2-4097-5675-B878-64B057A37522}");
                public static Guid TraitsSectionPlaneTraitsCapMaterialTrait = new Guid("{EF10AE86-F52A-5E32-ACF4-A14F82D5C062}");
                public static Guid TraitsSectionPlaneTraitsFlippedTrait = new Guid("{86EBF0A0-63AB-5E8C-A00B-FEFA91EB1AFB}");
                public static Guid TraitsSectionPlaneTraitsNormalTrait = new Guid("{FE26F97A-7398-5FEE-B6FD-57E6D61310DB}");
                public static Guid TraitsSectionPlaneTraitsPositionTrait = new Guid("{104B0584-64F4-5922-A874-8C3305547D07}");
                public static Guid TraitsSectionPlaneTraitsUnitedTrait = new Guid("{5E5563AB-DADB-51CD-A08C-8BE9D25AB3BC}");
                public static Guid TraitsSectionPlaneTraitsVisibilityTrait = new Guid("{5DA03E1A-5970-5D51-8C04-71298DEB4ED9}");
            }

            /// <summary>
            /// Event objects of this assembly, under the names the event manager holds them by.
            /// </summary>
            public class RegisteredEvents
            {
                public class TableViewEvents
                {
                    public const string UniqueId = "Catalyst-Events-TableView";
                }
            }

            /// <summary>
            /// Version enums for saved data. Members take their values from declaration order, so new
            /// versions are added at the end.
            /// </summary>
            public class RegisteredTypeVersions
            {
                public enum ModelSheet
                {
                    Initial,
                    WithEdgeFlag_V2,
                    RemoveDisplayNodeGraphicsCache,
                    Current = RemoveDisplayNodeGraphicsCache
                }
            }
        }
    }
}
