namespace Autodesk.Catalyst.Tools.Diagnostics.Properties {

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
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Clear {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Clear", resourceCulture); }
        }

        internal static string CreateTestText {
            get { return ResourceManager.GetString("CreateTestText", resourceCulture); }
        }

        internal static string CreateTestViewport {
            get { return ResourceManager.GetString("CreateTestViewport", resourceCulture); }
        }

        internal static System.Drawing.Bitmap DefaultCapTexture {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DefaultCapTexture", resourceCulture); }
        }

        internal static string DumpCtxLayer {
            get { return ResourceManager.GetString("DumpCtxLayer", resourceCulture); }
        }

        internal static string DumpFaceEdge {
            get { return ResourceManager.GetString("DumpFaceEdge", resourceCulture); }
        }

        internal static string FaceEdgeCube {
            get { return ResourceManager.GetString("FaceEdgeCube", resourceCulture); }
        }

        internal static string MessageCalculating {
            get { return ResourceManager.GetString("MessageCalculating", resourceCulture); }
        }

        internal static string MissedModel {
            get { return ResourceManager.GetString("MissedModel", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Node {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Node", resourceCulture); }
        }

        internal static string OpenImageFileDialogFilter {
            get { return ResourceManager.GetString("OpenImageFileDialogFilter", resourceCulture); }
        }

        internal static string OpenImageFileDialogTitle {
            get { return ResourceManager.GetString("OpenImageFileDialogTitle", resourceCulture); }
        }

        internal static string OperationAsyncRender {
            get { return ResourceManager.GetString("OperationAsyncRender", resourceCulture); }
        }

        internal static string OperationCappingTexture {
            get { return ResourceManager.GetString("OperationCappingTexture", resourceCulture); }
        }

        internal static string OperationCreateCircle {
            get { return ResourceManager.GetString("OperationCreateCircle", resourceCulture); }
        }

        internal static string OperationCreateTriangle {
            get { return ResourceManager.GetString("OperationCreateTriangle", resourceCulture); }
        }

        internal static string OperationDisableCategory {
            get { return ResourceManager.GetString("OperationDisableCategory", resourceCulture); }
        }

        internal static string OperationEnableCategory {
            get { return ResourceManager.GetString("OperationEnableCategory", resourceCulture); }
        }

        internal static string OperationGC {
            get { return ResourceManager.GetString("OperationGC", resourceCulture); }
        }

        internal static string OperationStartCalculation {
            get { return ResourceManager.GetString("OperationStartCalculation", resourceCulture); }
        }

        internal static string OperationStopCalculation {
            get { return ResourceManager.GetString("OperationStopCalculation", resourceCulture); }
        }

        internal static string OperationUnionClipPlane {
            get { return ResourceManager.GetString("OperationUnionClipPlane", resourceCulture); }
        }

        internal static string OperationUpdate {
            get { return ResourceManager.GetString("OperationUpdate", resourceCulture); }
        }

        internal static string OperationViewportActivate {
            get { return ResourceManager.GetString("OperationViewportActivate", resourceCulture); }
        }

        internal static string OperationViewportDeactivate {
            get { return ResourceManager.GetString("OperationViewportDeactivate", resourceCulture); }
        }

        internal static string OperationXYClip {
            get { return ResourceManager.GetString("OperationXYClip", resourceCulture); }
        }

        internal static string OperationXZClip {
            get { return ResourceManager.GetString("OperationXZClip", resourceCulture); }
        }

        internal static string OperationYZClip {
            get { return ResourceManager.GetString("OperationYZClip", resourceCulture); }
        }

        internal static string PopCtxLayer {
            get { return ResourceManager.GetString("PopCtxLayer", resourceCulture); }
        }

        internal static string PushCtxLayer {
            get { return ResourceManager.GetString("PushCtxLayer", resourceCulture); }
        }

        internal static string RemoveViewport {
            get { return ResourceManager.GetString("RemoveViewport", resourceCulture); }
        }

        internal static string ResizeApp1080 {
            get { return ResourceManager.GetString("ResizeApp1080", resourceCulture); }
        }

        internal static string ResizeApp720 {
            get { return ResourceManager.GetString("ResizeApp720", resourceCulture); }
        }

        internal static string ResizeAppSD {
            get { return ResourceManager.GetString("ResizeAppSD", resourceCulture); }
        }

        internal static string ShowFirstSelection {
            get { return ResourceManager.GetString("ShowFirstSelection", resourceCulture); }
        }

        internal static System.Drawing.Icon ToolboxPaneIcon {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ToolboxPaneIcon", resourceCulture); }
        }

        internal static string ToolboxPaneName {
            get { return ResourceManager.GetString("ToolboxPaneName", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Update {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Update", resourceCulture); }
        }
    }
}
