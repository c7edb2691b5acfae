/*
 * Makes a snapshot sequence entry the active one on the illustration sheet. It picks the entry
 * from the storyboard editor HUD item under the mouse cursor, and otherwise from the last object
 * in the storyboard selection set. The change is recorded as a snapshot-activation transaction
 * inside a multi-transaction, which is opened and closed here only when none is already running.
 * Afterwards the scope edit manager singleton is moved to snapshot-only scope, through the
 * editor's action view when that view is active.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Transactions;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
	public class ActivateSnapshotCommand : CommandForStoryboardEditor
	{
		public ActivateSnapshotCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
			: base(application)

		{
			this.UserName = Resources.ActivateSnapshotUserName;
		}

		public override string UniqueIdentifier
		{
			get
			{
				return Globals.ActivateSnapshotCommand;
			}
		}

		public override bool IsExclusive()
		{
			return true;
		}

		public override bool IsInterrupting()
		{
			return true;
		}

		protected override void OnExecute()
		{
			HUDs.StoryboardEditor storyboardEditor = null;

			SnapshotSequenceEntry snapshotSequenceEntry = null;

			//control selected
			if (this.IllustrationDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null &&
				this.IllustrationDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay is HUDs.StoryboardEditor)
			{
				storyboardEditor = this.IllustrationDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as HUDs.StoryboardEditor;
				
				// Cursor.Position is in screen coordinates, so it is mapped into the MDI child's
				// client space and then through Occupies into the point that GetHitItem tests
				// against.
				Point cursorPosition = Cursor.Position;
				Point cursorPointInMDIChild = this.IllustrationDocument.DefaultWindow.MDIChild.PointToClientWindow(cursorPosition);
				Point occupyPnt = Point.Empty;
				storyboardEditor.Occupies(cursorPointInMDIChild, out occupyPnt);
				HeadsUpDisplayItem hitItem = storyboardEditor.GetHitItem(occupyPnt);

				if (hitItem != null)
				{
					// Thumbnail and detail images both resolve to the same entry through their
					// SnapshotSequenceEntryControl; any other hit item leaves the entry null, so
					// the selection set is used instead.
					if (hitItem is SnapshotThumbnailImage)
					{
						SnapshotThumbnailImage snapshotThumbnail = hitItem as SnapshotThumbnailImage;
						snapshotSequenceEntry = snapshotThumbnail.SnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;
					}
					else if (hitItem is SnapshotDetailImage)
					{
						SnapshotDetailImage snapshotDetailImage = hitItem as SnapshotDetailImage;
						snapshotSequenceEntry = snapshotDetailImage.SnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;
					}
				}
			}

			// this is for ribbon control
			if (snapshotSequenceEntry == null)
			{
				StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)this.Application.ActiveDocument.SelectionSets[HUDs.StoryboardEditor.STORYBOARD_SELECTION_SET_NAME];
				if (selectionSet.Count > 0)
				{
					// The last selected object wins: with three selected objects, index 2 is used.
					// If that object is not a snapshot entry, the command stops at the next check.
					snapshotSequenceEntry = selectionSet[selectionSet.Count - 1].Object as SnapshotSequenceEntry;
				}
			}

			if (snapshotSequenceEntry == null)
			{
				return;
			}

			// Re-activating the entry that is already active records no transaction, but the scope
			// update below still runs.
			if (IllustrationSheet.ActiveSnapshotSequenceEntry != snapshotSequenceEntry)
			{
				//start a multitransaction if necessary
				TransactionManager tm = this.Application.TransactionManager;
				// When an outer multi-transaction is already open, the activation joins it, so a
				// single undo covers both.
				bool wasInMultiTransaction = tm.IsMultiTransaction();

				if (!wasInMultiTransaction)
				{
					// The undo title names the entry that was active before the change.
					tm.StartMultiTransaction(this.IllustrationDocument, this.UserName + " " + this.IllustrationSheet.ActiveSnapshotSequenceEntry.Title);
				}

				// The transaction is built with the old active entry before the assignment below.
				// It must be created and added first, then the entry assigned, then the
				// transaction committed.
				TransactionForSnapshotActivation tsa = new TransactionForSnapshotActivation(tm, IllustrationSheet.ActiveSnapshotSequenceEntry);
				tm.AddToMultiTransaction(tsa);
				IllustrationSheet.ActiveSnapshotSequenceEntry = snapshotSequenceEntry;
				tsa.Commit();

				if (!wasInMultiTransaction)
				{
					//stop a multitransaction if necessary
					tm.EndMultiTransaction();
				}
			}

			// update scope edit manager with the selected sequence snapshot entry
			if (ScopeEditManager.ScopeEditManager.Instance != null &&
				ScopeEditManager.ScopeEditManager.Instance.CurrentScopeEditType != ScopeEditType.SnapshotOnly)
			{
				// storyboardEditor is null when the entry came from the selection set, so that
				// path always takes the SnapshotActive branch.
				StoryboardActionView actionView = storyboardEditor != null ? storyboardEditor.ActiveView as StoryboardActionView : null;
				if (actionView != null)
				{
					// The manager records the current scope type before the editor is switched to
					// SnapshotOnly.
					ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditManager.ScopeEditManager.Instance.CurrentScopeEditType);
					storyboardEditor.ScopeEditType = ScopeEditType.SnapshotOnly;
				}
				else
				{
					ScopeEditManager.ScopeEditManager.Instance.SnapshotActive();
				}
			}
		}
	}
}
