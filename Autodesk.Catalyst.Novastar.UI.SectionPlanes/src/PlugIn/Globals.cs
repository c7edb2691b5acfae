/*
 * Holds the string keys and the identifier under which the section-plane plug-in registers its
 * commands, ribbon items and canvas items. Most keys are the executing assembly's name plus a dot
 * and a suffix, computed once when the type is first used. Command classes return these keys as
 * their UniqueIdentifier, and other code, such as FlipButton, looks commands up by them in
 * CommandManager.Commands.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn
{
    public class Globals
    {
        // GUID that represents the factory type of custom factories
        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Parsed once from the braced GUID text when RegisteredTypeFactories is first used;
            /// the text must stay in a format the Guid constructor accepts, or type initialization
            /// fails.
            /// </summary>
            public static Guid Default = new Guid("{604C1995-58CA-4bbf-B245-273D41E2A37C}");
        }

        // GUIDs that represent all the types added in this plug-in
        public class RegisteredTypes
        {
        }

        // GUIDs that represent all the types 'version' added in this plug-in
        public class RegisteredTypeVersions
        {
        }

        /// <summary>
        /// This field has to come first, because static initializers run in textual order and every
        /// prefixed key below reads it. If it were placed beneath them, they would be built from
        /// null and hold only values such as .CommandDeleteSectionPlane.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// With an assembly named Foo, this yields Foo.CommandDeleteSectionPlane, the value
        /// CommandDeleteSectionPlane returns as its UniqueIdentifier.
        /// </summary>
        public static readonly string CommandDeleteSectionPlane = UniqueIdentifier + ".CommandDeleteSectionPlane";

        /// <summary>
        /// FlipButton indexes CommandManager.Commands with this key and sets its handler and
        /// tooltip only when a command comes back, so a changed value leaves the button without
        /// both.
        /// </summary>
        public static readonly string CommandFlipSectionPlane = UniqueIdentifier + ".CommandFlipSectionPlane";

        public static readonly string CommandEditSectionPlane = UniqueIdentifier + ".CommandEditSectionPlane";

        public static readonly string CommandCreateSectionPlane = UniqueIdentifier + ".CommandCreateSectionPlane";

        public static readonly string CommandCreateTopSectionPlane = UniqueIdentifier + ".CommandCreateTopSectionPlane";

        public static readonly string CommandCreateFrontSectionPlane = UniqueIdentifier + ".CommandCreateFrontSectionPlane";

        public static readonly string CommandCreateRightSectionPlane = UniqueIdentifier + ".CommandCreateRightSectionPlane";

        public static readonly string CommandCreateFaceSectionPlane = UniqueIdentifier + ".CommandCreateFaceSectionPlane";

        public static readonly string CommandCreateThreeQuarterSectionPlane = UniqueIdentifier + ".CommandCreateThreeQuarterSectionPlane";

        public static readonly string CommandEditSectionGroup = UniqueIdentifier + ".CommandEditSectionGroup";

        public static readonly string CommandCreateSectionPlaneForGroup = UniqueIdentifier + ".CommandCreateSectionPlaneForGroup";

        public static readonly string CommandHatchingStyle = UniqueIdentifier + ".CommandHatchingStyle";

        public static readonly string CommandDeleteSectionGroup = UniqueIdentifier + ".CommandDeleteSectionGroup";

        /// <summary>
        /// Hatching-style ribbon keys follow: a pattern gallery, its clear and ANSI pattern items,
        /// and line weight and color buttons with their weight items.
        /// </summary>
        public static readonly string HatchingStylePatternGallery = UniqueIdentifier + ".HatchingStylePatternGallery";

        public static readonly string HatchingStyleClearPatternItem = UniqueIdentifier + ".HatchingStyleClearPatternItem";

        public static readonly string HatchingStylePatternANSI31Item = UniqueIdentifier + ".HatchingStylePatternANSI31Item";

        public static readonly string HatchingStylePatternANSI34Item = UniqueIdentifier + ".HatchingStylePatternANSI34Item";

        public static readonly string HatchingStylePatternANSI36Item = UniqueIdentifier + ".HatchingStylePatternANSI36Item";

        public static readonly string HatchingStyleLineWeightBtn = UniqueIdentifier + ".HatchingStyleLineWeightBtn";

        public static readonly string HatchingStyleLineColorBtn = UniqueIdentifier + ".HatchingStyleLineColorBtn";

        public static readonly string HatchingStyleLineWeightOnePtItem = UniqueIdentifier + ".HatchingStyleLineWeightOnePtItem";

        public static readonly string HatchingStyleLineWeightTwoPtItem = UniqueIdentifier + ".HatchingStyleLineWeightTwoPtItem";

        public static readonly string HatchingStyleLineWeightFourPtItem = UniqueIdentifier + ".HatchingStyleLineWeightFourPtItem";

        public static readonly string HatchingStyleLineWeightSixPtItem = UniqueIdentifier + ".HatchingStyleLineWeightSixPtItem";

        /// <summary>
        /// Unlike its neighbours, this key is a fixed literal with no assembly-name prefix, so it
        /// stays the same whatever the assembly is called.
        /// </summary>
        public static readonly string SectionPlaneForModel = "Catalyst-Group-Model-SectionPlane";

        /// <summary>
        /// From here on the prefix is written as Globals.UniqueIdentifier, which is the same field
        /// as the bare name used above.
        /// </summary>
        public static readonly string RibbonPageCategoryContextThreeQuarterSectionPlane = Globals.UniqueIdentifier + ".ThreeQuarterSectionPlaneContextPageCategory";

        public static readonly string RibbonPageContextThreeQuarterSectionPlane = Globals.UniqueIdentifier + ".ThreeQuarterSectionPlaneContextPage";

        /// <summary>
        /// The stored suffix need not echo the field name: this field carries
        /// .ThreeQuarterSectionPlaneCreationGroup, so a search for a registered key must use the
        /// string, not the member name.
        /// </summary>
        public static readonly string RibbonThreeQuarterSectionPlaneGroup = Globals.UniqueIdentifier + ".ThreeQuarterSectionPlaneCreationGroup";

        public static readonly string RibbonPageCategoryContextHatchingStyle = Globals.UniqueIdentifier + ".HatchingStyleContextPageCategory";

        public static readonly string RibbonPageContextHatchingStyle = Globals.UniqueIdentifier + ".HatchingStyleContextPage";

        public static readonly string RibbonPatternGalleryGroup = Globals.UniqueIdentifier + ".HatchingStylePatternGroup";

        public static readonly string RibbonHatchingStyleFormatGroup = Globals.UniqueIdentifier + ".HatchingStyleFormatGroup";

        /// <summary>
        /// Menu item and canvas keys insert HatchingStyle into the suffix, so this one becomes the
        /// assembly name plus .HatchingStyleRibbonMenuItemLineColor, while the two spinner keys do
        /// not.
        /// </summary>
        public static readonly string RibbonMenuItemLineColor = Globals.UniqueIdentifier + ".HatchingStyleRibbonMenuItemLineColor";

        public static readonly string RibbonMenuItemLineMoreColors = Globals.UniqueIdentifier + ".HatchingStyleRibbonMenuItemLineMoreColors";

        public static readonly string RibbonSpinnerScale = Globals.UniqueIdentifier + ".RibbonSpinnerScale";

        public static readonly string RibbonSpinnerAngle = Globals.UniqueIdentifier + ".RibbonSpinnerAngle";

        public static readonly string CanvasSelectorColorWheelItem = Globals.UniqueIdentifier + ".HatchingStyleCanvasColorWheelItem";

        public static readonly string CanvasSelectorScaleItem = Globals.UniqueIdentifier + ".HatchingStyleCanvasScaleItem";

        public static readonly string CanvasSelectorRotateItem = Globals.UniqueIdentifier + ".HatchingStyleCanvasRotateItem";

        public static readonly string CanvasSelectorMoveItem = Globals.UniqueIdentifier + ".HatchingStyleCanvasMoveItem";

        public static readonly string CanvasSelectorCloseItem = Globals.UniqueIdentifier + ".HatchingStyleCanvasCloseItem";

        public static readonly string CanvasSelectorPatternBtn = Globals.UniqueIdentifier + ".HatchingStyleCanvasPatternBtn";

        public static readonly string CanvasSelectorLineWeightBtn = Globals.UniqueIdentifier + ".HatchingStyleCanvasLineWeightBtn";
    }
}
