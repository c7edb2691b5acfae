using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The base of the framework's groups of events: a group of the event manager that knows
    /// the application it fires for.
    /// </summary>
    public abstract class Events : Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events
    {
        private Application mApplication;

        protected Events(Application application)
            : base(application)
        {
            mApplication = application;
        }

        public new Application Application
        {
            get { return mApplication; }
        }

        private int mPauses;

        /// <summary>
        /// Pauses the group: it fires nothing until each pause is matched by DecrementPauses.
        /// </summary>
        public void IncrementPauses()
        {
            mPauses++;
            Enabled = false;
        }

        public void DecrementPauses()
        {
            if (mPauses > 0 && --mPauses == 0)
            {
                Enabled = true;
            }
        }

        public bool IsPaused
        {
            get { return mPauses > 0; }
        }
    }
}
