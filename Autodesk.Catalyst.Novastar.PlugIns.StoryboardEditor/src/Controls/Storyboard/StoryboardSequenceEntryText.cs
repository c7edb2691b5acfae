/*
 * Abstract overlay control that shows a sequence entry's storyboard name in an in-place edit box
 * and writes edits back through undoable transactions. The owning StoryboardSequenceEntryControl
 * supplies the selection state, the name, selection and the context menu; PerformLayout copies
 * these into the edit box before each draw. Subclasses choose the edit-mode image through
 * SetInplaceEditImage, which the base constructor calls, so it runs before the subclass
 * constructor body. When editing ends, one selected entry is renamed in one transaction, while
 * several are renamed together in one multi-transaction.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using StoryboardEditor = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard
{
    using Components = Autodesk.Catalyst.Components;
	/// <summary>
	/// The text showing within in-place edit control.
	/// It handles the text change event and does the transaction for each selected entry
	/// </summary>
	public abstract class StoryboardSequenceEntryText : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
	{
		#region Constants
		/// <summary>
		/// Undo names: the first is for a single rename, the second for a rename across several
		/// selected entries.
		/// </summary>
		private static readonly string UNDONAME = StoryboardEditor.Properties.Resources.TxnModifyStoryboardName;
		private static readonly string UNDONAMEMULTI = StoryboardEditor.Properties.Resources.TxnModifyMultiNames;
		#endregion

		#region Controls
		protected Components.OverlayControls.Controls.InPlaceEditControl mInPlaceEditControl;
		private StoryboardSequenceEntryControl mStoryboardSequenceEntryControl;
		#endregion

		#region Properties
		public override string UniqueIdentifier
		{
			get { return StoryboardEditor.PlugIn.Globals.StoryboardThumbnailText; }
		}
		#endregion

		#region Constructors
		public StoryboardSequenceEntryText(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntryControl storyboardThumbnail)
			: base(headsUpDisplay)
		{
			// Has to be set before InitializeInPlaceEditControl, which reads the entry's
			// storyboard name through this field.
			this.mStoryboardSequenceEntryControl = storyboardThumbnail;
			this.SetImages(
				StoryboardEditor.PlugIn.Statics.StoryboardTVNameNormalHighlighted,
				StoryboardEditor.PlugIn.Statics.StoryboardTVNameNormal);
			this.InitializeInPlaceEditControl();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Specifies the image that the inplace edit control for this
		/// sequence entry text will use when it is in edit mode
		/// </summary>
		protected abstract void SetInplaceEditImage();

		/// <summary>
		/// The edit box fills this control's Extents exactly, and its text is reassigned only when
		/// it differs from the storyboard name.
		/// </summary>
		public void PerformLayout()
		{
			this.mInPlaceEditControl.Selected = this.mStoryboardSequenceEntryControl.Selected;

			this.mInPlaceEditControl.Extents = this.Extents;
			this.mInPlaceEditControl.MaxWidth = this.Extents.Width;

			if (this.mInPlaceEditControl.Text != this.mStoryboardSequenceEntryControl.Storyboard.Name)
			{
				this.mInPlaceEditControl.Text = this.mStoryboardSequenceEntryControl.Storyboard.Name;
			}
		}

		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
			if (modelContext != null)
			{
				this.PerformLayout();

				if (this.mInPlaceEditControl != null)
				{
					modelContext.PushHitTestItem(this.mInPlaceEditControl);
					this.mInPlaceEditControl.Draw(context);
					modelContext.PopHitTestItem();
				}
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// With no storyboard selection set, nothing is renamed. With 0 or 1 selected, only this
		/// control's entry is renamed, and only if the name changed. With more, every selected
		/// snapshot entry gets the text as DisplayName and every storyboard entry gets it as Name;
		/// three such entries give three sub-transactions under one undo step.
		/// </summary>
		private void mInPlaceEditControl_TextEndEdit(object sender, System.EventArgs e)
		{
			StoryboardSelectionSet selectionSet
				 = (StoryboardSelectionSet)this.HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];

			// We are just checking for selection sets here.
			if (selectionSet == null)
			{
				return;
			}

			if (selectionSet.Count <= 1)
			{
				StoryboardSequenceEntry entry = this.mStoryboardSequenceEntryControl.SequenceEntry as StoryboardSequenceEntry;

				if (entry != null && entry.Storyboard != null && entry.Storyboard.Name != this.mInPlaceEditControl.Text)
				{
					TransactionManager transactionManager = this.HeadsUpDisplay.Application.TransactionManager;
					TransactionForStoryboard transaction = new TransactionForStoryboard(transactionManager, entry.Storyboard);

					transaction.UserName = UNDONAME;

					// The transaction starts before Name is set so the change is recorded, and
					// Commit follows the change.
					this.HeadsUpDisplay.Application.TransactionManager.StartTransaction(this.HeadsUpDisplay.Document, transaction);

					entry.Storyboard.Name = this.mInPlaceEditControl.Text;

					transaction.Commit();
				}
			}
			else
			{
				TransactionManager transactionManager = this.HeadsUpDisplay.Application.TransactionManager;

				transactionManager.StartMultiTransaction(this.HeadsUpDisplay.Document, UNDONAMEMULTI, null, false);

				// Selected objects that are neither snapshot nor storyboard entries are skipped.
				foreach (PathedObject pathedObject in selectionSet)
				{
					SnapshotSequenceEntry snapshotSequenceEntry = pathedObject.Object as SnapshotSequenceEntry;

					if (snapshotSequenceEntry != null)
					{
						TransactionForSnapshot transaction = new TransactionForSnapshot(transactionManager, snapshotSequenceEntry.Snapshot);

						// Each sub-transaction joins the multi-transaction before its object is
						// modified.
						transactionManager.AddToMultiTransaction(transaction, false);

						snapshotSequenceEntry.Snapshot.DisplayName = mInPlaceEditControl.Text;

						transaction.Commit();
					}

					StoryboardSequenceEntry storyboardSequenceEntry = pathedObject.Object as StoryboardSequenceEntry;

					if (storyboardSequenceEntry != null)
					{
						TransactionForStoryboard transaction = new TransactionForStoryboard(transactionManager, storyboardSequenceEntry.Storyboard);

						transactionManager.AddToMultiTransaction(transaction, false);

						storyboardSequenceEntry.Storyboard.Name = mInPlaceEditControl.Text;

						transaction.Commit();
					}
				}

				// Closes the group after the loop, so all renames undo as one step.
				transactionManager.EndMultiTransaction();
			}
		}

		/// <summary>
		/// The first left click selects the owner; a later click on a selected owner starts inline
		/// editing.
		/// </summary>
		private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
		{
			if (context.MouseEventArgs.Button == MouseButtons.Left)
			{
				// Select if not selected, otherwise just allow subsequent clicking to turn inline edit on and off.
				if (!this.mStoryboardSequenceEntryControl.Selected)
				{
					this.mStoryboardSequenceEntryControl.Select();
				}
				else
				{
					this.mInPlaceEditControl.BeginEdit();
				}
			}
		}

		/// <summary>
		/// A right click selects the owner if needed, then shows the owner's context menu.
		/// </summary>
		private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
		{
			if (context.MouseEventArgs.Button == MouseButtons.Right)
			{
				if (!this.mStoryboardSequenceEntryControl.Selected)
				{
					this.mStoryboardSequenceEntryControl.Select();
				}

				this.mStoryboardSequenceEntryControl.ShowContextMenu();
			}
		}
		#endregion Event Handlers

		#region Helper Methods
		/// <summary>
		/// Create a inplace edit control for the
		/// storyboard name that can be edit on the fly
		/// </summary>
		private void InitializeInPlaceEditControl()
		{
			this.mInPlaceEditControl = new Components.OverlayControls.Controls.InPlaceEditControl(this.HeadsUpDisplay);
			// The owner's SequenceEntry has to be a StoryboardSequenceEntry with a Storyboard at
			// this point, since the result of the as-cast is dereferenced.
			this.mInPlaceEditControl.Text = (this.mStoryboardSequenceEntryControl.SequenceEntry as StoryboardSequenceEntry).Storyboard.Name;
			this.mInPlaceEditControl.Readonly = false;
			this.mInPlaceEditControl.SizeFixed = true;
			this.mInPlaceEditControl.Alignment = TextAlignment.Center;
			this.mInPlaceEditControl.VerticalAlignment = VerticalTextAlignment.Center;
			// Subclass hook that sets the edit-mode image.
			this.SetInplaceEditImage();
			this.mInPlaceEditControl.UniqueIdentifier = this.UniqueIdentifier;

			// Specify border, so selection setting is handled going forward.
			this.mInPlaceEditControl.Border = new Margins(2, 2, 0, 2);

			// Initialize event handlers
			AdviseEditControlEvents();
		}

		/// <summary>
		/// Whenver the control is created, make sure to call Advise
		/// </summary>
		private void AdviseEditControlEvents()
		{
			// Only three handlers are hooked here; this control does no per-change validation.
			this.mInPlaceEditControl.TextEndEdit +=
				new EventHandler(this.mInPlaceEditControl_TextEndEdit);
			this.mInPlaceEditControl.Click +=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_Click);
			this.mInPlaceEditControl.MouseUp +=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_MouseUp);
		}

		/// <summary>
		/// When destroying this control, make sure to call Unadvise
		/// </summary>
		private void UnAdviseEditControlEvents()
		{
			// Removes the same three handlers added in AdviseEditControlEvents.
			this.mInPlaceEditControl.TextEndEdit -=
				new EventHandler(this.mInPlaceEditControl_TextEndEdit);
			this.mInPlaceEditControl.Click -=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_Click);
			this.mInPlaceEditControl.MouseUp -=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_MouseUp);
		}
		#endregion Helper Methods
	}
}
