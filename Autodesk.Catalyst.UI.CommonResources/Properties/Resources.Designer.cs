namespace Autodesk.Catalyst.UI.CommonResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.UI.CommonResources.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        public static string IDS_COMMON_CM {
            get { return ResourceManager.GetString("IDS_COMMON_CM", resourceCulture); }
        }
        
        public static string IDS_COMMON_DEG {
            get { return ResourceManager.GetString("IDS_COMMON_DEG", resourceCulture); }
        }
        
        public static string IDS_COMMON_FT {
            get { return ResourceManager.GetString("IDS_COMMON_FT", resourceCulture); }
        }
        
        public static string IDS_COMMON_INCH {
            get { return ResourceManager.GetString("IDS_COMMON_INCH", resourceCulture); }
        }
        
        public static string IDS_COMMON_M {
            get { return ResourceManager.GetString("IDS_COMMON_M", resourceCulture); }
        }
        
        public static string IDS_COMMON_MICRONS {
            get { return ResourceManager.GetString("IDS_COMMON_MICRONS", resourceCulture); }
        }
        
        public static string IDS_COMMON_MIL {
            get { return ResourceManager.GetString("IDS_COMMON_MIL", resourceCulture); }
        }
        
        public static string IDS_COMMON_MM {
            get { return ResourceManager.GetString("IDS_COMMON_MM", resourceCulture); }
        }
        
        public static string IDS_COMMON_RAD {
            get { return ResourceManager.GetString("IDS_COMMON_RAD", resourceCulture); }
        }
        
        public static string IDS_COMMON_YD {
            get { return ResourceManager.GetString("IDS_COMMON_YD", resourceCulture); }
        }
    }
}
