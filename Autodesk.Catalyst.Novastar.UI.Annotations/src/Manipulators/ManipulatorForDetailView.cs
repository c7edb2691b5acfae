/*
 * Manages the on-screen handling of a selected DetailView callout: an options menu icon placed at
 * the view's corner, and a live resample of the view's bitmap while it is being resized. OnBegin
 * decides whether to show the menu and subscribes to camera and unselect events, and OnEnd hides
 * it and unsubscribes. Position, size and window events all re-place the icon through
 * UpdateOptionsPosition. OnResizeBegin captures the current image, bounding-box updates crop or
 * pad it to the new box, and OnResizeEnd releases it. Across manipulators, at most one detail-view
 * options menu is shown by OnBegin, and the unselect handler passes it on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Rectangle = System.Drawing.Rectangle;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    public class ManipulatorForDetailView : ManipulatorForCallout
    {
        private OptionsMenu mOptionsMenu;
        private DetailView mDetailView;
        /// <summary>
        /// Set only between OnResizeBegin and OnResizeEnd; while it is null, UpdateDetailViewImage
        /// does nothing.
        /// </summary>
        private Bitmap mPreviousImage;

        public ManipulatorForDetailView(DetailView detailView) : base(detailView)
        {
            mDetailView = detailView;
            mOptionsMenu = new OptionsMenu(detailView.Application, detailView.Document, Statics.OptionsIcon);
            mOptionsMenu.SetContextMenuSource(new ContextMenuDetailViewOptionSource(detailView));

            Catalyst.Components.Controls.Objects.FullToolTip toolTip = new Catalyst.Components.Controls.Objects.FullToolTip
            {
                Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.DetailViewOptionsTooltipTitle,
                Content = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.DetailViewOptionsTooltipContent,
            };

            mOptionsMenu.SetTooltip(toolTip);
        }

        public override void OnBegin()
        {
            base.OnBegin();
            
            // The menu is shown only if a model window exists, the scale-detail-view command is
            // registered and enabled, CanOperate holds, and no other detail-view manipulator is
            // already showing its menu.
            if (mDetailView.Document.DefaultModelWindow != null)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Command command = Document.Application.CommandManager.Commands[Globals.CommandScaleDetailView];
                if (command != null && command.Enabled)
                {
                    UpdateOptionsPosition();

                    if (CanOperate)
                    {
                        bool isOtherOptionsShow = false;

                        foreach (Manipulator manipulator in Document.Manipulators)
                        {
                            if (manipulator is ManipulatorForDetailView && manipulator != this && (manipulator as ManipulatorForDetailView).mOptionsMenu.IsShowing())
                            {
                                isOtherOptionsShow = true;
                                break;
                            }
                        }

                        if (!isOtherOptionsShow)
                        {
                            mOptionsMenu.Show();
                        }
                    }
                }
            }

            // Subscribes whether or not the menu was shown; OnEnd removes the same handlers
            // through UnAdvise.
            Advise();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            mOptionsMenu.Hide();
            UnAdvise();
        }

        protected override void OnResizeBegin()
        {
            // Captured before the base call and only if not already set, so a bounding-box update
            // raised during the resize always finds a source image.
            if (mPreviousImage == null && mDetailView != null)
            {
                mPreviousImage = mDetailView.DetailViewImage;
            }
            
            base.OnResizeBegin();
        }

        protected override void OnResizeEnd()
        {
            base.OnResizeEnd();

            mPreviousImage = null;
        }

        protected override void CalloutEvents_OnPositionUpdated(CalloutEventContext context)
        {
            base.CalloutEvents_OnPositionUpdated(context);
            UpdateOptionsPosition();
        }

        protected override void CalloutEvents_OnCircumscribedBoundingBoxUpdated(CalloutEventContext context)
        {
            base.CalloutEvents_OnCircumscribedBoundingBoxUpdated(context);
            UpdateDetailViewImage();
            UpdateOptionsPosition();
        }

        protected override void WindowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
			base.WindowEvents_OnWindowEventSizeChanged(ctx);
            UpdateOptionsPosition();
        }

        private void cameraEvents_OnCameraEventChange(CameraEventContext context)
        {
            UpdateOptionsPosition();   
        }

        /// <summary>
        /// When this manipulator's own view is unselected while its menu shows, the menu is handed
        /// to the first other detail-view manipulator found, keeping one menu visible.
        /// </summary>
        private void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            if (!mOptionsMenu.IsShowing())
            {
                return;
            }
            
            if (context != null && context.Selection != null
                && context.Selection.PathedObject.Object is DetailView)
            {
                DetailView detailView = context.Selection.PathedObject.Object as DetailView;
                if (detailView != mDetailView)
                {
                    return;
                }

                ManipulatorForDetailView otherManipulatorForDetailView = null;
                foreach (Manipulator manipulator in Document.Manipulators)
                {
                    if (manipulator is ManipulatorForDetailView && manipulator != this)
                    {
                        otherManipulatorForDetailView = manipulator as ManipulatorForDetailView;
                        break;
                    }
                }

                if (otherManipulatorForDetailView != null)
                {
                    otherManipulatorForDetailView.mOptionsMenu.Show();
                }
            }
        }

        private void Advise()
        {
            CameraEvents CTrait = Document.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            CTrait.OnCameraEventChange += cameraEvents_OnCameraEventChange;
            SelectionEvents selectionEvents = Document.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventUnSelect += selectionEvents_OnSelectionEventUnSelect;
        }
        
        private void UnAdvise()
        {
            CameraEvents CTrait = Document.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            CTrait.OnCameraEventChange -= cameraEvents_OnCameraEventChange;
            SelectionEvents selectionEvents = Document.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventUnSelect -= selectionEvents_OnSelectionEventUnSelect;
        }

        private void UpdateOptionsPosition()
        {
            if (Document.DefaultWindow != null)
            {
                // A locked view uses its stored 2D position; otherwise the world position is
                // projected to device coordinates.
                Point2d openIconPos = mDetailView.Position2d;
                if (mDetailView.LockPosition == false)
                {
                    openIconPos = mDetailView.Document.DefaultModelWindow.WorldToDevice(mDetailView.Position);
                }

                // The icon sits half the bounding box right and down from the position; for
                // example position (500,300) with a 100x80 box gives (550,340).
                openIconPos.x += mDetailView.CircumscribedBoundingBox.Width * 0.5;
                openIconPos.y += mDetailView.CircumscribedBoundingBox.Height * 0.5;
                var iconRect = new Rectangle((int)(openIconPos.x), (int)(openIconPos.y), mOptionsMenu.Bounds.Width, mOptionsMenu.Bounds.Height);
                // If the icon would pass the client area's right or bottom edge, it is moved back
                // by the box size plus its own size to the opposite side.
                if (iconRect.Right > Document.DefaultWindow.ClientWindowRectangle.Right)
                {
                    iconRect.X -= (mDetailView.CircumscribedBoundingBox.Width + iconRect.Width);
                }

                if (iconRect.Bottom > Document.DefaultWindow.ClientWindowRectangle.Bottom)
                {
                    iconRect.Y -= (mDetailView.CircumscribedBoundingBox.Height + iconRect.Height);
                }

                // If the adjusted icon would start at or left of/above the origin, the previous
                // bounds are kept.
                if (0 >= iconRect.X || 0 >= iconRect.Y)
                {
                    return;
                }

                mOptionsMenu.Bounds = iconRect;
            }
        }

        private void UpdateDetailViewImage()
        {
            if (mPreviousImage != null)
            {
                try
                {
                    // After an earlier pass has replaced the view's image, later passes resample
                    // from that newer image.
                    if (mPreviousImage != mDetailView.DetailViewImage && mDetailView.DetailViewImage != null)
                    {
                        mPreviousImage = mDetailView.DetailViewImage;
                    }

                    Size boundingbox = mDetailView.CircumscribedBoundingBox;
                    Size prevImageSize = mPreviousImage.Size;

                    float acceptableValue = 10.0f;
                    if (mDetailView.DetailViewImage != null)
                    {
                        Size sizeCurImage = mDetailView.DetailViewImage.Size;
                        // An image already within 10 pixels of the box on both axes is left alone,
                        // so small size changes cause no resample.
                        if (System.Math.Abs(sizeCurImage.Width - boundingbox.Width) < acceptableValue && System.Math.Abs(sizeCurImage.Height - boundingbox.Height) < acceptableValue)
                        {
                            return;
                        }
                    }

                    Rectangle currentRect = new Rectangle(new Point(0, 0), prevImageSize);

                    int dx;
                    int dy;

                    // dx and dy are half the size difference per axis: positive means the image is
                    // larger and is cropped around its center, negative means it is smaller and
                    // gets a transparent margin.
                    dx = (int)System.Math.Round((prevImageSize.Width - boundingbox.Width) * 0.5f);
                    dy = (int)System.Math.Round((currentRect.Size.Height - boundingbox.Height) * 0.5f);

                    if (dx > 0)
                    {
                        currentRect.Width = boundingbox.Width;
                        currentRect.X = dx;
                    }
                    if (dy > 0)
                    {
                        currentRect.Height = boundingbox.Height;
                        currentRect.Y = dy;
                    }

                    // Example: a 200x100 image and a 160x120 box give dx=20, dy=-10; the crop sets
                    // the rectangle to width 160 at X=20, then the height grows to 120 and rows 10
                    // to 109 are filled from source rows 0 to 99, shifted right by 20.
                    if (dx < 0 || dy < 0)
                    {
                        // Increase the image size

                        int newImageWidth = currentRect.Width;
                        int newImageHeight = currentRect.Height;
                        if (dx < 0)
                        {
                            newImageWidth = (newImageWidth - dx * 2);
                        }
                        if (dy < 0)
                        {
                            newImageHeight = (newImageHeight - dy * 2);
                        }
                        // Set the new image offset as 0 if increase image size

                        int startX;
                        int endX;
                        int startY;
                        int endY;

                        if (dx < 0)
                        {
                            endX = newImageWidth + dx;
                            startX = -dx;
                        }
                        else
                        {
                            startX = 0;
                            endX = newImageWidth;
                            // The crop offset is already held in currentRect.Left, so dx is zeroed
                            // to avoid applying it twice in the copy loop.
                            dx = 0;
                        }

                        if (dy < 0)
                        {
                            endY = newImageHeight + dy;
                            startY = -dy;
                        }
                        else
                        {
                            startY = 0;
                            endY = newImageHeight;
                            dy = 0;
                        }

                        Bitmap bmp = new Bitmap(newImageWidth, newImageHeight, mPreviousImage.PixelFormat);

                        for (int y = startY; y < endY; y++)
                        {
                            for (int x = startX; x < endX; x++)
                            {
                                int off_x = x + dx;
                                int off_y = y + dy;
                                if (off_x >= 0 && off_y >= 0)
                                {
                                    Color tmp = mPreviousImage.GetPixel(off_x + currentRect.Left, off_y + currentRect.Top);
                                    // Fully transparent pixels are not copied, so those spots in
                                    // the new bitmap keep its initial contents.
                                    if (tmp.A != 0)
                                    {
                                        bmp.SetPixel(x, y, tmp);
                                    }
                                }
                            }
                        }
                        mDetailView.DetailViewImage = bmp;
                        mPreviousImage = bmp;
                    }
                    else if (dx > 0 || dy > 0)
                    {
                        // Only cropping is needed here, so the centered sub-rectangle is cloned
                        // instead of copied pixel by pixel.
                        Bitmap newImage = mPreviousImage.Clone(currentRect, mPreviousImage.PixelFormat);
                        mDetailView.DetailViewImage = newImage;
                        mPreviousImage = newImage;
                    }
                }
                catch
                { 
                }
            }
        }
    }
}
