using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.UI.Common.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    /// <summary>
    /// Auto explode the direct children or sub components of selected component.
    /// </summary>
    internal abstract class CommandAutoExplode : CommandForModel
    {
        #region Construction

        public CommandAutoExplode(Application app)
            : base(app)
        {
            FocusReset = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the command Unid.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandAutoExplode; }
        }

        /// <summary>
        /// Gets a value indicating whether the command is enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // This is evaluated on every query and rebuilds and sorts the selection each time.
                // For two or more items, that sort walks the whole tree under the root assembly.
                return base.Enabled && IsEnabled();
            }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        /// <summary>
        /// Override this in sub-class to return false if the command wasn't an interactor, no selection would lost.
        /// </summary>
        /// <returns>True if the Command is exclusive, otherwise false.</returns>
        public override bool IsExclusive()
        {
            return true;
        }

        /// <summary>
        /// True if command uses selection constraints
        /// False if command doesn't use selection constraints. It may be for a command which has its own
        /// selection criteria.
        /// </summary>
        /// <returns>True if the Command uses selection constaints, otherwide false.</returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Called whenever the command is updated.
        /// </summary>
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            ControlContext controlContext = Application.ControlManager.ControlContexts[Globals.UniqueIdentifier];

            // The cast yields null if the control is not a split button, and the update is then
            // skipped.
            var explode = controlContext.ControlDefinitions.RibbonControls[Globals.CommandAutoExplode] as RibbonControlSplitButton;

            if (explode != null)
            {
                bool explode_subItemEnabled = false;

                foreach (RibbonControl child in explode.Items)
                {
                    if (child.Enabled)
                    {
                        explode_subItemEnabled = true;
                        break;
                    }
                }

                // The split button is enabled when at least one of its items is enabled. It is
                // assigned only when the value changes.
                if (explode.Enabled != explode_subItemEnabled)
                {
                    explode.Enabled = explode_subItemEnabled;
                }
            }
        }
        #endregion

        #region Virtual Protected methods

        protected override void OnExecute()
        {
            // When the memory check returns false, the command does nothing and shows no dialog.
            if (LowMemoryWarning.CheckMemoryPressure("LINK_ID_CAPACITY.htm"))
            {
                IList<PathedObject> pathedObjects = SortPathedObjects(PathedObjects);
                if (pathedObjects != null && pathedObjects.Count > 0)
                {
                    // Exploding needs at least two items, so a single one only gets a message. A
                    // part gets its own text, and anything else, including a non-instance, gets
                    // the other one.
                    if (pathedObjects.Count == 1)
                    {
                        ComponentInstance pathedObject = pathedObjects[0].Object as ComponentInstance;
                        if (pathedObject != null && pathedObject.Child.Type == ComponentDefinitions.Part)
                        {
                            ShowTaskDialog(Resources.ETEnterWindowTitle, Resources.OnlyOnePartSelected, Resources.ETEnterContentText);
                            return;
                        }
                        else
                        {
                            ShowTaskDialog(Resources.ETEnterWindowTitle, Resources.OnlyOneComponentSelected, Resources.ETEnterContentText);
                            return;
                        }
                    }

                    CommandAutoExplodeInteractor interactor = new CommandAutoExplodeInteractor(Application, ModelDocument, this, pathedObjects);
                    interactor.Begin();
                    // An interactor that did not pre-process is ended at once so that it does not
                    // stay active.
                    if (interactor.PreProcessed == false)
                    {
                        interactor.End();
                    }
                }
                else
                {
                    // The selection is empty, or none of it was found under the root assembly.
                    ShowTaskDialog(Resources.ETEnterWindowTitle, Resources.ETEnterMainInstruction, Resources.ETEnterContentText);
                }
            }
        }

        /// <summary>
        /// Gets all pathed components selected in current selection set.
        /// </summary>
        protected virtual IList<PathedObject> PathedObjects
        {
            // Subclasses supply the selection. This base returns null.
            get { return null; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shows the task dialog.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="contentText">The content text.</param>
        private void ShowTaskDialog(string title, string mainInstruction, string contentText)
        {
            TaskDialog taskDialog = new TaskDialog(this.UniqueIdentifier);
            taskDialog.MainIcon = TaskDialogIcon.Information;
            taskDialog.MainInstruction = mainInstruction;
            taskDialog.ContentText = contentText;
            taskDialog.WindowTitle = title;
            taskDialog.AllowDialogCancellation = true;
            taskDialog.CommonButtons = TaskDialogCommonButtons.Ok;
            taskDialog.DefaultButton = 1;

            taskDialog.Show(Application.MDIParent.Window.Handle);
        }

        /// <summary>
        /// Validates the component instance's visibility.
        /// </summary>
        /// <param name="pathedComponentInstance">The pathed component instance.</param>
        /// <returns>True if the component instance is visible, otherwise false.</returns>
        protected bool IsComponentInstanceVisible(PathedObject pathedComponentInstance)
        {
            ComponentInstance componentInstance = pathedComponentInstance.Object as ComponentInstance;
            if (componentInstance == null)
            {
                return false;
            }

            if (componentInstance.Child.Type == ComponentDefinitions.Part)
            {
                // A part's visibility is the Visible trait, read in the context of its full path.
                return (bool)componentInstance.GetTraitValue(ComponentInstanceTraitName.Visible, pathedComponentInstance);
            }

            // An assembly counts as visible when any descendant part is visible, so an empty
            // assembly is not visible. The path grows by definition, collection and instance per
            // level, and it is restored to its original depth before every return because the
            // caller keeps using it.
            pathedComponentInstance.Push(componentInstance.Child);
            pathedComponentInstance.Push(componentInstance.Child.ReferencedComponentInstances);
            foreach (ComponentInstance child in componentInstance.Child.ReferencedComponentInstances)
            {
                pathedComponentInstance.Push(child);
                if (IsComponentInstanceVisible(pathedComponentInstance))
                {
                    pathedComponentInstance.Pop();  // pop the child
                    pathedComponentInstance.Pop();  // pop the child's reference component instances
                    pathedComponentInstance.Pop();  // pop the child's definition
                    return true;
                }
                else
                {
                    pathedComponentInstance.Pop();  // pop the child
                }
            }

            pathedComponentInstance.Pop();  // pop the child's reference component instances
            pathedComponentInstance.Pop();  // pop the child's definition

            return false;
        }

        /// <summary>
        /// Sorts the list of pathed objects.
        /// </summary>
        /// <param name="pathedObjects">The pathed objects.</param>
        /// <returns>Sorted pathed objects.</returns>
        private IList<PathedObject> SortPathedObjects(IList<PathedObject> pathedObjects)
        {
            // Cannot sort less than 2 pathedObjects.
            if (pathedObjects == null || pathedObjects.Count < 2)
            {
                // Fewer than two items are returned unchanged and are not filtered against the
                // tree.
                return pathedObjects;
            }

            // Cannot decide which root object to use to sort the pathed objects.
            // In this case, the selection is in different files.
            PathedObject inputObject = new PathedObject(pathedObjects[0]);
            PathedObject root = new PathedObject(inputObject);
            // Each pass records the path ending at a component instance and then pops past it, so
            // the last one recorded is the outermost instance.
            while (inputObject.PopToLast(typeof(ComponentInstance), true))
            {
                root = new PathedObject(inputObject);
                inputObject.Pop();
            }

            // Without a component instance as root there is no tree to order by, so the input
            // order is kept.
            if (!(root.Object is ComponentInstance))
            {
                return pathedObjects;
            }

            // Maps each path in the tree to its 1-based depth-first position.
            IDictionary<PathedObject, int> allPathedObjects = new Dictionary<PathedObject, int>();
            GetAllPathedObjects(root, allPathedObjects);
            SortedDictionary<int, PathedObject> results = new SortedDictionary<int, PathedObject>();
            int sorted;
            foreach (PathedObject pathedObject in pathedObjects)
            {
                // The paths here are freshly built, so a match needs PathedObject to compare by
                // path content. Selected items not found under the root are dropped, so the result
                // can be shorter than the input.
                if (allPathedObjects.TryGetValue(pathedObject, out sorted))
                {
                    // The same position twice keeps only one entry, so duplicate selections
                    // collapse.
                    results[sorted] = pathedObject;
                }
            }

            // The values come back in ascending key order, which is tree order.
            return results.Values.ToList();
        }

        /// <summary>
        /// Gets all pathed objects under the given root and accross the entire tree.
        /// </summary>
        /// <param name="parentRoot">The parent root.</param>
        /// <param name="result">All sorted pathed objects.</param>
        private void GetAllPathedObjects(PathedObject parentRoot, IDictionary<PathedObject, int> result)
        {
            ComponentInstance parent = parentRoot.Object as ComponentInstance;
            PathedObject pathedObject;
            // The root is known to be a component instance, and recursion only enters assemblies,
            // so parent is a component instance here.
            foreach (ComponentInstance child in parent.Child.ReferencedComponentInstances)
            {
                pathedObject = new PathedObject(parentRoot);
                pathedObject.Push(parent.Child);
                pathedObject.Push(parent.Child.ReferencedComponentInstances);
                pathedObject.Push(child);
                // Numbering is pre-order, with a parent before its children. For a root holding A
                // (which contains A1 and A2) and then B, the numbers are A=1, A1=2, A2=3, B=4.
                result[pathedObject] = result.Count + 1;
                if (child.Child.Type == ComponentDefinitions.Assembly)
                {
                    GetAllPathedObjects(pathedObject, result);
                }
            }
        }

        /// <summary>
        /// Checks if the explode command is enabled
        /// Only when:
        /// (a) current file is an assembly file
        /// (b) at least two objects are selected
        /// </summary>
        private bool IsEnabled()
        {
            // Without a document or an active sheet there is nothing to explode.
            if (ModelDocument == null || ModelDocument.ActiveModelSheet == null)
            {
                return false;
            }

            ModelSheet3D modelSheet = ModelDocument.ActiveModelSheet as ModelSheet3D;
            ComponentInstance activeComponentInstance = modelSheet.Model.ComponentInstance;
            // The active model must contain more than one component somewhere along its chain of
            // single children.
            if (!GetEnabled(activeComponentInstance))
            {
                return false;
            }

            if (!CheckSelection(ModelDocument))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the enabled value.
        /// </summary>
        /// <param name="modelDoc">The model document.</param>
        /// <returns>False if current selection is from parts or empty or only has single item.</returns>
        private bool CheckSelection(ModelDocument modelDoc)
        {
            // Only check if the selected object count is larger than 1
            IList<PathedObject> pathedObjects = SortPathedObjects(PathedObjects);
            // The count is taken after sorting, so selected items outside the root's tree do not
            // count towards the two.
            if (pathedObjects == null || pathedObjects.Count < 2)
            {
                return false;
            }

            return true;
        }

        private bool GetEnabled(ComponentInstance componentInstance)
        {
            if (componentInstance == null)
            {
                return false;
            }

            if (componentInstance.Child == null)
            {
                return false;
            }

            if (componentInstance.Child.ReferencedComponentInstances == null)
            {
                return false;
            }

            if (componentInstance.Child.ReferencedComponentInstances.Count > 1)
            {
                return true;
            }

            if (componentInstance.Child.ReferencedComponentInstances.Count == 1)
            {
                // A single child is looked through. A model whose only child is an assembly with
                // three children is still enabled.
                return GetEnabled(componentInstance.Child.ReferencedComponentInstances[0]);
            }

            // No children at all.
            return false;
        }
        #endregion
    }
}
