using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using TaskDialog = Autodesk.Catalyst.Components.Controls.Objects.TaskDialog;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Encapsulates a WinForms control and provides access to the underlying
    ///   Direct3D visualization that is displayed within the control,
    /// </summary>
    public abstract class Window : IWindow, IRenderTarget
    {
        private Autodesk.Catalyst.Components.Core.Utility.Gate mCanClose = new Autodesk.Catalyst.Components.Core.Utility.Gate(true);
        private bool mVisible;
        private Application mApplication;
        private Document mDocument;
        private IClientMDIChild mClientMDIChild;
        private Size mPreviousSize = new Size();
        private HeadsUpDisplays mHeadsUpDisplays;
        private MessageQueue mMessageQueue;
        private Selection mWindowSelection;

        protected WindowResizeMessage mResizeMessage = null;

        public class WindowResizeMessage : Autodesk.Catalyst.Components.Framework.Messages.Message
        {
            public WindowResizeMessage(Window target, Size newSize)
            {
                _target = target;
                _newSize = newSize;
            }

            public override bool Process()
            {
                // The pending field is cleared before resizing. A Resize call made from here on
                // queues a fresh message instead of changing this one after it has already run.
                _target.mResizeMessage = null;
                _target._Resize(_newSize);
                return true; // always done since window drawing is sequenced
            }

            public override bool CanCoexist(Autodesk.Catalyst.Components.Framework.Messages.Message existingMessage)
            {
                bool bRetVal = true;

                // Only one resize message may sit in the queue at a time. Later requests update
                // NewSize on the pending message rather than adding another.
                if (existingMessage is WindowResizeMessage)
                {
                    bRetVal = false;
                }

                return bRetVal;
            }

            private Window _target;
            private Size _newSize;

            public Size NewSize
            {
                get
                {
                    return _newSize;
                }
                set
                {
                    _newSize = value;
                }
            }
        }

        /// <summary>
        /// Handler class for the close event of a window.
        /// </summary>
        public class WindowCloseEventArgs : EventArgs { }
        public delegate void WindowCloseHandler(object sender, WindowCloseEventArgs e);

        /// <summary>
        /// Called when a window is getting closed.
        /// </summary>
        public event WindowCloseHandler OnWindowClose;

        /// <summary>
        /// Size property
        /// </summary>
        public abstract Size Size { get; set; }
        protected abstract void OnResize(EventTiming timing, Size size);
        protected abstract void OnDraw(EventTiming timing);
        protected abstract void OnPaint(EventTiming timing);
        protected abstract Bitmap OnDrawImage(EventTiming timing, int width, int height, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects);
        protected abstract Bitmap OnDrawImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects);
        protected abstract IRenderImage OnDrawRenderImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restoreobjects);
        protected abstract void OnRunAnalyses(int width, int height, Stack<IImageRenderComplete> restoreObjects);
        protected abstract void OnClose(EventTiming timing);
        protected abstract void OnInitializeVisualization(EventTiming timing);
        protected abstract void OnDeinitializeVisualization(EventTiming timing);
        protected abstract Selection OnSelect(WindowSelectionContext selectionContext);
        protected abstract List<Selection> OnAreaSelect(AreaSelectionContext selectionContext);
        protected abstract void OnInitializeComponent(EventTiming timing, Control control);
        protected abstract ControlStyles OnEnabledControlStyles();
        protected abstract ControlStyles OnDisabledControlStyles();

        public Window(Application application, Document document, bool bVisible)
        {
            mApplication = application;
            mDocument = document;
            mVisible = bVisible;
            // The MDI child is created before the HUDs and the message queue. The headless branch
            // below depends on it existing.
            mClientMDIChild = document.Application.MDIParent.CreateMDIChild(this, bVisible);

            // if this is the headless case, we need to set the client window size right away, so we can do things like render right away
            if (mClientMDIChild is Autodesk.Catalyst.Components.Interfaces.Headless.ClientMDIChild)
            {
                (mClientMDIChild as Autodesk.Catalyst.Components.Interfaces.Headless.ClientMDIChild).ClientWindowSize = this.Size;
            }

            mHeadsUpDisplays = new HeadsUpDisplays(this);
            mMessageQueue = new MessageQueue(this);

            // Only start message queue for visible windows to prevent
            // background window (eg: machining) from receiving messages,
            // which will cause them to do Draw calls over existing 3d graphics.
            // This will create situations with blank screens in machining / simulation
            // eg: the z-stop graphics area
            if (Visible)
            {
                mMessageQueue.Start();
            }
        }

        #region Select
        private Selection SelectHeadsUpDisplays(WindowSelectionContext context)
        {
            // test against HUDS first
            Stack<HeadsUpDisplay> huds = new Stack<HeadsUpDisplay>();

            // push all selectable HUDS onto a stack, so we can test the last ones first...
            foreach (HeadsUpDisplay hud in context.Window.HeadsUpDisplays)
            {
                // The HUDs are pushed onto a stack so they are tested newest first. The last HUD
                // added wins where HUDs overlap.
                huds.Push(hud);
            }

            foreach (HeadsUpDisplay hud in huds)
            {
                Point mousePoint = context.MouseContext.MouseEventArgs.Location;
                Point relativeMousePoint = Point.Empty;

                // When several HUDs cover the point but only a lower one has an item there, the
                // selection falls through to that lower HUD.
                if (hud.Occupies(mousePoint, out relativeMousePoint))
                {
                    HeadsUpDisplayItem item = hud.GetHitItem(relativeMousePoint);
                    if (item != null)
                    {
                        Autodesk.Catalyst.Components.Core.Utility.PathedObject path = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(item);
                        HeadsUpDisplaySelection retSelect = new HeadsUpDisplaySelection(context, path);
                        return retSelect;
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Resize method
        /// </summary>
        public void _Resize(Size newSize)
        {
            // Zero or negative sizes, such as a minimized window, are ignored and leave
            // mPreviousSize unchanged.
            if (newSize.Width > 0 && newSize.Height > 0)
            {
                // Only resize if size is different
                if ((mPreviousSize.Width != newSize.Width) || (mPreviousSize.Height != newSize.Height))
                {
                    // Drawing is suspended so that the resize and the SizeChanged handlers do not
                    // each trigger a redraw. DrawResume(true) then draws once at the end.
                    if(Document != null)
                        Document.DrawSuspend();

                    this.OnResize(EventTiming.During, newSize);
                    WindowEventContext eventContext = new WindowEventContext(this);
                    this.Application.EventManager.WindowEvents.FireSizeChanged(eventContext);

                    if (Document != null)
                        Document.DrawResume(true);
                }
            }
        }

        /// <summary>
        /// Application property getter
        /// </summary>
        public Application Application
        {
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// Document property getter
        /// </summary>
        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// Visible property getter/setter
        /// </summary>
        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                if (mVisible != value)
                {
                    mVisible = value;
                    // MDIChild is used without a null check, so changing Visible after Close
                    // throws.
                    MDIChild.Visible = value;
                    if (mVisible)
                    {
                        // The queue runs only while the window is shown. This matches the
                        // constructor, which starts it only for visible windows.
                        MessageQueue.Start();
                    }
                    else
                    {
                        MessageQueue.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// WindowSelection property getter
        /// </summary>
        public Selection WindowSelection
        {
            get
            {
                return mWindowSelection;
            }
        }

        /// <summary>
        /// MessageQueue property getter
        /// </summary>
        public MessageQueue MessageQueue
        {
            get
            {
                return mMessageQueue;
            }
        }

        /// <summary>
        /// HeadsUpDisplays property getter
        /// </summary>
        public HeadsUpDisplays HeadsUpDisplays
        {
            get
            {
                return mHeadsUpDisplays;
            }
        }

        /// <summary>
        /// The MDIParent's MDIChild member.
        /// </summary>
        public IClientMDIChild MDIChild
        {
            get
            {
                return mClientMDIChild;
            }
        }

        /// <summary>
        /// Gets or sets the MDIChild's icon.
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get
            {
                return mClientMDIChild == null ? null : mClientMDIChild.Icon;
            }
            set
            {
                if (mClientMDIChild != null)
                    mClientMDIChild.Icon = value;
            }
        }

        /// <summary>
        /// Resize method
        /// </summary>
        public void Resize(Size newSize)
        {
            Resize(newSize, true);
        }

        /// <summary>
        /// Resize method
        /// </summary>
        public void Resize(Size newSize, bool bImmediateDraw)
        {
            // The resize happens at once when the caller asks, when the application setting
            // requires it, or during undo/redo. Otherwise it is queued and coalesced.
            if (bImmediateDraw == true || this.Application.ServiceManager.ApplicationService.ImmediateDrawOnWindowResize == true || this.Application.TransactionManager.IsUndoingOrRedoing == true)
            {
                _Resize(newSize);
            }
            else
            {
                // MessageQueue is null after Close, and then a deferred resize is silently
                // dropped.
                if (MessageQueue != null)
                {
                    if (mResizeMessage == null)
                    {
                        mResizeMessage = new WindowResizeMessage(this, newSize);
                        MessageQueue.AddSeriesUrgent(mResizeMessage);
                    }
                    else
                    {
                        // When several resizes come in before the queue runs, only the last
                        // requested size is applied. For example, 800x600 followed by 1024x768
                        // resizes once, to 1024x768.
                        mResizeMessage.NewSize = newSize;
                    }
                }
            }
        }

        /// <summary>
        /// Draw method
        /// </summary>
        public void Draw()
        {
            // A window being closed (its renderer let go) draws no more.
            if (IsClosing)
            {
                return;
            }
            this.OnDraw(EventTiming.During);
        }

        public Bitmap DrawImage(int width, int height)
        {
            return DrawImage(width, height, DrawImageFlags.None);
        }

        public Bitmap DrawImage(int width, int height, DrawImageFlags flags)
        {
            Stack<IImageRenderComplete> restoreobjects = new Stack<IImageRenderComplete>();
            return this.OnDrawImage(EventTiming.During, width, height, flags, restoreobjects);
        }

        public Bitmap DrawImage(int width, int height, int dpi, DrawImageFlags flags)
        {
            Stack<IImageRenderComplete> restoreobjects = new Stack<IImageRenderComplete>();
            return this.OnDrawImage(EventTiming.During, width, height, dpi, flags, restoreobjects);
        }

        public IRenderImage DrawRenderImage(int width, int height, int dpi, DrawImageFlags flags)
        {
            Stack<IImageRenderComplete> restoreobjects = new Stack<IImageRenderComplete>();
            return this.OnDrawRenderImage(EventTiming.During, width, height, dpi, flags, restoreobjects);
        }

        public void RunAnalyses()
        {
            // Size is the abstract window size, not ClientWindowSize.
            RunAnalyses(Size.Width, Size.Height);
        }

        public void RunAnalyses(int width, int height)
        {
            Stack<IImageRenderComplete> restoreobjects = new Stack<IImageRenderComplete>();
            this.OnRunAnalyses(width, height, restoreobjects);
        }

        public bool IsClosing
        {
            get
            {
                // The gate is closed only while Close is running, so IsClosing is true only during
                // that call.
                return !mCanClose.IsOpen;
            }
        }

        /// <summary>
        /// This method will close the window. Note that if the window it is assigned to is the only
        /// window for the document, then the WindowsCollection.Remove() method will call the Document.Close()
        /// when it removes the window.
        /// Also note that close can ONLY be called from the ClientWindowsCollection of the document since it is poorly synchronized.
        /// Attempting to close from any other thread will cause a deadlock.
        /// </summary>
        public void Close()
        {
            // A Close called again while one is already in progress does nothing.
            if (mCanClose.IsOpen)
            {
                // Closing the last window of a document closes the document: the plug-ins are
                // asked first, and any may refuse (while a storyboard is presented, say).
                if (mDocument != null && !mDocument.IsClosing && mApplication.Windows.GetWindowsForDocument(mDocument).Count == 1)
                {
                    DocumentEventQueryCloseContext query = new DocumentEventQueryCloseContext(mApplication, this, mDocument);
                    mApplication.EventManager.DocumentEvents.FireDocumentQueryClose(query);
                    if (!query.CanClose)
                    {
                        return;
                    }
                    if (mDocument.IsDirty() && !SaveOnClose())
                    {
                        return;
                    }
                }

                WindowEventContext eventContext = new WindowEventContext(this);
                mApplication.EventManager.WindowEvents.FireClosed(eventContext);

                IClientMDIParent parent = Application.MDIParent;
                if (parent != null)
                {
                    parent.SuspendLayout();
                }

                if (OnWindowClose != null)
                {
                    OnWindowClose(this, new WindowCloseEventArgs());
                }

                // The gate is closed after the Closed event and the OnWindowClose handlers have
                // run. Those handlers still see IsClosing as false.
                mCanClose.Close();

                OnClose(EventTiming.Before);
                this.Application.MDIParent.DestroyMDIChild(this);
                // The document is closed only when this window is its last one. The check runs
                // before Windows.Remove, so the count still includes this window.
                List<Window> windows = this.Application.Windows.GetWindowsForDocument(mDocument);
                if (windows.Count == 1)
                {
                    mDocument.Close();
                }
                Application.EventManager.SelectionEvents.Clear();
                Application.Windows.Remove(this);
                // The clipboard is cleared only if it holds content copied from the document being
                // closed.
                if (Application.Clipboard.SourceDocument == mDocument)
                {
                    Application.Clipboard.Clear();
                    Application.Clipboard.SourceDocument = null;
                }

                mDocument = null;

                mClientMDIChild = null;

                // The queue was started only if the window is visible, so it is stopped only in
                // that case.
                if (Visible)
                {
                    mMessageQueue.Stop();
                }

                mMessageQueue = null;
                mWindowSelection = null;

                OnClose(EventTiming.After);

                if (parent != null)
                {
                    parent.ResumeLayout();
                }

                // The gate reopens, so IsClosing reads false again after Close returns, even
                // though the window can no longer be used.
                mCanClose.Open();
            }
        }

        /// <summary>
        /// Asks whether the changes of the document, whose last window closes, are saved: Yes saves
        /// it where it was opened from when it can be saved there, else through Save As, and tells
        /// the plug-ins that it was saved on close; No closes it unsaved; Cancel keeps it open.
        /// </summary>
        private bool SaveOnClose()
        {
            TaskDialog dialog = new TaskDialog("Prompt save on close");
            dialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No | TaskDialogCommonButtons.Cancel;
            dialog.DefaultButton = (int)TaskDialogResult.Yes;
            dialog.MainIcon = TaskDialogIcon.Warning;
            dialog.WindowTitle = mApplication.ApplicationInformation.Name;
            dialog.MainInstruction = string.Format(Properties.Resources.SaveChangesPrompt, mDocument.DisplayName);
            int result = dialog.Show(mApplication.MDIParent.Window);
            if (result != (int)TaskDialogResult.Yes)
            {
                return result == (int)TaskDialogResult.No;
            }

            bool savedAtOpenPath = mDocument.Storage.CanSave;
            DocumentEvents events = mApplication.EventManager.DocumentEvents;
            events.FireDocumentSaveOnClose(new DocumentSaveOnCloseEventContext(mApplication, this, mDocument, savedAtOpenPath, EventContextTiming.Before));
            if (savedAtOpenPath)
            {
                TranslatorSaveOptions options;
                mDocument.Storage.GetTranslatorForSave(out options).Save(options);
            }
            else
            {
                // Save As saves the active document.
                mApplication.SetActiveDocument(mDocument);
                mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileSaveAs].Execute();
            }
            events.FireDocumentSaveOnClose(new DocumentSaveOnCloseEventContext(mApplication, this, mDocument, savedAtOpenPath, EventContextTiming.After));
            return true;
        }

        public void DeinitializeRenderer()
        {
            this.OnDeinitializeVisualization(EventTiming.Before);
            this.OnDeinitializeVisualization(EventTiming.After);
        }

        public void InitializeRenderer()
        {
            this.OnInitializeVisualization(EventTiming.Before);
            this.OnInitializeVisualization(EventTiming.After);
        }

        public void InitializeComponent(Control control)
        {
            mClientMDIChild = control as IClientMDIChild;
            OnInitializeComponent(EventTiming.Before, control);
            OnInitializeComponent(EventTiming.After, control);
        }

        public ControlStyles EnabledControlStyles()
        {
            return OnEnabledControlStyles();
        }
        public ControlStyles DisabledControlStyles()
        {
            return OnDisabledControlStyles();
        }

        public void Paint()
        {
            // Paint handlers are raised before the window paints itself.
            WindowEventContext eventContext = new WindowEventContext(this.Application, mDocument, new EventArgs());
            this.Application.EventManager.WindowEvents.FirePaint(eventContext);

            this.OnPaint(EventTiming.During);
        }

        public Selection Select(WindowSelectionContext selectionContext)
        {
            Selection retValue = null;

            // Always check for HUDs first...
            retValue = SelectHeadsUpDisplays(selectionContext);
            if (retValue != null)
            {
                mWindowSelection = retValue;
                return retValue;
            }

            retValue = OnSelect(selectionContext);
            if (retValue == null)
            {
                // A miss still produces a Selection with a null target, so callers never get null
                // back from Select.
                retValue = new Selection(selectionContext, null);
            }
            mWindowSelection = retValue;

            return retValue;
        }

        public List<Selection> SelectArea(AreaSelectionContext selectionContext)
        {
            List<Selection> retValue = null;

            retValue = OnAreaSelect(selectionContext);
            return retValue;
        }

        /// <summary>
        /// Invalidates the mdi child window. This will cause it to paint whatever it contains.
        /// </summary>
        public void Invalidate()
        {
            if (MDIChild != null)
                MDIChild.Invalidate();
        }

        /// <summary>
        /// Every MDIChild accessor below returns an empty value, or null, once MDIChild is cleared,
        /// for example after Close.
        /// </summary>
        public IWin32Window ClientWindow
        {
            get
            {
                if (MDIChild != null)
                    return MDIChild.ClientWindow;
                else
                    return null;
            }
        }

        IDocument IWindow.Document
        {
            get
            {
                return this.Document;
            }
        }

        public Size ClientWindowSize
        {
            get
            {
                if (MDIChild != null)
                    return MDIChild.ClientWindowSize;
                else
                    return Size.Empty;
            }
        }

        public Rectangle ClientWindowRectangle
        {
            get
            {
                if (MDIChild != null)
                    return MDIChild.ClientWindowRectangle;
                else
                    return Rectangle.Empty;
            }
        }

        public Rectangle ClientWindowRectangleToScreen(Rectangle rectangle)
        {
            if (MDIChild != null)
                return MDIChild.ClientWindowRectangleToScreen(rectangle);
            else
                return Rectangle.Empty;
        }

        public Point PointToClientWindow(Point point)
        {
            if (MDIChild != null)
                return MDIChild.PointToClientWindow(point);
            else
                return Point.Empty;
        }

        /// <summary>
        /// Currently only used by headless render targets.  
        ///     Allows for optional management of a new render request.  
        ///     This method is called when a render request (redraw) has started, so a mobile application can view the state of redraw requests.
        ///     Intended usage is to use the same bitmap for multiple older render requests as long as one render request has began
        /// </summary>
        public virtual void OnRenderRequestPended()
        {
        }

        IWin32Window IRenderTarget.Window
        {
            get
            {
                return this.ClientWindow;
            }
        }

        Size IRenderTarget.Size
        {
            get
            {
                return this.ClientWindowSize;
            }
        }
    }
}
