/*
 * Shows the section groups of a component definition in the browser, and the section planes inside
 * them. The group node builds one child per section group, finds or makes these children by
 * reference, and after each add or remove works out its own check state from its children. A plane
 * node maps its check box to the plane's visibility, builds its path through its parent group
 * node, and deletes its plane through a transaction before leaving the tree.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using CheckBoxState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// The browser's group of the section groups of the model's top definition.
    /// </summary>
    public class SectionPlaneGroupNode : MockNode
    {
        private ComponentDefinition mComponentDefinition;

        public SectionPlaneGroupNode(BrowserHUD browserHUD, ComponentDefinition componentDefinition)
            : base(browserHUD)
        {
            mComponentDefinition = componentDefinition;
            Icon = PlugIn.Statics.IconSectionPlaneGroup;
            Text = Properties.Resource.SectionPlaneGroupDisplayName;
        }

        public override void LoadChildren()
        {
            // Goes through AddSectionGroup, so a group that already has a node gets no second one.
            foreach (SectionGroup sectionGroup in mComponentDefinition.SectionPlanes)
            {
                AddSectionGroup(sectionGroup);
            }
        }

        public void AddSectionGroup(SectionGroup sectionGroup)
        {
            GetSectionGroupNode(sectionGroup, true);
        }

        public void RemoveSectionGroup(SectionGroup sectionGroup)
        {
            SectionGroupNode node = GetSectionGroupNode(sectionGroup, false);
            if (node == null)
                return;

            // A selected node is deselected before it leaves the tree, and the group's check state
            // is then worked out from the children that remain.
            if (node.Selected)
                node.Selected = false;
            RemoveChild(node);
            CheckState = GetCheckStateByChildren(this);
        }

        /// <summary>
        /// The node of the section group; with create set, one is made when it has none.
        /// </summary>
        public SectionGroupNode GetSectionGroupNode(SectionGroup sectionGroup, bool create)
        {
            // Nodes are matched by reference to their SectionGroup; a null group can only be
            // looked up, and never gets a new node.
            SectionGroupNode node = Children.OfType<SectionGroupNode>().FirstOrDefault(groupNode => groupNode.SectionGroup == sectionGroup);
            if (node == null && create && sectionGroup != null)
            {
                node = new SectionGroupNode(Browser, sectionGroup);
                AddChild(node);
                // The new child can change the group's combined state, so that state is worked out
                // again from all children.
                CheckState = GetCheckStateByChildren(this);
            }
            return node;
        }
    }

    /// <summary>
    /// Browser node of a section plane: hidden (checked) or shown, renamed and deleted.
    /// </summary>
    public class SectionPlaneNode : CheckableNode
    {
        public SectionPlaneNode(BrowserHUD browserHUD, SectionPlane sectionPlane)
            : base(browserHUD)
        {
            SectionPlane = sectionPlane;
            Tag = sectionPlane;
            Text = sectionPlane.DisplayName;
            Icon = PlugIn.Statics.IconSectionPlane;
        }

        public SectionPlane SectionPlane { get; private set; }

        public override bool Deletable
        {
            get { return true; }
        }

        /// <summary>
        /// The plane, its group, the top definition's section planes, the definition and its
        /// instance.
        /// </summary>
        public override List<object> GeneratePath()
        {
            // The path is null when this node is not under a SectionGroupNode or that node gives
            // no path; otherwise the plane is put in front of the group's path.
            SectionGroupNode groupNode = Parent as SectionGroupNode;
            List<object> groupPath = groupNode != null ? groupNode.GeneratePath() : null;
            if (groupPath == null)
                return null;

            groupPath.Insert(0, SectionPlane);
            return groupPath;
        }

        protected override CheckBoxState InitializeCheckState()
        {
            // The box is checked when the plane is hidden, so a visible plane starts unchecked.
            return SectionPlane.Visibility ? CheckBoxState.Unchecked : CheckBoxState.Checked;
        }

        /// <summary>
        /// Checked hides the plane, as it hides its group.
        /// </summary>
        protected override void OnCheckStateChange()
        {
            // Indeterminate leaves the visibility as it is; Checked sets it to false and Unchecked
            // sets it to true.
            if (mCheckState != CheckBoxState.Indeterminate)
                SectionPlane.Visibility = mCheckState != CheckBoxState.Checked;
        }

        protected override void OnDelete()
        {
            SectionGroup sectionGroup = SectionPlane.Parent;
            TransactionManager transactionManager = HeadsUpDisplay.Application.TransactionManager;

            // The delete transaction runs between PushSuspend and PopSuspend of the browser
            // behaviour. It is given the group owner's section plane collection, the group and the
            // plane, started on the document and committed at once.
            Browser.BrowserBehavior.PushSuspend();
            Transaction transaction = new TransactionForDeleteSectionPlane(transactionManager, sectionGroup.Owner.SectionPlanes, sectionGroup, SectionPlane);
            transactionManager.StartTransaction(HeadsUpDisplay.Document, transaction);
            transaction.Commit();
            Browser.BrowserBehavior.PopSuspend();

            // The node removes itself from its parent only after the plane is deleted; with no
            // parent, nothing more is done.
            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
        }
    }
}
