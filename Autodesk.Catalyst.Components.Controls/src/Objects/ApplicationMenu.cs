using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The application menu: its items, the standard items every application has, and the
    /// recent-files list. Opening and closing it fires ApplicationMenuEvents.
    /// </summary>
    public class ApplicationMenu : Control, IApplicationMenu
    {
        private RibbonControls mItems = new RibbonControls();
        private Dictionary<ApplicationMenuStandardItems, ApplicationMenuItem> mStandardItems = new Dictionary<ApplicationMenuStandardItems, ApplicationMenuItem>();
        private ApplicationMenuEvents mEvents;
        private bool mIsOpen;

        /// <summary>
        /// Creates the menu and registers its events with the application.
        /// </summary>
        public ApplicationMenu(IApplication application)
            : base("Catalyst-ApplicationMenu")
        {
            mEvents = new ApplicationMenuEvents(application);
            application.EventManager.Add(mEvents);
        }

        public RibbonControls Items
        {
            get { return mItems; }
        }

        public IMostRecentlyUsed MostRecentlyUsed { get; set; }

        /// <summary>
        /// Set when the recent-files list changed; the list is rebuilt when the menu opens next.
        /// </summary>
        public bool FreshMRUListRequired { get; set; }

        public bool IsOpen
        {
            get { return mIsOpen; }
            set
            {
                if (mIsOpen == value)
                {
                    return;
                }
                if (value)
                {
                    mEvents.FireApplicationMenuOpening();
                }
                else
                {
                    mEvents.FireApplicationMenuClosing();
                }
                mIsOpen = value;
                ISupportForApplicaitionMenu support = Support as ISupportForApplicaitionMenu;
                if (support != null)
                {
                    if (value && FreshMRUListRequired)
                    {
                        support.RefreshRecentDocuments(this);
                    }
                    support.SetIsOpen(this, value);
                }
                if (value)
                {
                    FreshMRUListRequired = false;
                }
            }
        }

        /// <summary>
        /// The item with this identifier among the items and their sub items, or null.
        /// </summary>
        public RibbonControl GetApplicationMenuItemById(string uniqueIdentifier)
        {
            return Find(mItems, uniqueIdentifier);
        }

        /// <summary>
        /// The standard item, made the first time it is asked for.
        /// </summary>
        public RibbonControl GetStandardMenuItem(ApplicationMenuStandardItems standardItem)
        {
            ApplicationMenuItem item;
            if (!mStandardItems.TryGetValue(standardItem, out item))
            {
                item = new ApplicationMenuItem("ApplicationMenu-" + standardItem);
                mStandardItems.Add(standardItem, item);
            }
            return item;
        }

        private static RibbonControl Find(RibbonControls controls, string uniqueIdentifier)
        {
            foreach (RibbonControl control in controls)
            {
                if (control.UniqueIdentifier == uniqueIdentifier)
                {
                    return control;
                }
                RibbonControlMenuItem menuItem = control as RibbonControlMenuItem;
                RibbonControl found = (menuItem == null) ? null : Find(menuItem.Items, uniqueIdentifier);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
