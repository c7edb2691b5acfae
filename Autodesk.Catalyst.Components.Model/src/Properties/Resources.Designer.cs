namespace Autodesk.Catalyst.Components.Model.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Components.Model.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DimensionName {
            get {
                return ResourceManager.GetString("DimensionName", resourceCulture);
            }
        }

        internal static string MetricsCategoryName {
            get {
                return ResourceManager.GetString("MetricsCategoryName", resourceCulture);
            }
        }

        internal static string MetricsCategoryDescription {
            get {
                return ResourceManager.GetString("MetricsCategoryDescription", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap IconOrbit {
            get {
                object obj = ResourceManager.GetObject("IconOrbit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconSectionPlane {
            get {
                object obj = ResourceManager.GetObject("IconSectionPlane", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconVisibilityDisabled {
            get {
                object obj = ResourceManager.GetObject("IconVisibilityDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconVisibilityEnabled {
            get {
                object obj = ResourceManager.GetObject("IconVisibilityEnabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string MetricsCounterTimeToGenerateIDMapName {
            get {
                return ResourceManager.GetString("MetricsCounterTimeToGenerateIDMapName", resourceCulture);
            }
        }

        internal static string MetricsCounterTimeToGenerateIDMapDescription {
            get {
                return ResourceManager.GetString("MetricsCounterTimeToGenerateIDMapDescription", resourceCulture);
            }
        }

        internal static string MetricsCounterFramesPerSecondName {
            get {
                return ResourceManager.GetString("MetricsCounterFramesPerSecondName", resourceCulture);
            }
        }

        internal static string MetricsCounterFramesPerSecondDescription {
            get {
                return ResourceManager.GetString("MetricsCounterFramesPerSecondDescription", resourceCulture);
            }
        }
    }
}
