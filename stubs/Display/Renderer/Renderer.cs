// Stand-in for the renderer itself: it takes frames and display lists and draws nothing. A render
// image is a blank bitmap of the asked size; a text is measured with the system's font metrics.

using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;
using DisplayGeometry = Autodesk.Catalyst.Components.Display.Geometry.Geometry;
using DisplayScene = Autodesk.Catalyst.Components.Display.Scene.Scene;

namespace Autodesk.Catalyst.Components.Display.Renderer
{
    /// <summary>
    /// The kinds of renderer the factory makes.
    /// </summary>
    public static class RendererType
    {
        public const int eWindow = 0;
        public const int eCameraSys = 1;
    }

    public class Renderer : IRenderer, IDisposable
    {
        private readonly int mType;
        private int mFrameDepth;

        public Renderer(int type)
        {
            mType = type;
        }

        public int Type
        {
            get { return mType; }
        }

        public IEnvironment Environment { get; set; }

        public bool AntiAliasEnable { get; private set; }

        public void AntiAlias(bool enable)
        {
            AntiAliasEnable = enable;
        }

        public bool EnableStunningRender { get; set; }

        public bool InFrame
        {
            get { return mFrameDepth > 0; }
        }

        public void BeginFrame(bool biasSpeed, bool cameraOperating)
        {
            mFrameDepth++;
        }

        public void EndFrame()
        {
            if (mFrameDepth > 0)
            {
                mFrameDepth--;
            }
        }

        /// <summary>
        /// Draws nothing.
        /// </summary>
        public void Render(DisplayList displayList)
        {
        }

        public void AfterRenderCompile(DisplayList displayList, bool biasSpeed, bool cameraOperating)
        {
        }

        public void BeforeDrawOverlay()
        {
        }

        public void AfterDrawOverlay()
        {
        }

        /// <summary>
        /// The size of the text laid out on one line, or in its envelope when it has one, at the
        /// window origin.
        /// </summary>
        public Rectangle ComputeSize(Text text)
        {
            return text == null ? Rectangle.Empty : new Rectangle(Point.Empty, text.ComputeSize());
        }

        private readonly Scalable2DGenerator mScalable2DGenerator = new Scalable2DGenerator();

        /// <summary>
        /// The generator of vector output for exporters.
        /// </summary>
        public Scalable2DGenerator Scalable2DGenerator
        {
            get { return mScalable2DGenerator; }
        }

        public RenderImage CreateRenderImage(int width, int height)
        {
            return new RenderImage(width, height);
        }

        public void Dispose()
        {
            mFrameDepth = 0;
        }
    }

    /// <summary>
    /// A rendered image: blank, of the asked size.
    /// </summary>
    public class RenderImage : IRenderImage
    {
        /// <summary>
        /// The resolution of an image when none is asked for.
        /// </summary>
        public static int gDefaultDPI = 96;

        private readonly int mWidth;
        private readonly int mHeight;

        public RenderImage(int width, int height)
        {
            mWidth = Math.Max(width, 1);
            mHeight = Math.Max(height, 1);
        }

        public Bitmap ConvertToBitmap()
        {
            Bitmap bitmap = new Bitmap(mWidth, mHeight);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
            }
            return bitmap;
        }

        public void Save(string filename)
        {
            using (Bitmap bitmap = ConvertToBitmap())
            {
                bitmap.Save(filename);
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// What is to be drawn for a scene: items, and further lists.
    /// </summary>
    public class DisplayList
    {
        private readonly DisplayScene mScene;
        private readonly List<DisplayListItem> mItems = new List<DisplayListItem>();
        private readonly List<DisplayList> mLists = new List<DisplayList>();

        public DisplayList(DisplayScene scene)
        {
            mScene = scene;
        }

        public DisplayScene Scene
        {
            get { return mScene; }
        }

        public List<DisplayListItem> Items
        {
            get { return mItems; }
        }

        public List<DisplayList> Lists
        {
            get { return mLists; }
        }

        public void Add(DisplayListItem item)
        {
            if (item != null)
            {
                mItems.Add(item);
            }
        }

        public void Add(DisplayList list)
        {
            if (list != null)
            {
                mLists.Add(list);
            }
        }
    }

    /// <summary>
    /// A geometry drawn with attributes of its own, outside the scene graph.
    /// </summary>
    public class DisplayListItem
    {
        public DisplayListItem(DisplayGeometry geometry)
            : this(geometry, null)
        {
        }

        public DisplayListItem(DisplayGeometry geometry, DisplayAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes;
        }

        public DisplayGeometry Geometry { get; private set; }

        public DisplayAttributes Attributes { get; set; }
    }
}
