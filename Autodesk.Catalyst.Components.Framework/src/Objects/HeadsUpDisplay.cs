using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A heads-up display: a panel drawn over a window's 3D view (menus, markers, the browser,
    /// the storyboard). While shown it is in the window's HeadsUpDisplays; its behavior reacts to
    /// the input while it is up.
    /// </summary>
    public abstract class HeadsUpDisplay
    {
        #region Members

        protected Application mApplication;
        protected Window mWindow;
        private HeadsUpDisplay mParent;
        private List<HeadsUpDisplay> mChildren = new List<HeadsUpDisplay>();
        private HeadsUpDisplayBehavior mBehavior;
        private HeadsUpDisplayItem mActiveItem;
        private PathedObject mActiveItemPath;
        private HeadsUpDisplayState mState = HeadsUpDisplayState.Normal;
        private Rectangle mBounds;
        protected Point mCenterPosition;
        private float mOpacity = 1.0f;
        private bool mVisible = true;
        private string mUniqueIdentifier;

        #endregion

        protected HeadsUpDisplay(Application application)
        {
            mApplication = application;
        }

        protected HeadsUpDisplay(HeadsUpDisplay parent)
            : this(parent.Application)
        {
            mWindow = parent.Window;
            Parent = parent;
        }

        #region Properties

        public Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// The window the display is shown in.
        /// </summary>
        public virtual Window Window
        {
            get { return mWindow; }
            set { mWindow = value; }
        }

        public Document Document
        {
            get { return Window != null ? Window.Document : mApplication.ActiveDocument; }
        }

        /// <summary>
        /// The name of the display; its type's name until one is set.
        /// </summary>
        public virtual string UniqueIdentifier
        {
            get { return mUniqueIdentifier ?? GetType().FullName; }
            set { mUniqueIdentifier = value; }
        }

        /// <summary>
        /// The display this one belongs to (a menu's parent menu); setting it moves the display
        /// among the parent's children, null detaches it.
        /// </summary>
        public HeadsUpDisplay Parent
        {
            get { return mParent; }
            set
            {
                if (mParent == value)
                {
                    return;
                }
                if (mParent != null)
                {
                    mParent.mChildren.Remove(this);
                }
                mParent = value;
                if (mParent != null)
                {
                    mParent.mChildren.Add(this);
                }
            }
        }

        public bool HasChildren()
        {
            return mChildren.Count > 0;
        }

        public IEnumerable<HeadsUpDisplay> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// Where the display is, in the window's client coordinates.
        /// </summary>
        public virtual Rectangle Bounds
        {
            get { return mBounds; }
            set { mBounds = value; }
        }

        /// <summary>
        /// The point the display is placed about, in the window's client coordinates.
        /// </summary>
        public virtual Point Center
        {
            get { return mCenterPosition; }
            set { mCenterPosition = value; }
        }

        /// <summary>
        /// The display's state; a change runs OnStateChanged.
        /// </summary>
        public HeadsUpDisplayState State
        {
            get { return mState; }
            set
            {
                if (mState == value)
                {
                    return;
                }
                mState = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// How opaque the display is drawn, from 0 (invisible) to 1.
        /// </summary>
        public virtual float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// The behavior of the display; a new one replaces the old, which ends if it was running.
        /// </summary>
        public HeadsUpDisplayBehavior Behavior
        {
            get { return mBehavior; }
            set { mBehavior = value; }
        }

        /// <summary>
        /// The item under the mouse or being used.
        /// </summary>
        public HeadsUpDisplayItem ActiveItem
        {
            get { return mActiveItem; }
            set { SetActiveItem(value, value != null ? new PathedObject(value) : null); }
        }

        /// <summary>
        /// Makes the item the active one: the old one's highlight ends, the new one's begins, each
        /// told the path it was picked by.
        /// </summary>
        internal void SetActiveItem(HeadsUpDisplayItem item, PathedObject pathToItem)
        {
            if (mActiveItem == item)
            {
                return;
            }
            HeadsUpDisplayItem old = mActiveItem;
            PathedObject oldPath = mActiveItemPath;
            mActiveItem = item;
            mActiveItemPath = pathToItem;
            if (old != null)
            {
                old.OnHighlightEnd(oldPath ?? new PathedObject(old));
            }
            if (item != null)
            {
                item.OnHighlightBegin(pathToItem ?? new PathedObject(item));
            }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Whether the point (client coordinates) is on the display; relative is the point
        /// within the display.
        /// </summary>
        public virtual bool Occupies(Point point, out Point relative)
        {
            Rectangle bounds = Bounds;
            relative = new Point(point.X - bounds.X, point.Y - bounds.Y);
            return mVisible && bounds.Contains(point);
        }

        /// <summary>
        /// The display is to be drawn again.
        /// </summary>
        public virtual void Invalidate()
        {
            if (mApplication != null && mApplication.EventManager.HeadsUpDisplayEvents != null)
            {
                mApplication.EventManager.HeadsUpDisplayEvents.FireHeadsUpDisplayInvalidated(new HeadsUpDisplayEventContext(this));
            }
            if (Document != null)
            {
                Document.DrawLater();
            }
        }

        /// <summary>
        /// Builds the display's items.
        /// </summary>
        protected virtual void Compose()
        {
        }

        /// <summary>
        /// Runs when State changes.
        /// </summary>
        protected virtual void OnStateChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// The item at the point (relative to the display), or null; a display without items
        /// has none.
        /// </summary>
        public virtual HeadsUpDisplayItem GetHitItem(Point point)
        {
            return null;
        }

        public abstract void Draw(HeadsUpDisplayDrawContext context);

        public virtual bool IsShowing()
        {
            return Window != null && Window.HeadsUpDisplays.Contains(this);
        }

        /// <summary>
        /// Shows the display in the active document's window, its behavior running.
        /// </summary>
        public virtual void Show()
        {
            if (IsShowing())
            {
                return;
            }
            if (mWindow == null && mApplication.ActiveDocument != null)
            {
                mWindow = mApplication.ActiveDocument.DefaultWindow;
            }
            if (mWindow == null)
            {
                return;
            }
            Compose();
            mWindow.HeadsUpDisplays.Add(this);
            if (mBehavior != null)
            {
                mBehavior.Begin();
            }
            Invalidate();
        }

        public virtual void Hide()
        {
            if (!IsShowing())
            {
                return;
            }
            if (mBehavior != null)
            {
                mBehavior.End();
            }
            ActiveItem = null;
            Window.HeadsUpDisplays.Remove(this);
            Invalidate();
        }

        #endregion
    }

    /// <summary>
    /// The heads-up displays shown in a window, the last added on top.
    /// </summary>
    public class HeadsUpDisplays : IEnumerable<HeadsUpDisplay>
    {
        private Window mWindow;
        private List<HeadsUpDisplay> mHeadsUpDisplays = new List<HeadsUpDisplay>();
        private HeadsUpDisplay mActiveHeadsUpDisplay;

        public HeadsUpDisplays(Window window)
        {
            mWindow = window;
        }

        public Window Window
        {
            get { return mWindow; }
        }

        /// <summary>
        /// The display that takes the input (the mouse is over it or it holds the focus).
        /// </summary>
        public HeadsUpDisplay ActiveHeadsUpDisplay
        {
            get { return mActiveHeadsUpDisplay; }
            set { mActiveHeadsUpDisplay = value; }
        }

        public int Count
        {
            get { return mHeadsUpDisplays.Count; }
        }

        public HeadsUpDisplay Last
        {
            get { return mHeadsUpDisplays.Count > 0 ? mHeadsUpDisplays[mHeadsUpDisplays.Count - 1] : null; }
        }

        public bool Contains(HeadsUpDisplay headsUpDisplay)
        {
            return mHeadsUpDisplays.Contains(headsUpDisplay);
        }

        public void Add(HeadsUpDisplay headsUpDisplay)
        {
            if (mHeadsUpDisplays.Contains(headsUpDisplay))
            {
                return;
            }
            headsUpDisplay.Window = mWindow;
            mHeadsUpDisplays.Add(headsUpDisplay);
            mWindow.Application.EventManager.HeadsUpDisplayEvents.FireHeadsUpDisplayAdded(new HeadsUpDisplayEventContext(headsUpDisplay));
        }

        public void Remove(HeadsUpDisplay headsUpDisplay)
        {
            if (!mHeadsUpDisplays.Remove(headsUpDisplay))
            {
                return;
            }
            if (mActiveHeadsUpDisplay == headsUpDisplay)
            {
                mActiveHeadsUpDisplay = null;
            }
            mWindow.Application.EventManager.HeadsUpDisplayEvents.FireHeadsUpDisplayRemoved(new HeadsUpDisplayEventContext(headsUpDisplay));
        }

        public IEnumerator<HeadsUpDisplay> GetEnumerator()
        {
            return new List<HeadsUpDisplay>(mHeadsUpDisplays).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// An item of a heads-up display (a menu entry, a button...).
    /// </summary>
    public abstract class HeadsUpDisplayItem
    {
        private HeadsUpDisplay mHeadsUpDisplay;
        private Bitmap mImageDefault;
        private Bitmap mImageForHighlight;

        protected HeadsUpDisplayItem(HeadsUpDisplay headsUpDisplay)
        {
            mHeadsUpDisplay = headsUpDisplay;
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get { return mHeadsUpDisplay; }
        }

        /// <summary>
        /// Whether the item is the display's active item (under the mouse or in use).
        /// </summary>
        public bool Active
        {
            get { return mHeadsUpDisplay != null && mHeadsUpDisplay.ActiveItem == this; }
        }

        /// <summary>
        /// The image the item draws normally.
        /// </summary>
        public Bitmap ImageDefault
        {
            get { return mImageDefault; }
            set { mImageDefault = value; }
        }

        /// <summary>
        /// The image the item draws while highlighted (the mouse over it).
        /// </summary>
        public Bitmap ImageForHighlight
        {
            get { return mImageForHighlight; }
            set { mImageForHighlight = value; }
        }

        /// <summary>
        /// Draws the item into the display's drawing.
        /// </summary>
        public virtual void Draw(HeadsUpDisplayDrawContext context)
        {
        }

        /// <summary>
        /// The item is pressed (the button went down on it); pathToObject is the path it was
        /// picked by.
        /// </summary>
        public virtual void OnSelectionBegin(PathedObject pathToObject)
        {
        }

        /// <summary>
        /// The item is let go (the button came up after OnSelectionBegin).
        /// </summary>
        public virtual void OnSelectionEnd(PathedObject pathToObject)
        {
        }

        /// <summary>
        /// The item was chosen (clicked).
        /// </summary>
        public virtual void OnSelect()
        {
        }

        /// <summary>
        /// The mouse came onto the item.
        /// </summary>
        public virtual void OnHighlightBegin(PathedObject pathToObject)
        {
        }

        /// <summary>
        /// The mouse left the item.
        /// </summary>
        public virtual void OnHighlightEnd(PathedObject pathToObject)
        {
        }

        /// <summary>
        /// The item was clicked: the button went down and came up on it.
        /// </summary>
        public virtual void OnClick(PathedObject pathToObject)
        {
        }

        /// <summary>
        /// The window's mouse events while they concern the item (down and up on the item, and
        /// the up after a down on it wherever the mouse is; click and double click on it).
        /// </summary>
        public virtual void OnMouseEventDown(MouseEventContext context)
        {
        }

        public virtual void OnMouseEventUp(MouseEventContext context)
        {
        }

        public virtual void OnMouseEventClick(MouseEventContext context)
        {
        }

        public virtual void OnMouseEventDoubleClick(MouseEventContext context)
        {
        }
    }

    /// <summary>
    /// How a heads-up display reacts while it is shown: Begin when it shows, End when it hides.
    /// </summary>
    public abstract class HeadsUpDisplayBehavior
    {
        private HeadsUpDisplay mHeadsUpDisplay;

        protected HeadsUpDisplayBehavior(HeadsUpDisplay headsUpDisplay)
        {
            mHeadsUpDisplay = headsUpDisplay;
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get { return mHeadsUpDisplay; }
        }

        public abstract void Begin();

        public abstract void End();

        public virtual void Suspend()
        {
        }

        public virtual void Resume()
        {
        }
    }

    /// <summary>
    /// Several behaviors of one display, begun in order and ended in reverse.
    /// </summary>
    public class HeadsUpDisplayCompositeBehavior : HeadsUpDisplayBehavior, IEnumerable<HeadsUpDisplayBehavior>
    {
        private List<HeadsUpDisplayBehavior> mBehaviors = new List<HeadsUpDisplayBehavior>();

        public HeadsUpDisplayCompositeBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public void AddBehavior(HeadsUpDisplayBehavior behavior)
        {
            mBehaviors.Add(behavior);
        }

        public void Add(HeadsUpDisplayBehavior behavior)
        {
            AddBehavior(behavior);
        }

        public void Remove(HeadsUpDisplayBehavior behavior)
        {
            mBehaviors.Remove(behavior);
        }

        public int Count
        {
            get { return mBehaviors.Count; }
        }

        /// <summary>
        /// The behaviors, in the order they begin.
        /// </summary>
        public IEnumerator<HeadsUpDisplayBehavior> GetEnumerator()
        {
            return mBehaviors.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Begin()
        {
            foreach (HeadsUpDisplayBehavior behavior in mBehaviors)
            {
                behavior.Begin();
            }
        }

        public override void End()
        {
            for (int i = mBehaviors.Count - 1; i >= 0; i--)
            {
                mBehaviors[i].End();
            }
        }

        public override void Suspend()
        {
            foreach (HeadsUpDisplayBehavior behavior in mBehaviors)
            {
                behavior.Suspend();
            }
        }

        public override void Resume()
        {
            foreach (HeadsUpDisplayBehavior behavior in mBehaviors)
            {
                behavior.Resume();
            }
        }
    }

    /// <summary>
    /// Keeps the display in the top right corner of its window as the window changes size.
    /// </summary>
    public class HeadsUpDisplayDockBehavior : HeadsUpDisplayBehavior
    {
        public HeadsUpDisplayDockBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += OnSizeChanged;
            Dock();
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= OnSizeChanged;
        }

        private void OnSizeChanged(WindowEventContext context)
        {
            if (context.Window == HeadsUpDisplay.Window)
            {
                Dock();
            }
        }

        private void Dock()
        {
            Window window = HeadsUpDisplay.Window;
            if (window == null)
            {
                return;
            }
            Rectangle client = window.ClientWindowRectangle;
            Rectangle bounds = HeadsUpDisplay.Bounds;
            HeadsUpDisplay.Bounds = new Rectangle(client.Right - bounds.Width, client.Top, bounds.Width, bounds.Height);
        }
    }

    /// <summary>
    /// Keeps the display over the whole client area of its window.
    /// </summary>
    public class HeadsUpDisplayFillBehavior : HeadsUpDisplayBehavior
    {
        public HeadsUpDisplayFillBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += OnSizeChanged;
            Fill();
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= OnSizeChanged;
        }

        private void OnSizeChanged(WindowEventContext context)
        {
            if (context.Window == HeadsUpDisplay.Window)
            {
                Fill();
            }
        }

        private void Fill()
        {
            if (HeadsUpDisplay.Window != null)
            {
                HeadsUpDisplay.Bounds = HeadsUpDisplay.Window.ClientWindowRectangle;
            }
        }
    }

    /// <summary>
    /// Escape hides the display.
    /// </summary>
    public class HeadsUpDisplayCloseOnEscapeBehavior : HeadsUpDisplayBehavior
    {
        public HeadsUpDisplayCloseOnEscapeBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += OnKeyDown;
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= OnKeyDown;
        }

        private void OnKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                context.Handled = true;
                HeadsUpDisplay.Hide();
            }
        }
    }

    /// <summary>
    /// The display is opaque while the mouse is over it and fades otherwise.
    /// </summary>
    public class HeadsUpDisplayFadeBehavior : HeadsUpDisplayBehavior
    {
        public const float FadedOpacity = 0.5f;

        public HeadsUpDisplayFadeBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove += OnMouseMove;
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove -= OnMouseMove;
            HeadsUpDisplay.Opacity = 1.0f;
        }

        private void OnMouseMove(MouseEventContext context)
        {
            Point relative;
            float opacity = HeadsUpDisplay.Occupies(context.MouseEventArgs.Location, out relative) ? 1.0f : FadedOpacity;
            if (opacity != HeadsUpDisplay.Opacity)
            {
                HeadsUpDisplay.Opacity = opacity;
                HeadsUpDisplay.Invalidate();
            }
        }
    }
}
