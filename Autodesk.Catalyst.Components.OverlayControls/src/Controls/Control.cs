using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using ToolTips = Autodesk.Catalyst.Components.Controls.Objects.ToolTips;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A control of a heads-up display: an item with extents in the window's client coordinates
    /// that draws its default image, or its highlight image while it is highlighted, over them.
    /// </summary>
    public class Control : HeadsUpDisplayItem
    {
        private Rectangle mExtents;
        private bool mStretchImages;
        private bool mHighlighted;
        private string mUniqueIdentifier;
        private ToolTips mToolTips;
        private bool mEnableTooltip = true;
        private object mTag;

        public Control(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mUniqueIdentifier = GetType().FullName;
        }

        /// <summary>
        /// Where the control is, in the window's client coordinates.
        /// </summary>
        public virtual Rectangle Extents
        {
            get { return mExtents; }
            set { mExtents = value; }
        }

        public virtual string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
            set { mUniqueIdentifier = value; }
        }

        /// <summary>
        /// Whether a pick of the control selects it.
        /// </summary>
        public virtual bool IsSelectable
        {
            get { return true; }
        }

        /// <summary>
        /// The mouse cursor while the control is under it.
        /// </summary>
        public virtual Cursor Cursor
        {
            get { return Cursors.Default; }
        }

        /// <summary>
        /// Whether the pointer is over the control (between its highlight begin and end).
        /// </summary>
        public bool IsHighlighted
        {
            get { return mHighlighted; }
        }

        public ToolTips ToolTips
        {
            get
            {
                if (mToolTips == null)
                {
                    mToolTips = new ToolTips(UniqueIdentifier);
                }
                return mToolTips;
            }
            set { mToolTips = value; }
        }

        public bool EnableTooltip
        {
            get { return mEnableTooltip; }
            set { mEnableTooltip = value; }
        }

        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        public Bitmap DefaultImage
        {
            get { return ImageDefault; }
        }

        public Bitmap HighlightImage
        {
            get { return ImageForHighlight; }
        }

        /// <summary>
        /// The space the control keeps around itself in a layout.
        /// </summary>
        protected virtual Margins ControlMargins
        {
            get { return new Margins(0, 0, 0, 0); }
        }

        /// <summary>
        /// Sets the highlight and the default image; the control takes the default image's size.
        /// </summary>
        /// <summary>
        /// Whether the point of the window falls on the control.
        /// </summary>
        public bool ItemHitTest(Point point)
        {
            return Extents.Contains(point);
        }

        public void SetImages(Bitmap highlightImage, Bitmap defaultImage)
        {
            SetImages(highlightImage, defaultImage, false);
        }

        /// <summary>
        /// Sets the highlight and the default image. With keepExtents the images are stretched over
        /// the control's extents; otherwise the control takes the default image's size.
        /// </summary>
        public void SetImages(Bitmap highlightImage, Bitmap defaultImage, bool keepExtents)
        {
            ImageForHighlight = highlightImage;
            ImageDefault = defaultImage;
            mStretchImages = keepExtents;
            if (!keepExtents && defaultImage != null)
            {
                Extents = new Rectangle(Extents.Location, defaultImage.Size);
            }
        }

        public virtual void SetLocation(Point location)
        {
            Extents = new Rectangle(location, Extents.Size);
        }

        public void SetWidth(int width)
        {
            Extents = new Rectangle(Extents.Location, new Size(width, Extents.Height));
        }

        public void SetHeight(int height)
        {
            Extents = new Rectangle(Extents.Location, new Size(Extents.Width, height));
        }

        public void SetSize(Size size)
        {
            Extents = new Rectangle(Extents.Location, size);
        }

        /// <summary>
        /// Moves the control by the offset.
        /// </summary>
        public virtual void Offset(Point offset)
        {
            Rectangle extents = Extents;
            extents.Offset(offset);
            Extents = extents;
        }

        /// <summary>
        /// The display is to be drawn again.
        /// </summary>
        public void Invalidate()
        {
            HeadsUpDisplay.Invalidate();
        }

        /// <summary>
        /// Draws what GetDrawDisplayList gives.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                modelContext.Draw(GetDrawDisplayList(modelContext));
            }
        }

        /// <summary>
        /// What the control draws: the image of its state over its extents (none without an
        /// image). Controls that draw more add to it.
        /// </summary>
        public virtual DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext drawContext)
        {
            Bitmap image = (mHighlighted && ImageForHighlight != null) ? ImageForHighlight : ImageDefault;
            if (image == null)
            {
                return null;
            }
            if (mStretchImages && image.Size != Extents.Size && Extents.Width > 0 && Extents.Height > 0)
            {
                image = ImageCacheManager.GetBitmap(image, Extents.Size, new Margins(0, 0, 0, 0));
            }
            ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, image);
            sprite.Extents = Extents;
            DisplayList displayList = new DisplayList(drawContext.ModelWindow.ModelDocument.ActiveModelSheet.Scene);
            displayList.Add(new DisplayListItem(sprite));
            return displayList;
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
            mHighlighted = true;
            HeadsUpDisplay.Invalidate();
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            base.OnHighlightEnd(pathToObject);
            mHighlighted = false;
            HeadsUpDisplay.Invalidate();
        }

        public virtual void OnSelectionEventDragMove(DragEventContext context)
        {
        }
    }
}
