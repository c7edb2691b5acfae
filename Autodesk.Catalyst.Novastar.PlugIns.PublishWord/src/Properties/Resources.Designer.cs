#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string AppMenuItemPublishWordText {
            get {
                return ResourceManager.GetString("AppMenuItemPublishWordText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishWordDescription {
            get {
                return ResourceManager.GetString("AppMenuItemPublishWordDescription", resourceCulture);
            }
        }

        internal static string RibbonItemPublishWordName {
            get {
                return ResourceManager.GetString("RibbonItemPublishWordName", resourceCulture);
            }
        }

        internal static string DocxFilterDescription {
            get {
                return ResourceManager.GetString("DocxFilterDescription", resourceCulture);
            }
        }

        internal static string PublishDialogTitle {
            get {
                return ResourceManager.GetString("PublishDialogTitle", resourceCulture);
            }
        }

        internal static string PublishWord {
            get {
                return ResourceManager.GetString("PublishWord", resourceCulture);
            }
        }

        internal static string PublisherType {
            get {
                return ResourceManager.GetString("PublisherType", resourceCulture);
            }
        }

        internal static string ProgressBarText {
            get {
                return ResourceManager.GetString("ProgressBarText", resourceCulture);
            }
        }

        internal static string TemplateCustomTitle {
            get {
                return ResourceManager.GetString("TemplateCustomTitle", resourceCulture);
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

        internal static System.Drawing.Icon Publish_Word {
            get {
                object obj = ResourceManager.GetObject("Publish_Word", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
