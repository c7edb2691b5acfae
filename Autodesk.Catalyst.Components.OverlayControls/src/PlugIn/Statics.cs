/*
 * Keeps the overlay controls' bitmaps in static fields. Each field is filled once, from the
 * Properties.Resources property of the same name, when the type is initialized. After that, every
 * read of a field returns the same Bitmap instance instead of running a new ResourceManager
 * lookup. The lookups use whatever Resources.Culture holds at that moment, so setting Culture
 * later does not change these fields. The class is abstract and has only static members, so it is
 * used through its fields and never instantiated.
 */
namespace Autodesk.Catalyst.Components.OverlayControls.PlugIn
{
    /// <summary>
    /// The bitmaps the overlay controls draw, read once from Properties.Resources and shared by all
    /// controls; a caller must not dispose them or draw into them.
    /// </summary>
    internal abstract class Statics
    {
        /// <summary>
        /// The initializers run in textual order when the type is first initialized. If any lookup
        /// throws, for example on a failed cast, the runtime raises TypeInitializationException,
        /// and every later access to any field of Statics fails the same way. A name that the
        /// resource set lacks leaves its field null.
        /// </summary>
        internal static System.Drawing.Bitmap BreadCrumbHighlight = Properties.Resources.BreadCrumbHighlight;
        internal static System.Drawing.Bitmap BreadCrumbNormal = Properties.Resources.BreadCrumbNormal;
        /// <summary>
        /// There are three check box images, one for each state name: Checked, Indeterminate and
        /// Unchecked.
        /// </summary>
        internal static System.Drawing.Bitmap CheckBoxChecked = Properties.Resources.CheckBoxChecked;
        internal static System.Drawing.Bitmap CheckBoxIndeterminate = Properties.Resources.CheckBoxIndeterminate;
        internal static System.Drawing.Bitmap CheckBoxUnchecked = Properties.Resources.CheckBoxUnchecked;
        internal static System.Drawing.Bitmap Close = Properties.Resources.Close;
        /// <summary>
        /// The context menu item images are named by position (Top, Middle, Bottom, Single) and
        /// then by state (Active, HL, Normal). A new state therefore needs four entries, one per
        /// position. FlyoutIndicator stands apart from that grid.
        /// </summary>
        internal static System.Drawing.Bitmap ContextMenuItemBottomActive = Properties.Resources.ContextMenuItemBottomActive;
        internal static System.Drawing.Bitmap ContextMenuItemBottomHL = Properties.Resources.ContextMenuItemBottomHL;
        internal static System.Drawing.Bitmap ContextMenuItemBottomNormal = Properties.Resources.ContextMenuItemBottomNormal;
        internal static System.Drawing.Bitmap ContextMenuItemFlyoutIndicator = Properties.Resources.ContextMenuItemFlyoutIndicator;
        internal static System.Drawing.Bitmap ContextMenuItemMiddleActive = Properties.Resources.ContextMenuItemMiddleActive;
        internal static System.Drawing.Bitmap ContextMenuItemMiddleHL = Properties.Resources.ContextMenuItemMiddleHL;
        internal static System.Drawing.Bitmap ContextMenuItemMiddleNormal = Properties.Resources.ContextMenuItemMiddleNormal;
        internal static System.Drawing.Bitmap ContextMenuItemSingleActive = Properties.Resources.ContextMenuItemSingleActive;
        internal static System.Drawing.Bitmap ContextMenuItemSingleHL = Properties.Resources.ContextMenuItemSingleHL;
        internal static System.Drawing.Bitmap ContextMenuItemSingleNormal = Properties.Resources.ContextMenuItemSingleNormal;
        internal static System.Drawing.Bitmap ContextMenuItemTopActive = Properties.Resources.ContextMenuItemTopActive;
        internal static System.Drawing.Bitmap ContextMenuItemTopHL = Properties.Resources.ContextMenuItemTopHL;
        internal static System.Drawing.Bitmap ContextMenuItemTopNormal = Properties.Resources.ContextMenuItemTopNormal;
        /// <summary>
        /// Each scroll arrow direction has a plain image and a Highlight image, while the slider
        /// arrows pair Active with Normal.
        /// </summary>
        internal static System.Drawing.Bitmap ContextMenuScrollArrowDownside = Properties.Resources.ContextMenuScrollArrowDownside;
        internal static System.Drawing.Bitmap ContextMenuScrollArrowDownsideHighlight = Properties.Resources.ContextMenuScrollArrowDownsideHighlight;
        internal static System.Drawing.Bitmap ContextMenuScrollArrowUpside = Properties.Resources.ContextMenuScrollArrowUpside;
        internal static System.Drawing.Bitmap ContextMenuScrollArrowUpsideHighlight = Properties.Resources.ContextMenuScrollArrowUpsideHighlight;
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowDownActive = Properties.Resources.ContextMenuScrollSliderArrowDownActive;
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowDownNormal = Properties.Resources.ContextMenuScrollSliderArrowDownNormal;
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowUpActive = Properties.Resources.ContextMenuScrollSliderArrowUpActive;
        internal static System.Drawing.Bitmap ContextMenuScrollSliderArrowUpNormal = Properties.Resources.ContextMenuScrollSliderArrowUpNormal;
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithTitle = Properties.Resources.ContextMenuSeparatorWithTitle;
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithTitleTop = Properties.Resources.ContextMenuSeparatorWithTitleTop;
        internal static System.Drawing.Bitmap ContextMenuSeparatorWithoutTitle = Properties.Resources.ContextMenuSeparatorWithoutTitle;
        internal static System.Drawing.Bitmap FrameBackground = Properties.Resources.FrameBackground;
        internal static System.Drawing.Bitmap FrameTitleTopLeft = Properties.Resources.FrameTitleTopLeft;
        internal static System.Drawing.Bitmap HorizontalBar = Properties.Resources.HorizontalBar;
        /// <summary>
        /// The horizontal gutter images have only Active and Hover variants, while the horizontal
        /// slider adds a Normal variant. The vertical group further down has slider images but no
        /// gutter images.
        /// </summary>
        internal static System.Drawing.Bitmap HorizontalLeftGutterActive = Properties.Resources.HorizontalLeftGutterActive;
        internal static System.Drawing.Bitmap HorizontalLeftGutterHover = Properties.Resources.HorizontalLeftGutterHover;
        internal static System.Drawing.Bitmap HorizontalRightGutterActive = Properties.Resources.HorizontalRightGutterActive;
        internal static System.Drawing.Bitmap HorizontalRightGutterHover = Properties.Resources.HorizontalRightGutterHover;
        internal static System.Drawing.Bitmap HorizontalSliderActive = Properties.Resources.HorizontalSliderActive;
        internal static System.Drawing.Bitmap HorizontalSliderHover = Properties.Resources.HorizontalSliderHover;
        internal static System.Drawing.Bitmap HorizontalSliderNormal = Properties.Resources.HorizontalSliderNormal;
        internal static System.Drawing.Bitmap OptionsButtonHighlight = Properties.Resources.OptionsButtonHighlight;
        internal static System.Drawing.Bitmap OptionsButtonNormal = Properties.Resources.OptionsButtonNormal;
        /// <summary>
        /// SelectedRight and UnselectedRight each have Active and Highlight variants, and only the
        /// selected side also has an EditText image.
        /// </summary>
        internal static System.Drawing.Bitmap SelectedRight = Properties.Resources.SelectedRight;
        internal static System.Drawing.Bitmap SelectedRightActive = Properties.Resources.SelectedRightActive;
        internal static System.Drawing.Bitmap SelectedRightEditText = Properties.Resources.SelectedRightEditText;
        internal static System.Drawing.Bitmap SelectedRightHighlight = Properties.Resources.SelectedRightHighlight;
        internal static System.Drawing.Bitmap Selector = Properties.Resources.Selector;
        internal static System.Drawing.Bitmap State_Minimized = Properties.Resources.State_Minimized;
        internal static System.Drawing.Bitmap State_Normal = Properties.Resources.State_Normal;
        internal static System.Drawing.Bitmap TreeNodeCollapsed = Properties.Resources.TreeNodeCollapsed;
        internal static System.Drawing.Bitmap TreeNodeExpanded = Properties.Resources.TreeNodeExpanded;
        internal static System.Drawing.Bitmap UnselectedRight = Properties.Resources.UnselectedRight;
        internal static System.Drawing.Bitmap UnselectedRightActive = Properties.Resources.UnselectedRightActive;
        internal static System.Drawing.Bitmap UnselectedRightHighlight = Properties.Resources.UnselectedRightHighlight;
        internal static System.Drawing.Bitmap VerticalBar = Properties.Resources.VerticalBar;
        internal static System.Drawing.Bitmap VerticalSliderActive = Properties.Resources.VerticalSliderActive;
        internal static System.Drawing.Bitmap VerticalSliderHover = Properties.Resources.VerticalSliderHover;
        /// <summary>
        /// The fields are not readonly, so code in this assembly can replace an image. Later
        /// readers see the replacement, while code that already read the field keeps the old
        /// Bitmap. Only Bitmap resources are mirrored here: IconOK, an Icon, and
        /// ContextMenuScrollMove, a byte array, have no field in this class.
        /// </summary>
        internal static System.Drawing.Bitmap VerticalSliderNormal = Properties.Resources.VerticalSliderNormal;
    }
}
