using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The ribbon of the application: its pages, the page categories shown now and the selected
    /// page. Every change is handed on to the ribbon of the host window, when there is one, and
    /// page selection and truncation fire RibbonEvents.
    /// </summary>
    public class Ribbon : Control
    {
        #region Members

        private RibbonPages mPages;
        private RibbonPageCategories mPageCategories;
        private RibbonPage mSelectedPage;
        private Stack<RibbonPage> mPreviouslySelectedPages = new Stack<RibbonPage>();
        private RibbonEvents mEvents;
        private RibbonAutoHideMode mAutoHideMode;
        private bool mIsTruncated;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the ribbon and registers its events with the application.
        /// </summary>
        public Ribbon(IApplication application)
            : base("Catalyst-Ribbon")
        {
            Current = this;
            mPages = new RibbonPages(this);
            mPageCategories = new RibbonPageCategories(this);
            mEvents = new RibbonEvents(application);
            application.EventManager.Add(mEvents);
        }

        #endregion

        #region Public Properties

        public RibbonPages Pages
        {
            get { return mPages; }
        }

        /// <summary>
        /// The categories of contextual pages shown now.
        /// </summary>
        public RibbonPageCategories PageCategories
        {
            get { return mPageCategories; }
        }

        public RibbonPage SelectedPage
        {
            get { return mSelectedPage; }
        }

        public double ActiveTabWidth
        {
            get { return (RibbonSupport == null) ? 0.0 : RibbonSupport.ActiveTabWidth; }
        }

        public double ActiveTabHeight
        {
            get { return (RibbonSupport == null) ? 0.0 : RibbonSupport.ActiveTabHeight; }
        }

        public RibbonAutoHideMode AutoHideMode
        {
            get { return mAutoHideMode; }
            set
            {
                mAutoHideMode = value;
                if (RibbonSupport != null)
                {
                    RibbonSupport.AutoHideMode = (byte)value;
                }
            }
        }

        /// <summary>
        /// Whether the ribbon is shown cut short; a change fires OnRibbonTruncatedChanged.
        /// </summary>
        public bool IsTruncated
        {
            get { return mIsTruncated; }
            set
            {
                if (mIsTruncated == value)
                {
                    return;
                }
                mIsTruncated = value;
                mEvents.FireRibbonTruncatedChanged(new RibbonTruncatedChangedEventContext(value));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the page and remembers the page selected before, for PopSelectedPage.
        /// </summary>
        public void PushSelectedPage(RibbonPage page)
        {
            mPreviouslySelectedPages.Push(mSelectedPage);
            SelectPage(page);
        }

        /// <summary>
        /// Selects again the page that was selected before the last PushSelectedPage.
        /// </summary>
        public void PopSelectedPage()
        {
            if (mPreviouslySelectedPages.Count > 0)
            {
                SelectPage(mPreviouslySelectedPages.Pop());
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// The ribbon of the application (the one made last); the pages control definitions make
        /// go onto it.
        /// </summary>
        internal static Ribbon Current { get; private set; }

        private ISupportForRibbon RibbonSupport
        {
            get
            {
                ISupport support = ControlSupport;
                return (support == null) ? null : support.SupportForRibbon;
            }
        }

        internal void SelectPage(RibbonPage page)
        {
            mSelectedPage = page;
            if (page != null && RibbonSupport != null)
            {
                RibbonSupport.SelectPage(page);
            }
            mEvents.FireRibbonActiveTabChanged(new RibbonActiveTabChangedEventContext(new SizeF((float)ActiveTabWidth, (float)ActiveTabHeight)));
        }

        internal void OnPageAdded(int index, RibbonPage page)
        {
            if (RibbonSupport != null)
            {
                RibbonSupport.AddPage(index, page);
            }
        }

        internal void OnPageRemoved(RibbonPage page)
        {
            if (RibbonSupport != null)
            {
                RibbonSupport.RemovePage(page);
            }
        }

        internal void OnPageCategoryAdded(int index, RibbonPageCategory category)
        {
            if (RibbonSupport != null)
            {
                RibbonSupport.AddPageCategory(index, category);
            }
        }

        internal void OnPageCategoryRemoved(RibbonPageCategory category)
        {
            if (RibbonSupport != null)
            {
                RibbonSupport.RemovePageCategory(category);
            }
        }

        #endregion
    }
}
