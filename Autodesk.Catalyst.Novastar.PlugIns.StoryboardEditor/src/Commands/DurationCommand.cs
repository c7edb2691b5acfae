/*
 * Applies one duration value from the execute context to every snapshot, transition and storyboard
 * entry in the storyboard selection set, all inside a single multi-transaction. When the value is
 * exactly zero and storyboard entries are selected, a dialog asks whether to hide those entries
 * instead of changing their duration. Each object change follows the same order: build its
 * transaction, add it to the multi-transaction, set the property, then commit.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
	/// <summary>
	///	Duration related: duration change, toggle visibility
	///  Snapshot and transition duration could be changed, each could have multiple selection.
	///  Storyboard only has one object in the selection set
	/// </summary>
	public class DurationCommand : Command
	{
		public DurationCommand(Application application): base(application)
		{
			this.UserName = Resources.ModifyDurationUserName;
		}

		#region Overriden Properties

		public override String UniqueIdentifier
		{
			get { return Globals.DurationCommand; }
		}

		/// <summary>
		/// Enabled only when the storyboard selection set exists and holds at least one object.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				if (this.Application == null || this.Application.ActiveDocument == null || this.Application.ActiveDocument.SelectionSets == null)
				{
					return false;
				}
	
				StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)this.Application.ActiveDocument.SelectionSets[HUDs.StoryboardEditor.STORYBOARD_SELECTION_SET_NAME];
				if (selectionSet != null && selectionSet.Count > 0)
				{
					return true;
				}
	
				return false;
			}
		}

		protected override void OnExecute()
		{
			//The ExecuteContext object will be the value related to the ribbon button control
			Double? value = this.GetExecuteContext();
			// A missing or non-double context aborts before any transaction is started.
			if (value == null)
			{
				return;
			}
			Double newValue = (Double)value;
			String commandName = this.UserName;

			//prompt
			Boolean toggleVisibl = false;
			List<StoryboardSequenceEntry> storyboardEnties; 
			List<Snapshot> snapshots;
			List<Transition> transitions;
			CollectEnties(out storyboardEnties, out snapshots, out transitions);

			// The prompt appears only for a value of exactly 0 with at least one storyboard entry
			// selected. For example, 0.0 shows the dialog and 2.5 does not.
			if (value == 0 && storyboardEnties.Count > 0)
			{
				toggleVisibl = this.PromptModifyDurationOpitions();
			}

			// The undo name switches to the status text only when hiding storyboard entries is the
			// whole change. A mixed selection keeps the duration name.
			if (toggleVisibl && snapshots.Count == 0 && transitions.Count == 0)
			{
				commandName = Resources.TxnModifyStatus;
			}

			TransactionManager tm = Application.TransactionManager;
			// One multi-transaction wraps every change below, so undo reverts them together.
			tm.StartMultiTransaction(this.Application.ActiveDocument, commandName, null);

			foreach (Snapshot snapshot in snapshots)
			{
				ChangeDurationForSnapshot(tm, snapshot, newValue);
			}

			foreach (Transition transition in transitions)
			{
				ChangeDurationForTransition(tm, transition, newValue);
			}

			foreach (StoryboardSequenceEntry entry in storyboardEnties)
			{
				// Choosing hide leaves the storyboard durations unchanged, while snapshots and
				// transitions still receive the value 0.
				if (toggleVisibl)
				{
					ToggleVisibilityForStoryboard(tm, entry);
				}
				else
				{
					ChangeDurationForStoryboard(tm, entry.Storyboard, newValue);
				}
			}

			tm.EndMultiTransaction();
		}

		#endregion

		private Double? GetExecuteContext()
		{
			//The ExecuteContext object will be the value related to the ribbon button control
			RibbonControl ribbonControl = this.ExecuteContext as RibbonControl;
			Double? value = null;
	
			//RibbonControl's tag will be type of double
			if (ribbonControl != null && ribbonControl.Tag != null)
			{
				// A non-null Tag takes precedence. A Tag that is not a double gives null here, and
				// ExecuteContext is not tried.
				value = ribbonControl.Tag as Double?;
			}
			else
			{
				// Reached when ExecuteContext is not a RibbonControl, or when it is one with a
				// null Tag. In that second case the result is null.
				value = this.ExecuteContext as Double?;
			}
			return value;
		}
	
		private void CollectEnties(out List<StoryboardSequenceEntry> storyboardEnties, out List<Snapshot> snapshots, out List<Transition> transitions)
		{
			storyboardEnties = new List<StoryboardSequenceEntry>();
			snapshots = new List<Snapshot>();
			transitions = new List<Transition>();

			StoryboardSelectionSet selSet = (StoryboardSelectionSet)this.Application.ActiveDocument.SelectionSets[HUDs.StoryboardEditor.STORYBOARD_SELECTION_SET_NAME];
			if (selSet == null || selSet.Count == 0)
			{
				return;
			}

			// Each object is classified by the first type it matches, and the continue statements
			// skip the later checks. Objects of any other type are ignored.
			foreach (TypedPathedObject<Object, Object> pO in selSet)
			{
				SnapshotSequenceEntry snapSSE = pO.Object as SnapshotSequenceEntry;
				if (snapSSE != null)
				{
					snapshots.Add(snapSSE.Snapshot);
					continue;
				}

				TransitionSequenceEntry transitionSSE = pO.Object as TransitionSequenceEntry;
				if (transitionSSE != null)
				{
					transitions.Add(transitionSSE.Transition);
					continue;
				}

				StoryboardSequenceEntry storyboardSSE = pO.Object as StoryboardSequenceEntry;
				if (storyboardSSE != null)
				{
					storyboardEnties.Add(storyboardSSE);
				}
			}
		}

		/// <summary>
		/// Returns true only when the Toggle button is chosen. Cancellation is disabled, so the
		/// dialog closes through one of the two buttons, and Toggle is the default.
		/// </summary>
		private Boolean PromptModifyDurationOpitions()
		{
			const int Process = 1001;
			const int Toggle = 1002;
			
			TaskDialog durationInfo = new TaskDialog("Prompt Options");
			durationInfo.MainIcon = TaskDialogIcon.Warning;
			durationInfo.WindowTitle = Resources.ModifyDurationPromptMessageTitle;
			durationInfo.MainInstruction = Resources.ModifyDurationPromptMessageMainInstruction;
			durationInfo.UseCommandLinks = true;
			durationInfo.AllowDialogCancellation = false;
			
			TaskDialogButton process = new TaskDialogButton(Process, Resources.ProcesModifyOption);
			durationInfo.Buttons.Add(process);
			
			TaskDialogButton toggle = new TaskDialogButton(Toggle, Resources.ToggleVisibilityOption);
			durationInfo.Buttons.Add(toggle);
			
			durationInfo.DefaultButton = toggle.ButtonId;
			// The dialog is owned by the application's MDI parent window.
			IntPtr wndHandle = Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
			if (durationInfo.Show(wndHandle) == toggle.ButtonId)
			{
				return true;
			}
			
			return false;
		}
		
		private static void ChangeDurationForSnapshot(TransactionManager tm, Snapshot snapshot, Double newValue)
		{
			TransactionForSnapshot transSnapshot = new TransactionForSnapshot(tm, snapshot);
			tm.AddToMultiTransaction(transSnapshot);
			snapshot.Duration = newValue;
			transSnapshot.Commit();
		}
		
		private static void ChangeDurationForTransition(TransactionManager tm, Transition transition, Double newValue)
		{
			TransactionForTransition transTransition = new TransactionForTransition(tm, transition);
			tm.AddToMultiTransaction(transTransition);
			transition.Duration = newValue;
			transTransition.Commit();
		}
		
		private static void ChangeDurationForStoryboard(TransactionManager tm, Storyboard storyboard, Double newValue)
		{
			Transaction transTransStorybd = new TransactionForStoryboard(tm, storyboard);
			tm.AddToMultiTransaction(transTransStorybd);
			storyboard.Duration = newValue;
			transTransStorybd.Commit();
		}

		private static void ToggleVisibilityForStoryboard(TransactionManager tm, StoryboardSequenceEntry storyboardEntry)
		{
			Transaction transStorybdEntry = new TransactionForStoryboardSequenceEntry(tm, storyboardEntry);
			tm.AddToMultiTransaction(transStorybdEntry);
			// The entry is always set hidden, never flipped back to visible.
			storyboardEntry.Visible = false;
			transStorybdEntry.Commit();
		}
	}
}
