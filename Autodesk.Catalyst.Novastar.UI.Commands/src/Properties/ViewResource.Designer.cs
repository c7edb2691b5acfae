namespace Autodesk.Catalyst.Novastar.UI.Commands.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ViewResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ViewResource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.UI.Commands.Properties.ViewResource", typeof(ViewResource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Icon Home_16 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Home_16", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ArrangeAllWindows_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ArrangeAllWindows_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_CascadeWindows_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_CascadeWindows_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ConstrainedRotateView_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ConstrainedRotateView_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_LookAt_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_LookAt_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_OrthographicCamera_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_OrthographicCamera_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_PanView_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_PanView_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_PerspectiveCamera_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_PerspectiveCamera_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_RotateView_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_RotateView_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ViewCube_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ViewCube_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_Zoom_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_Zoom_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ZoomAll_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ZoomAll_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ZoomSelect_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ZoomSelect_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon INV_View_ZoomWindow_Cmd {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("INV_View_ZoomWindow_Cmd", resourceCulture); }
        }

        internal static System.Drawing.Icon LWFullNav {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("LWFullNav", resourceCulture); }
        }

        internal static System.Drawing.Icon LWTourBld {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("LWTourBld", resourceCulture); }
        }

        internal static System.Drawing.Icon LWViewObj {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("LWViewObj", resourceCulture); }
        }

        internal static System.Drawing.Icon MWFullNav {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MWFullNav", resourceCulture); }
        }

        internal static System.Drawing.Icon MWTourBld {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MWTourBld", resourceCulture); }
        }

        internal static System.Drawing.Icon MWViewObj {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("MWViewObj", resourceCulture); }
        }

        internal static string RibbonControlArrangeAll {
            get { return ResourceManager.GetString("RibbonControlArrangeAll", resourceCulture); }
        }

        internal static string RibbonControlBackground {
            get { return ResourceManager.GetString("RibbonControlBackground", resourceCulture); }
        }

        internal static string RibbonControlCascade {
            get { return ResourceManager.GetString("RibbonControlCascade", resourceCulture); }
        }

        internal static string RibbonControlConstrainedOrbit {
            get { return ResourceManager.GetString("RibbonControlConstrainedOrbit", resourceCulture); }
        }

        internal static string RibbonControlFreeOrbit {
            get { return ResourceManager.GetString("RibbonControlFreeOrbit", resourceCulture); }
        }

        internal static string RibbonControlHeadLight {
            get { return ResourceManager.GetString("RibbonControlHeadLight", resourceCulture); }
        }

        internal static string RibbonControlHome {
            get { return ResourceManager.GetString("RibbonControlHome", resourceCulture); }
        }

        internal static string RibbonControlLightCloud {
            get { return ResourceManager.GetString("RibbonControlLightCloud", resourceCulture); }
        }

        internal static string RibbonControlLights {
            get { return ResourceManager.GetString("RibbonControlLights", resourceCulture); }
        }

        internal static string RibbonControlNavBar {
            get { return ResourceManager.GetString("RibbonControlNavBar", resourceCulture); }
        }

        internal static string RibbonControlPanText {
            get { return ResourceManager.GetString("RibbonControlPanText", resourceCulture); }
        }

        internal static string RibbonControlShowFull {
            get { return ResourceManager.GetString("RibbonControlShowFull", resourceCulture); }
        }

        internal static string RibbonControlShowFullMini {
            get { return ResourceManager.GetString("RibbonControlShowFullMini", resourceCulture); }
        }

        internal static string RibbonControlShowObject {
            get { return ResourceManager.GetString("RibbonControlShowObject", resourceCulture); }
        }

        internal static string RibbonControlShowObjectMini {
            get { return ResourceManager.GetString("RibbonControlShowObjectMini", resourceCulture); }
        }

        internal static string RibbonControlShowTour {
            get { return ResourceManager.GetString("RibbonControlShowTour", resourceCulture); }
        }

        internal static string RibbonControlShowTourMini {
            get { return ResourceManager.GetString("RibbonControlShowTourMini", resourceCulture); }
        }

        internal static string RibbonControlSteeringWheel {
            get { return ResourceManager.GetString("RibbonControlSteeringWheel", resourceCulture); }
        }

        internal static string RibbonControlStyle {
            get { return ResourceManager.GetString("RibbonControlStyle", resourceCulture); }
        }

        internal static string RibbonControlTextFloorReflection {
            get { return ResourceManager.GetString("RibbonControlTextFloorReflection", resourceCulture); }
        }

        internal static string RibbonControlTextGroundShadow {
            get { return ResourceManager.GetString("RibbonControlTextGroundShadow", resourceCulture); }
        }

        internal static string RibbonControlTextNoFloorReflection {
            get { return ResourceManager.GetString("RibbonControlTextNoFloorReflection", resourceCulture); }
        }

        internal static string RibbonControlTextNoGroundShadow {
            get { return ResourceManager.GetString("RibbonControlTextNoGroundShadow", resourceCulture); }
        }

        internal static string RibbonControlTooltips {
            get { return ResourceManager.GetString("RibbonControlTooltips", resourceCulture); }
        }

        internal static string RibbonControlViewCube {
            get { return ResourceManager.GetString("RibbonControlViewCube", resourceCulture); }
        }

        internal static string RibbonControlViewFace {
            get { return ResourceManager.GetString("RibbonControlViewFace", resourceCulture); }
        }

        internal static string RibbonControlVisibility {
            get { return ResourceManager.GetString("RibbonControlVisibility", resourceCulture); }
        }

        internal static string RibbonControlZoom {
            get { return ResourceManager.GetString("RibbonControlZoom", resourceCulture); }
        }

        internal static string RibbonControlZoomAll {
            get { return ResourceManager.GetString("RibbonControlZoomAll", resourceCulture); }
        }

        internal static string RibbonControlZoomSelected {
            get { return ResourceManager.GetString("RibbonControlZoomSelected", resourceCulture); }
        }

        internal static string RibbonControlZoomWindow {
            get { return ResourceManager.GetString("RibbonControlZoomWindow", resourceCulture); }
        }

        internal static string RibbonGroupAppearance {
            get { return ResourceManager.GetString("RibbonGroupAppearance", resourceCulture); }
        }

        internal static string RibbonGroupApplicationOptions {
            get { return ResourceManager.GetString("RibbonGroupApplicationOptions", resourceCulture); }
        }

        internal static string RibbonGroupControl {
            get { return ResourceManager.GetString("RibbonGroupControl", resourceCulture); }
        }

        internal static string RibbonGroupNavigate {
            get { return ResourceManager.GetString("RibbonGroupNavigate", resourceCulture); }
        }

        internal static string RibbonGroupWindow {
            get { return ResourceManager.GetString("RibbonGroupWindow", resourceCulture); }
        }
    }
}
