// Stand-in for the renderer's events: views tell when they were dirtied, and the view fidelity tells
// when it changes. Listeners are kept and called; nothing is drawn.

using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using FrameworkEvents = Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events;

namespace Autodesk.Catalyst.Components.Display.Events
{
    public class ViewEventContext
    {
        public ViewEventContext(View view)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public delegate void ViewEventHandler(object sender, ViewEventContext context);

    public class ViewEvents : FrameworkEvents
    {
        public static readonly string kUniqueIdentifier = "Catalyst-Events-ViewEvents";

        private ViewEventHandler mViewDirtied;

        public ViewEvents(IApplication application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return kUniqueIdentifier; }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public event ViewEventHandler ViewDirtied
        {
            add { mViewDirtied = IncrementListeners<ViewEventHandler>(mViewDirtied, value); }
            remove { mViewDirtied = DecrementListeners<ViewEventHandler>(mViewDirtied, value); }
        }

        public void FireViewDirtied(object sender, ViewEventContext context)
        {
            if (mViewDirtied != null && Enabled)
            {
                mViewDirtied(sender, context);
            }
        }
    }

    public class ViewFidelityEventContext
    {
        public ViewFidelityEventContext(float fidelity, EventTiming timing)
        {
            Fidelity = fidelity;
            Timing = timing;
        }

        public float Fidelity { get; private set; }

        public EventTiming Timing { get; private set; }
    }

    public delegate void ViewFidelityEventHandler(ViewFidelityEventContext context);

    public class ViewFidelityEvents : FrameworkEvents
    {
        public static readonly string kUniqueIdentifier = "Catalyst-Events-ViewFidelityEvents";

        private ViewFidelityEventHandler mViewFidelityChanged;

        public ViewFidelityEvents(IApplication application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return kUniqueIdentifier; }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public event ViewFidelityEventHandler OnViewFidelityChanged
        {
            add { mViewFidelityChanged = IncrementListeners<ViewFidelityEventHandler>(mViewFidelityChanged, value); }
            remove { mViewFidelityChanged = DecrementListeners<ViewFidelityEventHandler>(mViewFidelityChanged, value); }
        }

        public void FireViewFidelityChanged(ViewFidelityEventContext context)
        {
            if (mViewFidelityChanged != null && Enabled)
            {
                mViewFidelityChanged(context);
            }
        }
    }
}
