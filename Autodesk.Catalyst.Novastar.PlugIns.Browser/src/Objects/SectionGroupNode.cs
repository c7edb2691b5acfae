namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Transactions;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Transactions;
    using System.Collections.Generic;

    /// <summary>
    ///     Instance of <see cref="TreeNode" /> that represents a <see cref="SectionGroup" />
    /// </summary>
    public class SectionGroupNode
        : CheckableNode
    {
        /// <summary>
        ///     Private instance of the section group
        /// </summary>
        private SectionGroup mSectionGroup;

        /// <summary>
        ///     .ctor, set properties and members
        /// </summary>
        /// <param name="browserHUD">Parent browser</param>
        /// <param name="sectionGroup">Model representation for this object.</param>
        public SectionGroupNode(BrowserHUD browserHUD, SectionGroup sectionGroup)
            : base(browserHUD)
        {
            mSectionGroup = sectionGroup;
            Tag = sectionGroup;
            Text = sectionGroup.DisplayName;

            // The toggle is created before LoadChildren so it exists when adding planes sets the
            // check state.
            mTreeNodeToggle = new SectionGroupNodeToggle(browserHUD, this);
            LoadChildren();
        }

        /// <summary>
        ///     The instances node
        /// </summary>
        public SectionGroupIncludedInstancesNode InstancesNode
        {
            get
            {
                if (Children.Count > 0)
                {
                    // This relies on LoadChildren adding the instances node before any plane. When
                    // the first child is a plane, the cast yields null.
                    return Children.First.Value as SectionGroupIncludedInstancesNode;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     The model section group.
        /// </summary>
        public SectionGroup SectionGroup
        {
            get
            {
                return mSectionGroup;
            }
        }

        /// <summary>
        ///     Method to handle the SectionPlane added into model
        /// </summary>
        /// <param name="sectionPlane">The added section plane</param>
        public void AddSectionPlane(SectionPlane sectionPlane)
        {
            SectionPlaneNode node = new SectionPlaneNode(this.HeadsUpDisplay as BrowserHUD, sectionPlane);
            this.AddChild(node);
            // This is recomputed after every added plane and goes through the CheckState setter,
            // so group visibility and the parent's state follow each addition.
            this.CheckState = GetCheckStateByChildren(this);
        }

        /// <summary>
        ///     Method to handle the SectionPlane removed from model
        /// </summary>
        /// <param name="sectionPlane">The removed section plane</param>
        public void RemoveSectionPlane(SectionPlane sectionPlane)
        {
            ModelNode planeNode = null;

            foreach (ModelNode node in this.Children)
            {
                // Tags are compared by reference, so only the node built for this exact plane
                // object is found.
                if (null != node.Tag && node.Tag == sectionPlane)
                {
                    planeNode = node;
                    break;
                }
            }

            if (null != planeNode)
            {
                // The node is deselected before removal so the selection does not keep a node that
                // has left the tree.
                if (planeNode.Selected)
                {
                    planeNode.Selected = false;
                }
                this.RemoveChild(planeNode);
            }
            // This runs even when no node matched, keeping the state consistent with the current
            // children.
            this.CheckState = GetCheckStateByChildren(this);
        }

        /// <summary>
        ///     Overridden method to create children
        /// </summary>
        public override void LoadChildren()
        {
            base.LoadChildren();

            //Add Instance node first time only.
            if (Children != null && 0 == Children.Count)
            {
                if (null != mSectionGroup.IncludedInstances && mSectionGroup.IncludedInstances.Count > 0)
                {
                    SectionGroupIncludedInstancesNode instanceNode = new
                        SectionGroupIncludedInstancesNode(this.HeadsUpDisplay as BrowserHUD, this.mSectionGroup.IncludedInstances);
                    // Tagging with the group rather than a plane means RemoveSectionPlane never
                    // matches and removes this node.
                    instanceNode.Tag = this.SectionGroup;
                    instanceNode.Expanded = false;
                    AddChild(instanceNode);
                }
            }

            foreach (SectionPlane sectionPlane in mSectionGroup)
            {
                AddSectionPlane(sectionPlane);
            }
        }

        #region override CheckState
        /// <summary>
        ///     Getter/setter for CheckState
        /// </summary>
        public override CheckBox.CheckState CheckState
        {
            get
            {
                if (null == mCheckState)
                {
                    mCheckState = GetCheckStateByChildren(this);
                }

                return (CheckBox.CheckState)mCheckState;
            }
            set
            {
                // If state is the same, don't mess with anything.
                if (mCheckState != null && mCheckState == value)
                {
                    return;
                }

                 // Every PushSuspend in this setter is matched by the PopSuspend at its end, so
                 // the browser behavior stays suspended while visibility, children and parent are
                 // updated.
                 this.Browser.BrowserBehavior.PushSuspend();

                 mCheckState = value;
                 // A checked box hides the group; unchecked and Intermediate both leave it
                 // visible.
                 if (mCheckState == CheckBox.CheckState.Checked)
                 {
                     SectionGroup.Visibility = false;
                 }
                 else
                 {
                     SectionGroup.Visibility = true;
                 }

                // Update children check state as well.
                if (null != Children && 0 < Children.Count)
                {
                    // If checked is indeterminate, leave the children as they are.
                    if (value != CheckBox.CheckState.Intermediate)
                    {
                        foreach (TreeNode node in Children)
                        {
                            // Only update children that affect the parent check state.
                            if (node.AffectParentCheckState)
                            {
                                // Children take this node's state only for Checked or Unchecked,
                                // so an Intermediate parent never overwrites a mixed set of
                                // children.
                                node.CheckState = (CheckBox.CheckState)mCheckState;
                            }
                        }
                    }
                }

                // Update Parent
                RecursiveCalculateParentCheckState((CheckBox.CheckState)mCheckState);

                this.Browser.BrowserBehavior.PopSuspend();
            }
        }
        #endregion

        #region Override IBrowserPath
        /// <summary>
        ///     Get browser path of this object
        /// </summary>
        /// <returns>Auto tree path</returns>
        public override List<object> GeneratePath()
        {
            IllustrationDocument document = HeadsUpDisplay.Document as IllustrationDocument;
            // Null is returned without an illustration document, a 3D active sheet or a component
            // instance.
            if (null == document)
            {
                return null;
            }

            ModelSheet3D model3d = document.ActiveModelSheet as ModelSheet3D;
            if (null == model3d || null == model3d.Model.ComponentInstance)
            {
                return null;
            }
            ComponentInstance instance = model3d.Model.ComponentInstance;
            ComponentDefinition def = instance.Child;
            // The path runs from this group outward: group, plane collection, definition,
            // top-level instance.
            return new List<object> { mSectionGroup, def.SectionPlanes, def, instance };
        }
        #endregion

        #region Override IBrowserEdit
        /// <summary>
        ///     Gets a value indicating whether this node name can be edited.
        /// </summary>
        public override bool EnableEdit
        {
            get { return true; }
        }

        /// <summary>
        ///     Rename this node.
        /// </summary>
        /// <param name="newName">The new node name.</param>
        protected override void Rename(string newName)
        {
            TransactionForSectionGroup transaction = new TransactionForSectionGroup(HeadsUpDisplay.Application.TransactionManager, this, HeadsUpDisplay.Document);
            transaction.UserName = Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn.Statics.SectionGroupTransactionName;
            // The transaction is started before the name changes so the rename is recorded and can
            // be undone.
            HeadsUpDisplay.Application.TransactionManager.StartTransaction(HeadsUpDisplay.Document, transaction);

            SectionGroup.DisplayName = newName;
            // The node shows the name read back from the model instead of the raw input.
            this.Text = SectionGroup.DisplayName;

            transaction.Commit();
        }
        #endregion

        #region IBrowserDelete
        /// <summary>
        ///     Gets a value indicating whether this object can be deleted.
        /// </summary>
        public override bool Deletable
        {
            get { return true; }
        }

        /// <summary>
        ///     Perform model task to delete this object from document.
        /// </summary>
        protected override void OnDelete()
        {
            ModelSheet3D sheet3d = this.ModelDocument.ActiveSheet as ModelSheet3D;

            //must suspend this event to resolve UI issue in redo operation, because when redo is called the 
            //selected view port is null done by indirectly call function here to remove view
            this.Browser.BrowserBehavior.PushSuspend();

            TransactionManager transactionManager = this.ModelDocument.Application.TransactionManager;
            Transaction transaction = 
                new TransactionForDeleteSectionGroup(transactionManager, sheet3d.Model.ComponentDefinition.SectionPlanes, SectionGroup);
            transactionManager.StartTransaction(this.ModelDocument, transaction);
            // The delete is committed inside the suspended block. The node leaves its parent only
            // afterwards.
            transaction.Commit();

            this.Browser.BrowserBehavior.PopSuspend();

            // A node without a parent is not removed from any tree.
            if (this.Parent != null)
            {
                this.Parent.RemoveChild(this);
            }
        }
        #endregion

        #region IBrowserCopyCut
        /// <summary>
        ///     Check if can copy or cut content of this node to clipboard.
        /// </summary>
        public override bool SupportClipboard
        {
            get { return false; }
        }

        /// <summary>
        ///     Copy content of this node to clipboard.
        /// </summary>
        public override void CopyToClipboard()
        {
        }

        /// <summary>
        ///     Cut content of this node to clipboard.
        /// </summary>
        public override void CutToClipboard()
        {
        }
        #endregion

    }
}
