/*
 * Event context that carries a world value and a screen value, along with the application and
 * document handed to the base EventContext. Both values are fixed at construction and exposed only
 * through read-only properties.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
namespace Autodesk.Catalyst.Components.OverlayControls.Events
{
    using Autodesk.Catalyst.Components.Framework.Events;

    /// <summary>
    /// Context for scale bar events
    /// </summary>
    public class ScaleBarEventContext : EventContext
    {
        #region Members

        private double mWorldVal;
        private double mScreenVal;

        #endregion

        #region Constructors

        /// <summary>
        /// The values are stored exactly as passed, with no range or sign checks.
        /// </summary>
        public ScaleBarEventContext(Application application, Document doc, double worldVal, double screenVal)
            : base(application, doc)
        {
            mWorldVal = worldVal;
            mScreenVal = screenVal;
        }
        #endregion

        #region Properties

        public double WorldVal
        {

            get { return mWorldVal; }
        }

        public double ScreenVal
        {

            get { return mScreenVal; }
        }
        #endregion

    }
}
