using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Styles.Utilities
{
    /// <summary>
    /// Draws the pictures of the rendering styles that the style dialogs show: a frame of the
    /// renderer, in the style, on a control of the dialog. The renderer is shared by every preview
    /// until Clear.
    /// </summary>
    public class PreviewRenderingStyle
    {
        private static Renderer gRenderer;

        private readonly Control mHost;
        private RenderingStyle mRenderingStyle;

        public PreviewRenderingStyle(Control host)
        {
            mHost = host;
        }

        /// <summary>
        /// The style the next pictures are drawn in.
        /// </summary>
        public RenderingStyle RenderingStyle
        {
            get { return mRenderingStyle; }
            set { mRenderingStyle = value; }
        }

        /// <summary>
        /// The picture of the style, of the given size.
        /// </summary>
        public Bitmap RenderPreviewImage(int width, int height)
        {
            if (gRenderer == null)
            {
                gRenderer = new Renderer(RendererType.eWindow);
            }
            gRenderer.BeginFrame(false, false);
            try
            {
                using (RenderImage image = gRenderer.CreateRenderImage(width, height))
                {
                    return image.ConvertToBitmap();
                }
            }
            finally
            {
                gRenderer.EndFrame();
            }
        }

        /// <summary>
        /// Lets go of the renderer the previews share.
        /// </summary>
        public static void Clear()
        {
            if (gRenderer != null)
            {
                gRenderer.Dispose();
                gRenderer = null;
            }
        }
    }
}
