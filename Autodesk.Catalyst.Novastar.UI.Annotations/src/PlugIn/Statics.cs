/*
 * Exposes icon and bitmap resources as public static fields so UI code can reach them through the
 * Statics type by name. Each field is set by a static initializer that reads a property of a
 * resources class. These initializers run once, in textual order, when the type is first
 * initialized, and the objects they produce are then shared by every reader. Some fields turn an
 * Icon into a Bitmap with ToBitmap at that point.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
    using System.Drawing;

    /// <summary>
    /// The class is abstract and has only a protected constructor, so it can't be instantiated
    /// directly. Its members are read through the type name, and a derived class only reaches the
    /// same shared fields.
    /// </summary>
    public abstract class Statics
    {
        protected Statics()
        {
        }

        /// <summary>
        /// If any initializer in this class throws, type initialization fails. Every later access
        /// to any Statics member then raises TypeInitializationException, not just access to the
        /// failing field.
        /// </summary>
        public static Icon Callout = Resources.Callout;

        public static Icon Image = Resources.Image32px;

        public static Icon Label = Resources.Text_32px;

        /// <summary>
        /// One Bitmap object is handed to every reader of this field. Drawing into it or disposing
        /// it changes what all other users see.
        /// </summary>
        public static Bitmap DefaultImage = Resources.DefaultImage;

        public static Icon ImageIcon = Resources.ImageIcon;

        public static Icon ImageCallout = Resources.ImageCallout;

        public static Icon DetailView = Resources.DetailView;

        public static Icon SyncDetailView = Resources.Sync;

        public static Icon ScaleDetailView = Resources.Scale;

        public static Bitmap AssociativeDetailView = Resources.Associative;

        public static Bitmap DetailViewLocalFocal = Resources.LockFocal;

        public static Bitmap NonAssociativeDetailView = Resources.NonAssociative;

        public static Bitmap DetailViewLocalFocalDisabled = Resources.LockFocalDisabled;

        public static Icon Scale1 = Resources.Scale1;

        public static Icon Scale2 = Resources.Scale2;

        public static Icon Scale3 = Resources.Scale3;

        public static Icon Scale4 = Resources.Scale4;

        public static Icon Scale5 = Resources.Scale5;

        public static Icon Scale25 = Resources.Scale2_5;

        public static Icon Scale35 = Resources.Scale3_5;

        public static Bitmap Checked = Resources.Checked;

        public static Bitmap OptionsIcon = Resources.OptionsIcon;

        public static Bitmap ReturnNormal = Resources.ReturnNormal;

        public static Bitmap ReturnHighlight = Resources.ReturnHighlight;

        // Table Annotation
        public static Icon EditTableAnnotation = Resources.EditTable;

        public static Icon AutoBalloon = Resources.AutoBalloon;

        public static Icon TableAnnotationIcon = Resources.TableAnnotation;

        public static Icon ExportTableAnnotation = Resources.Export;

        public static Bitmap ArrowOptionsNormal = Resources.ArrowOptionsDefault;

        public static Bitmap ArrowOptionsHightlight = Resources.ArrowOptionsHighlight;

        public static Bitmap OKNormal = Resources.OKDefault;

        public static Bitmap OKHighlight = Resources.OKHighlight;

        public static Icon AutoAnnotate = Resources.AutoAnnotate;

        // Table
        public static Icon HorizontalLayout = Resources.HorizontalLayout;

        public static Icon VerticalLayout = Resources.VerticalLayout;

        public static Icon RectangularLayout = Resources.RectangularLayout;

        public static Icon Align = Resources.Align;

        public static Icon Linear_Arrow = Resources.Linear_Arrow;

        public static Icon Circular_Arrow = Resources.Circular_Arrow;

        public static Icon FlipDirection = Resources.FlipDirection;

        public static Icon ArrowMove = Resources.ArrowMove;

        public static Icon ArrowAlign = Resources.ArrowAlign;

        public static Icon ArrowMotion = Resources.ArrowMotion;

        /// <summary>
        /// ToBitmap runs once, during type initialization. Every reader gets this same converted
        /// Bitmap rather than a fresh conversion, and the Icon read from Resources is not kept.
        /// </summary>
        public static Bitmap Terminator = Resources.Terminator.ToBitmap();

        public static Bitmap LeadersRibbon = Resources.LeadersRibbon.ToBitmap();

        public static Bitmap LeaderCalloutSimple = Resources.LeaderCalloutSimple.ToBitmap();

        public static Bitmap LeaderCalloutElbow = Resources.LeaderCalloutElbow.ToBitmap();

        public static Bitmap LeaderCalloutComic = Resources.LeaderCalloutComic.ToBitmap();

        public static Bitmap LeaderImageSimple = Resources.LeaderImageSimple.ToBitmap();

        public static Bitmap LeaderImageElbow = Resources.LeaderImageElbow.ToBitmap();

        public static Bitmap LeaderImageComic = Resources.LeaderImageComic.ToBitmap();

        public static Bitmap ShapesRibbon = Resources.ShapesRibbon.ToBitmap();

        public static Icon Delete = Resources.Delete;

        /// <summary>
        /// This reads the same resource as TableAnnotationIcon, but through a separate property
        /// access. Whether the two fields hold one object depends on how Resources builds its
        /// values.
        /// </summary>
        public static Icon TableAnnotation = Resources.TableAnnotation;

        public static Icon PublishOffCanvas = Resources.PublishOffCanvas;

        public static Icon ReturnButton = Resources.ReturnButton;

        public static Icon ShowGallery = Resources.Gallery2;

        public static Icon NoBorder = Resources.NoBorder;

        // Floated Table HUD Background
        public static Bitmap TableHUDBackground = Resources.TableHUDBG;

        public static Bitmap TableHUDBackgroundH = Resources.TableHUDBGH;

        // Table DrawingInfoCanvas Header Buttons
        public static Bitmap TableFirstPage = Resources.TableFirstPage;

        /// <summary>
        /// The next and previous page buttons keep their enabled and disabled looks as separate
        /// bitmaps here. The first and last page buttons get their disabled bitmaps in the group
        /// below.
        /// </summary>
        public static Bitmap TableNextPageEnable = Resources.TableNextPage_Enable;

        public static Bitmap TableNextPageDisable = Resources.TableNextPage_Disable;

        public static Bitmap TablePreviousPageEnable = Resources.TablePreviousPage_Enable;

        public static Bitmap TablePreviousPageDisable = Resources.TablePreviousPage_Disable;

        public static Bitmap TableLastPage = Resources.TableLastPage;

        public static Bitmap TableCurrentPageUnSelectNormal = Resources.TableCurrentPageUnselectedNormal;

        // Table DrawingInfoCanvas Header Disable Buttons
        public static Bitmap TableFirstPageDisable = Resources.TableFirstPageDisable;

        public static Bitmap TableLastPageDisable = Resources.TableLastPageDisable;

        // Table DrawingInfoCanvas Header Preview Buttons
        public static Bitmap TableFirstPagePreview = Resources.TableFirstPage_Preview;

        public static Bitmap TablePreviousPagePreview = Resources.TablePreviousPage_Preview;

        public static Bitmap TableLastPagePreview = Resources.TableLastPage_Preview;

        public static Bitmap TableNextPagePreview = Resources.TableNextPage_Preview;

        // Table DrawingInfoCanvas Header Click Buttons
        public static Bitmap TableFirstPageClick = Resources.TableFirstPageClick;

        public static Bitmap TablePreviousPageClick = Resources.TablePreviousPageClick;

        public static Bitmap TableLastPageClick = Resources.TableLastPageClick;

        public static Bitmap TableNextPageClick = Resources.TableNextPageClick;

        /// <summary>
        /// This is the only field taken from the UI.Controls resources rather than this assembly's
        /// own Resources. Like the leader and ribbon images, it is converted from an Icon to a
        /// Bitmap once at initialization.
        /// </summary>
        public static Bitmap HelpIcon = Autodesk.Catalyst.UI.Controls.Properties.Resources.Help.ToBitmap();
    }
}
