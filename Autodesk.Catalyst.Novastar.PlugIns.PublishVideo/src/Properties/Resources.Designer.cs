#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Icon PublishAnimation {
            get {
                object obj = ResourceManager.GetObject("PublishAnimation", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string AppMenuItemPublishAVIText {
            get {
                return ResourceManager.GetString("AppMenuItemPublishAVIText", resourceCulture);
            }
        }

        internal static string AppMenuItemPublishAVIDescription {
            get {
                return ResourceManager.GetString("AppMenuItemPublishAVIDescription", resourceCulture);
            }
        }

        internal static string RibbonItemPublishAVIName {
            get {
                return ResourceManager.GetString("RibbonItemPublishAVIName", resourceCulture);
            }
        }

        internal static string AVIFileFilterDescription {
            get {
                return ResourceManager.GetString("AVIFileFilterDescription", resourceCulture);
            }
        }

        internal static string WMVFileFilterDescription {
            get {
                return ResourceManager.GetString("WMVFileFilterDescription", resourceCulture);
            }
        }

        internal static string MP4FileFilterDescription {
            get {
                return ResourceManager.GetString("MP4FileFilterDescription", resourceCulture);
            }
        }

        internal static string AVIFormat {
            get {
                return ResourceManager.GetString("AVIFormat", resourceCulture);
            }
        }

        internal static string WMVFormat {
            get {
                return ResourceManager.GetString("WMVFormat", resourceCulture);
            }
        }

        internal static string MP4Format {
            get {
                return ResourceManager.GetString("MP4Format", resourceCulture);
            }
        }

        internal static string VideoType {
            get {
                return ResourceManager.GetString("VideoType", resourceCulture);
            }
        }

        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        internal static string LocationLocal {
            get {
                return ResourceManager.GetString("LocationLocal", resourceCulture);
            }
        }

        internal static string LocationYouTube {
            get {
                return ResourceManager.GetString("LocationYouTube", resourceCulture);
            }
        }

        internal static string LocationFacebook {
            get {
                return ResourceManager.GetString("LocationFacebook", resourceCulture);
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

        internal static string EncoderFailed {
            get {
                return ResourceManager.GetString("EncoderFailed", resourceCulture);
            }
        }
    }
}
