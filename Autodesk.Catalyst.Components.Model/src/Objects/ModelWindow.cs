using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A window that shows a model document: it renders the active sheet's scene through the
    /// sheet's active camera, draws the heads-up displays over it, picks what is under the mouse
    /// and draws the scene into images.
    /// </summary>
    public class ModelWindow : Window
    {
        private Size mSize = new Size(800, 600);
        private Renderer mRenderer;
        private bool mRenderNeedsList = true;
        private bool mStunningDraw = true;
        private bool mStunningBeforeDynamic = true;
        private int mDynamicDrawCount;

        public ModelWindow(Application application, ModelDocument document, bool bVisible)
            : base(application, document, bVisible)
        {
            mRenderer = new Renderer(RendererType.eWindow);
            if (PlugIn.gComponentInstanceEvents != null)
                PlugIn.gComponentInstanceEvents.OnComponentInstanceEventAdded += OnComponentInstanceAdded;
        }

        #region Properties

        public ModelDocument ModelDocument
        {
            get { return Document as ModelDocument; }
        }

        public Renderer Renderer
        {
            get { return mRenderer; }
        }

        /// <summary>
        /// Whether the next render compiles the scene into a new display list.
        /// </summary>
        public bool RenderNeedsList
        {
            get { return mRenderNeedsList; }
            set { mRenderNeedsList = value; }
        }

        public override Size Size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        private Camera ActiveCamera
        {
            get
            {
                ModelDocument document = ModelDocument;
                ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
                return sheet != null ? sheet.ActiveCamera : null;
            }
        }

        private Autodesk.Catalyst.Components.Display.Common.View View
        {
            get
            {
                ModelDocument document = ModelDocument;
                ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
                return sheet != null && sheet.Scene != null ? sheet.Scene.View : null;
            }
        }

        #endregion

        #region Drawing

        public void EnableStunningDraw()
        {
            mStunningDraw = true;
        }

        public void DisableStunningDraw()
        {
            mStunningDraw = false;
        }

        /// <summary>
        /// While dynamic drawing lasts, as during an animation, frames are drawn for speed rather
        /// than for looks. Brackets nest.
        /// </summary>
        public void BeginDynamicDraw()
        {
            if (mDynamicDrawCount++ == 0)
            {
                mStunningBeforeDynamic = mStunningDraw;
                mStunningDraw = false;
            }
        }

        public void EndDynamicDraw()
        {
            if (mDynamicDrawCount > 0 && --mDynamicDrawCount == 0)
            {
                mStunningDraw = mStunningBeforeDynamic;
            }
        }

        /// <summary>
        /// Asks for a draw once the current message is done.
        /// </summary>
        public void DrawLater()
        {
            Document.DrawLater();
        }

        /// <summary>
        /// The display list of what the heads-up displays of the window draw.
        /// </summary>
        public DisplayList GetDisplayListForHeadsUpDisplays()
        {
            ModelHeadsUpDisplayDrawContext context = new ModelHeadsUpDisplayDrawContext(this);
            foreach (HeadsUpDisplay hud in HeadsUpDisplays)
            {
                if (hud.Visible)
                {
                    hud.Draw(context);
                }
            }
            return context.DisplayList;
        }

        /// <summary>
        /// Draws the scene as the window shows it into an image of the given size.
        /// </summary>
        /// <summary>
        /// An image of the given size of what the window shows of its sheet, with the given items
        /// of its heads-up displays drawn over it (the picture a drag of those items carries).
        /// </summary>
        public Bitmap DrawImage(Autodesk.Catalyst.Components.Interfaces.Display.IView view, Sheet sheet, System.Collections.Generic.List<HeadsUpDisplayItem> items, int width, int height)
        {
            if (width <= 0 || height <= 0)
                return null;
            ModelHeadsUpDisplayDrawContext context = new ModelHeadsUpDisplayDrawContext(this);
            foreach (HeadsUpDisplayItem item in items)
            {
                item.Draw(context);
            }
            new WindowRenderRequest(this, false, false, false).Submit();
            mRenderer.Render(context.DisplayList);
            return mRenderer.CreateRenderImage(width, height).ConvertToBitmap();
        }

        /// <summary>
        /// Draws the sheet as the view sees it into the given image (a thumbnail of a view other
        /// than the window's own), drawn as while the camera moves when asked.
        /// </summary>
        public void DrawImage(Autodesk.Catalyst.Components.Interfaces.Display.IView view, Sheet sheet, bool cameraOperating, IRenderImage image)
        {
            new WindowRenderRequest(this, false, false, cameraOperating).Submit();
        }

        public Bitmap DrawImage(Size size)
        {
            return DrawImage(size.Width, size.Height, DrawImageFlags.None);
        }

        private Bitmap Render(int width, int height, int dpi, DrawImageFlags flags)
        {
            if (width <= 0 || height <= 0)
                return null;
            DrawImageEventContext before = new DrawImageEventContext(Application, this, new Size(width, height), dpi, flags, EventContextTiming.Before);
            PlugIn.gModelWindowEvents.FireDrawImage(before);
            new WindowRenderRequest(this, false, mStunningDraw, false).Submit();
            RenderImage image = mRenderer.CreateRenderImage(width, height);
            Bitmap bitmap = image.ConvertToBitmap();
            DrawImageEventContext after = new DrawImageEventContext(Application, this, new Size(width, height), dpi, flags, EventContextTiming.After);
            PlugIn.gModelWindowEvents.FireDrawImage(after);
            return bitmap;
        }

        #endregion

        #region Geometry of the window

        /// <summary>
        /// The world point under a point of the window, on the plane through the camera's target.
        /// </summary>
        public Point3d DeviceToWorld(Point2d devicePoint)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            return view != null ? view.WindowToWorld(devicePoint) : Point3d.kOrigin;
        }

        /// <summary>
        /// The point of the window that shows a world point.
        /// </summary>
        public Point2d WorldToDevice(Point3d worldPoint)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            return view != null ? view.WorldToWindow(worldPoint) : new Point2d(0, 0);
        }

        /// <summary>
        /// The ray from the eye through a point of the window.
        /// </summary>
        public Ray3d GetRayFromDevice(Point2d devicePoint)
        {
            return GetRayFromDevice(devicePoint, 0.0);
        }

        public Ray3d GetRayFromDevice(Point2d devicePoint, double tolerance)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            if (view == null)
                return new Ray3d(Point3d.kOrigin, Vector3d.kAxisZ);
            return view.GetPickRay((int)devicePoint.x, (int)devicePoint.y, tolerance);
        }

        /// <summary>
        /// The ray from the eye through the world point (its point is the eye), for measuring a
        /// length of pixels at the depth of the point.
        /// </summary>
        public Ray3d GetRayFromWorld(Point3d worldPoint, double pixelLength)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            if (view == null)
            {
                return new Ray3d(worldPoint, Vector3d.kAxisZ);
            }
            return new Ray3d(view.Position, worldPoint - view.Position);
        }

        /// <summary>
        /// How long in the world a size in pixels is at a distance from the eye (the callers pass
        /// a pixel count and place the result in the world).
        /// </summary>
        public double GetDeviceSizeForWorldSize(double deviceSize, double distance)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            double pixel = view != null ? view.GetPixelSize(distance) : 1.0;
            return deviceSize * pixel;
        }

        /// <summary>
        /// How long in the world a number of pixels is at the start of the ray.
        /// </summary>
        public double GetWorldSizeForDeviceSize(Ray3d ray, double deviceSize)
        {
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            double pixel = view != null ? view.GetPixelSize(ray.pointOnLine) : 1.0;
            return deviceSize * pixel;
        }

        /// <summary>
        /// Hands the compiled scene of the active sheet to a consumer, such as an exporter of flat
        /// images, as a render would draw it.
        /// </summary>
        public void PerformSceneProcess(ISceneConsumer consumer, bool biasSpeed, bool cameraOperating)
        {
            ModelDocument document = ModelDocument;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            if (sheet == null || sheet.Scene == null)
                return;
            consumer.BeforeCompile(sheet.Scene);
            DisplayList list = sheet.Scene.CompileDisplay(true);
            consumer.BeginConsumption();
            consumer.Consume(list);
            consumer.EndConsumption();
        }

        #endregion

        #region Window implementation

        protected override void OnResize(EventTiming timing, Size size)
        {
            mSize = size;
            Camera camera = ActiveCamera;
            if (camera != null)
            {
                camera.BeginChange(false);
                camera.WindowSize = size;
                camera.EndChange();
            }
            Autodesk.Catalyst.Components.Display.Common.View view = View;
            if (view != null)
            {
                view.Dimensions = size;
            }
        }

        protected override void OnDraw(EventTiming timing)
        {
            if (ModelDocument == null || ModelDocument.ActiveModelSheet == null)
                return;
            ShowModel();
            new WindowRenderRequest(this, false, mStunningDraw, false).Submit();
            Autodesk.Catalyst.Components.Model.Metrics.FramesPerSecond.Instance.Increment();
        }

        protected override void OnPaint(EventTiming timing)
        {
            OnDraw(timing);
        }

        protected override Bitmap OnDrawImage(EventTiming timing, int width, int height, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects)
        {
            return Render(width, height, RenderImage.gDefaultDPI, flags);
        }

        protected override Bitmap OnDrawImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects)
        {
            return Render(width, height, dpi, flags);
        }

        protected override IRenderImage OnDrawRenderImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects)
        {
            new WindowRenderRequest(this, false, mStunningDraw, false).Submit();
            return mRenderer.CreateRenderImage(width, height);
        }

        /// <summary>
        /// Runs the analyses asked of the scene of the sheet shown, on an image of the given size.
        /// </summary>
        protected override void OnRunAnalyses(int width, int height, Stack<IImageRenderComplete> restoreObjects)
        {
            ModelDocument document = ModelDocument;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            if (sheet == null || sheet.Scene == null)
                return;
            BuildSceneGraph(sheet);
            sheet.Scene.RunAnalyses(width, height);
        }

        /// <summary>
        /// The scene of the sheet holds its model once the model holds something (placed on the
        /// sheet or drawn after a load), unless a file is still being read into the document: a
        /// document a file is read into is drawn empty first, and its graph is made from what was
        /// read.
        /// </summary>
        private void ShowModel()
        {
            ModelSheet3D sheet = ModelDocument != null ? ModelDocument.ActiveModelSheet as ModelSheet3D : null;
            if (sheet != null && sheet.Scene != null && !ModelDocument.Translating && sheet.Model.ComponentDefinition.ReferencedComponentInstances.Count > 0)
                BuildSceneGraph(sheet);
        }

        private void OnComponentInstanceAdded(ComponentInstanceEventContext context)
        {
            if (context.Document == Document)
                ShowModel();
        }

        /// <summary>
        /// The sheet's graph is made the first time it is drawn or looked at (a loaded sheet's
        /// scene starts empty); instances added to the model later attach their nodes to it.
        /// </summary>
        private static void BuildSceneGraph(ModelSheet sheet)
        {
            if (sheet.GraphicsCache != sheet.Scene.TopNode)
                sheet.GraphicsFactory.Create(new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(sheet)));
        }

        protected override void OnClose(EventTiming timing)
        {
            if (PlugIn.gComponentInstanceEvents != null)
                PlugIn.gComponentInstanceEvents.OnComponentInstanceEventAdded -= OnComponentInstanceAdded;
            if (mRenderer != null)
            {
                mRenderer.Dispose();
                mRenderer = null;
            }
        }

        protected override void OnInitializeVisualization(EventTiming timing)
        {
            if (mRenderer == null)
            {
                mRenderer = new Renderer(RendererType.eWindow);
            }
        }

        protected override void OnDeinitializeVisualization(EventTiming timing)
        {
        }

        /// <summary>
        /// The nearest object of the scene under the mouse.
        /// </summary>
        protected override Selection OnSelect(WindowSelectionContext selectionContext)
        {
            ModelDocument document = ModelDocument;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            if (sheet == null || sheet.Scene == null)
                return null;
            Point location = selectionContext.MouseContext.MouseEventArgs.Location;
            PickList picks = sheet.Scene.Pick(location.X, location.Y, 3.0);
            if (picks == null || picks.Count == 0)
                return null;
            return new ModelSelection(selectionContext, document, picks.First.Value, picks);
        }

        /// <summary>
        /// The objects of the scene inside the rectangle dragged with the mouse.
        /// </summary>
        protected override List<Selection> OnAreaSelect(AreaSelectionContext selectionContext)
        {
            List<Selection> selections = new List<Selection>();
            ModelDocument document = ModelDocument;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            if (sheet == null || sheet.Scene == null)
                return selections;
            Point start = selectionContext.InitialPointMouseContext.MouseEventArgs.Location;
            Point end = selectionContext.TerminationPointMouseContext.MouseEventArgs.Location;
            // The pixels from the one corner to the other, both included.
            Rectangle area = Rectangle.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X) + 1, Math.Max(start.Y, end.Y) + 1);
            foreach (PickItem pick in sheet.Scene.Pick(area))
            {
                if (!selections.Exists(s => s.PathedObject.Equals(pick.PathedObjectFull)))
                    selections.Add(new ModelSelection(selectionContext, document, pick, null));
            }
            return selections;
        }

        protected override void OnInitializeComponent(EventTiming timing, Control control)
        {
        }

        protected override ControlStyles OnEnabledControlStyles()
        {
            return ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque;
        }

        protected override ControlStyles OnDisabledControlStyles()
        {
            return ControlStyles.OptimizedDoubleBuffer;
        }

        #endregion
    }

    /// <summary>
    /// A request to render a window. BeginSubmit prepares what is to be drawn on the main thread,
    /// Process draws it; the requests it hands back to the main thread run once it is done. The
    /// renderer here draws at once, so Submit does both in turn.
    /// </summary>
    public abstract class ModelRenderRequest
    {
        private Renderer mRenderer;
        private bool mIsAborted;
        private readonly List<MainThreadRequest> mMainRequests = new List<MainThreadRequest>();

        protected ModelRenderRequest(Renderer renderer)
        {
            mRenderer = renderer;
        }

        public Renderer Renderer
        {
            get { return mRenderer; }
        }

        public bool IsAborted
        {
            get { return mIsAborted; }
        }

        public void Abort()
        {
            mIsAborted = true;
        }

        public abstract void BeginSubmit();

        public abstract void Process();

        /// <summary>
        /// Prepares, renders and then runs the requests handed back to the main thread in order.
        /// </summary>
        public void Submit()
        {
            BeginSubmit();
            Process();
            foreach (MainThreadRequest request in mMainRequests)
            {
                request.Process();
            }
            mMainRequests.Clear();
        }

        /// <summary>
        /// Hands a request back to the main thread; a waiting request runs at once.
        /// </summary>
        protected void SubmitMainRequest(MainThreadRequest request, bool wait)
        {
            if (wait)
                request.Process();
            else
                mMainRequests.Add(request);
        }
    }

    /// <summary>
    /// Work a render request hands back to the thread of the window it renders.
    /// </summary>
    public abstract class MainThreadRequest
    {
        public abstract void Process();

        /// <summary>
        /// The window whose thread runs the request.
        /// </summary>
        public abstract IntPtr RequestHWND { get; }
    }
}
