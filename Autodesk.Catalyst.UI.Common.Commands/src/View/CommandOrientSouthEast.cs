/*
 * Command under the south-east identifier that turns the active sheet's camera to
 * CameraView.SouthEast through CommandOrientCamera.Orient. Orient opens a camera transition,
 * applies the view with the active grid only on 3D sheets, fits, and closes the transition.
 * Availability follows CommandOrientCamera.Enabled.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Model.Objects;

    #region class CommandOrientSouthEast

    /// <summary>
    /// Camera orientation class for south-east 3D perspective view
    /// </summary>
    internal class CommandOrientSouthEast : CommandOrientCamera
    {
        #region Public Constructors

        /// <summary>
        /// The class constructor
        /// </summary>
        public CommandOrientSouthEast(Application application)
            : base(application)
        {
        }

        #endregion

        #region Public Properties

        public override string UniqueIdentifier
        {
            get
            {
                // The identifier the command manager uses to find this command.
                return Names.Commands.CommandOrientSouthEast;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnExecute()
        {
            // The view is applied with the grid only when the active sheet is a ModelSheet3D; the
            // fit happens either way.
            Orient(CameraView.SouthEast);
        }
        #endregion
    }
    #endregion
}
