/*
 * Binds a section group node's toggle to the group's United flag. The constructor adds a
 * CheckBoxForSectionGroup that shows Unchecked for a united group and Checked otherwise. A click
 * opens a document transaction, inverts United, negates every plane normal, and passes the old
 * value to UpdateCheckState before the transaction ends. When the node is not a SectionGroupNode
 * or has no SectionGroup, the getter returns false and the setter and click do nothing.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Toggle used by section group node.
    /// </summary>
    public class SectionGroupNodeToggle : TreeNodeToggle
    {
        /// <summary>Default constructor.</summary>
        /// <param name="headsUpDisplay">
        /// The heads up display.
        /// </param>
        /// <param name="treeNode">
        /// The tree node.
        /// </param>
        public SectionGroupNodeToggle(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay, treeNode)
        {
            SectionGroupNode node = treeNode as SectionGroupNode;
            if ((node != null) && (node.SectionGroup != null))
            {
                mCheckBox = new CheckBoxForSectionGroup(headsUpDisplay);
                // The check box state is the inverse of United: a united group shows Unchecked,
                // which is the union icon.
                CheckBox.CheckState checkState = node.SectionGroup.United
                                                     ? CheckBox.CheckState.Unchecked
                                                     : CheckBox.CheckState.Checked;
                mCheckBox.SetCheckState(checkState);
                // The tooltips are copied from the check box, which only exists when a section
                // group is present.
                ToolTips = mCheckBox.ToolTips;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Checked.
        /// </summary>
        public override bool Checked
        {
            get
            {
                bool result = false;
                SectionGroupNode node = TreeNode as SectionGroupNode;
                if ((node != null) && (node.SectionGroup != null))
                {
                    // Checked reports United directly, unlike the check box, which shows the
                    // opposite state.
                    result = node.SectionGroup.United;
                }

                return result;
            }

            set
            {
                SectionGroupNode node = TreeNode as SectionGroupNode;
                if ((node != null) && (node.SectionGroup != null))
                {
                    // Besides storing the flag, every plane in the group is flipped. Setting the
                    // same value twice therefore flips the normals twice.
                    node.SectionGroup.United = value;

                    // Flip the normal of all section planes.
                    foreach (SectionPlane sectionPlane in node.SectionGroup)
                    {
                        // Example: a normal along +Z becomes -Z, and a second toggle restores +Z.
                        sectionPlane.Normal = -1 * sectionPlane.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Node click event.
        /// </summary>
        /// <param name="pathToObject">The object's path.</param>
        public override void OnClick(PathedObject pathToObject)
        {
            const string SwtichSectionGroupModeText = "Swtich section group mode";

            SectionGroupNode node = TreeNode as SectionGroupNode;
            if ((node == null) || (node.SectionGroup == null))
            {
                return;
            }

            IllustrationDocument document = node.SectionGroup.Document as IllustrationDocument;
            if (document == null)
            {
                return;
            }

            // The change to United and all the normal flips are grouped between BeginTransaction
            // and EndTransaction.
            document.BeginTransaction(SwtichSectionGroupModeText, true);

            // The old value is read before the setter runs and is reused below.
            bool checkedValue = Checked;
            Checked = !checkedValue;

            // Receives the pre-click value, not the new one.
            UpdateCheckState(checkedValue);

            document.EndTransaction();
        }
    }
}
