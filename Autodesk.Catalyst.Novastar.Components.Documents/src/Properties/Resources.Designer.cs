namespace Autodesk.Catalyst.Novastar.Components.Documents.Properties {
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
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.Components.Documents.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string IKEAUSStyleSetDescription {
            get { return ResourceManager.GetString("IKEAUSStyleSetDescription", resourceCulture); }
        }
        
        internal static string IKEAUSStyleSetDisplayName {
            get { return ResourceManager.GetString("IKEAUSStyleSetDisplayName", resourceCulture); }
        }
        
        internal static string ImageAssetDefaultName {
            get { return ResourceManager.GetString("ImageAssetDefaultName", resourceCulture); }
        }
        
        internal static string NoGeometryErrorText {
            get { return ResourceManager.GetString("NoGeometryErrorText", resourceCulture); }
        }
        
        internal static System.Drawing.Bitmap No_Preview {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("No_Preview", resourceCulture))); }
        }
        
        internal static System.Drawing.Icon NovastarFile {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("NovastarFile", resourceCulture))); }
        }
    }
}
