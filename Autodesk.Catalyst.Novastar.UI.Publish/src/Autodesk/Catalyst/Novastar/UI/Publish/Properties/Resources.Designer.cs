#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.UI.Publish.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string RibbonGroupPublish {
            get {
                return ResourceManager.GetString("RibbonGroupPublish", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Edit {
            get {
                object obj = ResourceManager.GetObject("Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string EditPublishArea {
            get {
                return ResourceManager.GetString("EditPublishArea", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Visibility_Enabled {
            get {
                object obj = ResourceManager.GetObject("Visibility_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PublishAreaVisibility {
            get {
                return ResourceManager.GetString("PublishAreaVisibility", resourceCulture);
            }
        }

        internal static string pixelPresetCustom {
            get {
                return ResourceManager.GetString("pixelPresetCustom", resourceCulture);
            }
        }

        internal static string printPresetCustom {
            get {
                return ResourceManager.GetString("printPresetCustom", resourceCulture);
            }
        }

        internal static string resolutionPresetCustom {
            get {
                return ResourceManager.GetString("resolutionPresetCustom", resourceCulture);
            }
        }

        internal static string PublishContent {
            get {
                return ResourceManager.GetString("PublishContent", resourceCulture);
            }
        }

        internal static string PublishContentDocument {
            get {
                return ResourceManager.GetString("PublishContentDocument", resourceCulture);
            }
        }

        internal static string PublishContentStoryboard {
            get {
                return ResourceManager.GetString("PublishContentStoryboard", resourceCulture);
            }
        }

        internal static string PublishContentSnapshot {
            get {
                return ResourceManager.GetString("PublishContentSnapshot", resourceCulture);
            }
        }

        internal static string PublishLanguage {
            get {
                return ResourceManager.GetString("PublishLanguage", resourceCulture);
            }
        }

        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }

        internal static string FailedToPublish {
            get {
                return ResourceManager.GetString("FailedToPublish", resourceCulture);
            }
        }

        internal static string DeviceLost {
            get {
                return ResourceManager.GetString("DeviceLost", resourceCulture);
            }
        }

        internal static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }

        internal static string TransparentBackground {
            get {
                return ResourceManager.GetString("TransparentBackground", resourceCulture);
            }
        }
    }
}
