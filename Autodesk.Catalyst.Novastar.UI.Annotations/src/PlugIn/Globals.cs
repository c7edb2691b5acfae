/*
 * Supplies the string keys that link this plug-in's commands and ribbon controls. Command IDs are
 * the executing assembly's simple name, a dot and a suffix, while ribbon page IDs and most group
 * IDs are fixed "C4A-" literals. The plug-in code passes these keys to the command manager and to
 * the ribbon factories. For example, CreateReturnPage builds a page, group and button from
 * RibbonPageReturn, RibbonGroupReturn and CommandExitDetailView, and hands the button the command
 * stored under that same ID. Static field initializers run in textual order, so UniqueIdentifier
 * must stay above every field that reads it. A field moved above it would see null and get only
 * the bare suffix, such as ".CommandCallout".
 */
using System;
using Autodesk.Catalyst.UI.Common.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    /// <summary>
    /// Shared identifiers for commands, ribbon pages, groups and registered types. Command and some
    /// group IDs are built from the assembly name at type load, so renaming the assembly changes
    /// every one of them.
    /// </summary>
    public class Globals
    {
        #region Command Statement

        /// <summary>
        /// The executing assembly's simple name prefixes each command ID. Any code that looks
        /// commands up by literal string must use these fields, not hand-written text.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// This field reads UniqueIdentifier without the class prefix, while later fields write
        /// Globals.UniqueIdentifier; both forms name the same field. With an assembly named Foo,
        /// the value is "Foo.CommandCallout".
        /// </summary>
        public static readonly string CommandCallout = UniqueIdentifier + ".CommandCallout";

        public static readonly string CommandForCreateLabel = UniqueIdentifier + ".CommandForCreateLabel";

        /// <summary>
        /// The misspellings "Lable" and "Spilt" are part of the stored identifier string.
        /// Correcting them changes the ID that registration and lookups use.
        /// </summary>
        public static readonly string CommandImageLableSpiltBtn = Globals.UniqueIdentifier + ".CommandImageLableSpiltBtn";

        public static readonly string CommandImageLabel = Globals.UniqueIdentifier + ".CommandImageLabel";

        public static readonly string CommandImageCallout = Globals.UniqueIdentifier + ".CommandImageCallout";

        public static readonly string CommandCreateDetailView = Globals.UniqueIdentifier + ".CommandCreateDetailView";

        public static readonly string CommandCreateLinearArrow = Globals.UniqueIdentifier + ".CommandCreateLinearArrow";

        public static readonly string CommandCreateCircularArrow = Globals.UniqueIdentifier + ".CommandCreateCircularArrow";

        public static readonly string CommandCreateArrowForMotion = Globals.UniqueIdentifier + ".CommandCreateArrowForMotion";

        public static readonly string CommandDimensionsRadialRadius = Globals.UniqueIdentifier + ".CommandDimensionsRadialRadius";

        public static readonly string CommandDimensionsRadialDiameter = Globals.UniqueIdentifier + ".CommandDimensionsRadialDiameter";

        public static readonly string CommandDimensionsLinear = Globals.UniqueIdentifier + ".CommandDimensionsLinear";

        public static readonly string CommandAutoAnnotate = Globals.UniqueIdentifier + ".CommandAutoAnnotate";

        public static readonly string CommandAutoAnnotateHorizontal = Globals.UniqueIdentifier + ".CommandAutoAnnotateHorizontal";

        public static readonly string CommandAutoAnnotateVertical = Globals.UniqueIdentifier + ".CommandAutoAnnotateVertical";

        public static readonly string CommandAutoAnnotateSquare = Globals.UniqueIdentifier + ".CommandAutoAnnotateSquare";

        public static readonly string CommandAutoLayout = Globals.UniqueIdentifier + ".CommandAutoLayout";

        public static readonly string CommandAutoLayoutHorizontal = Globals.UniqueIdentifier + ".CommandAutoLayoutHorizontal";

        public static readonly string CommandAutoLayoutVertical = Globals.UniqueIdentifier + ".CommandAutoLayoutVertical";

        public static readonly string CommandAutoLayoutSquare = Globals.UniqueIdentifier + ".CommandAutoLayoutSquare";

        public static readonly string CommandHorizontalAlignment = Globals.UniqueIdentifier + ".CommandHorizontalAlignment";

        public static readonly string CommandVerticalAlignment = Globals.UniqueIdentifier + ".CommandVerticalAlignment";

        public static readonly string CommandAutoFit = Globals.UniqueIdentifier + ".CommandAutoFit";

        public static readonly string CommandKeepOnTop = Globals.UniqueIdentifier + ".CommandKeepOnTop";

        public static readonly string CommandLockPosition = Globals.UniqueIdentifier + ".CommandLockPosition";

        public static readonly string CommandEditArrowhead = Globals.UniqueIdentifier + ".CommandEditArrowhead";

        public static readonly string CommandEditHeadShape = Globals.UniqueIdentifier + ".CommandEditHeadShape";

        public static readonly string CommandEditLeader = Globals.UniqueIdentifier + ".CommandEditLeader";

        public static readonly string CommandFormatPainter = Globals.UniqueIdentifier + ".CommandFormatPainter";
        
        public static readonly string CommandDelete = Globals.UniqueIdentifier + ".CommandDelete";

        public static readonly string CommandApplyDefaultStyle = Globals.UniqueIdentifier + ".CommandApplyDefaultStyle";

        public static readonly string CommandClearStyle = Globals.UniqueIdentifier + ".CommandClearStyle";

        public static readonly string CommandFontBold = Globals.UniqueIdentifier + ".CommandFontBold";

        public static readonly string CommandFontItalic = Globals.UniqueIdentifier + ".CommandFontItalic";

        public static readonly string CommandFontUnderline = Globals.UniqueIdentifier + ".CommandFontUnderline";

        /// <summary>
        /// The suffix is spelled "Familys", and that spelling is part of the ID string itself, so
        /// any literal lookup has to match it exactly.
        /// </summary>
        public static readonly string CommandFontFamilys = Globals.UniqueIdentifier + ".CommandFontFamilys";

        public static readonly string CommandFontSizes = Globals.UniqueIdentifier + ".CommandFontSizes";

        public static readonly string CommandFontColors = Globals.UniqueIdentifier + ".CommandFontColors";

        /// <summary>
        /// Unlike the fields around it, neither the field name nor the ID suffix starts with
        /// "Command"; the value is the assembly name plus ".LineStyle".
        /// </summary>
        public static readonly string LineStyle = Globals.UniqueIdentifier + ".LineStyle";

        public static readonly string CommandLineWeight = Globals.UniqueIdentifier + ".CommandLineWeight";

        public static readonly string CommandLineColor = Globals.UniqueIdentifier + ".CommandLineColor";

        public static readonly string CommandLineBorder = Globals.UniqueIdentifier + ".CommandLineBorder";

        public static readonly string CommandFillColor = Globals.UniqueIdentifier + ".CommandFillColor";

        public static readonly string CommandEditText = Globals.UniqueIdentifier + ".CommandEditText";

        public static readonly string CommandReSize = Globals.UniqueIdentifier + ".CommandReSize";

        public static readonly string CommandForAssociateProperty = Globals.UniqueIdentifier + ".CommandForAssociateProperty";

        public static readonly string CommandChangeImage = Globals.UniqueIdentifier + ".CommandChangeImage";

        public static readonly string CommandImagesReplace = Globals.UniqueIdentifier + ".CommandImagesReplace";

        public static readonly string CommandAssetRedefine = Globals.UniqueIdentifier + ".CommandAssetRedefine";

        public static readonly string CommandLockAspectRatio = Globals.UniqueIdentifier + ".CommandLockAspectRatio";

        public static readonly string CommandActivateDetailView = Globals.UniqueIdentifier + ".CommandActivateDetailView";

        /// <summary>
        /// CreateReturnPage uses this ID for the detail-view return page. It sets the button's
        /// handler to the command found under this ID, cast to IRibbonControlButtonHandler.
        /// </summary>
        public static readonly string CommandExitDetailView = Globals.UniqueIdentifier + ".CommandExitDetailView";

        public static readonly string CommandLockDetailViewFocalPoint = Globals.UniqueIdentifier + ".CommandLockDetailViewFocalPoint";

        public static readonly string CommandAssociateDetailView = Globals.UniqueIdentifier + ".CommandAssociateDetailView";

        public static readonly string CommandSyncDetailView = Globals.UniqueIdentifier + ".CommandSyncDetailView";

        public static readonly string CommandScaleDetailView = Globals.UniqueIdentifier + ".CommandScaleDetailView";

        public static readonly string CommandFlipDirection = Globals.UniqueIdentifier + ".CommandFlipDirection";

        /// <summary>
        /// The field name and the ID suffix differ. The string is ".CommandMoveArrow", and lookups
        /// match on the string, not on the field name.
        /// </summary>
        public static readonly string CommandArrowPosition = Globals.UniqueIdentifier + ".CommandMoveArrow";

        public static readonly string CommandArrowAlign = Globals.UniqueIdentifier + ".CommandArrowAlign";

        public static readonly string CommandArrowDoubleHead = Globals.UniqueIdentifier + ".CommandArrowDoubleHead";

        /// <summary>
        /// The context-menu and ribbon parts-list commands have two different IDs.
        /// AddContentsForPartList adds the shared add-table button to a menu only when the command
        /// under this context-menu ID exists and is enabled.
        /// </summary>
        public static readonly string CommandCreatePartsListForContextMenu = Globals.UniqueIdentifier + ".CommandCreatePartsListForContextMenu";

        public static readonly string CommandCreatePartsListForRibbon = Globals.UniqueIdentifier + ".CommandCreatePartsListForRibbon";

        /// <summary>
        /// AddEditTableAnnotationItem sets the edit button's Tag to the table the menu is for. It
        /// then adds the button through AddItem, which skips it unless the command under this ID
        /// exists and is enabled.
        /// </summary>
        public static readonly string CommandEditTableAnnotation = Globals.UniqueIdentifier + ".CommandEditTableAnnotation";

        /// <summary>
        /// AddAutoBalloonItem puts the auto-balloon button in a menu only when the command under
        /// this ID exists and is enabled; no Tag is set for it.
        /// </summary>
        public static readonly string CommandAutoBalloon = Globals.UniqueIdentifier + ".CommandAutoBalloon";

        public static readonly string CommandPublishOffCanvas = Globals.UniqueIdentifier + ".CommandPublishOffCanvas";

        /// <summary>
        /// As with the edit item, the export button gets the menu's table as its Tag before AddItem
        /// checks whether the command under this ID is enabled.
        /// </summary>
        public static readonly string CommandExportTableAnnotation = Globals.UniqueIdentifier + ".CommandExportTableAnnotation";

        public static readonly string CommandTableAnnotationAlignment = Globals.UniqueIdentifier + ".CommandTableAnnotationAlignment";

        /// <summary>
        /// The field name is spelled "Acivate" while the string says "Activate". Only the string
        /// value takes part in matching.
        /// </summary>
        public static readonly string CommandAcivatePreviewDetailView = Globals.UniqueIdentifier + ".CommandActivatePreviewDetailView";

        /// <summary>
        /// CreateReturnPageForPreviewDetailView binds the single button on its return page to the
        /// command stored under this ID.
        /// </summary>
        public static readonly string CommandExitPreviewDetailView = Globals.UniqueIdentifier + ".CommandExitPreviewDetailView";

        public static readonly string CommandHalo = Globals.UniqueIdentifier + ".CommandHalo";

        public static readonly string CommandHaloGap = Globals.UniqueIdentifier + ".CommandHaloGap";

        public static readonly string CommandShowAssetForm = Globals.UniqueIdentifier + ".CommandShowAssetForm";


        #endregion

        #region RibbonCategory Statement

        /// <summary>
        /// This is a const, so it is copied into any assembly that compiles against it. Changing it
        /// needs those assemblies rebuilt too.
        /// </summary>
        public const string RibbonCategoryAnnotationSelection = "C4A-Selection-Annotation";

        #endregion

        #region RibbonPage Statement

        /// <summary>
        /// Ribbon page IDs carry no assembly prefix. They are fixed strings, so they stay the same
        /// whatever the assembly is named.
        /// </summary>
        public static readonly string RibbonPageAnnotationContext = "C4A-Page-Annotation-AnnotationContext";
        public static readonly string RibbonPageDimensionContext = "C4A-Page-Annotation-DimensionContext";
        /// <summary>
        /// The field name says TextBox, but the string ends in "UnAttachedTextContext"; code that
        /// matches on the string sees only that text.
        /// </summary>
        public static readonly string RibbonPageTextBoxContext = "C4A-Page-Annotation-UnAttachedTextContext";

        public static readonly string RibbonPageTextEditContext = "C4A-Page-Annotation-TextEditContext";

        public static readonly string RibbonPageImageLabelContext = "C4A-Page-Annotation-ImageLabelContext";

        public static readonly string RibbonPageImageCalloutContext = "C4A-Page-Annotation-ImageCalloutContext";


        public static readonly string RibbonPageDetailViewContext = "C4A-Page-Annotation-DetailViewContext";

        
        public static readonly string RibbonPageArrowContext = "C4A-Page-Annotation-ArrowContext";

        public static readonly string RibbonPageTableContext = "C4A-Page-Annotation-TableContext";

        /// <summary>
        /// CreateReturnPage builds this page hidden, with key tip "R". The document-activated
        /// handler then adds it to the ribbon on each After activation.
        /// </summary>
        public static readonly string RibbonPageReturn = "C4A-Page-Annotation-Return";

        /// <summary>
        /// CreateReturnPageForPreviewDetailView pairs this page with
        /// RibbonGroupReturnForPreviewDetailView and CommandExitPreviewDetailView. Like the
        /// detail-view return page, it is added to the ribbon on each After activation.
        /// </summary>
        public static readonly string RibbonPageReturnForPreviewDetailView = "C4A-Page-Annotation-ReturnForPreviewDetailView";

        #endregion

        #region RibbonGroup Statement

        /// <summary>
        /// Unlike the other group IDs, this one is prefixed with the assembly name.
        /// </summary>
        public static readonly string AnnotateForAnnotation = Globals.UniqueIdentifier + ".C4A-Group-Annotation-Annotate";

        /// <summary>
        /// Group IDs here keep the same text whatever the assembly is named. In this region, only
        /// AnnotateForAnnotation and RibbonMenuItemNoBorder take the assembly prefix.
        /// </summary>
        public static readonly string RibbonGroupAnnotationContext = "C4A-Group-Annotation-AnnotationContext";

        public static readonly string RibbonGroupArrowhead = "C4A-Group-Arrowhead-AnnotationContext";

        public static readonly string RibbonGroupLeader = "C4A-Group-Leader-AnnotationContext";

        public static readonly string RibbonGroupHeadShape = "C4A-Group-HeadShape-AnnotationContext";

        public static readonly string RibbonGroupSize = "C4A-Group-Size-AnnotationContext";

        public static readonly string RibbonGroupLayer = "C4A-Group-Layer-AnnotationContext";

        public static readonly string RibbonGroupAssociateProperty = "C4A-Group-AnnotationAssociateProperty";

        /// <summary>
        /// This is a combo-box control ID rather than a group ID, even though it sits among the
        /// groups, and it carries no assembly prefix.
        /// </summary>
        public static readonly string RibbonControlComboBoxAssociateProperty = "C4A-ComboBox-AssociateProperty";

        /// <summary>
        /// The field is named for "no border" but its ID ends in "RibbonMenuItemOpacity". Lookups
        /// go by the string.
        /// </summary>
        public static readonly string RibbonMenuItemNoBorder = Globals.UniqueIdentifier + ".RibbonMenuItemOpacity";

        public static readonly string RibbonGroupArrowStyle = "C4A-Group-ArrowStyle-AnnotationContext";

        /// <summary>
        /// RibbonGroupArrowPosition and RibbonGroupViewLayer below hold the same string. Any lookup
        /// by that ID cannot tell them apart.
        /// </summary>
        public static readonly string RibbonGroupArrowPosition = "C4A-Group-ArrowPosition-AnnotationContext";

        public static readonly string RibbonGroupViewLayer = "C4A-Group-ArrowPosition-AnnotationContext";

        /// <summary>
        /// CreateReturnPage pairs this group with RibbonPageReturn. The page string reads
        /// "Page-Annotation-Return" while this one reads "Group-DetailView-Return", so neither ID
        /// can be derived from the other.
        /// </summary>
        public static readonly string RibbonGroupReturn = "C4A-Group-DetailView-Return";

        public static readonly string RibbonGroupReturnForPreviewDetailView = "C4A-Group-DetailView-ReturnForPreviewDetailView";

        public static readonly string RibbonSubGroupMixed = "C4A-Group-MixedSubGroup";

        #endregion

        #region RegisteredTypeFactories

        /// <summary>
        /// Default is reached as Globals.RegisteredTypeFactories.Default. Its GUID is parsed from
        /// the braced string when this nested class is initialized, separately from the command IDs
        /// in Globals.
        /// </summary>
        public class RegisteredTypeFactories
        {
            /// <summary>
            /// This fixed GUID names the default type factory. Changing it breaks any registration
            /// or data keyed on it.
            /// </summary>
            public static Guid Default = new Guid("{fe78061a-655c-441d-980b-afd66eb97c0f}");
        }

        #endregion

        #region RegisteredTypes

        public class RegisteredTypes
        {

        }

        #endregion

        #region RegisteredTypeVersions

        public class RegisteredTypeVersions
        {

        }

        #endregion
    }
}
