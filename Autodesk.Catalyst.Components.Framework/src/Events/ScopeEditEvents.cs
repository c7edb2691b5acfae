/*
 * Carries the begin, end and abort notifications of a scope edit to subscribed listeners, each
 * held in its own private delegate field. The event accessors change those fields through the base
 * IncrementListeners and DecrementListeners. Each Fire method calls its field only when it holds a
 * delegate and Enabled is true. Nothing here enforces that begin comes before end or abort.
 */
using System;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Handler for scope edit events, taking a ScopeEditEventContext.
    /// </summary>
    public delegate void ScopeEditEventHandler(ScopeEditEventContext context);

    /// <summary>
    /// The ScopeEditEvents group of the event manager, looked up by "Catalyst-Events-ScopeEdit".
    /// </summary>
    public class ScopeEditEvents : Events
    {
        #region Members

        /// <summary>
        /// All three fields share ScopeEditEventHandler, yet each is read only by its own Fire
        /// method.
        /// </summary>
        private ScopeEditEventHandler mOnScopeEditEventBegin;
        private ScopeEditEventHandler mOnScopeEditEventEnd;
        private ScopeEditEventHandler mOnScopeEditEventAbort;

        #endregion

        /// <summary>
        /// Only hands the application to the base class; all three events start with no listeners.
        /// </summary>
        public ScopeEditEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-ScopeEdit"; }
        }

        public event ScopeEditEventHandler OnScopeEditEventBegin
        {
            add
            {
                // The base helper's result, cast back to ScopeEditEventHandler, replaces the
                // field.
                mOnScopeEditEventBegin = (ScopeEditEventHandler)IncrementListeners(mOnScopeEditEventBegin, value);
            }
            remove
            {
                mOnScopeEditEventBegin = (ScopeEditEventHandler)DecrementListeners(mOnScopeEditEventBegin, value);
            }
        }

        public event ScopeEditEventHandler OnScopeEditEventEnd
        {
            add
            {
                mOnScopeEditEventEnd = (ScopeEditEventHandler)IncrementListeners(mOnScopeEditEventEnd, value);
            }
            remove
            {
                mOnScopeEditEventEnd = (ScopeEditEventHandler)DecrementListeners(mOnScopeEditEventEnd, value);
            }
        }

        public event ScopeEditEventHandler OnScopeEditEventAbort
        {
            add
            {
                mOnScopeEditEventAbort = (ScopeEditEventHandler)IncrementListeners(mOnScopeEditEventAbort, value);
            }
            remove
            {
                mOnScopeEditEventAbort = (ScopeEditEventHandler)DecrementListeners(mOnScopeEditEventAbort, value);
            }
        }

        public void FireScopeEditEventBegin(ScopeEditEventContext context)
        {
            // The context is not checked for null here and goes unchanged to every listener.
            if (mOnScopeEditEventBegin != null && Enabled)
            {
                mOnScopeEditEventBegin(context);
            }
        }

        public void FireScopeEditEventEnd(ScopeEditEventContext context)
        {
            if (mOnScopeEditEventEnd != null && Enabled)
            {
                // A listener exception propagates to the caller and skips the remaining end
                // listeners.
                mOnScopeEditEventEnd(context);
            }
        }

        public void FireScopeEditEventAbort(ScopeEditEventContext context)
        {
            if (mOnScopeEditEventAbort != null && Enabled)
            {
                // Abort is fired on its own. Calling it does not also fire the end listeners.
                mOnScopeEditEventAbort(context);
            }
        }

        /// <summary>
        /// Empty, so Enabled only gates the three Fire methods.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
