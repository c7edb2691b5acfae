using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Events
{
    /// <summary>
    /// Query payload; handlers answer it by setting IsShowing.
    /// </summary>
    public class MarkingMenuQueryIsshowingContext : MarkingMenuEventContext
    {
        /// <summary>
        /// Stays false unless a handler sets IsShowing, so an unanswered query reads as not
        /// showing.
        /// </summary>
        private bool mIsShowing;

        /// <summary>
        /// Initializes the setting.
        /// </summary>
        /// <param name="doc">The document.</param>
        public MarkingMenuQueryIsshowingContext(Application application, Document doc) : base(application, doc)
        {
        }

        /// <summary>
        /// Determines if currently displayable.
        /// </summary>
        public bool IsShowing
        {
            get { return mIsShowing; }
            set { mIsShowing = value; }
        }
    }
}
