/*
 * Broadcasts page navigation requests for table HUDs. A caller builds an immutable argument object
 * holding the requested kind of change and an integer value. It passes that object, together with
 * a sender, to FireNavigationChanged. That method runs every subscribed handler synchronously, but
 * only while the events object is Enabled and has handlers.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// What a page navigation asks for, and the page number when it names one.
    /// </summary>
    public class NavigationChangedEventsAgrs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction; the private setters keep handlers from altering
        /// the request they receive.
        /// </summary>
        public NavigationChangedEventsAgrs(NavigationChangedState changedState, int setValue)
        {
            ChangedState = changedState;
            SetValue = setValue;
        }

        public NavigationChangedState ChangedState { get; private set; }

        public int SetValue { get; private set; }
    }

    /// <summary>
    /// The page navigation of the table HUDs, shared by all tables.
    /// </summary>
    public class NavigationChangedEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        private NavigationChangedHandler mOnNavigationChanged;

        public NavigationChangedEvents(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-NavigationChangedEvents"; }
        }

        public event NavigationChangedHandler OnNavigationChanged
        {
            add { mOnNavigationChanged = (NavigationChangedHandler)IncrementListeners(mOnNavigationChanged, value); }
            remove { mOnNavigationChanged = (NavigationChangedHandler)DecrementListeners(mOnNavigationChanged, value); }
        }

        /// <summary>
        /// The sender is handed on unchanged, so handlers see the caller's own sender object next
        /// to the arguments.
        /// </summary>
        public void FireNavigationChanged(object sender, NavigationChangedEventsAgrs e)
        {
            if (null != mOnNavigationChanged && Enabled)
            {
                mOnNavigationChanged(sender, e);
            }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
