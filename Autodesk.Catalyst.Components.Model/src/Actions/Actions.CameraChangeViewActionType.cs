using System;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Names;
using ActionTypes = Autodesk.Catalyst.Components.Interfaces.Names.ActionTypes;
using ActionType = Autodesk.Catalyst.Components.Interfaces.Actions.ActionType;
using Autodesk.Catalyst.Components.Model.Traits;

namespace Autodesk.Catalyst.Components.Model.Actions
{
    /// <summary>
    /// Concrete ActionType for Camera change view.
    /// </summary>
    public class CameraChangeViewActionType : ActionType
    {
        /// <summary>
        /// CameraChangeViewActionType constructor.
        /// </summary>
        internal CameraChangeViewActionType()
            : base(ActionTypes.Camera.ChangeViewActionType,"ChangeView")
        {
            // Each camera trait is registered so a change-view action carries the full camera
            // state: target, clipping distances, extent, projection, up vector and position.
            RegisterTraitType(Traits.CameraTraits.TargetTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.NearTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.FarTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.WidthTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.HeightTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.ProjectionTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.UpTraitType.Instance);
            RegisterTraitType(Traits.CameraTraits.PositionTraitType.Instance);
        }

        /// <summary>
        /// Create an instance of the corresponding Action
        /// </summary>        
        /// <param name="owner">Owner of this action to which action is applied</param>
        public override global::Autodesk.Catalyst.Components.Interfaces.Actions.Action NewInstance(IActionOwner owner)
        {
            // Every call returns a new action bound to the given owner; the type object itself is
            // shared.
            return new CameraChangeViewAction(owner);
        }

        /// <summary>
        /// Instance of CameraChangeViewActionType
        /// </summary>
        internal static CameraChangeViewActionType Instance = new CameraChangeViewActionType();
    }
}
