//////////////////////////////////////////////////////////////////////
// CommandOrientSouthWest.cs : Implementation of the CommandOrientSouthWest class.
//

#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{

    #region CommandOrientSouthWest Class

    /// <summary>
    /// The CommandOrientSouthWest class is the implementation of the 
    /// command class that changes the view to the South-West isometric
    /// view.
    /// </summary>
    internal class CommandOrientSouthWest : CommandOrientCamera
    {
        #region Public Methods

        public CommandOrientSouthWest(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandOrientSouthWest;
            }
        }

        /// <summary>
        /// The camera move itself is done by the base class. Only the view direction is chosen
        /// here.
        /// </summary>
        protected override void OnExecute()
        {
            Orient(CameraView.SouthWest);
        }

        #endregion
    }

    #endregion
}
