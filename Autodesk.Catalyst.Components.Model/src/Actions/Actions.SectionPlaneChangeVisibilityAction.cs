using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Properties;
using Action = Autodesk.Catalyst.Components.Interfaces.Actions.Action;

namespace Autodesk.Catalyst.Components.Model.Actions
{
    /// <summary>
    /// SectionPlane Change Visibility Action 
    /// </summary>
    public class SectionPlaneChangeVisibilityAction : Action
    {
        /// <summary>
        /// Construct a SectionPlaneChangeVisibilityAction using the action owner
        /// </summary>
        /// <param name="owner">Owner of this action to which action is applied</param>
        public SectionPlaneChangeVisibilityAction(IActionOwner owner) : base(owner) { }

        /// <summary>
        /// Type for this action
        /// </summary>
        public override ActionType Type
        {
            get { return SectionPlaneChangeVisibilityActionType.Instance; }
        }

        /// <summary>
        /// Image displayed for this icon in the dock panel.
        /// </summary>
        public override Bitmap DisplayImage
        {
            get
            {
                Bitmap image = null;

                // With no traits the image is null, so the dock panel shows no icon.
                if (ActionTraits.Count > 0)
                {
                    // Currently a SectionPlaneChangeVisibilityAction should have only one trait
                    ActionTrait visibilityTrait = ActionTraits.First();
                    // The cast assumes the first trait holds a bool; any other value type throws.
                    if ((bool)visibilityTrait.CurrentValue)
                    {
                        image = Resources.IconVisibilityEnabled;
                    }
                    else
                    {
                        image = Resources.IconVisibilityDisabled;
                    }
                }
                return image;
            }
        }
    }
}
