namespace Autodesk.Catalyst.Novastar.UI.Commands.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Icon _1_pt {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("_1_pt", resourceCulture); }
        }

        internal static System.Drawing.Icon ActivateSavedSelection {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ActivateSavedSelection", resourceCulture); }
        }

        internal static System.Drawing.Icon AN_Background {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AN_Background", resourceCulture); }
        }

        internal static System.Drawing.Icon AN_Headlight {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AN_Headlight", resourceCulture); }
        }

        internal static System.Drawing.Icon AN_Light {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AN_Light", resourceCulture); }
        }

        internal static System.Drawing.Icon AN_LightCloud {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AN_LightCloud", resourceCulture); }
        }

        internal static string AnnotationStyleDefault {
            get { return ResourceManager.GetString("AnnotationStyleDefault", resourceCulture); }
        }

        internal static System.Drawing.Icon app_manager_launch {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("app_manager_launch", resourceCulture); }
        }

        internal static System.Drawing.Icon Application_Options {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Application_Options", resourceCulture); }
        }

        internal static System.Drawing.Icon Border {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Border", resourceCulture); }
        }

        internal static System.Drawing.Icon Clipboard_Paste {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Clipboard_Paste", resourceCulture); }
        }

        internal static string CmdAppManager {
            get { return ResourceManager.GetString("CmdAppManager", resourceCulture); }
        }

        internal static string CmdWelcomeButtonHelp {
            get { return ResourceManager.GetString("CmdWelcomeButtonHelp", resourceCulture); }
        }

        internal static string CmdWelcomeButtonNewDocument {
            get { return ResourceManager.GetString("CmdWelcomeButtonNewDocument", resourceCulture); }
        }

        internal static string CmdWelcomeButtonOpen {
            get { return ResourceManager.GetString("CmdWelcomeButtonOpen", resourceCulture); }
        }

        internal static string CmdWelcomeCheckBox {
            get { return ResourceManager.GetString("CmdWelcomeCheckBox", resourceCulture); }
        }

        internal static string CmdWelcomeOpenExistingFile {
            get { return ResourceManager.GetString("CmdWelcomeOpenExistingFile", resourceCulture); }
        }

        internal static System.Drawing.Icon Color {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_0 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_0", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_1 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_1", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_10 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_10", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_11 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_11", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_2 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_2", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_3 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_3", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_4 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_4", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_5 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_5", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_6 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_6", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_7 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_7", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_8 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_8", resourceCulture); }
        }

        internal static System.Drawing.Icon Color_9 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color_9", resourceCulture); }
        }

        internal static string ComboBoxItemSF_All {
            get { return ResourceManager.GetString("ComboBoxItemSF_All", resourceCulture); }
        }

        internal static string ComboBoxItemSF_Component {
            get { return ResourceManager.GetString("ComboBoxItemSF_Component", resourceCulture); }
        }

        internal static string ComboBoxItemSF_Geometry {
            get { return ResourceManager.GetString("ComboBoxItemSF_Geometry", resourceCulture); }
        }

        internal static string ComboBoxItemSF_Multiple_Occurrences {
            get { return ResourceManager.GetString("ComboBoxItemSF_Multiple_Occurrences", resourceCulture); }
        }

        internal static string ComboBoxItemSF_None {
            get { return ResourceManager.GetString("ComboBoxItemSF_None", resourceCulture); }
        }

        internal static string CommandDeleteStyle {
            get { return ResourceManager.GetString("CommandDeleteStyle", resourceCulture); }
        }

        internal static string CommandHaloForTrailElbow {
            get { return ResourceManager.GetString("CommandHaloForTrailElbow", resourceCulture); }
        }

        internal static string CommandHaloGapForTrailElbow {
            get { return ResourceManager.GetString("CommandHaloGapForTrailElbow", resourceCulture); }
        }

        internal static string CommandRenameStyle {
            get { return ResourceManager.GetString("CommandRenameStyle", resourceCulture); }
        }

        internal static string CommandSaveAsNewStyle {
            get { return ResourceManager.GetString("CommandSaveAsNewStyle", resourceCulture); }
        }

        internal static string CommandSetAsDefaultStyle {
            get { return ResourceManager.GetString("CommandSetAsDefaultStyle", resourceCulture); }
        }

        internal static string CommandSetStyle {
            get { return ResourceManager.GetString("CommandSetStyle", resourceCulture); }
        }

        internal static string CommandUpdateStyle {
            get { return ResourceManager.GetString("CommandUpdateStyle", resourceCulture); }
        }

        internal static System.Drawing.Icon CreateSavedSelection {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("CreateSavedSelection", resourceCulture); }
        }

        internal static string CreateSavedSelectionCommandUserName {
            get { return ResourceManager.GetString("CreateSavedSelectionCommandUserName", resourceCulture); }
        }

        internal static byte[] CursorAddComponent {
            get { return (byte[])ResourceManager.GetObject("CursorAddComponent", resourceCulture); }
        }

        internal static string DlgRenameCustomStyleCancel {
            get { return ResourceManager.GetString("DlgRenameCustomStyleCancel", resourceCulture); }
        }

        internal static string DlgRenameCustomStyleName {
            get { return ResourceManager.GetString("DlgRenameCustomStyleName", resourceCulture); }
        }

        internal static string DlgRenameCustomStyleNameTaken {
            get { return ResourceManager.GetString("DlgRenameCustomStyleNameTaken", resourceCulture); }
        }

        internal static string DlgRenameCustomStyleOK {
            get { return ResourceManager.GetString("DlgRenameCustomStyleOK", resourceCulture); }
        }

        internal static System.Drawing.Bitmap DropDownButtonDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DropDownButtonDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap DropDownButtonHighlighted {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DropDownButtonHighlighted", resourceCulture); }
        }

        internal static System.Drawing.Icon EditPartsListData {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("EditPartsListData", resourceCulture); }
        }

        internal static System.Drawing.Icon Fill {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Fill", resourceCulture); }
        }

        internal static string FillMenuItemName {
            get { return ResourceManager.GetString("FillMenuItemName", resourceCulture); }
        }

        internal static string FlipSnapHUDContent {
            get { return ResourceManager.GetString("FlipSnapHUDContent", resourceCulture); }
        }

        internal static string FlipSnapHUDExitTitle {
            get { return ResourceManager.GetString("FlipSnapHUDExitTitle", resourceCulture); }
        }

        internal static string FlipSnapHUDTitle {
            get { return ResourceManager.GetString("FlipSnapHUDTitle", resourceCulture); }
        }

        internal static System.Drawing.Bitmap FlipSnapResultExitHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FlipSnapResultExitHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap FlipSnapResultExitNormal {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FlipSnapResultExitNormal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap FlipSnapResultHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FlipSnapResultHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap FlipSnapResultNormal {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FlipSnapResultNormal", resourceCulture); }
        }

        internal static System.Drawing.Icon Four_point {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Four_point", resourceCulture); }
        }

        internal static System.Drawing.Icon Half_point {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Half_point", resourceCulture); }
        }

        internal static System.Drawing.Icon Halo_Gap {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Halo_Gap", resourceCulture); }
        }

        internal static System.Drawing.Icon Home_Copy_32px {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Home_Copy_32px", resourceCulture); }
        }

        internal static System.Drawing.Icon Home_Cut {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Home_Cut", resourceCulture); }
        }

        internal static System.Drawing.Icon Home_Select {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Home_Select", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconAddTrailElbow {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAddTrailElbow", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconAlign {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAlign", resourceCulture); }
        }

        internal static System.Drawing.Icon IconDashes {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconDashes", resourceCulture); }
        }

        internal static System.Drawing.Icon IconMaterial {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconMaterial", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconOverridedBodyEnabled {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconOverridedBodyEnabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconRemoveTrailElbow {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconRemoveTrailElbow", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconResetTriad {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconResetTriad", resourceCulture); }
        }

        internal static System.Drawing.Icon IconRestoreHome {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconRestoreHome", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconSelect {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconSelect", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconSnapTo {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconSnapTo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap IconToggleTriad {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconToggleTriad", resourceCulture); }
        }

        internal static System.Drawing.Icon IconTrailElbow {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconTrailElbow", resourceCulture); }
        }

        internal static System.Drawing.Icon Insert {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Insert", resourceCulture); }
        }

        internal static string InsertStatusBarText {
            get { return ResourceManager.GetString("InsertStatusBarText", resourceCulture); }
        }

        internal static string InsertText {
            get { return ResourceManager.GetString("InsertText", resourceCulture); }
        }

        internal static string InsertTitle {
            get { return ResourceManager.GetString("InsertTitle", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_AlignBottom_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_AlignBottom_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_AlignLeft_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_AlignLeft_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_AlignMiddle_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_AlignMiddle_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_AlignRight_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_AlignRight_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_AlignTop_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_AlignTop_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_Bold_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_Bold_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_Center_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_Center_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_Italic_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_Italic_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_Notebook_Underline_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_Notebook_Underline_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_GroundShadow_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_GroundShadow_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_GroundShadow_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_GroundShadow_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_NoGroundShadow_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_NoGroundShadow_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_NoReflection_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_NoReflection_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_Reflection_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_Reflection_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_Reflection_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_Reflection_Cmd_16x16", resourceCulture); }
        }

        internal static System.Drawing.Icon InvertSelection {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("InvertSelection", resourceCulture); }
        }

        internal static System.Drawing.Icon Isolate {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Isolate", resourceCulture); }
        }

        internal static string LabelXAxis {
            get { return ResourceManager.GetString("LabelXAxis", resourceCulture); }
        }

        internal static string LabelXRotation {
            get { return ResourceManager.GetString("LabelXRotation", resourceCulture); }
        }

        internal static string LabelYAxis {
            get { return ResourceManager.GetString("LabelYAxis", resourceCulture); }
        }

        internal static string LabelYRotation {
            get { return ResourceManager.GetString("LabelYRotation", resourceCulture); }
        }

        internal static string LabelZAxis {
            get { return ResourceManager.GetString("LabelZAxis", resourceCulture); }
        }

        internal static string LabelZRotation {
            get { return ResourceManager.GetString("LabelZRotation", resourceCulture); }
        }

        internal static string LineWeight_FourPt {
            get { return ResourceManager.GetString("LineWeight_FourPt", resourceCulture); }
        }

        internal static string LineWeight_HalfPT {
            get { return ResourceManager.GetString("LineWeight_HalfPT", resourceCulture); }
        }

        internal static string LineWeight_OnePT {
            get { return ResourceManager.GetString("LineWeight_OnePT", resourceCulture); }
        }

        internal static string LineWeight_SixPT {
            get { return ResourceManager.GetString("LineWeight_SixPT", resourceCulture); }
        }

        internal static string LineWeight_TwoPT {
            get { return ResourceManager.GetString("LineWeight_TwoPT", resourceCulture); }
        }

        internal static string LineWeightMenuBtnName {
            get { return ResourceManager.GetString("LineWeightMenuBtnName", resourceCulture); }
        }

        internal static string LineWeightMenuItemName {
            get { return ResourceManager.GetString("LineWeightMenuItemName", resourceCulture); }
        }

        internal static System.Drawing.Icon Measure_Precision {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Measure_Precision", resourceCulture); }
        }

        internal static System.Drawing.Icon Measure_Unit {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Measure_Unit", resourceCulture); }
        }

        internal static System.Drawing.Icon MeasureFromFace {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MeasureFromFace", resourceCulture); }
        }

        internal static string MeasureFromFacePrompt {
            get { return ResourceManager.GetString("MeasureFromFacePrompt", resourceCulture); }
        }

        internal static System.Drawing.Icon MeasureFromHere {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MeasureFromHere", resourceCulture); }
        }

        internal static System.Drawing.Icon MeasureFromHome {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MeasureFromHome", resourceCulture); }
        }

        internal static string MenuItemNoFillColor {
            get { return ResourceManager.GetString("MenuItemNoFillColor", resourceCulture); }
        }

        internal static string MoreColors {
            get { return ResourceManager.GetString("MoreColors", resourceCulture); }
        }

        internal static System.Drawing.Icon Move {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Move", resourceCulture); }
        }

        internal static System.Drawing.Bitmap MoveOptionsIcon {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("MoveOptionsIcon", resourceCulture); }
        }

        internal static string MoveTraidFieldFaceEntry {
            get { return ResourceManager.GetString("MoveTraidFieldFaceEntry", resourceCulture); }
        }

        internal static string MoveTraidFieldHereEntry {
            get { return ResourceManager.GetString("MoveTraidFieldHereEntry", resourceCulture); }
        }

        internal static string MoveTraidFieldHomeEntry {
            get { return ResourceManager.GetString("MoveTraidFieldHomeEntry", resourceCulture); }
        }

        internal static System.Drawing.Icon One_point {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("One_point", resourceCulture); }
        }

        internal static System.Drawing.Icon OpacityOff {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("OpacityOff", resourceCulture); }
        }

        internal static System.Drawing.Icon OpacityOn {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("OpacityOn", resourceCulture); }
        }

        internal static string OpenFile {
            get { return ResourceManager.GetString("OpenFile", resourceCulture); }
        }

        internal static string PreviewNotAvailable {
            get { return ResourceManager.GetString("PreviewNotAvailable", resourceCulture); }
        }

        internal static System.Drawing.Icon Properties_Filter {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Properties_Filter", resourceCulture); }
        }

        internal static string PropertySelectedNumber {
            get { return ResourceManager.GetString("PropertySelectedNumber", resourceCulture); }
        }

        internal static string PropertyTreeNodeMisc {
            get { return ResourceManager.GetString("PropertyTreeNodeMisc", resourceCulture); }
        }

        internal static string PropertyTreeNodeSummary {
            get { return ResourceManager.GetString("PropertyTreeNodeSummary", resourceCulture); }
        }

        internal static string PropertyTreeNodeUserDefined {
            get { return ResourceManager.GetString("PropertyTreeNodeUserDefined", resourceCulture); }
        }

        internal static string PublisherNewsBack {
            get { return ResourceManager.GetString("PublisherNewsBack", resourceCulture); }
        }

        internal static string PublisherNewsForward {
            get { return ResourceManager.GetString("PublisherNewsForward", resourceCulture); }
        }

        internal static string PublisherNewsHome {
            get { return ResourceManager.GetString("PublisherNewsHome", resourceCulture); }
        }

        internal static string PublisherNewsTitle {
            get { return ResourceManager.GetString("PublisherNewsTitle", resourceCulture); }
        }

        internal static System.Drawing.Bitmap RadioChecked {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RadioChecked", resourceCulture); }
        }

        internal static System.Drawing.Bitmap RadioUnChecked {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RadioUnChecked", resourceCulture); }
        }

        internal static string Ready {
            get { return ResourceManager.GetString("Ready", resourceCulture); }
        }

        internal static string RedefineSavedSelStatusText {
            get { return ResourceManager.GetString("RedefineSavedSelStatusText", resourceCulture); }
        }

        internal static System.Drawing.Icon RestoreHome {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("RestoreHome", resourceCulture); }
        }

        internal static string RibbonbuttonOpacity {
            get { return ResourceManager.GetString("RibbonbuttonOpacity", resourceCulture); }
        }

        internal static string RibbonButtonOpacityBarelyvisible {
            get { return ResourceManager.GetString("RibbonButtonOpacityBarelyvisible", resourceCulture); }
        }

        internal static string RibbonButtonOpacityDefault {
            get { return ResourceManager.GetString("RibbonButtonOpacityDefault", resourceCulture); }
        }

        internal static string RibbonButtonOpacityGhostImage {
            get { return ResourceManager.GetString("RibbonButtonOpacityGhostImage", resourceCulture); }
        }

        internal static string RibbonCheckListButtonOptions {
            get { return ResourceManager.GetString("RibbonCheckListButtonOptions", resourceCulture); }
        }

        internal static string RibbonComboboxFontColor {
            get { return ResourceManager.GetString("RibbonComboboxFontColor", resourceCulture); }
        }

        internal static string RibbonComboboxFontFamily {
            get { return ResourceManager.GetString("RibbonComboboxFontFamily", resourceCulture); }
        }

        internal static string RibbonComboboxFontSize {
            get { return ResourceManager.GetString("RibbonComboboxFontSize", resourceCulture); }
        }

        internal static string RibbonComboboxSelectFilter {
            get { return ResourceManager.GetString("RibbonComboboxSelectFilter", resourceCulture); }
        }

        internal static string RibbonContextMenuItemShowFloorReflection {
            get { return ResourceManager.GetString("RibbonContextMenuItemShowFloorReflection", resourceCulture); }
        }

        internal static string RibbonContextMenuItemShowGroundShadow {
            get { return ResourceManager.GetString("RibbonContextMenuItemShowGroundShadow", resourceCulture); }
        }

        internal static string RibbonControlButtonBold {
            get { return ResourceManager.GetString("RibbonControlButtonBold", resourceCulture); }
        }

        internal static string RibbonControlButtonBottom {
            get { return ResourceManager.GetString("RibbonControlButtonBottom", resourceCulture); }
        }

        internal static string RibbonControlButtonCenter {
            get { return ResourceManager.GetString("RibbonControlButtonCenter", resourceCulture); }
        }

        internal static string RibbonControlButtonItalic {
            get { return ResourceManager.GetString("RibbonControlButtonItalic", resourceCulture); }
        }

        internal static string RibbonControlButtonLeft {
            get { return ResourceManager.GetString("RibbonControlButtonLeft", resourceCulture); }
        }

        internal static string RibbonControlButtonMeasureFromFace {
            get { return ResourceManager.GetString("RibbonControlButtonMeasureFromFace", resourceCulture); }
        }

        internal static string RibbonControlButtonMeasureFromHere {
            get { return ResourceManager.GetString("RibbonControlButtonMeasureFromHere", resourceCulture); }
        }

        internal static string RibbonControlButtonMeasureFromHome {
            get { return ResourceManager.GetString("RibbonControlButtonMeasureFromHome", resourceCulture); }
        }

        internal static string RibbonControlButtonMiddle {
            get { return ResourceManager.GetString("RibbonControlButtonMiddle", resourceCulture); }
        }

        internal static string RibbonControlButtonRight {
            get { return ResourceManager.GetString("RibbonControlButtonRight", resourceCulture); }
        }

        internal static string RibbonControlButtonToggleMoveEditor {
            get { return ResourceManager.GetString("RibbonControlButtonToggleMoveEditor", resourceCulture); }
        }

        internal static string RibbonControlButtonTop {
            get { return ResourceManager.GetString("RibbonControlButtonTop", resourceCulture); }
        }

        internal static string RibbonControlButtonUnderline {
            get { return ResourceManager.GetString("RibbonControlButtonUnderline", resourceCulture); }
        }

        internal static string RibbonControlColor {
            get { return ResourceManager.GetString("RibbonControlColor", resourceCulture); }
        }

        internal static string RibbonControlCopy {
            get { return ResourceManager.GetString("RibbonControlCopy", resourceCulture); }
        }

        internal static string RibbonControlCreateSavedSelection {
            get { return ResourceManager.GetString("RibbonControlCreateSavedSelection", resourceCulture); }
        }

        internal static string RibbonControlCut {
            get { return ResourceManager.GetString("RibbonControlCut", resourceCulture); }
        }

        internal static string RibbonControlEditTable {
            get { return ResourceManager.GetString("RibbonControlEditTable", resourceCulture); }
        }

        internal static string RibbonControlGalleryItem {
            get { return ResourceManager.GetString("RibbonControlGalleryItem", resourceCulture); }
        }

        internal static string RibbonControlHomeMove {
            get { return ResourceManager.GetString("RibbonControlHomeMove", resourceCulture); }
        }

        internal static string RibbonControlInvertSelection {
            get { return ResourceManager.GetString("RibbonControlInvertSelection", resourceCulture); }
        }

        internal static string RibbonControlIsolate {
            get { return ResourceManager.GetString("RibbonControlIsolate", resourceCulture); }
        }

        internal static string RibbonControlMeasurePrecision {
            get { return ResourceManager.GetString("RibbonControlMeasurePrecision", resourceCulture); }
        }

        internal static string RibbonControlMeasureUnit {
            get { return ResourceManager.GetString("RibbonControlMeasureUnit", resourceCulture); }
        }

        internal static string RibbonControlMenuItemColors {
            get { return ResourceManager.GetString("RibbonControlMenuItemColors", resourceCulture); }
        }

        internal static string RibbonControlModifyOrthographic {
            get { return ResourceManager.GetString("RibbonControlModifyOrthographic", resourceCulture); }
        }

        internal static string RibbonControlModifyPerspective {
            get { return ResourceManager.GetString("RibbonControlModifyPerspective", resourceCulture); }
        }

        internal static string RibbonControlPaste {
            get { return ResourceManager.GetString("RibbonControlPaste", resourceCulture); }
        }

        internal static string RibbonControlSavedSelectionsTitle {
            get { return ResourceManager.GetString("RibbonControlSavedSelectionsTitle", resourceCulture); }
        }

        internal static string RibbonControlSelect {
            get { return ResourceManager.GetString("RibbonControlSelect", resourceCulture); }
        }

        internal static string RibbonControlSelectionCategory {
            get { return ResourceManager.GetString("RibbonControlSelectionCategory", resourceCulture); }
        }

        internal static string RibbonControlSeperatorAngularUnit {
            get { return ResourceManager.GetString("RibbonControlSeperatorAngularUnit", resourceCulture); }
        }

        internal static string RibbonControlSeperatorLengthUnit {
            get { return ResourceManager.GetString("RibbonControlSeperatorLengthUnit", resourceCulture); }
        }

        internal static string RibbonControlSolid {
            get { return ResourceManager.GetString("RibbonControlSolid", resourceCulture); }
        }

        internal static string RibbonControlTrailElbow {
            get { return ResourceManager.GetString("RibbonControlTrailElbow", resourceCulture); }
        }

        internal static string RibbonControlTrailElbowDashes {
            get { return ResourceManager.GetString("RibbonControlTrailElbowDashes", resourceCulture); }
        }

        internal static string RibbonGroupClipboard {
            get { return ResourceManager.GetString("RibbonGroupClipboard", resourceCulture); }
        }

        internal static string RibbonGroupModelModel {
            get { return ResourceManager.GetString("RibbonGroupModelModel", resourceCulture); }
        }

        internal static string RibbonGroupModify {
            get { return ResourceManager.GetString("RibbonGroupModify", resourceCulture); }
        }

        internal static string RibbonGroupSelection {
            get { return ResourceManager.GetString("RibbonGroupSelection", resourceCulture); }
        }

        internal static string RibbonMenuItemAddTrailElbow {
            get { return ResourceManager.GetString("RibbonMenuItemAddTrailElbow", resourceCulture); }
        }

        internal static string RibbonMenuItemAssignMaterial {
            get { return ResourceManager.GetString("RibbonMenuItemAssignMaterial", resourceCulture); }
        }

        internal static string RibbonMenuItemCreateNewStyle {
            get { return ResourceManager.GetString("RibbonMenuItemCreateNewStyle", resourceCulture); }
        }

        internal static string RibbonMenuItemDeleteSelectedStyle {
            get { return ResourceManager.GetString("RibbonMenuItemDeleteSelectedStyle", resourceCulture); }
        }

        internal static string RibbonMenuItemEditSelectedStyle {
            get { return ResourceManager.GetString("RibbonMenuItemEditSelectedStyle", resourceCulture); }
        }

        internal static string RibbonMenuItemPropertiesFilter {
            get { return ResourceManager.GetString("RibbonMenuItemPropertiesFilter", resourceCulture); }
        }

        internal static string RibbonMenuItemRemoveTrailElbow {
            get { return ResourceManager.GetString("RibbonMenuItemRemoveTrailElbow", resourceCulture); }
        }

        internal static string RibbonMenuItemReorient {
            get { return ResourceManager.GetString("RibbonMenuItemReorient", resourceCulture); }
        }

        internal static string RibbonMenuItemResetTriad {
            get { return ResourceManager.GetString("RibbonMenuItemResetTriad", resourceCulture); }
        }

        internal static string RibbonMenuItemRestoreHome {
            get { return ResourceManager.GetString("RibbonMenuItemRestoreHome", resourceCulture); }
        }

        internal static string RibbonMenuItemSnap {
            get { return ResourceManager.GetString("RibbonMenuItemSnap", resourceCulture); }
        }

        internal static string RibbonMenuItemSuppressAssemblyFeatures {
            get { return ResourceManager.GetString("RibbonMenuItemSuppressAssemblyFeatures", resourceCulture); }
        }

        internal static string RibbonMenuItemToggleTriad {
            get { return ResourceManager.GetString("RibbonMenuItemToggleTriad", resourceCulture); }
        }

        internal static string RibbonMenuItemTrailAutoElbow {
            get { return ResourceManager.GetString("RibbonMenuItemTrailAutoElbow", resourceCulture); }
        }

        internal static string RibbonMenuItemTrailVisibility {
            get { return ResourceManager.GetString("RibbonMenuItemTrailVisibility", resourceCulture); }
        }

        internal static string RibbonMenuItemVisibility {
            get { return ResourceManager.GetString("RibbonMenuItemVisibility", resourceCulture); }
        }

        internal static string RibbonPageHome {
            get { return ResourceManager.GetString("RibbonPageHome", resourceCulture); }
        }

        internal static string RibbonPageMaterials {
            get { return ResourceManager.GetString("RibbonPageMaterials", resourceCulture); }
        }

        internal static string RibbonPageView {
            get { return ResourceManager.GetString("RibbonPageView", resourceCulture); }
        }

        internal static string RibbonRestoreHome {
            get { return ResourceManager.GetString("RibbonRestoreHome", resourceCulture); }
        }

        internal static string RootComponentName {
            get { return ResourceManager.GetString("RootComponentName", resourceCulture); }
        }

        internal static string SavedSelectionDefaultName {
            get { return ResourceManager.GetString("SavedSelectionDefaultName", resourceCulture); }
        }

        internal static System.Drawing.Icon SelectionCategory {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SelectionCategory", resourceCulture); }
        }

        internal static System.Drawing.Icon SF_all {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SF_all", resourceCulture); }
        }

        internal static System.Drawing.Icon SF_component {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SF_component", resourceCulture); }
        }

        internal static System.Drawing.Icon SF_geometry {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SF_geometry", resourceCulture); }
        }

        internal static System.Drawing.Icon SF_multiple_occurances {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SF_multiple_occurances", resourceCulture); }
        }

        internal static System.Drawing.Icon sickobjects_delete {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("sickobjects_delete", resourceCulture); }
        }

        internal static System.Drawing.Icon Six_point {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Six_point", resourceCulture); }
        }

        internal static string StandardColorNames {
            get { return ResourceManager.GetString("StandardColorNames", resourceCulture); }
        }

        internal static System.Drawing.Icon Style {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Style", resourceCulture); }
        }

        internal static System.Drawing.Icon StyleDelete {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("StyleDelete", resourceCulture); }
        }

        internal static System.Drawing.Icon StyleNew {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("StyleNew", resourceCulture); }
        }

        internal static System.Drawing.Icon StyleSetAsDefault {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("StyleSetAsDefault", resourceCulture); }
        }

        internal static System.Drawing.Icon StyleUpdate {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("StyleUpdate", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Technical_Line_DrawingLarge {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Technical_Line_DrawingLarge", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Technical_Line_DrawingSmall {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Technical_Line_DrawingSmall", resourceCulture); }
        }

        internal static System.Drawing.Icon TextColor_Cmd_16x16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("TextColor_Cmd_16x16", resourceCulture); }
        }

        internal static string TextDeleteAllInvalid {
            get { return ResourceManager.GetString("TextDeleteAllInvalid", resourceCulture); }
        }

        internal static string TextDetailViews {
            get { return ResourceManager.GetString("TextDetailViews", resourceCulture); }
        }

        internal static string TextDimensions {
            get { return ResourceManager.GetString("TextDimensions", resourceCulture); }
        }

        internal static System.Drawing.Icon TextGroup {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("TextGroup", resourceCulture); }
        }

        internal static string TextIgnoreAllInvalid {
            get { return ResourceManager.GetString("TextIgnoreAllInvalid", resourceCulture); }
        }

        internal static System.Drawing.Icon ToggleMoveEditor {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ToggleMoveEditor", resourceCulture); }
        }

        internal static System.Drawing.Icon Two_point {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Two_point", resourceCulture); }
        }

        internal static string UndoInsertFile {
            get { return ResourceManager.GetString("UndoInsertFile", resourceCulture); }
        }

        internal static System.Drawing.Icon UnsetStyle {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("UnsetStyle", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Visibility_Enabled {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Visibility_Enabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WelcomeHelp {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WelcomeHelp", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WelcomeNewDocument {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WelcomeNewDocument", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WelcomeOpen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WelcomeOpen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WelcomeSimpleMeasureClose {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WelcomeSimpleMeasureClose", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WelcomeSimpleMeasureCloseHL {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WelcomeSimpleMeasureCloseHL", resourceCulture); }
        }

        internal static System.Drawing.Icon Width {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Width", resourceCulture); }
        }
    }
}
