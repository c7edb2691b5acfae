/*
 * Shows or hides the selected items of an illustration document inside one document transaction.
 * OnExecute sorts the selection into component instance paths, annotations, section planes,
 * dimensions and section groups. It expands each assembly recursively through
 * CollectPathedComponentInstances, and each section group into its planes and included instances.
 * The target value comes from the ribbon check box that ran the command. When showing,
 * SetNodesVisible then walks the model tree from the top-level instance and turns on each parent
 * that has a visible child. Enabled requires a non-empty selection and is off while a
 * model-command interactor is creating.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Collections.Generic;
using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    ///<summary>
    ///Toggles the visibility of the selected component instances
    ///</summary>
    public class CommandToggleVisibility : CommandForModel
    {
        public CommandToggleVisibility (Autodesk.Catalyst.Components.Framework.Objects.Application application) :
            base (application)
        {
        }

		public override bool IsExclusive ()
		{
			return false;
		}

		public override bool IsSelectionUsed ()
		{
			return true;
		}
        
        public override string UniqueIdentifier
        {
	        get { return PlugIn.Globals.CommandToggleVisibility; }
        }

        protected override void OnExecute()
        {
            IllustrationDocument illustrationDocument = Application.ActiveDocument as IllustrationDocument;
            if (illustrationDocument == null)
            {
                return;
            }

            List<PathedObject> pathedComponetInstanceList = new List<PathedObject>();
            List<Annotation> annotationList = new List<Annotation>();
            List<SectionPlane> sectionPlaneList = new List<SectionPlane>();
            List<AnnotativeDimension> dimensionList = new List<AnnotativeDimension>();
            List<SectionGroup> sectionGroupList = new List<SectionGroup>();

            // create lists of component instances and sections to toggle visibility on
            foreach (PathedObject pathedObject in illustrationDocument.SelectionSet)
            {
                // check if object is a pathed component instance, add to the list if so
                ComponentInstance componentInstance = pathedObject.Object as ComponentInstance;
                if (componentInstance != null)
                {
                    // Whole assembly subtrees are expanded, so selecting an assembly toggles every
                    // nested instance as well; each continue keeps an object from reaching the
                    // later type checks.
                    CollectPathedComponentInstances(pathedComponetInstanceList, pathedObject);
                    continue;
                }

                Annotation annotation = pathedObject.Object as Annotation;
                if (annotation != null)
                {
                    annotationList.Add(annotation);
                    continue;
                }

                SectionPlane sectionPlane = pathedObject.Object as SectionPlane;
                if (sectionPlane != null)
                {
                    sectionPlaneList.Add(sectionPlane);
                    continue;
                }

                AnnotativeDimension dimension = pathedObject.Object as AnnotativeDimension;
                if (dimension != null)
                {
                    dimensionList.Add(dimension);
                    continue;
                }
				
                SectionGroup sectionGroup = pathedObject.Object as SectionGroup;
                if (sectionGroup != null)
                {
                    sectionGroupList.Add(sectionGroup);
                    // A group contributes its own visibility plus each member plane. A plane that
                    // is also selected directly is added twice, which only sets the same value
                    // twice.
                    foreach (SectionPlane sectionPlaneInGroup in sectionGroup)
                    {
                        sectionPlaneList.Add(sectionPlaneInGroup);
                    }

                    // Included instances are expanded the same way as a selected component
                    // instance.
                    if (sectionGroup.IncludedInstances != null && 0 < sectionGroup.IncludedInstances.Count)
                    {
                        foreach (var pathedIncludedInstances in sectionGroup.IncludedInstances)
                        {
                            PathedObject pathedInstanceObject = pathedIncludedInstances;
                            CollectPathedComponentInstances(pathedComponetInstanceList, pathedInstanceObject);
                        }
                    }
                }
            }

            // get toggle value determined from checkbox checked
            RibbonControlCheckBox buttonVisibilityToggle = ExecuteContext as RibbonControlCheckBox;
            // IsChecked true gives false (hide), and unchecked gives true (show). Without a check
            // box the value would be true, but the block below then does nothing at all.
            bool toggleValue = (buttonVisibilityToggle != null && buttonVisibilityToggle.IsChecked) ? false : true;

            // if document and checkbox aren't null
            if (illustrationDocument != null && buttonVisibilityToggle != null)
            {
				// draw suspend before start of transaction to avoid compos having to deal with invalid pointers
				illustrationDocument.DrawSuspend();
				// The transaction opens after DrawSuspend and closes before DrawResume, so all
				// visibility changes land in one transaction and the redraw happens once at the
				// end.
				illustrationDocument.BeginTransaction(this, true);

                foreach (PathedObject pathedObject in pathedComponetInstanceList)
                {
                    ComponentInstance componentInstance = pathedObject.Object as ComponentInstance;
                    // The path is passed with the value, so the trait is set for this path rather
                    // than for the bare instance alone.
                    componentInstance.SetTraitValue(ComponentInstanceTraitName.Visibility, pathedObject, toggleValue);
                }

                // set picked nodes to visible when toggling on visibility
                if (toggleValue)
                {
                    // The walk starts from the model's root instance with a one-element path. If
                    // the active sheet is not a 3D model sheet or has no model, no parents are
                    // made visible.
                    ComponentInstance topLevelComponentInstance = GetTopLevelComponentInstance();
                    if (topLevelComponentInstance != null)
                    {
                        TypedPathedStorageObject<ComponentInstance> pathedInstance = new TypedPathedStorageObject<ComponentInstance>();
                        pathedInstance.Push(topLevelComponentInstance);
                        SetNodesVisible(pathedInstance);
                    }
                }

				// Non-instance items carry a plain Visibility property and take no path.
				annotationList.ForEach(annotation => annotation.Visibility = toggleValue);
				sectionPlaneList.ForEach(sectionPlane => sectionPlane.Visibility = toggleValue);
                dimensionList.ForEach(dimension => dimension.Visibility = toggleValue);
                sectionGroupList.ForEach(sectionGroup => sectionGroup.Visibility = toggleValue);
                
                // The selection is cleared inside the transaction, before it is ended.
                illustrationDocument.SelectionSet.Clear();

                illustrationDocument.EndTransaction();
                illustrationDocument.DrawResume(true);
			}
        }

        public override bool Enabled
        {
            get
            {
                // For a non-model document, or when the active interactor is not a
                // CommandForModelInteractor, the base class decides.
                if (Application.ActiveDocument != null && Application.ActiveDocument is ModelDocument)
                {
                    ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
                    // not enabled if no selection is active
                    if (modelDocument.SelectionSet.Count == 0)
                    {
                        return false;
                    }

                    if (modelDocument.Interactors != null && modelDocument.Interactors.ActiveInteractor != null)
                    {
						CommandForModelInteractor commandForModelInteractor = modelDocument.Interactors.ActiveInteractor as CommandForModelInteractor;
                        // disable when creating commands
						if (commandForModelInteractor != null)
							return !commandForModelInteractor.IsCreating;
                    }
                }

                return base.Enabled;
            }
        }

        private ComponentInstance GetTopLevelComponentInstance()
        {
            IllustrationDocument illustrationDocument = Application.ActiveDocument as IllustrationDocument;
            // The cast result is used without a null check; the only caller runs this after
            // confirming an IllustrationDocument is active.
            ModelSheet3D activeSheet = illustrationDocument.ActiveSheet as ModelSheet3D;
            
            if(null == activeSheet)
            {
                return null;
            }

            ModelBlock activeModel = activeSheet.Model;
            if(null == activeModel)
            {
                return null;
            }

            return activeModel.ComponentInstance;
        }

        /// <summary>
        /// Post-order walk: each child's subtree is handled first. Then, if the child is visible at
        /// its path, its parent at the shortened path is made visible, so visibility spreads from a
        /// visible leaf up through every ancestor. Example: root &gt; A (hidden) &gt; B (hidden)
        /// &gt; P (visible). P's visit finds no children; back in B's loop P is visible, so B is
        /// turned on. Back in A's loop B is now visible, so A is turned on, and then the root is
        /// checked the same way.
        /// </summary>
        private void SetNodesVisible(TypedPathedStorageObject<ComponentInstance> pathedCI)
        {
            if (null == pathedCI)
            {
                return;
            }
            // pathedCI.Object is the last instance pushed, and its Child definition holds the
            // nested instances to visit.
            ComponentDefinition cd = pathedCI.Object.Child;
            if (cd == null)
            {
                return;
            }
			
            if ( (cd.ReferencedComponentInstances != null) &&
                 (cd.ReferencedComponentInstances.Count > 0) )
            {
                //Recurse through the components
                foreach (var ci in cd.ReferencedComponentInstances)
                {
                    // The path is extended before recursing and shortened again in both branches
                    // below, so it returns to its entry state after each child.
                    pathedCI.Push(ci);
                    SetNodesVisible(pathedCI);
                    // The child's visibility is read after the recursion, so a child made visible
                    // by its own descendants counts here.
                    if ((bool)ci.GetTraitValue(ComponentInstanceTraitName.Visibility, pathedCI))
                    {
                        // Popping before touching the parent means its trait is read and written
                        // with the parent's own path.
                        pathedCI.Pop();
                        if (!(bool)pathedCI.Object.GetTraitValue(ComponentInstanceTraitName.Visibility, pathedCI))
                        {
                            pathedCI.Object.SetTraitValue(ComponentInstanceTraitName.Visibility, pathedCI, true);
                        }
                    }
                    else
                    {
                        pathedCI.Pop();
                    }
                }
            }
        }
        ///<summary>
        ///Utility method to recursively collect all pathed component instances in an assembly
        ///</summary>
        private void CollectPathedComponentInstances(List<PathedObject> pathedComponetInstanceList, PathedObject obj)
        {
            ComponentInstance componentInstance = obj.Object as ComponentInstance;
            ComponentDefinition cd = componentInstance.Child;
            // Parts are leaves and end the recursion; any other definition type is treated as an
            // assembly and descended into.
            bool isPart = cd.Type == Autodesk.Catalyst.Components.Interfaces.Names.ComponentDefinitions.Part;

            // Parts are stored as occurrence paths converted from the scene path, while assemblies
            // are stored as a path built from obj.
            PathedObject occurrence = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(obj);

            // part (leaf) component; push instance occurrence only
            if (isPart)
            {
                pathedComponetInstanceList.Add(occurrence);
                return;
            }
            // parent assembly; push instance occurrence
            else
            {
                // don't add the top level componentinstance - visibility isn't a persistable property of the top level comp
                ModelSheet3D modelSheet = ModelDocument.ActiveSheet as ModelSheet3D;
                if (! ReferenceEquals (componentInstance, modelSheet.Model.ComponentInstance))
                {
                    // obj itself is not stored, because the pushes and pops below keep changing
                    // it.
                    PathedObject pathedInstanceObject = new PathedObject(obj);
                    pathedComponetInstanceList.Add(pathedInstanceObject);
                }
                
                // Nesting pushes the definition, then its instance collection, then each nested
                // instance. Each nested instance is popped after its recursion, and the two final
                // pops remove the collection and the definition, leaving obj as it was passed in.
                obj.Push(componentInstance.Child);
                obj.Push(componentInstance.Child.ReferencedComponentInstances);

                foreach (ComponentInstance nested in cd.ReferencedComponentInstances)
                {
                    obj.Push(nested);
                    CollectPathedComponentInstances(pathedComponetInstanceList, obj);
                    obj.Pop();
                }

                obj.Pop();
                obj.Pop();
            }
        }
    }
}
