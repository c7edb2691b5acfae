using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using CheckBoxState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Browser node of one occurrence of a component: an instance reached through the instances
    /// of its ancestors' nodes. Its check box shows the occurrence (checked) or hides it.
    /// </summary>
    public class ComponentNode : ModelNode
    {
        public ComponentNode(BrowserHUD browserHUD, ComponentInstance componentInstance)
            : base(browserHUD)
        {
            ComponentInstance = componentInstance;
            Tag = componentInstance;
            IsPart = componentInstance.Child != null && componentInstance.Child.Type == Names.ComponentDefinitions.Part;
            Text = !string.IsNullOrEmpty(componentInstance.Name) || componentInstance.Child == null ? componentInstance.Name : componentInstance.Child.Name;
            Icon = IsPart ? PlugIn.Statics.IconPart : PlugIn.Statics.IconAssembly;
        }

        /// <summary>
        /// The instance; null once an update removed it (the node then leaves the tree).
        /// </summary>
        public ComponentInstance ComponentInstance { get; set; }

        public bool IsPart { get; set; }

        public override bool Deletable
        {
            get { return ComponentInstance != null; }
        }

        /// <summary>
        /// A node for each instance of the definition, each with its own children.
        /// </summary>
        public override void LoadChildren()
        {
            if (ComponentInstance == null || ComponentInstance.Child == null)
                return;

            foreach (ComponentInstance child in ComponentInstance.Child.ReferencedComponentInstances)
            {
                ComponentNode node = new ComponentNode(Browser, child);
                AddChild(node);
                node.LoadChildren();
            }
        }

        /// <summary>
        /// Adds a node for the instance under each node of the definition holding it, with its
        /// children; gives the last node made (null when no node holds its definition).
        /// </summary>
        public ComponentNode AddComponent(ComponentInstance instance)
        {
            if (ComponentInstance == null)
                return null;

            if (ComponentInstance.Child == instance.Parent)
            {
                ComponentNode node = new ComponentNode(Browser, instance);
                AddChild(node);
                node.LoadChildren();
                CheckState = GetCheckStateByChildren(this);
                return node;
            }

            ComponentNode added = null;
            foreach (ComponentNode child in Children.OfType<ComponentNode>().ToList())
            {
                added = child.AddComponent(instance) ?? added;
            }
            return added;
        }

        /// <summary>
        /// Takes every node of the instance out of the tree.
        /// </summary>
        public void RemoveComponent(ComponentInstance instance)
        {
            foreach (ComponentNode child in Children.OfType<ComponentNode>().ToList())
            {
                if (child.ComponentInstance == instance)
                {
                    if (child.Selected)
                        child.Selected = false;
                    RemoveChild(child);
                }
                else
                {
                    child.RemoveComponent(instance);
                }
            }
        }

        /// <summary>
        /// Shows the state of the instance's source file on its nodes: an out-of-date or missing
        /// file by its icon, else the part or assembly icon.
        /// </summary>
        public void UpdateComponentNodeBySourceFileState(ComponentInstance instance)
        {
            if (ComponentInstance == instance)
            {
                switch (instance.SourceFileState)
                {
                    case SourceFileState.OOD:
                        Icon = PlugIn.Statics.IconFileNeedUpdate;
                        break;
                    case SourceFileState.MISSING:
                        Icon = PlugIn.Statics.IconFileNotPresent;
                        break;
                    default:
                        Icon = IsPart ? PlugIn.Statics.IconPart : PlugIn.Statics.IconAssembly;
                        break;
                }
            }

            foreach (ComponentNode child in Children.OfType<ComponentNode>())
            {
                child.UpdateComponentNodeBySourceFileState(instance);
            }
        }

        /// <summary>
        /// A node is sick while a dimension or a detail view its definition holds is.
        /// </summary>
        public void UpdateNodeSickState()
        {
            ComponentDefinition definition = ComponentInstance != null ? ComponentInstance.Child : null;
            if (definition != null)
            {
                Sick = (definition.Dimensions != null && definition.Dimensions.Any(dimension => dimension.IsSick))
                    || (definition.Annotations != null && definition.Annotations.OfType<DetailView>().Any(view => view.IsSick));
            }

            foreach (ComponentNode child in Children.OfType<ComponentNode>())
            {
                child.UpdateNodeSickState();
            }
        }

        /// <summary>
        /// The instance, then for each ancestor node its definition's instances, the definition
        /// and its instance, up to the model's top instance.
        /// </summary>
        public override List<object> GeneratePath()
        {
            if (ComponentInstance == null)
                return null;

            List<object> path = new List<object> { ComponentInstance };
            ComponentNode parent = Parent as ComponentNode;
            if (parent != null)
            {
                List<object> parentPath = parent.GeneratePath();
                if (parentPath == null)
                    return null;
                ComponentDefinition definition = parent.ComponentInstance.Child;
                path.Add(definition.ReferencedComponentInstances);
                path.Add(definition);
                path.AddRange(parentPath);
            }
            return path;
        }

        /// <summary>
        /// The occurrence's own visibility: shown is checked. An assembly shown takes the state
        /// of its children.
        /// </summary>
        protected override CheckBoxState InitializeCheckState()
        {
            PathedObject occurrence = OccurrencePath;
            if (occurrence == null)
                return base.InitializeCheckState();

            if (!(bool)ComponentInstance.GetTraitValue(ComponentInstanceTraitName.Visibility, occurrence))
                return CheckBoxState.Unchecked;

            return IsPart ? CheckBoxState.Checked : GetCheckStateByChildren(this);
        }

        /// <summary>
        /// Checked shows the occurrence, unchecked hides it.
        /// </summary>
        protected override void OnCheckStateChange()
        {
            PathedObject occurrence = OccurrencePath;
            if (occurrence == null || mCheckState == CheckBoxState.Indeterminate)
                return;

            ComponentInstance.SetTraitValue(ComponentInstanceTraitName.Visibility, occurrence, mCheckState == CheckBoxState.Checked);
        }

        protected override void OnDelete()
        {
            var deleteComponent = HeadsUpDisplay.Application.CommandManager.Commands[UI.Commands.PlugIn.Globals.CommandDeleteComponent];
            PathedObject path = GetRealtedObject();
            if (deleteComponent == null || path == null)
                return;

            Browser.BrowserBehavior.PushSuspend();
            deleteComponent.Execute(path);
            Browser.BrowserBehavior.PopSuspend();

            // The node goes only with its instance: the command deletes models alone (the
            // instances under the top instance).
            if (Parent != null && !ComponentInstance.Parent.ReferencedComponentInstances.Contains(ComponentInstance))
            {
                Parent.RemoveChild(this);
            }
        }

        /// <summary>
        /// The instances from the model's top instance down to this one.
        /// </summary>
        private PathedObject OccurrencePath
        {
            get
            {
                List<object> path = GeneratePath();
                if (path == null)
                    return null;
                path.Reverse();
                return ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(new PathedObject(path.ToArray()));
            }
        }
    }

    /// <summary>
    /// The browser's model group: the node of the model's top instance, holding its components.
    /// </summary>
    public class ComponentGroupNode : ComponentNode
    {
        public ComponentGroupNode(BrowserHUD browserHUD, ComponentInstance rootInstance)
            : base(browserHUD, rootInstance)
        {
            Text = Properties.Resource.DefaultBrowserBreadcrumbName;
            Icon = PlugIn.Statics.IconModel;
        }

        public override bool Deletable
        {
            get { return false; }
        }
    }
}
