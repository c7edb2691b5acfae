#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string AppMenuItemPublishPowerPointText {
            get {
                return ResourceManager.GetString("AppMenuItemPublishPowerPointText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishPowerPointDescription {
            get {
                return ResourceManager.GetString("AppMenuItemPublishPowerPointDescription", resourceCulture);
            }
        }

        internal static string RibbonItemPublishPowerPointName {
            get {
                return ResourceManager.GetString("RibbonItemPublishPowerPointName", resourceCulture);
            }
        }

        internal static string PptxFilterDescription {
            get {
                return ResourceManager.GetString("PptxFilterDescription", resourceCulture);
            }
        }

        internal static string PublishDialogTitle {
            get {
                return ResourceManager.GetString("PublishDialogTitle", resourceCulture);
            }
        }

        internal static string PublisherType {
            get {
                return ResourceManager.GetString("PublisherType", resourceCulture);
            }
        }

        internal static string PowerPointTemplateCustomTitle {
            get {
                return ResourceManager.GetString("PowerPointTemplateCustomTitle", resourceCulture);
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

        internal static string ErrInvalidTemplate {
            get {
                return ResourceManager.GetString("ErrInvalidTemplate", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Portrait {
            get {
                object obj = ResourceManager.GetObject("Portrait", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Landscape {
            get {
                object obj = ResourceManager.GetObject("Landscape", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PowerPointTemplateCustom {
            get {
                object obj = ResourceManager.GetObject("PowerPointTemplateCustom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon PublishPowerPoint {
            get {
                object obj = ResourceManager.GetObject("PublishPowerPoint", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
