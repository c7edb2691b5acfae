using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// This class is used in ContextMenuEvents class and it 
    /// allows for creation of Context Menu event with 
    /// Context Menu Trigger, Context Menu Source , and Window.
    /// </summary>
    public class ContextMenuEventContext : WindowEventContext
    {
        #region Members

        private ContextMenuTrigger mContextMenuTrigger;
        private ContextMenuSource mContextMenuSource;

        #endregion

        #region Constructors

        /// <summary>
        /// The window must be non-null because the base constructor reads its Application.
        /// </summary>
        public ContextMenuEventContext(ContextMenuSource source, ContextMenuTrigger trigger, Window window)
            : base(window)
        {
            mContextMenuSource = source;
            mContextMenuTrigger = trigger;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Trigger and source are settable so handlers can change them while the event is being
        /// dispatched.
        /// </summary>
        public ContextMenuTrigger Trigger
        {
            get { return (mContextMenuTrigger); }
            set { mContextMenuTrigger = value; }
        }

        public ContextMenuSource Source
        {
            get { return (mContextMenuSource); }
            set { mContextMenuSource = value; }
        }

        #endregion
    }
}
