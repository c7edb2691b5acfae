// .NET Frame Work
using System.Collections.Generic;
using System.Linq;
using System;

//Catalyst
using Autodesk.Catalyst;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands {
	/// <summary>
	/// Deletes the selected annotations and callout leaders. A leader is removed on its own while
	/// its callout keeps another leader; otherwise the whole callout is deleted.
	/// </summary>
	class CommandDelete : CommandForModel {

		#region Constructors

		public CommandDelete(Application application)
			: base(application) {
		}

		#endregion Constructors

		#region Properties

		public override string UniqueIdentifier {
			get { return Globals.CommandDelete; }
		}

		/// <summary>
		/// True when the selection holds at least one annotation, or a leader whose parent is a
		/// callout; these are the same two kinds CollectElements gathers.
		/// </summary>
		public override bool Enabled {
			get {
				if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0) {
					return false;
				}
				return (from item in ModelDocument.SelectionSet where item.Object is Annotation || ((item.Object as Leader != null) &&
					(((item.Object as Leader).Parent as Callout) != null)) select item.Object).Any();
			}
		}

		#endregion Properties

		#region Methods
		public override bool IsSelectionUsed() {
			return true;
		}

		protected override void OnExecute() {

			TypedPathedObjectSet<object> annotationSet = null;
			TypedPathedObjectSet<object> leaderSet = null;
			this.CollectElements(out annotationSet, out leaderSet);
			ModelDocument.DrawSuspend();
			// Leaders go first because removing a callout's last leader queues that callout for
			// deletion. DeleteAnnotations then skips annotations already marked Deleted, so a
			// callout selected both directly and through its last leader is deleted once.
			this.DeleteLeaders(leaderSet);
			this.DeleteAnnotations(annotationSet);
			ModelDocument.DrawResume(true);
		}

		private void DeleteAnnotations(TypedPathedObjectSet<object> annotationSet) {

			if (annotationSet.Count == 0) {
				return;
			}
			var illustration = ModelDocument.ActiveSheet as ModelSheet3D;


			TransactionManager manager = ModelDocument.Application.TransactionManager;
			foreach (var pathedObj in annotationSet) {
				var anno = pathedObj.Object as Annotation;
				// Null entries and annotations already deleted earlier in this command are
				// skipped.
				if ((anno == null) || (anno._StorageState == StorageObjectStates.Deleted)) {
					continue;
				}
				// A detail view whose snapshot is the active trait layer can't be deleted. An
				// error dialog is shown and the method returns at once, so later annotations in
				// the set stay in place and the selection and highlight sets are not cleared.
				if (anno is DetailView && (anno as DetailView).DetailViewSnapshot == ModelDocument.ActiveModelSheet.TraitSystem.ActiveTraitLayer) {
					(new TaskDialog("CannotDeleteDetailVew")
					{
						AllowDialogCancellation = true,
						CommonButtons = TaskDialogCommonButtons.OK,
						DefaultButton = 1,
						MainIcon = TaskDialogIcon.Error,
						WindowTitle = Properties.Resources.FailedMessageDeleteTitle,
						MainInstruction = Properties.Resources.FailMessegeDeleteDetailViewMainInstruction,
						ContentText = Properties.Resources.FailMessegeDeleteViewMessege
					}).Show(base.Application.MDIParent.Window.Handle);
					return;
				}

				// Remove from all saved selections
				AnnotationUtility.UpdateSnapshotsForAnnotation(anno);
				// Snapshots and saved selections are updated before the annotation is marked
				// Deleted.
				this.RemoveFromSavedSelections(pathedObj);

				// The transaction is built, the annotation marked Deleted, and only then the
				// transaction started and committed, one per annotation.
				TransactionForDeleteAnnotation trans = new TransactionForDeleteAnnotation(manager, illustration.Model.ComponentDefinition.Annotations, anno);
				(anno as StorageObject)._StorageChangeState(StorageObjectStates.Deleted);
				manager.StartTransaction(ModelDocument, trans);
				trans.Commit();
			}
			// Every annotation in the set leaves the selection and highlight sets once, after the
			// loop.
			this.ModelDocument.SelectionSet.RemoveSet(annotationSet);
			this.ModelDocument.HighlightSet.RemoveSet(annotationSet);
		}

		private void RemoveFromSavedSelections(PathedObject pathedObj) {
			// The selection path is turned into a storage path relative to the active sheet; if
			// that yields null, no saved selection is touched.
			PathedStorageObject pso = PathedStorageObject.FromPathedObject(ModelDocument.ActiveSheet as IStorageObjectIdentified, pathedObj);
			if (pso == null) {
				return;
			}

			List<SavedSelection> savedSelections = ModelDocument.SavedSelectionSet.Query(new List<PathedObject> { pso });
			if (savedSelections != null && savedSelections.Count > 0) {
				TransactionManager manager = ModelDocument.Application.TransactionManager;
				// Each saved selection holding the object gets its own removal transaction, and
				// the item is removed before that transaction starts.
				foreach (SavedSelection savedSelection in savedSelections) {
					Transaction removeTransaction = new TransactionForRemoveSavedSelecionItem(manager, savedSelection, pso);
					savedSelection.Remove(pso);
					manager.StartTransaction(ModelDocument, removeTransaction);
					removeTransaction.Commit();
				}
			}
		}

		private void DeleteLeaders(TypedPathedObjectSet<object> leaderSet) {
			if (leaderSet.Count == 0) {
				return;
			}
			TransactionManager manager = ModelDocument.Application.TransactionManager;
			TypedPathedObjectSet<object> annotations = new TypedPathedObjectSet<object>();

			foreach (var item in leaderSet) {
				var leader = item.Object as Leader;
				// The callout and its leader list are read from each leader's own parent.
				var callout = leader.Parent as Callout;
				var leaders = callout.Leaders;
				var primaryLeader = leaders.PrimaryLeader;
				// Example: a callout has two leaders and both are selected. The first is removed,
				// leaving one leader, so the second fails this test and the callout is queued for
				// deletion instead.
				bool candelete = this.CanDelete(leaders, leader);
				if (candelete) {

					// The last argument records whether the removed leader was the primary one.
					Transaction trans = new TransactionForDeleteLeader(manager, this.ModelDocument, leaders, leader, leader == primaryLeader);
					leaders.RemoveLeader(leader);
					manager.StartTransaction(ModelDocument, trans);
					trans.Commit();
					AnnotationUtility.UpdateSnapshotsForAnnotation(leader.Parent as Annotation);
				} else {
					PathedObject pobj = new PathedObject(item);
					// The path is shortened to end at its enclosing Callout; if PopToLast returns
					// false, nothing is queued for this leader.
					if (pobj.PopToLast(typeof(Callout), true)) {
						annotations.Add(pobj);
					}
				}
			}
			// All selected leaders leave the selection and highlight sets, including those whose
			// callout is deleted instead.
			this.ModelDocument.SelectionSet.RemoveSet(leaderSet);
			this.ModelDocument.HighlightSet.RemoveSet(leaderSet);
			if (annotations.Count > 0) {
				this.DeleteAnnotations(annotations);
			}
		}

		private void CollectElements(out TypedPathedObjectSet<object> annotationSet, out TypedPathedObjectSet<object> leaderSet) {
			annotationSet = new TypedPathedObjectSet<object>();
			leaderSet = new TypedPathedObjectSet<object>();
			// The hash keeps an annotation reached through several selection paths from being
			// added twice; leaders are not de-duplicated.
			HashSet<object> hash = new HashSet<object>();
			foreach (var item in ModelDocument.SelectionSet) {
				var anno = item.Object as Annotation;
				if (anno != null && !hash.Contains(item.Object)) {
					annotationSet.Add(item);
					hash.Add(item.Object);
				} else {
					var leader = item.Object as Leader;
					// Leaders whose parent is not a callout, and any other selected object, are
					// ignored.
					if (leader != null && leader.Parent is Callout) {
						leaderSet.Add(item);
					}
				}
			}
		}
		/// <summary>
		/// A leader may be removed only if its callout has more than one leader, so a callout never
		/// loses its last leader; the whole callout is deleted instead.
		/// </summary>
		private bool CanDelete(Leaders parent, Leader leader) {
			if (parent.Count <= 1) {
				return false;
			}
			return true;
		}
		#endregion Methods
	}

}
