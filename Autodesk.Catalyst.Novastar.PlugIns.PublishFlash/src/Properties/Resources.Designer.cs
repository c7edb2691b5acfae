#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties {
    
    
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
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string PublishDialogTitle {
            get {
                return ResourceManager.GetString("PublishDialogTitle", resourceCulture);
            }
        }

        internal static System.Drawing.Icon PublishFlash {
            get {
                object obj = ResourceManager.GetObject("PublishFlash", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string PublisherType {
            get {
                return ResourceManager.GetString("PublisherType", resourceCulture);
            }
        }

        internal static string TemplateFileMissingMessage {
            get {
                return ResourceManager.GetString("TemplateFileMissingMessage", resourceCulture);
            }
        }

        internal static string ProgressBarText {
            get {
                return ResourceManager.GetString("ProgressBarText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishFlashText {
            get {
                return ResourceManager.GetString("AppMenuItemPublishFlashText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishFlashDescription {
            get {
                return ResourceManager.GetString("AppMenuItemPublishFlashDescription", resourceCulture);
            }
        }

        internal static string RibbonItemPublishFlashName {
            get {
                return ResourceManager.GetString("RibbonItemPublishFlashName", resourceCulture);
            }
        }

        internal static string VideoSize {
            get {
                return ResourceManager.GetString("VideoSize", resourceCulture);
            }
        }

        internal static string UsePublishArea {
            get {
                return ResourceManager.GetString("UsePublishArea", resourceCulture);
            }
        }

        internal static string Quality {
            get {
                return ResourceManager.GetString("Quality", resourceCulture);
            }
        }

        internal static string QualityLow {
            get {
                return ResourceManager.GetString("QualityLow", resourceCulture);
            }
        }

        internal static string QualityMedium {
            get {
                return ResourceManager.GetString("QualityMedium", resourceCulture);
            }
        }

        internal static string QualityHigh {
            get {
                return ResourceManager.GetString("QualityHigh", resourceCulture);
            }
        }

        internal static string ScaleAnnotations {
            get {
                return ResourceManager.GetString("ScaleAnnotations", resourceCulture);
            }
        }

        internal static string DisplayFileInViewer {
            get {
                return ResourceManager.GetString("DisplayFileInViewer", resourceCulture);
            }
        }
    }
}
