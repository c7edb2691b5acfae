/*
 * Holds the parameters of a window event. It is built either from a window, which supplies the
 * application and sender, or from an application, a sender and raw EventArgs.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// This class is used to create an event context containing all of the parameters for an WindowEvent.
    /// </summary>
    public class WindowEventContext : EventContext
    {
        #region Members

        private Window mWindow;
        private EventArgs mArgs;

        #endregion

        #region Constructors

        public WindowEventContext(Window window)
            : base(window.Application, window)
        {
            mWindow = window;
        }

        public WindowEventContext(Window window, EventContextTiming timing)
            : base(window.Application, window, timing)
        {
            mWindow = window;
        }

        /// <summary>
        /// This form leaves Window null, so handlers must check Window before using it.
        /// </summary>
        public WindowEventContext(Application application, object sender, EventArgs args)
            : base(application, sender)
        {
            mArgs = args;
        }
        #endregion

        #region Properties

        public EventArgs EventArgs
        {
            get { return (mArgs); }
        }

        public Window Window
        {
            get { return (mWindow); }
        }
        #endregion
    }
}
