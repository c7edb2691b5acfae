/*
 * A check box for section group nodes whose image shows the group's mode. It shows the union icon
 * while unchecked or indeterminate and the intersection icon when checked.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// The class used in section group.
    /// </summary>
    internal class CheckBoxForSectionGroup : CheckBox
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="headsUpDisplay">
        /// The heads up display.
        /// </param>
        public CheckBoxForSectionGroup(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            UniqueIdentifier = "Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.CheckBoxForSectionGroup";
            // Starts with the union images, matching the Unchecked case before any state is set.
            SetImages(PlugIn.Statics.IconSectionGroupUnion, PlugIn.Statics.IconSectionGroupUnion);
        }

        /// <summary>
        /// Only swaps images; each state passes the same icon for both image slots.
        /// </summary>
        public override void SetCheckState(CheckState checkState)
        {
            // Set images based on state.
            switch (checkState)
            {
                case CheckState.Unchecked:
                    SetImages(PlugIn.Statics.IconSectionGroupUnion, PlugIn.Statics.IconSectionGroupUnion);
                    break;

                // Indeterminate looks the same as Unchecked, so only Checked shows intersection.
                case CheckState.Indeterminate:
                    SetImages(PlugIn.Statics.IconSectionGroupUnion, PlugIn.Statics.IconSectionGroupUnion);
                    break;

                case CheckState.Checked:
                    SetImages(PlugIn.Statics.IconSectionGroupIntersection, PlugIn.Statics.IconSectionGroupIntersection);
                    break;
            }
        }
    }
}
