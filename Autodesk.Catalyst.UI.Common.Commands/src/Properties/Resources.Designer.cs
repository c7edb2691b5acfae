namespace Autodesk.Catalyst.UI.Common.Properties {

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
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.UI.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ApplyCanvas {
            get { return ResourceManager.GetString("ApplyCanvas", resourceCulture); }
        }

        internal static System.Drawing.Icon Canvas {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Canvas", resourceCulture); }
        }

        internal static System.Drawing.Icon Color {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Color", resourceCulture); }
        }

        internal static string Color_Aqua {
            get { return ResourceManager.GetString("Color_Aqua", resourceCulture); }
        }

        internal static string Color_Black {
            get { return ResourceManager.GetString("Color_Black", resourceCulture); }
        }

        internal static string Color_Blue {
            get { return ResourceManager.GetString("Color_Blue", resourceCulture); }
        }

        internal static string Color_Fuchsia {
            get { return ResourceManager.GetString("Color_Fuchsia", resourceCulture); }
        }

        internal static string Color_Gray {
            get { return ResourceManager.GetString("Color_Gray", resourceCulture); }
        }

        internal static string Color_Green {
            get { return ResourceManager.GetString("Color_Green", resourceCulture); }
        }

        internal static string Color_Lime {
            get { return ResourceManager.GetString("Color_Lime", resourceCulture); }
        }

        internal static string Color_Maroon {
            get { return ResourceManager.GetString("Color_Maroon", resourceCulture); }
        }

        internal static string Color_More {
            get { return ResourceManager.GetString("Color_More", resourceCulture); }
        }

        internal static string Color_Navy {
            get { return ResourceManager.GetString("Color_Navy", resourceCulture); }
        }

        internal static string Color_Olive {
            get { return ResourceManager.GetString("Color_Olive", resourceCulture); }
        }

        internal static string Color_Purple {
            get { return ResourceManager.GetString("Color_Purple", resourceCulture); }
        }

        internal static string Color_Red {
            get { return ResourceManager.GetString("Color_Red", resourceCulture); }
        }

        internal static string Color_Silver {
            get { return ResourceManager.GetString("Color_Silver", resourceCulture); }
        }

        internal static string Color_Teal {
            get { return ResourceManager.GetString("Color_Teal", resourceCulture); }
        }

        internal static string Color_White {
            get { return ResourceManager.GetString("Color_White", resourceCulture); }
        }

        internal static string Color_Yellow {
            get { return ResourceManager.GetString("Color_Yellow", resourceCulture); }
        }

        internal static string CommandLookAtDescription {
            get { return ResourceManager.GetString("CommandLookAtDescription", resourceCulture); }
        }

        internal static string CommandOrbitDescription {
            get { return ResourceManager.GetString("CommandOrbitDescription", resourceCulture); }
        }

        internal static string CommandZoomDescription {
            get { return ResourceManager.GetString("CommandZoomDescription", resourceCulture); }
        }

        internal static string CommandZoomPanDescription {
            get { return ResourceManager.GetString("CommandZoomPanDescription", resourceCulture); }
        }

        internal static string CommandZoomSelectedDescription {
            get { return ResourceManager.GetString("CommandZoomSelectedDescription", resourceCulture); }
        }

        internal static string CommandZoomWindowDescription {
            get { return ResourceManager.GetString("CommandZoomWindowDescription", resourceCulture); }
        }

        internal static byte[] CursorLookAt {
            get { return (byte[])ResourceManager.GetObject("CursorLookAt", resourceCulture); }
        }

        internal static byte[] CursorPan {
            get { return (byte[])ResourceManager.GetObject("CursorPan", resourceCulture); }
        }

        internal static byte[] CursorRotate {
            get { return (byte[])ResourceManager.GetObject("CursorRotate", resourceCulture); }
        }

        internal static byte[] CursorZoom {
            get { return (byte[])ResourceManager.GetObject("CursorZoom", resourceCulture); }
        }

        internal static byte[] CursorZoomSelection {
            get { return (byte[])ResourceManager.GetObject("CursorZoomSelection", resourceCulture); }
        }

        internal static byte[] CursorZoomWindow {
            get { return (byte[])ResourceManager.GetObject("CursorZoomWindow", resourceCulture); }
        }

        internal static string EditCanvas {
            get { return ResourceManager.GetString("EditCanvas", resourceCulture); }
        }

        internal static string IDS_APPLY_APPEARENCE {
            get { return ResourceManager.GetString("IDS_APPLY_APPEARENCE", resourceCulture); }
        }

        internal static string IDS_APPLY_PROTEIN_MATERIAL {
            get { return ResourceManager.GetString("IDS_APPLY_PROTEIN_MATERIAL", resourceCulture); }
        }

        internal static string IDS_EDITING_IMAGE {
            get { return ResourceManager.GetString("IDS_EDITING_IMAGE", resourceCulture); }
        }

        internal static string IDS_SELECT_FILE {
            get { return ResourceManager.GetString("IDS_SELECT_FILE", resourceCulture); }
        }

        internal static string ImageOpenDlg_AllFiles {
            get { return ResourceManager.GetString("ImageOpenDlg_AllFiles", resourceCulture); }
        }

        internal static string ImageOpenDlg_AllPictures {
            get { return ResourceManager.GetString("ImageOpenDlg_AllPictures", resourceCulture); }
        }

        internal static string ImageOpenDlg_BMP {
            get { return ResourceManager.GetString("ImageOpenDlg_BMP", resourceCulture); }
        }

        internal static string ImageOpenDlg_JPG {
            get { return ResourceManager.GetString("ImageOpenDlg_JPG", resourceCulture); }
        }

        internal static string ImageOpenDlg_PNG {
            get { return ResourceManager.GetString("ImageOpenDlg_PNG", resourceCulture); }
        }

        internal static string ImageOpenDlg_TIF {
            get { return ResourceManager.GetString("ImageOpenDlg_TIF", resourceCulture); }
        }

        internal static string ImportFile {
            get { return ResourceManager.GetString("ImportFile", resourceCulture); }
        }

        internal static string MRUErrorCaption {
            get { return ResourceManager.GetString("MRUErrorCaption", resourceCulture); }
        }

        internal static string MRUFailedOpenErr {
            get { return ResourceManager.GetString("MRUFailedOpenErr", resourceCulture); }
        }

        internal static string MRUFileNotFoundErr {
            get { return ResourceManager.GetString("MRUFileNotFoundErr", resourceCulture); }
        }

        internal static string MRUUnsupportedErr {
            get { return ResourceManager.GetString("MRUUnsupportedErr", resourceCulture); }
        }

        internal static string NoInstalledPrinters {
            get { return ResourceManager.GetString("NoInstalledPrinters", resourceCulture); }
        }

        internal static string Open {
            get { return ResourceManager.GetString("Open", resourceCulture); }
        }

        internal static string OpenFile {
            get { return ResourceManager.GetString("OpenFile", resourceCulture); }
        }

        internal static System.Drawing.Icon Operation_Cancel {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Operation_Cancel", resourceCulture); }
        }

        internal static System.Drawing.Icon Operation_Done {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Operation_Done", resourceCulture); }
        }

        internal static string PrintingError {
            get { return ResourceManager.GetString("PrintingError", resourceCulture); }
        }

        internal static string Ready {
            get { return ResourceManager.GetString("Ready", resourceCulture); }
        }

        internal static string RedoDefaultContent {
            get { return ResourceManager.GetString("RedoDefaultContent", resourceCulture); }
        }

        internal static string RedoDefaultTitle {
            get { return ResourceManager.GetString("RedoDefaultTitle", resourceCulture); }
        }

        internal static byte[] ReorientTriadCenter {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadCenter", resourceCulture); }
        }

        internal static byte[] ReorientTriadComponent {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadComponent", resourceCulture); }
        }

        internal static byte[] ReorientTriadDirectionX {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadDirectionX", resourceCulture); }
        }

        internal static byte[] ReorientTriadDirectionY {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadDirectionY", resourceCulture); }
        }

        internal static byte[] ReorientTriadDirectionZ {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadDirectionZ", resourceCulture); }
        }

        internal static byte[] ReorientTriadPlane {
            get { return (byte[])ResourceManager.GetObject("ReorientTriadPlane", resourceCulture); }
        }

        internal static string RibbonButton_Cancel {
            get { return ResourceManager.GetString("RibbonButton_Cancel", resourceCulture); }
        }

        internal static string RibbonButton_Done {
            get { return ResourceManager.GetString("RibbonButton_Done", resourceCulture); }
        }

        internal static string RibbonControlCopy {
            get { return ResourceManager.GetString("RibbonControlCopy", resourceCulture); }
        }

        internal static string RibbonControlCut {
            get { return ResourceManager.GetString("RibbonControlCut", resourceCulture); }
        }

        internal static string RibbonControlDelete {
            get { return ResourceManager.GetString("RibbonControlDelete", resourceCulture); }
        }

        internal static string RibbonControlNewCanvas {
            get { return ResourceManager.GetString("RibbonControlNewCanvas", resourceCulture); }
        }

        internal static string RibbonControlPaste {
            get { return ResourceManager.GetString("RibbonControlPaste", resourceCulture); }
        }

        internal static string RibbonControlPlaceCanvas {
            get { return ResourceManager.GetString("RibbonControlPlaceCanvas", resourceCulture); }
        }

        internal static string RibbonGroupClipboard {
            get { return ResourceManager.GetString("RibbonGroupClipboard", resourceCulture); }
        }

        internal static string RibbonPage_InteractorOptionsGeneral {
            get { return ResourceManager.GetString("RibbonPage_InteractorOptionsGeneral", resourceCulture); }
        }

        internal static string Save {
            get { return ResourceManager.GetString("Save", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorButtonDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorButtonDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorButtonHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorButtonHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorButtonRegions {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorButtonRegions", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorDocItemHudBaseDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorDocItemHudBaseDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorDocItemHudCloseHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorDocItemHudCloseHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorDocItemHudDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorDocItemHudDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorDocItemHudRegions {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorDocItemHudRegions", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorDocItemHudSaveHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorDocItemHudSaveHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarCloseHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarCloseHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarNewHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarNewHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarOpenHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarOpenHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinnedCloseHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinnedCloseHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinnedDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinnedDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinnedHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinnedHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinnedNewHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinnedNewHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarPinnedOpenHighlight {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarPinnedOpenHighlight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SelectorToolbarRegions {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SelectorToolbarRegions", resourceCulture); }
        }

        internal static string SignIn {
            get { return ResourceManager.GetString("SignIn", resourceCulture); }
        }

        internal static string SignInDescription {
            get { return ResourceManager.GetString("SignInDescription", resourceCulture); }
        }

        internal static System.Drawing.Icon SignInIcon {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SignInIcon", resourceCulture); }
        }

        internal static string SignOut {
            get { return ResourceManager.GetString("SignOut", resourceCulture); }
        }

        internal static string SignOutDescription {
            get { return ResourceManager.GetString("SignOutDescription", resourceCulture); }
        }

        internal static System.Drawing.Icon SignOutIcon {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SignOutIcon", resourceCulture); }
        }

        internal static System.Drawing.Icon SignedIn {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SignedIn", resourceCulture); }
        }

        internal static System.Drawing.Icon SignedOut {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("SignedOut", resourceCulture); }
        }

        internal static string ToolTipUserName {
            get { return ResourceManager.GetString("ToolTipUserName", resourceCulture); }
        }

        internal static string TooltipContentNotSignedIn {
            get { return ResourceManager.GetString("TooltipContentNotSignedIn", resourceCulture); }
        }

        internal static string TooltipContentSignedIn {
            get { return ResourceManager.GetString("TooltipContentSignedIn", resourceCulture); }
        }

        internal static string TooltipTitleNotSignedIn {
            get { return ResourceManager.GetString("TooltipTitleNotSignedIn", resourceCulture); }
        }

        internal static string TriadAlignSelectGeometry {
            get { return ResourceManager.GetString("TriadAlignSelectGeometry", resourceCulture); }
        }

        internal static string TriadAlignSelectModifier {
            get { return ResourceManager.GetString("TriadAlignSelectModifier", resourceCulture); }
        }

        internal static string TriadStatusBarText {
            get { return ResourceManager.GetString("TriadStatusBarText", resourceCulture); }
        }

        internal static string UndoDefaultContent {
            get { return ResourceManager.GetString("UndoDefaultContent", resourceCulture); }
        }

        internal static string UndoDefaultTitle {
            get { return ResourceManager.GetString("UndoDefaultTitle", resourceCulture); }
        }

        internal static string ViewFidelityMedium {
            get { return ResourceManager.GetString("ViewFidelityMedium", resourceCulture); }
        }

        internal static string ViewFidelityRough {
            get { return ResourceManager.GetString("ViewFidelityRough", resourceCulture); }
        }

        internal static string ViewFidelitySmooth {
            get { return ResourceManager.GetString("ViewFidelitySmooth", resourceCulture); }
        }

        internal static string ViewFidelitySmoother {
            get { return ResourceManager.GetString("ViewFidelitySmoother", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WindowControlsCloseHighlighted {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WindowControlsCloseHighlighted", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WindowControlsDefault {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WindowControlsDefault", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WindowControlsMinimizeHighlighted {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WindowControlsMinimizeHighlighted", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WindowControlsRegions {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WindowControlsRegions", resourceCulture); }
        }

        internal static System.Drawing.Bitmap WindowControlsRestoreHighlighted {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("WindowControlsRestoreHighlighted", resourceCulture); }
        }

        internal static System.Drawing.Icon element_copy_to_clipboard {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("element_copy_to_clipboard", resourceCulture); }
        }

        internal static System.Drawing.Icon element_cut_to_clipboard {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("element_cut_to_clipboard", resourceCulture); }
        }

        internal static System.Drawing.Icon element_delete {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("element_delete", resourceCulture); }
        }

        internal static System.Drawing.Icon element_paste {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("element_paste", resourceCulture); }
        }

        internal static System.Drawing.Bitmap image_anchor {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("image_anchor", resourceCulture); }
        }

        internal static System.Drawing.Bitmap image_mirror {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("image_mirror", resourceCulture); }
        }

        internal static System.Drawing.Bitmap image_rotate {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("image_rotate", resourceCulture); }
        }

        internal static System.Drawing.Bitmap image_scale {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("image_scale", resourceCulture); }
        }
    }
}
