/*
 * Shows a component definition's annotations in the browser, sorted into group nodes by kind:
 * callouts, text labels, images, arrows and tables, plus custom groups that node providers
 * register. LoadChildren builds the fixed groups and then passes each annotation through
 * AddAnnotation. AddAnnotation makes a node for the annotation, files it under the group that
 * FindAnnotationGroup picks from the runtime type, and recomputes that group's check state.
 * RemoveAnnotation undoes the same steps. Table and callout annotations get extra refreshes
 * afterwards: table icons show whether tables are published off canvas, and callout nodes mirror
 * the callout's sick flag.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Interface;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// The class is used show annotation in browser
    /// </summary>
    public class AnnotationGroupNode : MockNode
    {
        /// <summary>
        /// Only stores the definition here; no child nodes exist until LoadChildren reads
        /// mComponentDefinition.Annotations.
        /// </summary>
        public AnnotationGroupNode(BrowserHUD browserHUD, ComponentDefinition componentDefintion)
            : base(browserHUD)
        {
            mComponentDefinition = componentDefintion;

            Icon = PlugIn.Statics.IconAnnotation;
            Text = Properties.Resource.DefaultAnnotationGroupName;
        }

        public void AddAnnotation(Annotation annotation)
        {
            // RemoveAnnotation applies the same ShowInBrowser filter, so an annotation that was
            // never added is also never searched for on removal.
            if( !annotation.ShowInBrowser ) {
                // Don't add session-only annotations to the browser
                return;
            }

            ModelNode newnode;

            // An annotation that implements IAnnotationNodeProvider builds its own node from the
            // HUD and this group node; every other annotation gets a default AnnotationNode.
            if (annotation is IAnnotationNodeProvider)
                newnode = (annotation as IAnnotationNodeProvider).GetModelNode(HeadsUpDisplay as BrowserHUD, this);
            else
                newnode = new AnnotationNode(HeadsUpDisplay as BrowserHUD, annotation);

            // The group is chosen from the runtime type. When nothing matches, for example before
            // LoadChildren has created the fixed groups or for a custom type never passed to
            // EnsureAnnotationGroup, the new node is built but attached nowhere.
            MockNode group = FindAnnotationGroup(annotation.GetType());

            if (group != null)
            {
                group.AddChild(newnode);
                // Recomputed after every insertion so the group's check box takes the new child
                // into account.
                group.CheckState = GetCheckStateByChildren(group);
            }

            // A newly added table can change whether every table in the group is off canvas, so
            // the group icon is recalculated.
            var ta = annotation as TableAnnotation;
            if (null != ta)
            {
                UpdateTableAnnotationsGroupNodeIcon(ta);
            }

            // DetailView instances are left out of the sick sync. The node lookup inside
            // UpdateCalloutNodeSickState only finds the node because it was attached to its group
            // above.
            if (annotation is Callout && !(annotation is DetailView))
            {
                var callout = annotation as Callout;
                UpdateCalloutNodeSickState(callout);
            }
        }

        /// <summary>
        /// Remove annotation to browser tree.
        /// </summary>
        /// <param name="annotation">
        /// The annotation to remove from tree.
        /// </param>
        public void RemoveAnnotation(Annotation annotation)
        {
            if( !annotation.ShowInBrowser ) {
                // Don't remove session-only annotations from the browser
                return;
            }

            // Find the group.
            MockNode group = FindAnnotationGroup(annotation.GetType());
            if (group == null)
            {
                // AddAnnotation attaches no node when no group matches, so there is nothing to remove.
                return;
            }

            // Find the relevant node.
            ModelNode annotationNode = null;
            // Linear search that stops at the first child whose Tag matches the annotation.
            foreach (ModelNode node in group.Children)
            {
                if (node.Tag != null && node.Tag == annotation)
                {
                    annotationNode = node;
                    break;
                }
            }

            // Remove it.
            if (annotationNode != null)
            {
                // The node is deselected while it is still a child of the group, before it is
                // taken out.
                if (annotationNode.Selected)
                {
                    annotationNode.Selected = false;
                }

                group.Children.Remove(annotationNode);
            }

            // Recomputed even when no matching node was found, so the group's state always
            // reflects its current children.
            group.CheckState = GetCheckStateByChildren(group);


            var ta = annotation as TableAnnotation;
            if (null != ta)
            {
                UpdateTableAnnotationsGroupNodeIcon(ta);
            }

            if (annotation is Callout && !(annotation is DetailView))
            {
                var callout = annotation as Callout;
                // The callout's node is already gone, so instead of syncing a node, the group is
                // marked through the tree when the removed callout was sick.
                UpdateAnnotationGroupNodeSickStateAfterRemoveCallout(callout);
            }
        }

        public void UpdateTableAnnotationsGroupNodeIcon(TableAnnotation tableAnnotation)
        {
            if (null == tableAnnotation)
            {
                return;
            }

            // Find the group.
            var group = FindAnnotationGroup(tableAnnotation.GetType());
            // Starts true and is cleared by the first table that is not published off canvas.
            bool isAllTableOffcanvas = true;

            // Relies on the table group existing, which InitializeGroups guarantees. An empty
            // group returns here and keeps whatever icon it had.
            if (group.Children.Count < 1)
            {
                return;
            }

            foreach (ModelNode node in group.Children)
            {
                // Children whose Tag is not a TableAnnotation are skipped and never clear the
                // flag.
                var ta = node.Tag as TableAnnotation;
                if ((null != ta) && !ta.PublishOffCanvas)
                {
                    isAllTableOffcanvas = false;
                    break;
                }
            }

            // Example: two tables with PublishOffCanvas true and false give IconTable, and two
            // tables that are both true give IconOffCanvasTable.
            if (isAllTableOffcanvas)
            {
                group.Icon = PlugIn.Statics.IconOffCanvasTable;
            }
            else
            {
                group.Icon = PlugIn.Statics.IconTable;
            }
        }

        public void UpdateTableAnnotationNodeIcon(TableAnnotation tableAnnotation)
        {
            if (null == tableAnnotation)
            {
                return;
            }

            // Find the group.
            var group = FindAnnotationGroup(tableAnnotation.GetType());

            // Find the relevant node.
            ModelNode node = null;
            foreach (ModelNode item in group.Children)
            {
                if (item.Tag != null && item.Tag == tableAnnotation)
                {
                    node = item;
                    break;
                }
            }

            // The table has no node in the browser, so neither its icon nor the group icon is
            // touched.
            if (null == node)
            {
                return;
            }

            if (tableAnnotation.PublishOffCanvas)
            {
                node.Icon = PlugIn.Statics.IconOffCanvasTable;
            }
            else
            {
                node.Icon = PlugIn.Statics.IconTable;
            }

            // Changing one table's off-canvas setting can change the all-off-canvas result, so the
            // group icon is refreshed as well.
            UpdateTableAnnotationsGroupNodeIcon(tableAnnotation);
        }

        public void UpdateCalloutNodeSickState(Callout callout)
        {
            if (null == callout)
            {
                return;
            }

            // Returns null when the callout has no group or no node, for example when
            // ShowInBrowser is false.
            var calloutNode = GetRelatedNode(callout);
            if (null == calloutNode)
            {
                return;
            }

            // Writes Sick only when it differs, so a repeated call with an unchanged flag sets
            // nothing.
            if (calloutNode.Sick != callout.IsSick)
            {
                calloutNode.Sick = callout.IsSick;
            }
        }

        private void UpdateAnnotationGroupNodeSickStateAfterRemoveCallout(Callout callout)
        {
            if (null == callout)
            {
                return;
            }

            // Only removing a sick callout needs the group re-marked; removing a healthy one
            // leaves the group as it is.
            if (!callout.IsSick)
            {
                return;
            }

            var group = FindAnnotationGroup(callout.GetType());

            // Skipped when this node has no Tree.
            if (null != Tree)
            {
                Tree.MaskSickForParentNode(group);
            }
        }

        /// <summary>
        /// Load children nodes.
        /// </summary>
        public override void LoadChildren()
        {
            // The order matters: the groups must exist before AddAnnotation runs, or every
            // annotation would find no group and be dropped.
            base.LoadChildren();

            // Initialize group by groups.
            InitializeGroups();

            // Add annotation to each group.
            foreach (Annotation annotation in mComponentDefinition.Annotations)
            {
                AddAnnotation(annotation);
            }
        }
        
        /// <summary>
        /// Create a new group node for the specific annotation type, or return the existing one.
        /// </summary>
        /// <param name="type">The annotation type.</param>
        /// <param name="nodeProvider">The provider that creates the group node.</param>
        /// <returns>The group node.</returns>
        public MockNode EnsureAnnotationGroup(Type type, IAnnotationNodeProvider nodeProvider)
        {
            // One group is created per type. Later calls return the cached node and ignore the
            // provider that is passed in.
            if (!mCustomGroups.ContainsKey(type))
            {
                MockNode annotationGroup = nodeProvider.CreateParentNode(HeadsUpDisplay as BrowserHUD);
                mCustomGroups.Add(type, annotationGroup);

                // The custom group is appended to this node's children, after the fixed groups if
                // LoadChildren has already run.
                AddChild(annotationGroup);
                return annotationGroup;
            }
            else
            {
                return mCustomGroups[type];
            }
        }

        /// <summary>
        /// Find the annotation group by type specified.
        /// </summary>
        /// <param name="type">
        ///  The match type need to be found.
        /// </param>
        /// <returns>
        /// The matched group.
        /// </returns>
        public MockNode FindAnnotationGroup(Type type)
        {
            // IsAssignableFrom is true when the given type is Callout or a type Callout derives
            // from. For example, typeof(Callout) matches here, while a type that derives from
            // Callout does not. The first test that passes wins, so the order of these checks
            // decides the group.
            if (type.IsAssignableFrom(typeof(Callout)))
            {
                return mCalloutGroup;
            }

            if (type.IsAssignableFrom(typeof(Label)))
            {
                return mTextGroup;
            }

            if (type.IsAssignableFrom(typeof(LinearArrow)) || type.IsAssignableFrom(typeof(CircularArrow)))
            {
                return mArrowGroup;
            }

            if (type.IsAssignableFrom(typeof(ImageLabel)) || type.IsAssignableFrom(typeof(ImageCallout)))
            {
                return mImageGroup;
            }

            if (type.IsAssignableFrom(typeof(TableAnnotation)))
            {
                return mTableAnnotationGroup;
            }

            // Consulted only when no fixed group matched. A custom group matches when its key type
            // equals or derives from the requested type.
            foreach (KeyValuePair<Type, MockNode> kvp in mCustomGroups)
            {
                if (type.IsAssignableFrom(kvp.Key))
                {
                    return kvp.Value;
                }
            }

            // Callers treat null as no group and skip the node work.
            return null;
        }

        /// <summary>
        /// The order of the AddChild calls fixes the display order: callouts, text, images, arrows,
        /// tables. Each call replaces the group fields with fresh nodes.
        /// </summary>
        private void InitializeGroups()
        {
            // Create callout group.
            mCalloutGroup = new MockNode(Browser);
            mCalloutGroup.Icon = PlugIn.Statics.IconCallout;
            mCalloutGroup.Text = Properties.Resource.CalloutGroupDisplayName;
            AddChild(mCalloutGroup);

            // Create text label group.
            mTextGroup = new MockNode(Browser);
            mTextGroup.Icon = PlugIn.Statics.IconText;
            mTextGroup.Text = Properties.Resource.LabelGroupDisplayName;
            AddChild(mTextGroup);

            // Create image label group.
            mImageGroup = new MockNode(Browser);
            mImageGroup.Icon = PlugIn.Statics.IconImage;
            mImageGroup.Text = Properties.Resource.ImageGroupDisplayName;
            AddChild(mImageGroup);

            // Create arrow group.
            mArrowGroup = new MockNode(Browser);
            // One group holds both linear and circular arrows, so the linear-arrow icon stands for
            // both.
            mArrowGroup.Icon = PlugIn.Statics.IconLinearArrow;
            mArrowGroup.Text = Properties.Resource.ArrowGroupDisplayName;
            AddChild(mArrowGroup);

            // The table group is a TableAnnotationGroupNode rather than a plain MockNode.
            mTableAnnotationGroup = new TableAnnotationGroupNode(Browser);
            mTableAnnotationGroup.Icon = PlugIn.Statics.IconTable;
            mTableAnnotationGroup.Text = Properties.Resource.TableAnnotationGroupDisplayName;
            AddChild(mTableAnnotationGroup);
        }

        /// <summary>
        /// Returns null for a null object, an object with no matching group, or one whose group has
        /// no child tagged with it.
        /// </summary>
        private ModelNode GetRelatedNode(object obj)
        {
            if (null == obj)
            {
                return null;
            }

            ModelNode node = null;

            var group = FindAnnotationGroup(obj.GetType());
            if (null == group)
            {
                return null;
            }

            foreach (ModelNode item in group.Children)
            {
                if (item.Tag != null && item.Tag == obj)
                {
                    node = item;
                    break;
                }
            }

            return node;
        }

        /// <summary>Group with callouts.</summary>
        private MockNode mCalloutGroup;

        /// <summary>Group with labels.</summary>
        private MockNode mTextGroup;

        /// <summary>Group with image label.</summary>
        private MockNode mImageGroup;

        /// <summary>Group with arrow.</summary>
        private MockNode mArrowGroup;

        /// <summary>Group with table annotations.</summary>
        private MockNode mTableAnnotationGroup;

        /// <summary>Temporary reference to the Document's Annotations Group.</summary>
        private ComponentDefinition mComponentDefinition;

        /// <summary>
        /// A dictionary of custom groups.
        /// </summary>
        private Dictionary<Type, MockNode> mCustomGroups =
            new Dictionary<Type, MockNode>();
    }
}
