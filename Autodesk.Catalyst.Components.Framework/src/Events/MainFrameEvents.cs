/*
 * Exposes one event for main-frame moves, whose subscriptions go through the base class's
 * IncrementListeners and DecrementListeners. FireMainFrameMoved passes the context to every
 * subscriber through a single multicast call, and does nothing if nobody has subscribed or Enabled
 * is false. OnEnabled and OnDisabled are empty overrides.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class MainFrameEvents : Events
    {
        MainFrameEventContextHandler mOnMainFrameMoved;

        public event MainFrameEventContextHandler OnMainFrameMoved
        {
            add
            {
                mOnMainFrameMoved = (MainFrameEventContextHandler)IncrementListeners(mOnMainFrameMoved, value);
            }
            remove
            {
                mOnMainFrameMoved = (MainFrameEventContextHandler)DecrementListeners(mOnMainFrameMoved, value);
            }
        }

        public MainFrameEvents(Application application) : base(application) { }

        public void FireMainFrameMoved(MainFrameEventContext context)
        {
            if (mOnMainFrameMoved != null && Enabled == true)
                mOnMainFrameMoved(context);
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-MainFrame"; }
        }
    }
}
