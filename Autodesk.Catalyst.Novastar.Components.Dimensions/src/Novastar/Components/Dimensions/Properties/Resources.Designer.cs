namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.Components.Dimensions.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string AngularDimensionDefaultName {
            get { return ResourceManager.GetString("AngularDimensionDefaultName", resourceCulture); }
        }
        
        internal static string DimensionDefaultName {
            get { return ResourceManager.GetString("DimensionDefaultName", resourceCulture); }
        }
        
        internal static string LinearDimensionDefaultName {
            get { return ResourceManager.GetString("LinearDimensionDefaultName", resourceCulture); }
        }
        
        internal static string PrefixForRadius {
            get { return ResourceManager.GetString("PrefixForRadius", resourceCulture); }
        }
        
        internal static string PrefixForDiamenter {
            get { return ResourceManager.GetString("PrefixForDiamenter", resourceCulture); }
        }
        
        internal static System.Drawing.Bitmap Dimension_Custom {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Dimension_Custom", resourceCulture))); }
        }
    }
}
