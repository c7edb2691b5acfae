using System;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// This class is the class used for children node of section group node in the browser.
    /// 
    /// Every instance of this node has a reference relateds instance to manage the included 
    /// instance of current section group. 
    /// </summary>
    public class SectionGroupIncludedInstancesNode : SavedSelectionNode
    {
        /// <summary>Default constructor.</summary>
        /// <param name="browser">
        /// The browser host.
        /// </param>
        /// <param name="instances">
        /// The instances bound to current node.
        /// </param>
        public SectionGroupIncludedInstancesNode(BrowserHUD browser, SavedSelection instances) : base(browser, instances)
        {
            // Section group children reuse the saved selection icon, with their own label text.
            Icon = PlugIn.Statics.IconSavedSelection;
            Text = Properties.Resource.SectionGroupIncludedInstances;
        }

        /// <summary>
        /// Gets a value indicating whether represent this node affect parent node's checked state.
        /// </summary>
        public override bool AffectParentCheckState
        {
            // This node always reports that it does not affect its parent section group node's
            // check state.
            get { return false; }
        }

        /// <summary>
        /// Load children nodes.
        /// </summary>
        public override void LoadChildren()
        {
            // A null or empty saved selection loads no children.
            if (SavedSelection != null && 0 < SavedSelection.Count)
            {
                foreach (TypedPathedStorageObject<IStorageObjectIdentified> pathedStorageObject in SavedSelection)
                {
                    SectionGroupIncludedInstanceNode node =
                        new SectionGroupIncludedInstanceNode(Browser, pathedStorageObject);
                    if (node != null)
                    {
                        AddChild(node);
                    }
                }
            }
        }

        /// <summary>
        /// Add a single object to current included include instance list.
        /// </summary>
        /// <param name="pathedStorageObject">
        /// The object need to be added.
        /// </param>
        public override void AddPathedStorageObject(PathedStorageObject pathedStorageObject)
        {
            if (null == pathedStorageObject)
            {
                return;
            }

            // ReSharper disable PossibleNullReferenceException
            if (((SectionGroupNode) Parent).SectionGroup.IncludedInstances != SavedSelection)
            {
                // The parent must be a SectionGroupNode. If its group now holds a different
                // included instances object, this node rebinds to it so the add works on the
                // group's current set.
                SavedSelection = ((SectionGroupNode) Parent).SectionGroup.IncludedInstances;
            }

            // Every child must be a SectionGroupIncludedInstanceNode or the cast throws.
            // Duplicates are matched by reference. An object already listed returns here, leaving
            // the children and check state unchanged.
            foreach (SectionGroupIncludedInstanceNode currentNode in Children)
            {
                // If the PathedStroageObject is same, just return.
                if (currentNode.PathedStroageObject == pathedStorageObject)
                {
                    return;
                }
            }

            // Add to children.
            AddChild(new SectionGroupIncludedInstanceNode(HeadsUpDisplay as BrowserHUD, pathedStorageObject));
            // The check state is re-derived only after an actual add.
            CheckState = GetCheckStateByChildren(this);
        }


        /// <summary>
        /// Callback when user try to delete this node.
        /// </summary>
        protected override void OnDelete()
        {
            if (Parent.Tag as SectionGroup != null)
            {
                // PushSuspend and PopSuspend must stay paired around the command.
                Browser.BrowserBehavior.PushSuspend();

                // If the exclude all command is not registered, nothing is excluded, but this node
                // is still removed from its parent below.
                Command command = HeadsUpDisplay.Application.CommandManager.Commands[UI.Commands.PlugIn.Globals.CommandSectionGroupExcludeAll];
                if (command != null)
                {
                    command.Execute(Parent.Tag as SectionGroup);
                }


                Browser.BrowserBehavior.PopSuspend();

                // Taking out the model node from parent.
                if (Parent != null)
                {
                    Parent.RemoveChild(this);
                }
            }
        }


        /// <summary>
        /// This method cause the SectionGroupIncludeInstancesNode to include all instances
        /// </summary> 
        public void IncludeAll()
        {
            // This rebinds to the group's included instances and drops all child nodes. No
            // children are rebuilt here.
            SavedSelection = ((SectionGroupNode)(Parent)).SectionGroup.IncludedInstances;
            Children.Clear();
        }


        /// <summary>
        /// This method cause the SectionGroupIncludeInstancesNode to exclude all instances
        /// </summary> 
        public void ExcludeAll()
        {
                // This rebinds to the group's included instances and drops all child nodes. No
                // children are rebuilt here.
                SavedSelection = ((SectionGroupNode)(Parent)).SectionGroup.IncludedInstances;
                Children.Clear();
        }
    }
}
