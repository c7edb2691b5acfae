/*
 * Holds the plugin's shared constants: string ids for commands, ribbon groups and controls built
 * from the plugin assembly's name, icon and bitmap resources, an event id, and GUIDs and version
 * enums for registered types. Everything is static and assigned by field initializers, which run
 * in textual order when the type is first initialized, so a field may only rely on fields declared
 * above it. RegisteredTypes holds GUIDs and RegisteredTypeVersions enums whose Current member
 * marks the highest version. Command3DComponentInsert reads its command id from here.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Reflection;

    public class Globals
    {
        /// <summary>
        /// GetExecutingAssembly returns the assembly containing this code, so the prefix is this
        /// plugin's simple assembly name, for example P. It must stay above the string fields that
        /// use it: if it came later it would still be null when they run, C# concatenation treats
        /// null as empty, and they would hold only their suffixes.
        /// </summary>
        public static readonly String UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// With a prefix P this yields "P.ContextControls"; the command ids below follow the same
        /// dot-separated form.
        /// </summary>
        public static readonly String ContextControl = UniqueIdentifier + ".ContextControls";
        public static readonly String Command2DViewInsert = UniqueIdentifier + ".Command2DViewInsert";
        public static readonly String Command2DViewUpdate = UniqueIdentifier + ".Command2DViewUpdate";
        public static readonly String Command2DViewEdit = UniqueIdentifier + ".Command2DViewEdit";
        public static readonly String CommandForPadding = UniqueIdentifier + ".CommandForPadding";
        /// <summary>
        /// Command3DComponentInsert returns this as its UniqueIdentifier, so changing the suffix
        /// changes that command's identifier.
        /// </summary>
        public static readonly String Command3DComponentInsert = UniqueIdentifier + ".Command3DComponentInsert";
        public static readonly String CommandShowLayerEditorForRibbon = UniqueIdentifier + ".CommandShowLayerEditorForRibbon";
        /// <summary>
        /// Unlike the command ids, this and the other hyphenated ribbon ids are appended with no
        /// dot, so with prefix P this is "PC4A-Annotation-2DViewsRibbonCategory".
        /// </summary>
        public static readonly String RibbonSelectionCategory2DView = UniqueIdentifier + "C4A-Annotation-2DViewsRibbonCategory";
        public static readonly String RibbonPageContext2DView = UniqueIdentifier + "C4A-Page-Annotation-2DViewsContextRibbon";
        public static readonly String RibbonBoundsControl = UniqueIdentifier + "C4A-Page-Annotation-RibbonBoundsControl";
        public static readonly String CommandPadding = UniqueIdentifier + ".CommandForPadding";
        public static readonly String CommandPaddingLabel = UniqueIdentifier + "C4A-Page-Annotation-CommandPaddingLabel";
        public static readonly String CommandPaddingGroup = UniqueIdentifier + "C4A-Page-Annotation-CommandPaddingGroup";
        /// <summary>
        /// Dot-separated like the command ids, while its group and the color, weight and dash
        /// controls below use the undotted form.
        /// </summary>
        public static readonly String CommandEditLayers = UniqueIdentifier + ".CommandEditLayers";
        public static readonly String CommandEditLayersGroup = UniqueIdentifier + "C4A-Page-Annotation-CommandEditLayersGroup";
        public static readonly String CommandLayerColor = UniqueIdentifier + "C4A-Page-Annotation-CommandLayerColor";
        public static readonly String CommandLayerWeight = UniqueIdentifier + "C4A-Page-Annotation-CommandLayerWeight";
        public static readonly String CommandLayerDashes = UniqueIdentifier + "C4A-Page-Annotation-CommandLayerDashes";
        /// <summary>
        /// TestContext.CreateLayersGroup creates its "View Debugging" page group under this id.
        /// </summary>
        public static readonly String CommandDebugGroup = UniqueIdentifier + ".CommandDebugGroup";
        public static readonly String CommandTrailElbowWeight = UniqueIdentifier + ".CommandTrailElbowWeight";
        /// <summary>
        /// Read from this plugin's generated resources during type initialization; if a resource
        /// cannot be loaded the initializer throws, and every later use of Globals fails with
        /// TypeInitializationException.
        /// </summary>
        public static readonly Icon IconDebug = Properties.Resources.Debug;
        public static readonly Icon IconToggleStyle = Properties.Resources.ToggleStyles;
        /// <summary>
        /// These two bitmaps come from the annotations component's resources rather than this
        /// plugin's, so initializing Globals also depends on that assembly loading.
        /// </summary>
        public static readonly Bitmap IconVisible = Autodesk.Catalyst.Components.Annotations.Properties.Resources.IconVisibilityEnabled;
        public static readonly Bitmap IconNotVisible = Autodesk.Catalyst.Components.Annotations.Properties.Resources.IconVisibilityDisabled;
        public static readonly Icon Layers = Properties.Resources.Layers;
        public static readonly Icon Icon1Pt = Properties.Resources.Icon_1_pt;
        public static readonly Icon Icon4Pt = Properties.Resources.Icon_4_pt;
        public static readonly Icon Icon6Pt = Properties.Resources.Icon_6_pt;
        public static readonly Icon Icon2Pt = Properties.Resources.Icon_2_pt;
        /// <summary>
        /// ToBitmap reads an icon field declared above, which is already set because initializers
        /// run in textual order; moving a Bmp field above its icon would call ToBitmap on null and
        /// fail the type initializer.
        /// </summary>
        public static readonly Bitmap Bmp1Pt = PublisherAnnotations.Plugin.Globals.Icon1Pt.ToBitmap();
        public static readonly Bitmap Bmp4Pt = PublisherAnnotations.Plugin.Globals.Icon4Pt.ToBitmap();
        public static readonly Bitmap Bmp6Pt = PublisherAnnotations.Plugin.Globals.Icon2Pt.ToBitmap();
        public static readonly Bitmap Bmp2Pt = PublisherAnnotations.Plugin.Globals.Icon2Pt.ToBitmap();
        /// <summary>
        /// DwgBlocks and DwgComponents are Icons, while the Bitmap fields after PointText are
        /// stored as loaded and need no ToBitmap conversion.
        /// </summary>
        public static readonly Icon DwgBlocks = Properties.Resources.AcadSymbol2;
        public static readonly Icon DwgComponents = Properties.Resources.AcadSymbol3;
        /// <summary>
        /// A resource string rather than an image, read once here, so the field keeps the value for
        /// the culture in effect when Globals was initialized.
        /// </summary>
        public static readonly String PointText = Properties.Resources.Point;
        public static readonly Bitmap IconAcad2D = Properties.Resources.IconAcad_2D;
        public static readonly Bitmap Icon2DLayer2 = Properties.Resources.IconTwoD;
        public static readonly Bitmap Icon2DLayer = Properties.Resources.IconLayer2;
        public static readonly Bitmap Icon2DInstance = Properties.Resources.ACadInstance;
        public static readonly Bitmap Icon2Dview = Properties.Resources.ACadGroup;

        /// <summary>
        /// Groups event identifiers; Events itself holds nothing apart from the nested
        /// TwoDViewEvents.
        /// </summary>
        public class Events
        {
            #region static Members
            public static class TwoDViewEvents
            {
                /// <summary>
                /// A const, so its value is compiled into every assembly that reads it, and those
                /// must be rebuilt if it changes; unlike the readonly ids above, it carries no
                /// assembly-name prefix.
                /// </summary>
                public const string UniqueId = "Catalyst-Novastar-PublisherAnnotations-Events-TwoDEvents";
            }
            #endregion static Members
        }

        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Parsed from the literal when the type initializes; the braced form is one the
            /// Guid(string) constructor accepts.
            /// </summary>
            public static Guid Default = new Guid("{8B537F1B-EEDC-4A59-A448-D31D734D04F6}");
        }

        /// <summary>
        /// In every enum here, members number from zero in declaration order and Current shares the
        /// value of the last member listed, so reading Current gives the highest version number.
        /// </summary>
        public class RegisteredTypeVersions
        {
            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum CustomGroup
            {
                Initial,

                /// <summary>
                /// Current = Initial gives Current the value 0; a member added later needs Current
                /// pointed at it, otherwise Current keeps the older value.
                /// </summary>
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum HaloGapTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleColorTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleInstance
            {
                Initial,
                /// <summary>
                /// Opacity is 1, so Current below is 1 as well.
                /// </summary>
                Opacity,

                Current = Opacity
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleLineScaleTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleLineTypeTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleLineWeightTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleOpacityTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum StyleVisibleTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TextGroup
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDAlwaysOnTopTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDBoundingBoxTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDConstantSizeTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDFillColorTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDInscribedBoundingBoxTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDLineColorTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDLineWeightTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDNoBorderTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDPaddingTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDPositionTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDShapeGuidTrait
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum TwoDViewInstance
            {
                Initial,
                /// <summary>
                /// BackGroundSupport is 1, ShapeSupport 2 and HaloSupport 3, so Current below
                /// equals 3.
                /// </summary>
                BackGroundSupport,
                ShapeSupport,
                HaloSupport,

                Current = HaloSupport
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum View2DAsset
            {
                Initial,
                /// <summary>
                /// Refresh is 1, Dependants 2 and NewDependants 3, and Current takes 3.
                /// </summary>
                Refresh,
                Dependants,
                NewDependants,

                Current = NewDependants
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum View2DStyle
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum View2DStyleHandle
            {
                Initial,
                Current = Initial
            }

            [SuppressMessage("Microsoft.Style",
                "CA1602:EnumerationItemsShouldBeDocumented",
                Justification = "Yes, really")]      
            public enum View2DStyleHandleCollection
            {
                Initial,
                Current = Initial
            }
        }

        /// <summary>
        /// Each GUID is parsed from its braced literal during type initialization; a malformed
        /// literal would throw FormatException there and fail every later use of Globals.
        /// </summary>
        public class RegisteredTypes
        {
            public static Guid StyleColorTrait = new Guid("{6AEEC748-D2FB-466E-9FE5-B1A2D4C4F07B}");
            public static Guid StyleInstance = new Guid("{A3DF3C7F-4D59-4740-A843-86A1CCA05963}");
            public static Guid StyleLineScaleTrait = new Guid("{A22936A3-3546-4305-BDE1-E57346689E9B}");
            public static Guid StyleLineTypeTrait = new Guid("{BBF1DB12-CA26-4911-8066-490EC5D57163}");
            public static Guid StyleLineWeightTrait = new Guid("{E57E9422-966B-4E25-B6DB-86749AE619A5}");
            public static Guid StyleVisibleTrait = new Guid("{4056CB5D-B7ED-4F11-839E-47A18810E134}");
            public static Guid StyleOpacityTrait = new Guid("{63DA1976-6F5A-4705-A970-6C832B476E14}");
            public static Guid TwoDAlwaysOnTopTrait = new Guid("{6B3C9775-A7B0-457B-A9ED-47C7364B9FB6}");
            public static Guid TwoDBoundingBoxTrait = new Guid("{BF166528-A4C1-489B-8726-81380EFF3E28}");
            public static Guid TwoDConstantSizeTrait = new Guid("{0ADAC653-EB26-48C9-8CAC-616112499C0C}");
            public static Guid TwoDFillColorTrait = new Guid("{0B0C3155-0011-4D7D-9A8C-BCE3BD9CE091}");
            public static Guid TwoDLineColorTrait = new Guid("{72728CDF-D059-4E9D-A708-C754EEFF0D39}");
            public static Guid TwoDLineWeightTrait = new Guid("{BCACA309-64FE-41D1-9192-05168E8AA18D}");
            public static Guid TwoDNoBorderTrait = new Guid("{F5517240-6E7A-4578-802E-2FBC2A429350}");
            public static Guid TwoDPaddingTrait = new Guid("{5265B7D9-41B5-4631-BC49-38C66F864182}");
            public static Guid TwoDPositionTrait = new Guid("{EF4D83E5-1AAD-4E33-AF95-FC365B9D2F68}");
            public static Guid TwoDViewInstance = new Guid("{20C5BAAD-024C-48BB-9683-BC4C4D94539D}");
            public static Guid View2DAsset = new Guid("{CBC4350C-14E3-4EC2-9F59-36D45FA567A0}");
            public static Guid TwoDShapeGuidTrait = new Guid("{EE9CFD4F-7F8F-4874-936C-863EAAFE4ADC}");
            public static Guid TwoDInscribedBoundingBoxTrait = new Guid("{86257A09-9F14-42AE-B85F-1CBBDC0128A7}");
            /// <summary>
            /// The two lists are in different orders, with CustomGroup first among the version
            /// enums but late here, so a field's position gives no link to an enum.
            /// </summary>
            public static Guid CustomGroup = new Guid("{5859BA79-EB1D-4D5C-A2AF-CD10F212D1A0}");
            public static Guid TextGrouip = new Guid("{059FB3B8-BE12-4C30-9371-CEF1DAFB5759}");
            public static Guid HaloGapTrait = new Guid("{FAF2E9B3-24F4-4AA5-B243-03A59C2C3E76}");
            public static Guid View2DStyle = new Guid("{8F9BBDE1-02DB-4886-BD69-FECC11C952BA}");
            public static Guid View2DStyleHandle = new Guid("{FBB7FA8D-5302-4B42-AC9D-B51B8175C869}");
            public static Guid View2DStyleHandleCollection = new Guid("{4E55508C-8024-439C-9110-189D82100540}");
        }
    }
}
