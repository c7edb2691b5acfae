// Stand-in for the native marking-menu link (the managed side of the native marking-menu library).
// It keeps the menus and items it is given and, when a menu is shown, follows the pointer until the
// mouse button is released (the mouse's input is the menu's meanwhile), then reports to the observer
// the item in the direction the pointer was stroked from the show point; it draws no native UI.
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.MarkingMenuLink
{
    /// <summary>
    /// The eight slots of a circular marking menu, clockwise from the top.
    /// </summary>
    public enum Position
    {
        NORTH,
        NORTHEAST,
        EAST,
        SOUTHEAST,
        SOUTH,
        SOUTHWEST,
        WEST,
        NORTHWEST,
        S = SOUTH
    }

    public enum Layout
    {
        CIRCULAR
    }

    public enum Theme
    {
        LIGHT,
        DARK
    }

    public enum MouseButton
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    /// <summary>
    /// Told of the item the user chose.
    /// </summary>
    public interface IMarkingMenuObserver
    {
        void itemChosen(MarkingMenuItemMgd item);
    }

    public class MarkingMenuOptionsMgd
    {
        public Layout MenuLayout { get; set; }

        public Theme MenuTheme { get; set; }

        public float ScalingFactor { get; set; }
    }

    public class MarkingMenuItemMgd
    {
        private string mText;
        private string mValue;
        private Bitmap mIcon;
        private string mToolTip;
        private bool mEnabled = true;
        private bool mChecked;

        internal MarkingMenuItemMgd(string text)
        {
            mText = text;
        }


        public void SetText(string text)
        {
            mText = text;
        }

        public string Value()
        {
            return mValue;
        }

        public void SetValue(string value)
        {
            mValue = value;
        }


        public void SetIconData(Bitmap icon)
        {
            mIcon = icon;
        }


        public void SetToolTip(string toolTip)
        {
            mToolTip = toolTip;
        }

        public bool IsEnabled()
        {
            return mEnabled;
        }

        public void SetEnabled(bool enabled)
        {
            mEnabled = enabled;
        }

        /// <summary>
        /// Items are added by text only, as plain command items; none carries a check box.
        /// </summary>
        public bool IsCheckable()
        {
            return false;
        }

        public bool IsChecked()
        {
            return mChecked;
        }

        public void SetChecked(bool isChecked)
        {
            mChecked = isChecked;
        }
    }

    /// <summary>
    /// A plain menu (the overflow list of a marking menu): its items in order.
    /// </summary>
    public class MenuMgd
    {
        private List<MarkingMenuItemMgd> mItems = new List<MarkingMenuItemMgd>();

        public MarkingMenuItemMgd AddItem(string text)
        {
            MarkingMenuItemMgd item = new MarkingMenuItemMgd(text);
            mItems.Add(item);
            return item;
        }

        public void Clear()
        {
            mItems.Clear();
        }
    }

    /// <summary>
    /// A marking menu: one item at most in each position, and an optional overflow menu.
    /// </summary>
    public class MarkingMenuMgd
    {
        private Dictionary<Position, MarkingMenuItemMgd> mItems = new Dictionary<Position, MarkingMenuItemMgd>();
        private MarkingMenuOptionsMgd mOptions;
        private MenuMgd mOverflowMenu;
        private IMarkingMenuObserver mObserver;

        internal MarkingMenuMgd(MarkingMenuOptionsMgd options)
        {
            mOptions = options;
        }

        internal IMarkingMenuObserver Observer
        {
            get { return mObserver; }
        }

        public bool HasItem(Position position)
        {
            return mItems.ContainsKey(position);
        }

        /// <summary>
        /// The item in the position, or null when the position is free.
        /// </summary>
        public MarkingMenuItemMgd Item(Position position)
        {
            MarkingMenuItemMgd item;
            mItems.TryGetValue(position, out item);
            return item;
        }

        /// <summary>
        /// Puts a new item in the position, replacing any item there.
        /// </summary>
        public MarkingMenuItemMgd AddItem(Position position, string text)
        {
            MarkingMenuItemMgd item = new MarkingMenuItemMgd(text);
            mItems[position] = item;
            return item;
        }

        public void RemoveItem(Position position)
        {
            mItems.Remove(position);
        }

        public void EnableItem(Position position)
        {
            if (HasItem(position))
            {
                mItems[position].SetEnabled(true);
            }
        }

        public void DisableItem(Position position)
        {
            if (HasItem(position))
            {
                mItems[position].SetEnabled(false);
            }
        }

        public bool HasOverflowMenu()
        {
            return mOverflowMenu != null;
        }

        public MenuMgd AddOverflowMenu()
        {
            if (mOverflowMenu == null)
            {
                mOverflowMenu = new MenuMgd();
            }
            return mOverflowMenu;
        }

        public void RemoveOverflowMenu()
        {
            mOverflowMenu = null;
        }

        public void SetObserver(IMarkingMenuObserver observer)
        {
            mObserver = observer;
        }
    }

    /// <summary>
    /// The marking-menu controller: composes menus and shows them.
    /// </summary>
    public class MarkingMenuCtrlMgd
    {
        /// <summary>
        /// A stroke shorter than this (in pixels) chooses nothing, as a click without a drag.
        /// </summary>
        public const int STROKE_THRESHOLD = 10;

        private static MarkingMenuCtrlMgd sInstance;

        private MarkingMenuCtrlMgd()
        {
        }

        public static MarkingMenuCtrlMgd GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new MarkingMenuCtrlMgd();
            }
            return sInstance;
        }

        public MarkingMenuMgd ComposeMarkingMenu(MarkingMenuOptionsMgd options)
        {
            return new MarkingMenuMgd(options);
        }

        /// <summary>
        /// Shows the menu at (x, y) in screen coordinates until the mouse button held is released.
        /// The stroke is the pointer's move from (x, y) to where the button was released: the
        /// enabled item in its direction is chosen and reported to the menu's observer.
        /// </summary>
        public void ShowMarkingMenu(MarkingMenuMgd menu, MouseButton button, int x, int y, IntPtr? ownerWindow)
        {
            if (menu == null)
            {
                return;
            }
            Point cursor = Stroke.Follow();
            int dx = cursor.X - x;
            int dy = cursor.Y - y;
            if (dx * dx + dy * dy < STROKE_THRESHOLD * STROKE_THRESHOLD)
            {
                return;
            }

            // Screen y grows downward, so north is a negative dy. Each position covers 45 degrees
            // centred on its direction.
            double angle = Math.Atan2(dx, -dy) * 180.0 / Math.PI;
            int sector = (int)Math.Round((angle + 360.0) % 360.0 / 45.0) % 8;

            MarkingMenuItemMgd item = menu.Item((Position)sector);
            if (item != null && item.IsEnabled() && menu.Observer != null)
            {
                menu.Observer.itemChosen(item);
            }
        }

        /// <summary>
        /// The pointer followed while a mouse button is held, as the menu's window takes the mouse:
        /// the mouse's messages go to no other window meanwhile.
        /// </summary>
        private class Stroke : System.Windows.Forms.IMessageFilter
        {
            private const int WM_MOUSEFIRST = 0x0200;
            private const int WM_MOUSELAST = 0x020E;
            private const int WM_LBUTTONUP = 0x0202;
            private const int WM_RBUTTONUP = 0x0205;
            private const int WM_MBUTTONUP = 0x0208;

            private Point? mReleased;

            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                if (m.Msg < WM_MOUSEFIRST || m.Msg > WM_MOUSELAST)
                {
                    return false;
                }
                if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_MBUTTONUP)
                {
                    // Where the button was released, in the window's client coordinates.
                    System.Windows.Forms.Control window = System.Windows.Forms.Control.FromHandle(m.HWnd);
                    long position = m.LParam.ToInt64();
                    Point client = new Point((short)(position & 0xFFFF), (short)((position >> 16) & 0xFFFF));
                    mReleased = window != null ? window.PointToScreen(client) : System.Windows.Forms.Cursor.Position;
                }
                return true;
            }

            /// <summary>
            /// Where the button held was released (where the pointer is when none is held).
            /// </summary>
            public static Point Follow()
            {
                Stroke stroke = new Stroke();
                System.Windows.Forms.Application.AddMessageFilter(stroke);
                try
                {
                    while (stroke.mReleased == null && System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.None)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }
                finally
                {
                    System.Windows.Forms.Application.RemoveMessageFilter(stroke);
                }
                return stroke.mReleased ?? System.Windows.Forms.Cursor.Position;
            }
        }
    }

    /// <summary>
    /// An item of a marking menu as the air-menu events hand it on.
    /// </summary>
    public class AirMenuItem
    {
        private MarkingMenuItemMgd mItem;

        public AirMenuItem(MarkingMenuItemMgd item)
        {
            mItem = item;
        }
    }

    /// <summary>
    /// The overflow menu of a marking menu, filled from ribbon controls.
    /// </summary>
    public class AirMenu
    {
        private IApplication mApplication;
        private MenuMgd mMenu;
        private RibbonControls mItems;
        private RibbonControl mDefaultItem;
        private bool mUseLongText;

        public AirMenu(IApplication application, MenuMgd menu)
        {
            mApplication = application;
            mMenu = menu;
        }

        /// <summary>
        /// Whether the items show the controls' text rather than their short text.
        /// </summary>
        public bool UseLongTextForCtxMenu
        {
            set { mUseLongText = value; }
        }

        /// <summary>
        /// The item shown at the default place, or null.
        /// </summary>
        public RibbonControl DefaultItem
        {
            get { return mDefaultItem; }
        }

        public void SetItems(RibbonControls ribbonItems)
        {
            SetItems(ribbonItems, -1);
        }

        /// <summary>
        /// Replaces the items with one per control; an index out of range leaves no default item.
        /// </summary>
        public void SetItems(RibbonControls ribbonItems, int defaultItemIdx)
        {
            Clear();
            mItems = ribbonItems;
            if (ribbonItems == null)
            {
                return;
            }
            foreach (RibbonControl control in ribbonItems)
            {
                string text = mUseLongText || string.IsNullOrEmpty(control.ShortText) ? control.Text : control.ShortText;
                mMenu.AddItem(text).SetValue(control.UniqueIdentifier);
            }
            if (defaultItemIdx >= 0 && defaultItemIdx < ribbonItems.Count)
            {
                mDefaultItem = ribbonItems[defaultItemIdx];
            }
        }

        public void Clear()
        {
            mMenu.Clear();
            mItems = null;
            mDefaultItem = null;
        }
    }
}
