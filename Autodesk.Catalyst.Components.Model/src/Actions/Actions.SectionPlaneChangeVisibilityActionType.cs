using System;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Names;
using ActionTypes = Autodesk.Catalyst.Components.Interfaces.Names.ActionTypes;
using ActionType = Autodesk.Catalyst.Components.Interfaces.Actions.ActionType;
using Autodesk.Catalyst.Components.Model.Traits;

namespace Autodesk.Catalyst.Components.Model.Actions
{
    /// <summary>
    /// SectionPlane Change Visibility Action Type
    /// </summary>
    public class SectionPlaneChangeVisibilityActionType : ActionType
    {
        /// <summary>
        /// Instancing for the SectionPlaneChangeVisibilityActionType
        /// </summary>
        internal static SectionPlaneChangeVisibilityActionType Instance = new SectionPlaneChangeVisibilityActionType();

        /// <summary>
        /// SectionPlaneChangeVisibilityActionType constructor.
        /// </summary>
        internal SectionPlaneChangeVisibilityActionType()
            : base(ActionTypes.SectionPlane.ChangeVisibilityActionType, "ChangeVisibility")
        {
            // This is the only trait registered, and it is the one the action reads for its icon.
            RegisterTraitType(Traits.SectionPlaneTraits.VisibilityTraitType.Instance);
        }

        /// <summary>
        /// Create an instance of the corresponding Action
        /// </summary>
        /// <param name="owner">Owner of this action to which action is applied</param>
        public override global::Autodesk.Catalyst.Components.Interfaces.Actions.Action NewInstance(IActionOwner owner)
        {
            // Every call returns a new action bound to the given owner.
            return new SectionPlaneChangeVisibilityAction(owner);
        }
    }
}
