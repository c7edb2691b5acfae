using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
	/// <summary>
	/// Single Outcome
	/// </summary>
    public class OutcomeDialog
	{
		private Autodesk.Catalyst.UI.Controls.Utility.OutcomeDialog mOutcomeDialog;
		/// <summary>
		/// Set when a graphics card error is found and never cleared. If this instance is reused,
		/// it stays on for later dialogs.
		/// </summary>
		private bool mShowUISoftwareRendering = false;
		private string mActiveCommandName = string.Empty;
		private string mHelpTopic = string.Empty;

		public OutcomeDialog()
		{
		}

		public string ActiveCommandName
		{
			get { return mActiveCommandName; }
			set { mActiveCommandName = value; }
		}

		public string HelpTopic
		{
			get { return mHelpTopic; }
			set { mHelpTopic = value; }
		}

		public DialogResult ShowDialog(Outcome outcome)
		{
			return ShowDialog(outcome, true);
		}

		public DialogResult ShowDialog(Outcome outcome, bool showHelp)
		{
			// Only the direct inner outcomes are scanned, not the outcome itself or deeper levels.
			List<Outcome> outcomes = outcome.InnerOutcomes;
			if (outcomes.Count > 0)
			{
				// Search through the Outcomes to find certain types of outcomes.
				foreach (Outcome container in outcomes)
				{
					// Look for GraphicsCardErrorOutcome outcomes
					if (container is GraphicsCardErrorOutcome)
					{
						// Pop up the UI software rendering help message.
						mShowUISoftwareRendering = true;
						// A graphics card error forces help on even when the caller passed false.
						showHelp = true;
						break;
					}
				}
			}

			// Establish a new dialog, get it's result and return it.
			mOutcomeDialog = new Utility.OutcomeDialog(outcome);
			if (!showHelp)
			{
				mOutcomeDialog.HideHelp();
			}
			// Attached for the length of the modal call only. A new delegate for the same method
			// and target compares equal, so the -= below removes this one.
			mOutcomeDialog.OnShowHelp += new EventHandler(mOutcomeDialog_OnShowHelp);

			string applicationName = Components.Framework.Objects.Application.ApplicationInstance.ApplicationInformation.Name;
			// Without a command name, the dialog keeps its own title.
			if (!string.IsNullOrEmpty(ActiveCommandName))
			{
				mOutcomeDialog.Text = string.Format(Properties.Resources.OutcomeDialogTitle, applicationName, ActiveCommandName);
			}

			DialogResult result = mOutcomeDialog.ShowDialog();
			mOutcomeDialog.OnShowHelp -= new EventHandler(mOutcomeDialog_OnShowHelp);

			return result;
		}

		private void mOutcomeDialog_OnShowHelp(object sender, EventArgs e)
		{
			// Do we need to give the UI software rendering help?
			if (mShowUISoftwareRendering)
			{
				// The software rendering help comes before the online help topic.
				mOutcomeDialog.ShowUISoftwareRendering();
			}

			// Display help if supplied
			Components.Framework.Objects.Application.ApplicationInstance.ServiceManager.OnlineHelpService.ShowHelp(HelpTopic);
		}
	}

	/// <summary>
	/// Custom header cell that renders an image as the column value regardless
	/// of whether the data source is bound.
	/// </summary>
	internal class DataGridViewImageColumnHeaderCell : DataGridViewColumnHeaderCell
	{
		/// <summary>
		/// Use to default image rendering.
		/// </summary>
		public DataGridViewImageColumnHeaderCell()
			: base()
		{
		}

		/// <summary>
		/// Renders standard header image.
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// The base paints background and border first, so the image is drawn on top.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

			// With no value, only the standard header is painted.
			if (this.Value == null)
			{
				return;
			}

			// Icon is tested separately because it is not an Image. Other value types get only the
			// base painting.
			if (this.Value is Icon)
			{
				Size imageSize = (this.Value as Icon).Size;
				Point point = new Point();
				// Centres with integer division. Example: cell X 10, width 100, icon 16 gives 10 +
				// (50 - 8) = 52.
				point.X = cellBounds.Location.X + ((cellBounds.Width / 2) - (imageSize.Width / 2));
				point.Y = cellBounds.Location.Y + ((cellBounds.Height / 2) - (imageSize.Height / 2));

				graphics.DrawIcon(this.Value as Icon, point.X, point.Y);
			}
			else if (this.Value is Image)
			{
				Size imageSize = (this.Value as Image).Size;
				Point point = new Point();
				point.X = cellBounds.Location.X + ((cellBounds.Width / 2) - (imageSize.Width / 2));
				point.Y = cellBounds.Location.Y + ((cellBounds.Height / 2) - (imageSize.Height / 2));

				graphics.DrawImage(this.Value as Image, point.X, point.Y);
			}
		}
	}
}
