namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
	using Autodesk.Catalyst.Components.Model.Objects;
	using Autodesk.Catalyst.Components.Framework.Objects;
	using Autodesk.Catalyst.Components.Core.Utility;
	using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
	using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
	using Autodesk.Catalyst.UI.Common.Commands.Base;
	using Autodesk.Catalyst.Components.Interfaces.Names;

	/// <summary>
	/// Represents an isolate command.
	/// </summary>
	public class CommandIsolate : CommandForModel
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandIsolate"/> class.
		/// </summary>
		/// <param name="application">Associated application.</param>
		public CommandIsolate(Application application) : base(application) { }

        /// <summary>
        /// Indicates whether this command requires a document to be either active or specified.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsSelectionUsed() { return true; }

        /// <summary>
        /// Gets the unique name identifier, consisting of only letters and digits.
        /// </summary>
        public override string UniqueIdentifier => Globals.CommandIsolate;

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void OnExecute()
        {
            // Isolating hides every part outside the selection and shows the selection's
            // ancestors, all inside one transaction and one redraw.
            this.Application.ActiveDocument.DrawSuspend();

            IllustrationDocument illuDocument = this.Application.ActiveDocument as IllustrationDocument;

            if (illuDocument != null)
                illuDocument.BeginTransaction(this, true);

            // Get the root path to the top level component of this solution.
            PathedObject rootPathObj = this.RetrieveRootPathedObjectFromSelectedObject();

            ModelSheet3D model3dsheet = this.ModelDocument.ActiveModelSheet as ModelSheet3D;

            // Get the top level assembly's component instance.
            ComponentInstance topLevelAsmComponentInstance = model3dsheet.Model.ComponentInstance;

            // Set of pathedobjs of PARTS that are descendants of the selected item.
            Set<PathedObject> overallShouldIsolateSet = new Set<PathedObject>();
            // rootPathObj is null when nothing is selected; CollectLeaves would then read a member
            // of null, so this relies on Enabled requiring a selection.
            this.CollectLeaves(rootPathObj, overallShouldIsolateSet);

            // Set of pathedobjs of PARTS that are descendants of the selected items themselves.
            Set<PathedObject> overallShouldHideSet = new Set<PathedObject>();

            foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
            {
                ComponentInstance asmCi = occPathObj.Object as ComponentInstance;

                if (null != asmCi)
                {
                    this.CollectLeaves(occPathObj, overallShouldHideSet);
                }
            }

            // Removing the selection's own leaves from all leaves under the root leaves exactly
            // the parts that are to be excluded.
            overallShouldIsolateSet.RemoveSet(overallShouldHideSet);

            // Remove the assembly ancestors that belong to the selected items.
            this.RemoveAsmAncestors(overallShouldIsolateSet);

            // Clear the inclusion trait of all PARTS in overallShouldIsolateSet.
            foreach (PathedObject pathObj in overallShouldIsolateSet)
            {
                ComponentInstance ci = pathObj.Object as ComponentInstance;

                if (null != ci)
                {
                    // Clearing the inclusion trait excludes the part for this path only, not every
                    // use of the same instance.
                    ci.SetTraitValue(ComponentInstanceTraitName.InclusionTrait, pathObj, false);
                }
            }

			{
				{
					// Find all ancestors of the selected components, and we just show them.
					Set<PathedObject> ancestorsAlreadyFound = new Set<PathedObject>();

					foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
					{
						ComponentInstance occCi = occPathObj.Object as ComponentInstance;

						if (null != occCi)
						{
							// Gather all ancestors of the component.
							this.CollectAncestors(occPathObj, ancestorsAlreadyFound);
						}
					}

					// Ancestors are made visible again so a selected part inside a hidden assembly
					// does not stay hidden.
					foreach (PathedObject ancestorPathObj in ancestorsAlreadyFound)
					{
						ComponentInstance ancestorCi = ancestorPathObj.Object as ComponentInstance;

						if (null != ancestorCi)
						{
							bool hide = (bool)ancestorCi.GetTraitValue(ComponentInstanceTraitName.Hide, ancestorPathObj);

							if (hide)
							{
								// Remove Hide flags of this whole ancestors.
								ancestorCi.SetTraitValue(ComponentInstanceTraitName.Hide, ancestorPathObj, false);
							}
						}
					}
				}
			}

			if (illuDocument != null)
                illuDocument.EndTransaction();

			this.Application.ActiveDocument.DrawResume(true);
        }

        /// <summary>
        /// To the root path for the top level component of this solution.
        /// </summary>
        /// <returns>The PathedObject to the root.</returns>
        private PathedObject RetrieveRootPathedObjectFromSelectedObject()
        {
            if (this.Application.ActiveDocument.SelectionSet.Count == 0)
            {
                return null;
            }

            ModelSheet3D model3dsheet = this.ModelDocument.ActiveModelSheet as ModelSheet3D;

            // Get the top level assembly's component instance.
            ComponentInstance topLevelAsmComponentInstance = model3dsheet.Model.ComponentInstance;

            PathedObject rootPathObj = new PathedObject();

            foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
            {
                ComponentInstance ci = occPathObj.Object as ComponentInstance;

                if (null != ci)
                {
                    rootPathObj.Copy(occPathObj);

                    break;
                }
            }

			// The loop keeps at least two path entries, so the path never shrinks to an empty
			// root; it stops early when it reaches the top level instance.
			for (int numPops = rootPathObj.ObjectPath.Count; numPops > 2 && topLevelAsmComponentInstance != rootPathObj.Object as ComponentInstance; numPops = rootPathObj.ObjectPath.Count)
            {
                rootPathObj.Pop();
            }

            return rootPathObj;
        }

        /// <summary>
        /// Collects all non-leaf ancestors of argument pathedObj.
        /// </summary>
        /// <param name="pathedObj">The argument to get ancestors of.</param>
        /// <param name="ancestorsAlreadyFound">Collect the assemblies that are found.</param>
        private void CollectAncestors(PathedObject pathedObj, Set<PathedObject> ancestorsAlreadyFound)
        {
            if (ancestorsAlreadyFound.Contains(pathedObj))
            {
                // The ancestors of this are already collected.
                return;
            }

			if (!(pathedObj.Object is ComponentInstance))
			{
				return;
			}

            // The copy is popped, so the selection path itself is never changed.
            PathedObject ancestorPathedObj = new PathedObject(pathedObj);

            while (true)
            {
                // Pop twice to get an ancestor of the component.
                ancestorPathedObj.Pop();

                // Pop to the last ComponentInstance, which will be the ancestor.
                bool found = ancestorPathedObj.PopToLast(typeof(ComponentInstance), true);

                // Stopping at an ancestor that is already in the set also avoids walking a shared
                // chain a second time when selections share ancestors.
                if (!found || ancestorsAlreadyFound.Contains(ancestorPathedObj))
                {
                    // PathedObject has no ancestors or they have already been collected. Done.
                    break;
                }

                // Add the ancestor to the Set and look for more.
                ancestorsAlreadyFound.Add(new PathedObject(ancestorPathedObj));
            }
        }

        /// <summary>
        /// Given a collection of pathedobjects, removes any assembly ancestors.
        /// </summary>
        /// <param name="pathedObjSet">The collection from which to remove any assembly ancestors.</param>
        private void RemoveAsmAncestors(Set<PathedObject> pathedObjSet)
        {
            if (pathedObjSet.Count == 0)
            {
                return;
            }

            // Set of assemblies to remove from original Set.
            Set<PathedObject> assembliesToRemove = new Set<PathedObject>();

            foreach (PathedObject pathedObj1 in pathedObjSet)
            {
                ComponentInstance ci1 = pathedObj1.Object as ComponentInstance;
                if (ci1 == null)
                {
                    // CommandIsolate() only works on ComponentInstances, skip this one.
                    continue;
                }

                // Only non-part entries can be assembly ancestors; parts are always kept.
                if (ci1.Child.Type == ComponentDefinitions.Part)
                {
                    // Parts are not assembly ancestors, skip this one.
                    continue;
                }

                //  Compare each assembly ancestor to all selected occurrences,
                //    to see if ancestor is also a decendent of selected occ.
                foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
                {
                    ComponentInstance ci2 = occPathObj.Object as ComponentInstance;
                    if (ci2 == null)
                    {
                        // CommandIsolate() only works on ComponentInstances, skip this one.
                        continue;
                    }

                    if (occPathObj.IsInclude(pathedObj1))
                    {
                        // remove agregate pathedObj from Set
						// This cannot be removing the agragate pathedObj from the Set here, because we shall loop whole Set.
                        assembliesToRemove.Add(pathedObj1);
                    }
                }
            }

            pathedObjSet.RemoveSet(assembliesToRemove);
        }

        /// <summary>
        /// Collects all Parts from running sub occurrence on argument pathedObj..
        /// </summary>
        /// <param name="pathedObj">The argument to get ancestors of.</param>
        /// <param name="pathedObjSet">The collection in which to store all found Parts.</param>
        private void CollectLeaves(PathedObject pathedObj, Set<PathedObject> pathedObjSet)
        {
            ComponentInstance ci = pathedObj.Object as ComponentInstance;

            if (ci == null)
            {
                return;
            }

            if (ci.Child.Type == ComponentDefinitions.Part)
            {
                pathedObjSet.Add(pathedObj);

                return;
            }

            // An assembly that has bodies of its own is collected as well, so those bodies can be
            // isolated like a part.
            if (ci.Child.Bodies.Count != 0)
            {
                pathedObjSet.Add(pathedObj);
            }

            foreach (ComponentInstance subci in ci.Child.ReferencedComponentInstances)
            {
                // Each child gets its own copy of the path, so the siblings in the loop do not
                // share one changing path.
                PathedObject pathedObjCallRoot = new PathedObject(pathedObj);

                pathedObjCallRoot.Push(ci.Child);
                pathedObjCallRoot.Push(ci.Child.ReferencedComponentInstances);
                pathedObjCallRoot.Push(subci);

                if (subci.Child.Type == ComponentDefinitions.Part)
                {
                    pathedObjSet.Add(pathedObjCallRoot);
                }
                else
                {
                    this.CollectLeaves(pathedObjCallRoot, pathedObjSet);
                }
            }
        }

		/// <summary>
		/// Gets a boolean value indicating whether this command is enabled.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				// The result of the last component decides: an earlier valid component does not
				// keep the command enabled if a later one is excluded or is the top level.
				bool ret = false;

				// For Isolate to be allowed, the selected objects must be included components other than the top level assembly.

				if (base.Enabled && this.Application.ActiveDocument is IllustrationDocument)
				{
					ModelSheet3D model3dSheet = this.ModelDocument.ActiveModelSheet as ModelSheet3D;
					ComponentInstance topLevelComponentInstance = model3dSheet.Model.ComponentInstance;

					foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
					{
						ComponentInstance ci = occPathObj.Object as ComponentInstance;

						if (ci != null)
						{
							ret = true;

							bool hide = (bool)ci.GetTraitValue(ComponentInstanceTraitName.InclusionTrait, occPathObj);

							// The name is inverted: true here means the component is included;
							// excluded components cannot be isolated.
							if (!hide || ci.Equals(topLevelComponentInstance))
							{
								ret = false;
							}
						}
						else
						{
							// A single selected item that is not a component disables the command.
							ret = false;

							break;
						}
					}
				}

				return ret;
			}
		}
    }
}
