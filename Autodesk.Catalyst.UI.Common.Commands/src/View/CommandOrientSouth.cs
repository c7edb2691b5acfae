/*
 * Executing this camera command passes CameraView.South to Orient, a method inherited from
 * CommandOrientCamera; this subclass supplies only that view value and its own identifier.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Orients the camera to the south view.
    /// </summary>
    internal class CommandOrientSouth : CommandOrientCamera
    {
        public CommandOrientSouth(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The identifier comes from the shared Names.Commands constants rather than from this
        /// class.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandOrientSouth; }
        }

        protected override void OnExecute()
        {
            Orient(CameraView.South);
        }
    }
}
