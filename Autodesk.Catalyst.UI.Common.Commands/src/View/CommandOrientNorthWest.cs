using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application; 


namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Change the camera orientation to be NorthWest Isometric view.
    /// </summary>
    class CommandOrientNorthWest : CommandOrientCamera
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">the application</param>
        public CommandOrientNorthWest(Application application) : base(application)
            {
            }

        /// <summary>
        /// Unique identifier for the command.
        /// </summary>
        public override string UniqueIdentifier
            {
            get { return Names.Commands.CommandOrientNorthWest; }
            }

        /// <summary>
        /// The command has been executed.
        /// </summary>
        protected override void OnExecute()
            {
            // Only the target view is chosen here. Moving the camera is done by the base Orient.
            this.Orient(CameraView.ISONW);
            }
        }
    }
