using System;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Action = Autodesk.Catalyst.Components.Interfaces.Actions.Action;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using PlugIn = Autodesk.Catalyst.Components.Model.PlugInImplementation.PlugIn;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Catalyst.Components.Model.Properties;

namespace Autodesk.Catalyst.Components.Model.Actions
{
    /// <summary>
    /// Concrete Action for Camera change view.
    /// </summary>
    public class CameraChangeViewAction : Action
    {
        /// <summary>
        /// CameraChangeViewAction constructor.
        /// </summary>
        /// <param name="owner">Owner of this action to which action is applied</param>
        public CameraChangeViewAction(IActionOwner owner) : base(owner) { }

        /// <summary>
        /// Type for this action
        /// </summary>
        public override ActionType Type
        {
            get { return CameraChangeViewActionType.Instance; }
        }

        /// <summary>
        /// Image displayed for this icon in the dock panel.
        /// </summary>
        public override Bitmap DisplayImage
        {
            get { return Resources.IconOrbit; }
        }

        /// <summary>
        /// Tells whether this action is valid
        /// </summary>
        public override bool Valid
        {
            get
            {
                bool isValid = false;
                // Only a Camera owner can make the action valid; any other owner type leaves
                // isValid false.
                Camera camera = Owner as Camera;
                if (camera != null)
                {
                    // The action is offered only while the camera's sheet document is visible.
                    isValid = camera.Sheet.Document.Visible;
                }
                // The base validity is combined with AND, so both this check and the base check
                // must pass.
                isValid &= base.Valid;

                return isValid;
            }
        }
    }
}
