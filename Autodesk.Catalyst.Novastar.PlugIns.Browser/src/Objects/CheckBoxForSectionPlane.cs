/*
 * A check box for section plane nodes whose image shows the flip state: the flip-on icon when
 * unchecked, and the flip-off icon when checked or indeterminate.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// The class used in section plane.
    /// </summary>
    internal class CheckBoxForSectionPlane : CheckBox
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="headsUpDisplay">
        /// The heads up display.
        /// </param>
        public CheckBoxForSectionPlane(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            UniqueIdentifier = "Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.CheckBoxForSectionPlane";
            // Starts with flip-off, the same images that Checked and Indeterminate set.
            SetImages(PlugIn.Statics.IconSectionPlaneFlipOff, PlugIn.Statics.IconSectionPlaneFlipOff);
        }

        public override void SetCheckState(CheckState checkState)
        {
            // Set images based on state.
            switch (checkState)
            {
                case CheckState.Unchecked:
                    SetImages(PlugIn.Statics.IconSectionPlaneFlipOn, PlugIn.Statics.IconSectionPlaneFlipOn);
                    break;

                // Indeterminate falls through to Checked and shares its flip-off images.
                case CheckState.Indeterminate:
                case CheckState.Checked:
                    SetImages(PlugIn.Statics.IconSectionPlaneFlipOff, PlugIn.Statics.IconSectionPlaneFlipOff);
                    break;
            }
        }
    }
}
