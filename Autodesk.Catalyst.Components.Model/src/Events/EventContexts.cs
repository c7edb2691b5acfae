using System;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Renderer;

using DrawingSize = System.Drawing.Size;
using DrawingRectangle = System.Drawing.Rectangle;
using DrawingSizeF = System.Drawing.SizeF;
using DrawingPointF = System.Drawing.PointF;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// This event context is for Model Window events.
    /// </summary>
    public class ModelWindowEventContext : WindowEventContext
    {
        #region Data Members

        /// <summary>
        /// The ModelWindow object for these events.
        /// </summary>
        public ModelWindow ModelWindow
        {
            // Returns null when the sender is not a ModelWindow.
            get { return base.Sender as ModelWindow; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs the instance of the context object.
        /// </summary>
        /// <param name="application">ModelWindow events are application level events.</param>
        /// <param name="sender">The ModelWindow object that is the sender of these events.</param>
        /// <param name="args">The associated Event Args.</param>
        public ModelWindowEventContext(Application application, ModelWindow sender, System.EventArgs args)
            : base(application, sender, args) 
        {

        }

        #endregion

    }


    /// <summary>
    /// Describes a request to render a model window to an image of a given pixel size, flags and
    /// DPI.
    /// </summary>
    public class DrawImageEventContext : EventContext
    {
        #region Data Members
        /// <summary>
        /// Requested output size in pixels; it stays Empty unless a constructor sets it.
        /// </summary>
        private DrawingSize mDrawSize = DrawingSize.Empty;

        private DrawImageFlags mDrawImageFlags;

        /// <summary>
        /// Uses the renderer's default DPI unless the DPI constructor sets another value.
        /// </summary>
        private int mDPI = RenderImage.gDefaultDPI;
        #endregion

        #region Accessors and Mutators

        public DrawingSize DrawSize
        {
            get
            {
                return this.mDrawSize;
            }
        }

        /// <summary>
        /// Gets the flags with which to draw the images.
        /// </summary>
        public DrawImageFlags DrawImageFlags
        {
            get
            {
                return this.mDrawImageFlags;
            }
        }

        /// <summary>
        /// Gets the DPI at which the drawing is requested.
        /// </summary>
        public int DPI
        {
            get
            {
                return this.mDPI;
            }
        }

        /// <summary>
        /// Gets the size (in points) of the client area of the Model Window.
        /// </summary>
        public DrawingSizeF ClientSizeInPoints
        {
            get
            {
                // Pixel size of the client area passed through unchanged; no DPI conversion is
                // applied here.
                DrawingRectangle clientArea = this.Document.MDIChild.ClientWindowRectangle;
                float width = clientArea.Width;
                float height = clientArea.Height;
                return new DrawingSizeF(width, height);
            }
        }

        /// <summary>
        /// Gets the size (in points, computed using the current DPI value) of output image.
        /// </summary>
        public DrawingSizeF DrawSizeInPoints
        {
            get
            {
                float dpi = this.mDPI;
                // Converts pixels to points by default DPI over requested DPI. For example, if the
                // default were 96 and the request 192, a 1000 pixel width would give 500 points. A
                // DPI of zero gives an infinite result rather than an exception, because this is
                // float division.
                float convertPixelToPoints = (RenderImage.gDefaultDPI / dpi);

                float width = this.mDrawSize.Width * convertPixelToPoints;
                float height = this.mDrawSize.Height * convertPixelToPoints;

                return new DrawingSizeF(width, height);
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Leaves the DPI at its default.
        /// </summary>
        public DrawImageEventContext(
            Application application,
            ModelWindow modelWindow,
            DrawingSize requestedDrawSize,
            DrawImageFlags flags,
            Interfaces.Framework.Events.EventContextTiming timing) : 
            base(application, modelWindow, timing, modelWindow.ModelDocument)
        {
            this.mDrawSize = requestedDrawSize;
            this.mDrawImageFlags = flags;
        }

        /// <summary>
        /// Stores the DPI as given, with no range check; DrawSizeInPoints divides by it.
        /// </summary>
        public DrawImageEventContext(
            Application application,
            ModelWindow modelWindow,
            DrawingSize requestedDrawSize,
            int dpi,
            DrawImageFlags flags,
            Interfaces.Framework.Events.EventContextTiming timing) :
            base(application, modelWindow, timing, modelWindow.ModelDocument)
        {
            this.mDrawSize = requestedDrawSize;
            this.mDrawImageFlags = flags;
            this.mDPI = dpi;
        }

        #endregion

    }
}
