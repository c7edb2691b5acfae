namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
	using System;
	using Autodesk.Catalyst.Components.Annotations.Objects;
	using Autodesk.Catalyst.Components.Controls.Objects;
	using Autodesk.Catalyst.Components.Core.Math;
	using Autodesk.Catalyst.Components.Core.Utility;
	using Autodesk.Catalyst.Components.Framework.Objects;
	using Autodesk.Catalyst.Components.Interfaces.Names;
	using Autodesk.Catalyst.Components.Model.Objects;
	using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
	using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
	using Autodesk.Catalyst.UI.Common.Commands.Edit;

	/// <summary>
	/// Represents a restore-home-position command.
	/// </summary>
	internal class CommandRestoreHome : Command
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandRestoreHome"/> class.
        /// </summary>
        /// <param name="application">Associated application.</param>
        public CommandRestoreHome(Application application) : base(application) { }

        /// <summary>
        /// Indicates whether this command requires a document to be either active or specified.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsSelectionUsed() { return true; }

        /// <summary>
        /// Indicates whether this command is exclusive.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsExclusive() { return false; }

        /// <summary>
        /// Indicates whether this command is interrupting.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsInterrupting() { return false; }

        /// <summary>
        /// Gets the unique name identifier, consisting of only letters and digits.
        /// </summary>
        public override string UniqueIdentifier => Globals.CommandRestoreHome;

		/// <summary>
		/// Executes this command.
		/// </summary>
		protected override void OnExecute()
        {
            // The bar is shown and reset to zero before any work; nothing in this method advances
            // it, so it only marks that the command is running.
            this.Application.ControlManager.ProgressBar.Visible = true;
            this.Application.ControlManager.ProgressBar.Current = 0;

            // Drawing stays suspended until every selected item is restored, so the view redraws
            // once instead of once per item.
            this.Application.ActiveDocument.DrawSuspend();

            // The transaction is only opened for an illustration document; other document types
            // are restored without one, and the end call below is guarded by the same check.
            IllustrationDocument illuDocument = this.Application.ActiveDocument as IllustrationDocument;

            if (illuDocument != null)
                illuDocument.BeginTransaction(this, true);

            // A selected item can be a component, a table annotation or neither; items of other
            // types are skipped.
            foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
            {
                ComponentInstance ci = occPathObj.Object as ComponentInstance;
                if (ci != null)
                {
                    this.RestoreHomePosition(occPathObj);
                }

                TableAnnotation tableAnnotation = occPathObj.Object as TableAnnotation;

                if (tableAnnotation != null)
                {
                    this.RestoreHomePosition(tableAnnotation);
                }
            }

            if (illuDocument != null)
                illuDocument.EndTransaction();

			this.Application.ActiveDocument.DrawResume(true);

            this.Application.ControlManager.ProgressBar.Visible = false;
			// Restart an active area selection interactor.
			{
				// An area selection in progress would keep state from the positions before the
				// restore, so it is ended as cancelled and begun again.
				Interactor activeInteractor = this.Application.ActiveDocument.Interactors.ActiveInteractor;

				if (activeInteractor != null && !activeInteractor.IsSuspended && activeInteractor is AreaSelectionInteractor)
				{
					this.Application.ActiveDocument.Interactors.ActiveInteractor.OnEnd(Interactor.ReasonsForEnding.Cancelled);
					this.Application.ActiveDocument.Interactors.ActiveInteractor.OnBegin();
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
                // Enabled as soon as one selected component, or any component below it, or one
                // table annotation differs from its original position.
                if (base.Enabled && this.Application.ActiveDocument is IllustrationDocument)
                {
                    foreach (PathedObject occPathObj in this.Application.ActiveDocument.SelectionSet)
                    {
                        if (occPathObj.Object is ComponentInstance)
                        {
                            if (this.HasRestoreTargets(occPathObj))
                            {
                                return true;
                            }
                        }

                        TableAnnotation tableAnnotation = occPathObj.Object as TableAnnotation;

                        if (tableAnnotation != null)
                        {
                            if (this.HasRestoreTargets(tableAnnotation))
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Determines whether this command has restore targets. For example, used in Enabled functions.
        /// </summary>
        /// <param name="occPathObj">The specified selected object(s) that is exhumed to a collection starting from the instance.</param>
        /// <returns>Returns a Boolean indicating whether this command has restore targets.</returns>
        public bool HasRestoreTargets(PathedObject occPathObj)
        {
            ComponentInstance ci = occPathObj.Object as ComponentInstance;
			// The original transform is read for this exact path, because one instance can sit at
			// several places in the assembly tree with different transforms.
			Matrix3d homeMatrix = (Matrix3d)ci.GetTraitOriginalValue(ComponentInstanceTraitName.Transform, occPathObj);

			if (!homeMatrix.Equals(ci.GetTraitValue(ComponentInstanceTraitName.Transform, occPathObj)))
				return true;

			// Only assemblies are walked further; a part has no referenced instances.
			if (ci.Child.Type == ComponentDefinitions.Assembly)
            {
                foreach (ComponentInstance subci in ci.Child.ReferencedComponentInstances)
                {
                    // The path is extended by definition, instance collection and instance, the
                    // same three-step layout CommandIsolate builds, and the three pops afterwards
                    // put it back to how the caller passed it.
                    occPathObj.Push(subci.Child);
                    occPathObj.Push(subci.Parent.ReferencedComponentInstances);
                    occPathObj.Push(subci);

                    // The caller's path object is shared and changed during the walk, so every
                    // push needs its matching pop before the loop moves on.
                    bool hasRestoreTargets = this.HasRestoreTargets(occPathObj);

                    occPathObj.Pop();
                    occPathObj.Pop();
                    occPathObj.Pop();

                    if (hasRestoreTargets)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restores the home position.
        /// </summary>
        /// <param name="occPathObj">The specified selected object(s) that is exhumed to a collection starting from the instance.</param>
        public void RestoreHomePosition(PathedObject occPathObj)
        {
            // Restores this instance first and then every descendant, so a whole subassembly
            // returns home, not just its top node.
            ComponentInstance ci = occPathObj.Object as ComponentInstance;

            ci.RestoreHomePosition(occPathObj);

            if (ci.Child.Type == ComponentDefinitions.Assembly)
            {
                foreach (ComponentInstance subci in ci.Child.ReferencedComponentInstances)
                {
                    occPathObj.Push(subci.Child);
                    occPathObj.Push(subci.Parent.ReferencedComponentInstances);
                    occPathObj.Push(subci);

                    this.RestoreHomePosition(occPathObj);

                    occPathObj.Pop();
                    occPathObj.Pop();
                    occPathObj.Pop();
                }
            }
        }

        private bool HasRestoreTargets(TableAnnotation tableAnnotation)
        {
            // Any difference from the stored original window position counts as a restore target.
            if (!tableAnnotation.WindowPosition.isEqualTo(tableAnnotation.OriginalWindowPostion))
            {
                return true;
            }

            return false;
        }

        private void RestoreHomePosition(TableAnnotation tableAnnotation)
        {
            tableAnnotation.WindowPosition = tableAnnotation.OriginalWindowPostion;
        }
    }
}
