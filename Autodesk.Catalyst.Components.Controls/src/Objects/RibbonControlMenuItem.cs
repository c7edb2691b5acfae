/*
 * Menu item objects: a base item that can nest further items and carry a check state, an
 * application-menu kind of it, and a document entry that adds file details. Check changes are
 * stored and then passed to Support when it is a menu-item support. The document details are only
 * stored.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// An item of a menu; it may hold a sub menu (Items) and a check mark.
    /// </summary>
    public class RibbonControlMenuItem : RibbonControl, IRibbonControlMenuItem
    {
        private IRibbonControlMenuItemHandler mHandler;
        /// <summary>
        /// Sub items, created with the item; the type is RibbonControls, so any control kind may be
        /// nested, not only menu items.
        /// </summary>
        private RibbonControls mItems = new RibbonControls();
        private bool mIsChecked;

        public RibbonControlMenuItem(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlMenuItemHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public RibbonControls Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// Only stored; IsChecked can still be set while this is false, because its setter does not
        /// look at this flag.
        /// </summary>
        public bool IsCheckable { get; set; }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                mIsChecked = value;
                ISupportForRibbonControlMenuItem support = Support as ISupportForRibbonControlMenuItem;
                if (support != null)
                {
                    support.SetIsChecked(this, value);
                }
            }
        }
    }

    /// <summary>
    /// An item of the application menu.
    /// </summary>
    public class ApplicationMenuItem : RibbonControlMenuItem
    {
        public ApplicationMenuItem(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }
    }

    /// <summary>
    /// A document of the application menu's document lists; its handler opens FullName.
    /// </summary>
    public class ApplicationMenuDocuemntItem : ApplicationMenuItem
    {
        public ApplicationMenuDocuemntItem(string fullName)
            : base(fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; set; }

        public long FileSize { get; set; }

        public string CurrentlyOpenBy { get; set; }

        public bool IsPinned { get; set; }

        public DateTime LastAccessTime { get; set; }

        public DateTime LastWriteTime { get; set; }

        public string LastSavedBy { get; set; }

        public string Version { get; set; }

        public Bitmap PreviewImage { get; set; }
    }
}
