using Autodesk.Catalyst.Components.Annotations.Objects;
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Singleton, used to manage DetailViewMode.
    /// Asynchronous callbacks use this manager to manage their DetailViewModes.
    /// </summary>
    class DetailViewModeBroker
    {
        private static DetailViewModeBroker msInstance;
        private DetailViewMode mDetailViewMode;

        private DetailViewModeBroker()
        {
        }

        /// <summary>
        /// Gets the instance of the DetailViewModeBroker
        /// </summary>
        public static DetailViewModeBroker Instance
        {
            get
            {
                // Created lazily on first access with no locking, so this getter is expected to be
                // reached from one thread only.
                if (msInstance == null)
                {
                    msInstance = new DetailViewModeBroker();
                }
                return msInstance;
            }
        }

        /// <summary>
        /// Sets the DetailViewMode
        /// </summary>
        public DetailViewMode DetailViewMode
        {
            // Write-only; the stored mode is what EndDetailViewMode exits, so it must be set
            // before ending a mode.
            set { this.mDetailViewMode = value; }
        }
        
        /// <summary>
        /// Begins the DetailViewMode
        /// </summary>
        /// <param name="detailView"></param>
        public void BeginDetailViewMode(DetailView detailView)
        {
            // The mode created here is not stored in the broker, so EndDetailViewMode only sees it
            // if a caller also assigns it through the DetailViewMode setter.
            DetailViewMode detailViewMode = new DetailViewMode(detailView);
            detailViewMode.EnterWithTransaction();
        }
        /// <summary>
        /// Ends the DetailViewMode
        /// </summary>
        public void EndDetailViewMode()
        {
            // When no mode has been assigned, ending is a no-op rather than an error.
            if (this.mDetailViewMode != null)
            {
                this.mDetailViewMode.ExitWithTransaction(false);
            }
        }
    }
}
