#pragma warning disable 1591

namespace Autodesk.Catalyst.Components.OverlayControls.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Components.OverlayControls.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap BreadCrumbHighlight {
            get {
                object obj = ResourceManager.GetObject("BreadCrumbHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BreadCrumbNormal {
            get {
                object obj = ResourceManager.GetObject("BreadCrumbNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CheckBoxChecked {
            get {
                object obj = ResourceManager.GetObject("CheckBoxChecked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CheckBoxIndeterminate {
            get {
                object obj = ResourceManager.GetObject("CheckBoxIndeterminate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CheckBoxUnchecked {
            get {
                object obj = ResourceManager.GetObject("CheckBoxUnchecked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Close {
            get {
                object obj = ResourceManager.GetObject("Close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemBottomActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemBottomActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemBottomHL {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemBottomHL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemBottomNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemBottomNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemFlyoutIndicator {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemFlyoutIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemMiddleActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemMiddleActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemMiddleHL {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemMiddleHL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemSingleActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemSingleActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemSingleHL {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemSingleHL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemSingleNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemSingleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemTopActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemTopActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemTopHL {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemTopHL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuItemTopNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuItemTopNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollArrowDownside {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollArrowDownside", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollArrowDownsideHighlight {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollArrowDownsideHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollArrowUpside {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollArrowUpside", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollArrowUpsideHighlight {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollArrowUpsideHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowDownActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollSliderArrowDownActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowDownNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollSliderArrowDownNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowUpActive {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollSliderArrowUpActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowUpNormal {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollSliderArrowUpNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithTitle {
            get {
                object obj = ResourceManager.GetObject("ContextMenuSeparatorWithTitle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithTitleTop {
            get {
                object obj = ResourceManager.GetObject("ContextMenuSeparatorWithTitleTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithoutTitle {
            get {
                object obj = ResourceManager.GetObject("ContextMenuSeparatorWithoutTitle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FrameBackground {
            get {
                object obj = ResourceManager.GetObject("FrameBackground", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FrameTitleTopLeft {
            get {
                object obj = ResourceManager.GetObject("FrameTitleTopLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalBar {
            get {
                object obj = ResourceManager.GetObject("HorizontalBar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalLeftGutterActive {
            get {
                object obj = ResourceManager.GetObject("HorizontalLeftGutterActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalLeftGutterHover {
            get {
                object obj = ResourceManager.GetObject("HorizontalLeftGutterHover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalRightGutterActive {
            get {
                object obj = ResourceManager.GetObject("HorizontalRightGutterActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalRightGutterHover {
            get {
                object obj = ResourceManager.GetObject("HorizontalRightGutterHover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalSliderActive {
            get {
                object obj = ResourceManager.GetObject("HorizontalSliderActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalSliderHover {
            get {
                object obj = ResourceManager.GetObject("HorizontalSliderHover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HorizontalSliderNormal {
            get {
                object obj = ResourceManager.GetObject("HorizontalSliderNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap OptionsButtonHighlight {
            get {
                object obj = ResourceManager.GetObject("OptionsButtonHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap OptionsButtonNormal {
            get {
                object obj = ResourceManager.GetObject("OptionsButtonNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SelectedRight {
            get {
                object obj = ResourceManager.GetObject("SelectedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SelectedRightActive {
            get {
                object obj = ResourceManager.GetObject("SelectedRightActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SelectedRightEditText {
            get {
                object obj = ResourceManager.GetObject("SelectedRightEditText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SelectedRightHighlight {
            get {
                object obj = ResourceManager.GetObject("SelectedRightHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Selector {
            get {
                object obj = ResourceManager.GetObject("Selector", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap State_Minimized {
            get {
                object obj = ResourceManager.GetObject("State_Minimized", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap State_Normal {
            get {
                object obj = ResourceManager.GetObject("State_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TreeNodeCollapsed {
            get {
                object obj = ResourceManager.GetObject("TreeNodeCollapsed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TreeNodeExpanded {
            get {
                object obj = ResourceManager.GetObject("TreeNodeExpanded", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UnselectedRight {
            get {
                object obj = ResourceManager.GetObject("UnselectedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UnselectedRightActive {
            get {
                object obj = ResourceManager.GetObject("UnselectedRightActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UnselectedRightHighlight {
            get {
                object obj = ResourceManager.GetObject("UnselectedRightHighlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VerticalBar {
            get {
                object obj = ResourceManager.GetObject("VerticalBar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VerticalSliderActive {
            get {
                object obj = ResourceManager.GetObject("VerticalSliderActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VerticalSliderHover {
            get {
                object obj = ResourceManager.GetObject("VerticalSliderHover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VerticalSliderNormal {
            get {
                object obj = ResourceManager.GetObject("VerticalSliderNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconOK {
            get {
                object obj = ResourceManager.GetObject("IconOK", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static byte[] ContextMenuScrollMove {
            get {
                object obj = ResourceManager.GetObject("ContextMenuScrollMove", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
