using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Context of the events a callout fires.
    /// </summary>
    public class CalloutEventContext : EventContext
    {
        private Callout mCallout;

        public CalloutEventContext(Application application, Callout callout)
            : base(application, (object)callout)
        {
            mCallout = callout;
        }

        public Callout Callout
        {
            get { return mCallout; }
        }
    }

    /// <summary>
    /// Context of the event fired when another leader of a callout becomes its primary leader.
    /// </summary>
    public class PrimaryLeaderChangedEventContext : CalloutEventContext
    {
        private Leader mOldLeader;
        private Leader mNewLeader;

        public PrimaryLeaderChangedEventContext(Application application, Callout callout, Leader oldLeader, Leader newLeader)
            : base(application, callout)
        {
            mOldLeader = oldLeader;
            mNewLeader = newLeader;
        }

        public Leader OldLeader
        {
            get { return mOldLeader; }
        }

        public Leader NewLeader
        {
            get { return mNewLeader; }
        }
    }

    /// <summary>
    /// Context of the events a label fires.
    /// </summary>
    public class LabelEventContext : EventContext
    {
        private Label mLabel;

        public LabelEventContext(Application application, Label label)
            : base(application, (object)label)
        {
            mLabel = label;
        }

        public Label Label
        {
            get { return mLabel; }
        }
    }
}
