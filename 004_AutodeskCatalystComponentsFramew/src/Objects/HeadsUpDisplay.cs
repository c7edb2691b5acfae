using System.Collections.Generic;
using System.Drawing;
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
        private HeadsUpDisplayState mState = HeadsUpDisplayState.Normal;
        private Rectangle mBounds;
        private double mOpacity = 1.0;
        private bool mVisible = true;

        #endregion

        protected HeadsUpDisplay(Application application)
        {
            mApplication = application;
        }

        protected HeadsUpDisplay(HeadsUpDisplay parent)
            : this(parent.Application)
        {
            mParent = parent;
            mWindow = parent.Window;
            parent.mChildren.Add(this);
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
            internal set { mWindow = value; }
        }

        public Document Document
        {
            get { return Window != null ? Window.Document : mApplication.ActiveDocument; }
        }

        public virtual string UniqueIdentifier
        {
            get { return GetType().FullName; }
        }

        public HeadsUpDisplay Parent
        {
            get { return mParent; }
        }

        public bool HasChildren
        {
            get { return mChildren.Count > 0; }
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

        public HeadsUpDisplayState State
        {
            get { return mState; }
            set { mState = value; }
        }

        public double Opacity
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
            set
            {
                if (mActiveItem == value)
                {
                    return;
                }
                if (mActiveItem != null)
                {
                    mActiveItem.OnHighlightEnd();
                }
                mActiveItem = value;
                if (mActiveItem != null)
                {
                    mActiveItem.OnHighlightBegin();
                }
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

        public abstract HeadsUpDisplayItem GetHitItem(Point point);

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
        /// Draws the item into the display's drawing.
        /// </summary>
        public virtual void Draw(HeadsUpDisplayDrawContext context)
        {
        }

        public virtual void OnSelectionBegin()
        {
        }

        public virtual void OnSelect()
        {
        }

        public virtual void OnHighlightBegin()
        {
        }

        public virtual void OnHighlightEnd()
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
    public class HeadsUpDisplayCompositeBehavior : HeadsUpDisplayBehavior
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
        public const double FadedOpacity = 0.5;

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
            HeadsUpDisplay.Opacity = 1.0;
        }

        private void OnMouseMove(MouseEventContext context)
        {
            Point relative;
            double opacity = HeadsUpDisplay.Occupies(context.MouseEventArgs.Location, out relative) ? 1.0 : FadedOpacity;
            if (opacity != HeadsUpDisplay.Opacity)
            {
                HeadsUpDisplay.Opacity = opacity;
                HeadsUpDisplay.Invalidate();
            }
        }
    }
}
