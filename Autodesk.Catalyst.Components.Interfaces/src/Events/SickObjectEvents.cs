/*
 * Holds the listeners for changes in an object's sick state and raises them on request. Listeners
 * are added and removed through the base class's IncrementListeners and DecrementListeners, and
 * the field takes whatever delegate those return. FireSickObjectStateChanged calls the listeners
 * only while this events object is enabled.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    // ---------------------------------------------------------------
    // SickObjectEvents:
    //
    // Raised when the sick state of an object changes.
    // ---------------------------------------------------------------
    public class SickObjectEvents : Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events
    {
        private SickObjectEventHandler mSickObjectSickStateChanged = null;

        public SickObjectEvents(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application) : base (application)
        {
        }

        public event SickObjectEventHandler OnSickObjectSickStateChanged
        {
            add
            {
                mSickObjectSickStateChanged = IncrementListeners<SickObjectEventHandler> (mSickObjectSickStateChanged, value);
            }

            remove
            {
                mSickObjectSickStateChanged = DecrementListeners<SickObjectEventHandler> (mSickObjectSickStateChanged, value);

            }
        }

        public void FireSickObjectStateChanged (SickObjectEventContext ctx)
        {
            // With no listener, or while disabled, the call returns without doing anything, and
            // nothing is queued for later.
            if (mSickObjectSickStateChanged != null && Enabled)
            {
                mSickObjectSickStateChanged (ctx);
            }
        }

        /// <summary>
        /// Nothing needs doing on enable or disable, because the fire method checks Enabled on
        /// every call.
        /// </summary>
        protected override void OnEnabled ()
        {

        }

        protected override void OnDisabled ()
        {

        }

        #region IUniqueIdentifier Members

        /// <summary>
        /// Fixed identifier string for this events object.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-SickObjects"; }
        }

        #endregion
    }
}
