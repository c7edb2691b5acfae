namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties {

    // StronglyTypedResourceBuilder automatically generated this class
    // through the ResGen tool.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your project.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///    Looks up a localized string similar to Check List.
        /// </summary>
        internal static string CheckListButton {
            get {
                return ResourceManager.GetString("CheckListButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to &amp;Undo.
        /// </summary>
        internal static string ContextMenuLabel_Undo {
            get {
                return ResourceManager.GetString("ContextMenuLabel_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Repeat Last.
        /// </summary>
        internal static string MarkingMenuLabel_RepeatLast {
            get {
                return ResourceManager.GetString("MarkingMenuLabel_RepeatLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Repeats the last command that was used..
        /// </summary>
        internal static string MarkingMenuTooltip_RepeatLast {
            get {
                return ResourceManager.GetString("MarkingMenuTooltip_RepeatLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Presenter.
        /// </summary>
        internal static string RibbonGroupPanels {
            get {
                return ResourceManager.GetString("RibbonGroupPanels", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Canvas.
        /// </summary>
        internal static string RibbonItemCanvas {
            get {
                return ResourceManager.GetString("RibbonItemCanvas", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Storyboard Editor.
        /// </summary>
        internal static string RibbonItemStorboardEditor {
            get {
                return ResourceManager.GetString("RibbonItemStorboardEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        internal static System.Drawing.Icon Undo_16 {
            get {
                object obj = ResourceManager.GetObject("Undo_16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        internal static System.Drawing.Icon view_palettes_32x32 {
            get {
                object obj = ResourceManager.GetObject("view_palettes_32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
