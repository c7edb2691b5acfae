/*
 * Publishes the tooltip query-contents event. Subscribers attach through the base class's listener
 * counting. FireQueryContents passes the context to them only while this events object is enabled
 * and has at least one subscriber.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class ToolTipEvents : Events
    {
        #region Members

        private ToolTipEventsQueryContentsHandler mOnQueryContents;

        #endregion

        #region Constructor

        public ToolTipEvents(Application application)
            : base(application)
        {
        }

        #endregion

        #region Public Events

        public event ToolTipEventsQueryContentsHandler OnToolTipEventQueryContents
        {
            // Subscription goes through IncrementListeners, and the delegate it returns is cast
            // back and stored, so the combined handler lives in mOnQueryContents.
            add { mOnQueryContents = (ToolTipEventsQueryContentsHandler)IncrementListeners(mOnQueryContents, value); }
            remove { mOnQueryContents = (ToolTipEventsQueryContentsHandler)DecrementListeners(mOnQueryContents, value); }
        }

        #endregion

        #region Public Methods

        public void FireQueryContents(ToolTipEventQueryContentsContext context)
        {
            // With no subscribers, or while disabled, the call does nothing, so callers need not
            // check either condition.
            if (mOnQueryContents != null &&
                Enabled == true)
            {
                mOnQueryContents(context);
            }
        }

        #endregion

        #region Overrides

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return ("Catalyst-Events-ToolTip"); }
        }

        #endregion
    }
}
