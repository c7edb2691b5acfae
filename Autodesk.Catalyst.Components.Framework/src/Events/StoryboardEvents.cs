/*
 * Carries storyboard activation and deactivation notifications to subscribed listeners. Each event
 * stores its listeners in its own delegate field through the base IncrementListeners and
 * DecrementListeners. Each Fire method calls the field only when it holds a delegate and Enabled
 * is true.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Handler for storyboard events, taking a StoryboardEventContext.
    /// </summary>
    public delegate void StoryboardEventHandler(StoryboardEventContext context);

    /// <summary>
    /// The StoryboardEvents group of the event manager, looked up by "Catalyst-Events-Storyboard".
    /// </summary>
    public class StoryboardEvents : Events
    {
        #region Members

        /// <summary>
        /// Null until a listener is added; FireStoryboardActivated tests this field for null.
        /// </summary>
        private StoryboardEventHandler mOnStoryboardActivated;
        private StoryboardEventHandler mOnStoryboardDeactivated;

        #endregion

        /// <summary>
        /// Sets no state of its own beyond what the base constructor does.
        /// </summary>
        public StoryboardEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Storyboard"; }
        }

        public event StoryboardEventHandler OnStoryboardActivated
        {
            add
            {
                // The combined delegate returned by the base helper replaces the field, cast back
                // to StoryboardEventHandler.
                mOnStoryboardActivated = (StoryboardEventHandler)IncrementListeners(mOnStoryboardActivated, value);
            }
            remove
            {
                mOnStoryboardActivated = (StoryboardEventHandler)DecrementListeners(mOnStoryboardActivated, value);
            }
        }

        public event StoryboardEventHandler OnStoryboardDeactivated
        {
            add
            {
                mOnStoryboardDeactivated = (StoryboardEventHandler)IncrementListeners(mOnStoryboardDeactivated, value);
            }
            remove
            {
                mOnStoryboardDeactivated = (StoryboardEventHandler)DecrementListeners(mOnStoryboardDeactivated, value);
            }
        }

        public void FireStoryboardActivated(StoryboardEventContext context)
        {
            // Does nothing when disabled or unsubscribed. A null context is passed on unchecked.
            if (mOnStoryboardActivated != null && Enabled)
            {
                mOnStoryboardActivated(context);
            }
        }

        public void FireStoryboardDeactivated(StoryboardEventContext context)
        {
            // Deactivation listeners are separate from activation ones. Firing this one does not
            // call the activation listeners.
            if (mOnStoryboardDeactivated != null && Enabled)
            {
                mOnStoryboardDeactivated(context);
            }
        }

        /// <summary>
        /// Empty, so toggling Enabled leaves both listener fields as they are.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
