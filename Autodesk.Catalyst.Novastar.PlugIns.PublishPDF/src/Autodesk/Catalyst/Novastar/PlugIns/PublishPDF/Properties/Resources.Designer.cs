#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Icon Publish_PDF {
            get {
                object obj = ResourceManager.GetObject("Publish_PDF", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap CustomeTemplate {
            get {
                object obj = ResourceManager.GetObject("CustomeTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ErrEmptyDocument {
            get {
                return ResourceManager.GetString("ErrEmptyDocument", resourceCulture);
            }
        }

        internal static string PDF {
            get {
                return ResourceManager.GetString("PDF", resourceCulture);
            }
        }

        internal static string PDFFileFilterDescription {
            get {
                return ResourceManager.GetString("PDFFileFilterDescription", resourceCulture);
            }
        }

        internal static string PublishDWFProcessStatusBarText {
            get {
                return ResourceManager.GetString("PublishDWFProcessStatusBarText", resourceCulture);
            }
        }

        internal static string PublishPDF {
            get {
                return ResourceManager.GetString("PublishPDF", resourceCulture);
            }
        }

        internal static string PublisherType {
            get {
                return ResourceManager.GetString("PublisherType", resourceCulture);
            }
        }

        internal static string Template2DCustomeTitle {
            get {
                return ResourceManager.GetString("Template2DCustomeTitle", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishPDFText {
            get {
                return ResourceManager.GetString("AppMenuItemPublishPDFText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishPDFDescription {
            get {
                return ResourceManager.GetString("AppMenuItemPublishPDFDescription", resourceCulture);
            }
        }

        internal static string RibbonItemPublishPDFName {
            get {
                return ResourceManager.GetString("RibbonItemPublishPDFName", resourceCulture);
            }
        }

        internal static string Publish2D {
            get {
                return ResourceManager.GetString("Publish2D", resourceCulture);
            }
        }

        internal static string Publish3D {
            get {
                return ResourceManager.GetString("Publish3D", resourceCulture);
            }
        }

        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }

        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        internal static string PublishHQAAImage {
            get {
                return ResourceManager.GetString("PublishHQAAImage", resourceCulture);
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
    }
}
