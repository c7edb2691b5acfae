/*
 * A modeless dialog lists one view's style instances (layers) in a grid and lets the user change
 * visibility, color, weight, line type and opacity. Every change runs an application command with
 * a StyleData context that holds the chosen value, the row's TwoDStyleInstance and the owning
 * view. EditLayers runs the start-layer-manager command before showing the form. When the form
 * closes it runs the commit command if DialogResult is OK, otherwise the cancel command. A cell
 * click stores the row in currentInstance, and each menu handler takes and clears it. Form
 * keyboard shortcuts are switched off while a popup menu is open and come back 300 ms after it
 * closes.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using Autodesk.Catalyst.UI.Common.Utility;

#endregion

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.UI
{
  public class LayerForm : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
	{
		/// <summary>
		/// Bundles the arguments for EditFormShow, which takes a plain object; any other argument
		/// type makes EditFormShow return without showing anything.
		/// </summary>
		public class EditLayerData
		{
			public IllustrationDocument Doc {get; set;}
			public TwoDViewInstance LayerOwner {get; set;}
			public IEnumerable<KeyValuePair<string, TwoDStyleInstance>> StyleInstances {get; set;}
		}

		private readonly IllustrationDocument mDocument;
		/// <summary>
		/// Set by StyleGrid_CellClick and cleared by each menu or combo handler before its command
		/// runs, so one click feeds at most one command.
		/// </summary>
		private TwoDStyleInstance currentInstance;
		/// <summary>
		/// Set in the constructor and read by LayerForm_FormClosed to pick commit or cancel. It is
		/// cleared afterwards, so a second FormClosed runs no command.
		/// </summary>
		private bool mInTransaction;
		/// <summary>
		/// The view whose layers are shown. It goes into every StyleData, lets UpdateLayerData skip
		/// reloading the same owner, and is reset to null on close.
		/// </summary>
		private TwoDViewInstance mViewInstance;
		private List<TypeMenuData> mTypes;
		/// <summary>
		/// True routes line-type picking through CboTypes, false through the MnuType menu.
		/// InitializeTypeCbo reads it during construction, so the value must already be set by
		/// then.
		/// </summary>
		private bool useCboForTypes;

		private IContainer components;
		private Panel PnlButtons;
		private Button BtnCancel;
		private DataGridView StyleGrid;
		private BindingSource twoDStyleInstanceBindingSource;
		private ContextMenuStrip MnuWeight;
		private ContextMenuStrip MnuType;
		private ContextMenuStrip MnuColor;
		private ComboBox CboTypes;
		private Button buttonHelp;
		private Button BtnOK;
		/// <summary>
		/// A one-shot delay (Interval 300 ms) that re-enables key handling after a menu closes; see
		/// Timer_Tick.
		/// </summary>
		private System.Windows.Forms.Timer Timer;
		private ContextMenuStrip MnuOpacity;
		private StatusStrip statusStrip1;
		private DataGridViewTextBoxColumn columnVisible;
		private DataGridViewTextBoxColumn columnName;
		private DataGridViewTextBoxColumn LineOpacity;
		private DataGridViewButtonColumn columnColor;
		private DataGridViewTextBoxColumn columnScale;
		private DataGridViewTextBoxColumn columnLineType;
		private DataGridViewTextBoxColumn columnWeight;
		private DataGridViewTextBoxColumn columnDescription;

		private LayerForm(IllustrationDocument doc)
		{
			InitializeComponent();
			// The default of Cancel means closing by any path other than OK or Enter makes
			// FormClosed run the cancel command.
			DialogResult = DialogResult.Cancel;
			BtnCancel.Text = Resources.LayerCancel;
			BtnOK.Text = Resources.LayerOK;
			buttonHelp.Image = HelpTopicImage;
			StyleGrid.AllowUserToResizeRows = false;

			columnName.HeaderText = Resources.LayerColName;
			columnDescription.HeaderText = Resources.LayerColDesscription;
			columnColor.HeaderText = Resources.LayerColColor;
			columnVisible.HeaderText = Resources.LayerColVisiblie;
			columnScale.HeaderText = Resources.LayerColLineScale;
			columnWeight.HeaderText = Resources.LayerColLineWeight;
			columnLineType.HeaderText = Resources.LayerColLineType;
			LineOpacity.HeaderText = Resources.OpacityCaption;
			Text = Resources.LayerTitle;

			InitializeWeightGui();
			InitializeColorGui();
			InitializeTypeCbo();
			InitializeOpacity();

			mDocument = doc;
			// The form treats the layer-manager transaction as open; FormClosed ends it with
			// commit or cancel.
			mInTransaction = true;
			// Both subscriptions are removed in the finally block of LayerForm_FormClosed, so they
			// live exactly as long as the open form.
			doc.Application.EventManager.DocumentEvents.OnDocumentEventClosed += OnPublisherDocumentClose;
			doc.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += ApplicationKeyboardPress;
		}

		/// <summary>
		/// The start command must run before the form exists, because every edit command and the
		/// final commit or cancel assume the layer-manager transaction is open.
		/// </summary>
		public static void EditLayers(IllustrationDocument doc, TwoDViewInstance layerOwner, IEnumerable<KeyValuePair <string, TwoDStyleInstance>> styleInstances)
		{
			var editLayerData = new EditLayerData { Doc = doc, LayerOwner = layerOwner, StyleInstances = styleInstances };
			doc.Application.CommandManager.Commands[CommandStartLayerManager.ID].Execute();
			EditFormShow(editLayerData);
		}

		/// <summary>
		/// Show is modeless, so this method returns at once; commit or cancel happens later in
		/// FormClosed. When the parent is minimized, the centering is skipped and the default
		/// position stays. Example: parent at X=100 and 1000 wide with a 400-wide form gives Left =
		/// 100 + 500 - 200 = 400.
		/// </summary>
		public static void EditFormShow(object data)
		{
			var editLayerData = data as EditLayerData;
			if (editLayerData == null)
				return;
			var clientWindow = editLayerData.Doc.Application.MDIParent;
			var form = new LayerForm(editLayerData.Doc);
			if (clientWindow.WindowState != FormWindowState.Minimized)
			{
				form.Left = clientWindow.Location.X + clientWindow.Size.Width / 2 - form.Size.Width / 2;
				form.Top = clientWindow.Location.Y + clientWindow.Size.Height / 2 - form.Size.Height / 2;
			}
			form.UpdateLayerData(editLayerData.LayerOwner, editLayerData.StyleInstances);

			form.Show(clientWindow.Window);
		}

		/// <summary>
		/// Each item's Tag holds the weight that OnWeightMenuClick passes as the StyleData value.
		/// </summary>
		private void InitializeWeightGui()
		{
			MnuWeight.Items.Clear();
			foreach (var wmd in Ribbon.Context.Utilities.WeightMenuList)
			{
				var mi = MnuWeight.Items.Add(wmd.Display, wmd.Icon.ToBitmap(), OnWeightMenuClick);
				mi.Tag = wmd.Weight;
			}
		}

		/// <summary>
		/// Each item's Tag holds the opacity that OnOpacityMenuClick passes on.
		/// </summary>
		private void InitializeOpacity()
		{
			MnuOpacity.Items.Clear();
			foreach (var omd in Ribbon.Context.Utilities.OpacityMenuList)
			{
				var mi = MnuOpacity.Items.Add(omd.Display);
				mi.Image = omd.Icon.ToBitmap();
				mi.Click += OnOpacityMenuClick;
				mi.Tag = omd.Opacity;
			}
		}

		/// <summary>
		/// Both paths sort by Display. The combo gets the TypeMenuData values directly; menu items
		/// carry the TypeMenuData in Tag for OnTypeMenuClick.
		/// </summary>
		private void InitializeTypeCbo()
		{
			if (useCboForTypes)
			{
				var data = from typeDataItem in Ribbon.Context.Utilities.TypeMenuList
					orderby typeDataItem.Value.Display
					select typeDataItem.Value;
				mTypes = data.ToList();
				CboTypes.DataSource = mTypes;
				return;
			}
			MnuType.Items.Clear();
			var dataItems = from typeDataItem in Ribbon.Context.Utilities.TypeMenuList
				orderby typeDataItem.Value.Display
				select typeDataItem;
			foreach (var kvp in dataItems)
			{
				var mi = MnuType.Items.Add(kvp.Value.Display, null, OnTypeMenuClick);
				mi.Tag = kvp.Value;
			}
		}

		/// <summary>
		/// Tag is the Color key. A key equal to Color.Empty makes OnColorMenuClick open a
		/// ColorDialog instead of applying the color directly.
		/// </summary>
		private void InitializeColorGui()
		{
			MnuColor.Items.Clear();
			foreach (var kvp in PresetColorUtil.PresetColorsPlusMore)
			{
				ToolStripItem mi = MnuColor.Items.Add(kvp.Value, PresetColorUtil.CreateColorBitmap(kvp.Key), OnColorMenuClick);
				mi.Tag = kvp.Key;
			}
		}

		private void OnWeightMenuClick(object sender, EventArgs e)
		{
			try
			{
				var lCurrent = currentInstance;
				currentInstance = null; // Prevent the control from calling the handler if it loses focus when a menu is activated.
				if (lCurrent == null) return;
				var item = sender as ToolStripItem;
				if (item == null) return;
				RunCommand(CommandForLayerWeight.ID, new StyleData(item.Tag, lCurrent, mViewInstance));
			}
			catch (Exception)
			{
			}
			// Early returns inside the try exit the method, so the repaint happens only after a
			// command ran or threw.
			StyleGrid.Invalidate();
		}

		private void OnOpacityMenuClick(object sender, EventArgs e)
		{
			try
			{
				var lCurrent = currentInstance;
				currentInstance = null; // Prevent the control from calling the handler if it loses focus when a menu is activated.
				if (lCurrent == null) return;
				var item = sender as ToolStripItem;
				if (item == null) return;
				RunCommand(CommandForLayerOpacity.ID, new StyleData(item.Tag, lCurrent, mViewInstance));
			}
			catch (Exception)
			{
			}
			StyleGrid.Invalidate();
		}

		private void OnColorMenuClick(object sender, EventArgs e)
		{
			try
			{
				var lCurrent = currentInstance;
				currentInstance = null; // Prevent the control from calling the handler if it loses focus when a menu is activated.
				if (lCurrent == null) return;
				var item = sender as ToolStripItem;
				if (item == null) return;
				// A Tag that is not a Color throws here and is swallowed by the catch, so nothing
				// changes.
				var color = (Color) item.Tag;
				if (color == Color.Empty)
				{
					// Stopping the timer keeps a pending Tick from restoring shortcuts while the
					// modal ColorDialog is up.
					Timer.Stop(); // leave the menu open while the color dialog is showing
					Mnu_Opened(null, null); // turn off shortcut keys for the menu
					var cd = new ColorDialog {CustomColors = CustomColors.ColorArray};
					var result = cd.ShowDialog(this);
					// On cancel or an empty color, Mnu_Closed restarts the timer so shortcuts
					// return without running a command.
					if (result != DialogResult.OK || cd.Color == Color.Empty)
					{
						Mnu_Closed(null, null);
						return;
					}
					// The dialog's custom colors are stored back, so the next ColorDialog starts
					// with them.
					CustomColors.ColorArray = cd.CustomColors;
					RunCommand(CommandForLayersColor.ID, new StyleData(cd.Color, lCurrent, mViewInstance));
					Mnu_Closed(null,null); // turn on shortcut keys for the menu since the dialog is dismissed
				}
				else
				{
					RunCommand(CommandForLayersColor.ID, new StyleData(item.Tag, lCurrent, mViewInstance) {ParentWindow=null});
				}
			}
			catch (Exception)
			{
			}
			StyleGrid.Invalidate();
		}

		private void OnTypeMenuClick(object sender, EventArgs e)
		{
			try
			{
				var lCurrent = currentInstance;
				currentInstance = null; // Prevent the control from calling the handler if it loses focus when a menu is activated.
				if (lCurrent == null) return;
				var item = sender as ToolStripItem;
				if (item == null) return;
				var md = item.Tag as TypeMenuData;
				if (md == null) return;
				// The menu path passes both the line-type value and its EnumValue as LineStyle.
				RunCommand(CommandForLayerType.ID, new StyleData(md.Value, lCurrent, mViewInstance) { LineStyle = md.EnumValue });
			}
			catch (Exception)
			{
			}
			StyleGrid.Invalidate();
		}

		/// <summary>
		/// Calls from other threads are marshaled with a synchronous Invoke. A null styleInstances
		/// still records the new owner but leaves the grid empty. Only the dictionary values are
		/// shown, in enumeration order, and the new list replaces the grid's DataSource.
		/// </summary>
		private void UpdateLayerData(TwoDViewInstance layerOwner, IEnumerable<KeyValuePair <string, TwoDStyleInstance>> styleInstances)
		{
			if (InvokeRequired)
			{
				Action<TwoDViewInstance, IEnumerable<KeyValuePair<string, TwoDStyleInstance>>> lDg = UpdateLayerData;
				Invoke(lDg, new object[] {layerOwner, styleInstances});
				return;
			}
			if (layerOwner == mViewInstance) return;
			mViewInstance = layerOwner;
			twoDStyleInstanceBindingSource.Clear();
			if (styleInstances == null) return;
			
			var newList = new SortableGridList<TwoDStyleInstance>();
			foreach (var kvp in styleInstances)
			{
				newList.Add(kvp.Value);
			}
			StyleGrid.DataSource = newList;
		}

		/// <summary>
		/// Header clicks arrive with RowIndex -1 and are ignored. currentInstance is set for a
		/// click in any column, including columns that open no menu. Each menu opens at the
		/// bottom-left corner of the clicked cell.
		/// </summary>
		private void StyleGrid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (e.RowIndex < 0)
					return;

				currentInstance = StyleGrid.Rows[e.RowIndex].DataBoundItem as TwoDStyleInstance;
				if (currentInstance == null)
					return;

				if (e.ColumnIndex == columnColor.Index)
				{
					var cellRect = StyleGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
					MnuColor.Show(StyleGrid, cellRect.Left, cellRect.Bottom);
				}
				else if (e.ColumnIndex == columnWeight.Index)
				{
					var cellRect = StyleGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
					MnuWeight.Show(StyleGrid, cellRect.Left, cellRect.Bottom);
				}
				else if (e.ColumnIndex == columnVisible.Index)
				{
					try
					{
						var style = StyleGrid.Rows[e.RowIndex].DataBoundItem as TwoDStyleInstance;
						if (style == null) return;
						// Visibility toggles at once, with no menu, by sending the negated current
						// Visible value.
						RunCommand(CommandForLayerVisiblity.ID, new StyleData(!style.Visible, style, mViewInstance));
					}
					catch (Exception)
					{
					}
					StyleGrid.Invalidate();
				}
				else if (e.ColumnIndex == columnLineType.Index)
				{
					var cellRect = StyleGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
					if (useCboForTypes == false)
					{
						MnuType.Show(StyleGrid, cellRect.Left, cellRect.Bottom);

					}
					else
						ShowTypeCombo(cellRect);
				}
				else if (e.ColumnIndex == LineOpacity.Index)
				{
					var cellRect = StyleGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
					MnuOpacity.Show(StyleGrid, cellRect.Left, cellRect.Bottom);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The handler is detached while the current line type is preselected, so setting
		/// SelectedItem does not fire a command; it is reattached just before the list drops down.
		/// If no entry matches LineType, the previous selection stays. Nothing is shown unless an
		/// earlier cell click set currentInstance.
		/// </summary>
		private void ShowTypeCombo(Rectangle rect)
		{
			try
			{
				if (currentInstance == null)
					return;

				CboTypes.SelectedIndexChanged -= CboTypes_SelectedIndexChanged;
				CboTypes.ItemHeight = 16;
				CboTypes.Left = rect.Left;
				CboTypes.Top = rect.Top;
				CboTypes.Width = rect.Width;
				var dataSource = CboTypes.DataSource as List<TypeMenuData>;
				if (dataSource == null)
					return;
				foreach (var mtd in dataSource)
				{
					if (currentInstance.LineType == mtd.Value)
					{
						CboTypes.SelectedItem = mtd;
						break;
					}
				}
				CboTypes.Visible = true;
				CboTypes.SelectedIndexChanged += CboTypes_SelectedIndexChanged;
				CboTypes.Focus();
				CboTypes.DroppedDown = true;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only the color, visible and weight cells are drawn by hand; other cells and rows without
		/// a TwoDStyleInstance keep default painting through Handled = false. A swatch in a 100x22
		/// cell at (0,0) fills (4,4,91,13).
		/// </summary>
		private void StyleGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			try
			{
				var style = e.RowIndex >= 0 ? StyleGrid.Rows[e.RowIndex].DataBoundItem as TwoDStyleInstance : null;
				if (style == null)
				{
					e.Handled = false;
					return;
				}
				if (columnColor.Index == e.ColumnIndex && e.RowIndex >= 0)
				{
					e.Handled = true;
					e.PaintBackground(e.CellBounds, true);
					if (!(e.Value is Color))
						return;
					var color = (Color) e.Value;
					var r = new Rectangle(e.CellBounds.X + 4, e.CellBounds.Y + 4, e.CellBounds.Width - 9, e.CellBounds.Height - 9);
					using (var brush = new SolidBrush(color))
					{
						e.Graphics.FillRectangle(brush, r);
						using (var pen = new Pen(Color.Black))
						{
							pen.Width = 1.0F;
							e.Graphics.DrawRectangle(pen, r);
						}
					}
				}
				else if (columnVisible.Index == e.ColumnIndex && e.RowIndex >= 0)
				{
					e.Handled = true;
					e.PaintBackground(e.CellBounds, true);
					// The icon is centered as a 16-pixel image; a 22-pixel-high cell gives a top
					// offset of (22-16)/2 = 3.
					var icon = (e.CellBounds.Height - 16) / 2;
					var blockX = (e.CellBounds.Width - 16) / 2;
					e.Graphics.DrawImage(style.Visible ? Globals.IconVisible : Globals.IconNotVisible, e.CellBounds.Left + blockX, e.CellBounds.Top + icon);
				}
				else if (columnWeight.Index == e.ColumnIndex && e.RowIndex >= 0)
				{
					e.Handled = true;
					e.PaintBackground(e.CellBounds, true);
					var icon = (e.CellBounds.Height - 16)/2;
					var weight = style.LineWeight;
					// The bitmap is picked by threshold: 1.4 gives Bmp1Pt, 2.0 gives Bmp2Pt, 4.5
					// gives Bmp4Pt and 5.5 gives Bmp6Pt. The text starts 20 pixels in, to the
					// right of the icon.
					var bitmap = weight <= 1.4 ? Globals.Bmp1Pt : (weight <= 3 ? Globals.Bmp2Pt : (weight <= 5 ? Globals.Bmp4Pt : Globals.Bmp6Pt));
					e.Graphics.DrawImage(bitmap, e.CellBounds.Left + 2, e.CellBounds.Top + icon);
					using (var brush = new SolidBrush(StyleGrid.ForeColor))
					{
						e.Graphics.DrawString(style.LineWeightString, StyleGrid.Font, brush, e.CellBounds.X + 20, e.CellBounds.Y + 4);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		
		/// <summary>
		/// An unknown command id is silently skipped. A null context calls the parameterless
		/// Execute, which is how commit and cancel run.
		/// </summary>
		private void RunCommand(string commandID, object context)
		{
			var command = mDocument.Application.CommandManager.Commands[commandID];
			if (command == null)
				return;
			if (context == null)
			{
				command.Execute();
				return;
			}
			command.Execute(context);
		}

		/// <summary>
		/// The finally block re-enables the parent window's UI and detaches the application events
		/// even when the commit or cancel command throws.
		/// </summary>
		private void LayerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (mDocument == null) return;
			if (InvokeRequired)
			{
				Action<object, FormClosedEventArgs> lDg = LayerForm_FormClosed;
				Invoke(lDg, new[] {sender, e});
				return;
			}

			try
			{
				if (mInTransaction)
				{
					if (DialogResult.OK == DialogResult)
					{
						RunCommand(CommandCommitLayerManager.ID, null);
					}
					else
					{
						RunCommand(CommandCancelLayerManager.ID, null);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				var clientWindow = mDocument.Application.MDIParent;
				if (clientWindow != null)
					clientWindow.EnableUI(true);
				mDocument.Application.EventManager.DocumentEvents.OnDocumentEventClosed -= OnPublisherDocumentClose;
				mDocument.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= ApplicationKeyboardPress;
			}
			mInTransaction = false;
			mViewInstance = null;

		}

		/// <summary>
		/// BeginInvoke queues the close without blocking the raising thread. Only the After timing
		/// for this form's own document closes it, which runs the cancel command unless
		/// DialogResult was changed.
		/// </summary>
		private void OnPublisherDocumentClose(DocumentEventContext context)
		{
			if (InvokeRequired)
			{
				Action<DocumentEventContext> lDg = OnPublisherDocumentClose;
				BeginInvoke(lDg, new object[] {context});
				return;
			}
			if (mDocument == null) return;
			if (mDocument == context.Document && context.Timing == EventContextTiming.After)
			{
				Close();
			}
		}

		private void ApplicationKeyboardPress(KeyboardEventContext context)
		{
			if (context.KeyEventArgs.KeyCode != Keys.Escape && context.KeyEventArgs.KeyCode != Keys.Enter)
				return;
			// The key is marked handled before marshaling, so the application sees it as consumed
			// even though the close runs later on the UI thread.
			context.Handled = true;
			if (InvokeRequired)
			{
				Action<KeyboardEventContext> lDg = ApplicationKeyboardPress;
				BeginInvoke(lDg, new object[] {context});
				return;
			}
			if (context.KeyEventArgs.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			if (context.KeyEventArgs.KeyCode == Keys.Enter)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// This handler is wired to KeyUp and, after a menu cycle, also to KeyDown by Timer_Tick.
		/// While the combo is dropped down, keys are ignored so Enter and Escape reach the combo.
		/// F4 or Space opens the editor for the selected color, weight or line-type cell; the line
		/// type always goes through ShowTypeCombo. The menus act only if a prior cell click set
		/// currentInstance.
		/// </summary>
		private void LayerForm_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				if (CboTypes.DroppedDown)
					return;
				if (e.KeyCode == Keys.Escape)
				{
					DialogResult = DialogResult.Cancel;
					e.Handled = true;
					Close();
				}
				if (e.KeyCode == Keys.Enter)
				{
					DialogResult = DialogResult.OK;
					e.Handled = true;
					Close();
				}
				if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.Space)
				{
					if (StyleGrid.SelectedCells.Count > 0)
					{
						var rCell = StyleGrid.GetCellDisplayRectangle(StyleGrid.SelectedCells[0].ColumnIndex, StyleGrid.SelectedCells[0].RowIndex, true);
						if (StyleGrid.Columns[StyleGrid.SelectedCells[0].ColumnIndex] == columnColor)
						{
							MnuColor.Show(StyleGrid, rCell.Left, rCell.Bottom);
						}
						else if (StyleGrid.Columns[StyleGrid.SelectedCells[0].ColumnIndex] == columnWeight)
						{
							MnuWeight.Show(StyleGrid, rCell.Left, rCell.Bottom);
						}
						else if (StyleGrid.Columns[StyleGrid.SelectedCells[0].ColumnIndex] == columnLineType)
						{
							ShowTypeCombo(rCell);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Giving the grid focus lets arrow keys, F4 and Space act on cells right away.
		/// </summary>
		private void LayerForm_Shown(object sender, EventArgs e)
		{
			ActiveControl = StyleGrid;
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			OnShowHelpContext(sender, e);
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void StyleGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
		}

		private void StyleGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void StyleGrid_Validating(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Closing the drop-down first hides the list before the command runs. After success the
		/// handler is detached and the combo hidden, so it fires again only when ShowTypeCombo
		/// reattaches it.
		/// </summary>
		private void CboTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Hide the Dropped Down view;
			CboTypes.DroppedDown = false;
			try
			{
				var lCurrent = currentInstance;
				currentInstance = null; // Prevent the control from calling the handler if it loses focus when a menu is activated.
				if (lCurrent == null) return;
				if (CboTypes.SelectedItem == null)
					return;
				var md = CboTypes.SelectedItem as TypeMenuData;
				if (md == null)
					return;
				RunCommand(CommandForLayerType.ID, new StyleData(md.Value, lCurrent, mViewInstance));
				CboTypes.SelectedIndexChanged -= CboTypes_SelectedIndexChanged;
				CboTypes.Visible = false;
				StyleGrid.Focus();
			}
			catch (Exception)
			{
			}
			StyleGrid.Invalidate();
		}

		/// <summary>
		/// Focus goes back to the grid with the line-type column selected, so keyboard navigation
		/// continues there.
		/// </summary>
		private void CboTypes_DropDownClosed(object sender, EventArgs e)
		{
			columnLineType.Selected = true;
			ActiveControl = StyleGrid;
		}

		private void PnlButtons_SizeChanged(object sender, EventArgs e)
		{
			PnlButtons.Invalidate();
		}

		/// <summary>
		/// Starting the timer instead of restoring keys at once lets the grid settle on the focused
		/// cell first.
		/// </summary>
		private void Mnu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			Timer.Start(); // hold off enabling keyboard shortcuts, give time for the control to settle on the focused cell
		}

		/// <summary>
		/// This is also called directly by OnColorMenuClick. Turning KeyPreview off stops the form
		/// from acting on keys while a menu is open.
		/// </summary>
		private void Mnu_Opened(object sender, EventArgs e)
		{
			KeyPreview = false; // we need to turn off keboard shortcuts.
			KeyDown -= LayerForm_KeyUp;
		}

		/// <summary>
		/// Stopping first makes the timer fire once per menu close.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			Timer.Stop();
			KeyDown += LayerForm_KeyUp;
			KeyPreview = true;
		}

		public override string ContextID
		{
			get { return "LINK_ID_AUTOCADBLOCK"; }
		}

		/// <summary>
		/// components owns the binding source, the four context menus and the timer, so disposing
		/// it frees them with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Columns are bound by DataPropertyName to TwoDStyleInstance properties, and
		/// AutoGenerateColumns is off. EditMode is EditProgrammatically and every column is
		/// read-only, so users change values only through menus, the combo or clicks. KeyPreview
		/// lets the form see keys before the grid does.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(LayerForm));
			var alternatingRowStyle = new DataGridViewCellStyle();
			var columnHeaderStyle = new DataGridViewCellStyle();
			var defaultCellStyle = new DataGridViewCellStyle();
			var rowHeaderStyle = new DataGridViewCellStyle();
			var nameCellStyle = new DataGridViewCellStyle();
			PnlButtons = new Panel();
			BtnOK = new Button();
			buttonHelp = new Button();
			BtnCancel = new Button();
			statusStrip1 = new StatusStrip();
			CboTypes = new ComboBox();
			StyleGrid = new DataGridView();
			columnVisible = new DataGridViewTextBoxColumn();
			columnName = new DataGridViewTextBoxColumn();
			LineOpacity = new DataGridViewTextBoxColumn();
			columnColor = new DataGridViewButtonColumn();
			columnScale = new DataGridViewTextBoxColumn();
			columnLineType = new DataGridViewTextBoxColumn();
			columnWeight = new DataGridViewTextBoxColumn();
			columnDescription = new DataGridViewTextBoxColumn();
			twoDStyleInstanceBindingSource = new BindingSource(components);
			MnuWeight = new ContextMenuStrip(components);
			MnuType = new ContextMenuStrip(components);
			MnuColor = new ContextMenuStrip(components);
			Timer = new System.Windows.Forms.Timer(components);
			MnuOpacity = new ContextMenuStrip(components);
			PnlButtons.SuspendLayout();
			((ISupportInitialize) StyleGrid).BeginInit();
			((ISupportInitialize) twoDStyleInstanceBindingSource).BeginInit();
			SuspendLayout();
			// 
			// PnlButtons
			// 
			PnlButtons.Controls.Add(BtnOK);
			PnlButtons.Controls.Add(buttonHelp);
			PnlButtons.Controls.Add(BtnCancel);
			PnlButtons.Controls.Add(statusStrip1);
			resources.ApplyResources(PnlButtons, "PnlButtons");
			PnlButtons.Name = "PnlButtons";
			PnlButtons.SizeChanged += PnlButtons_SizeChanged;
			// 
			// BtnOK
			// 
			resources.ApplyResources(BtnOK, "BtnOK");
			BtnOK.DialogResult = DialogResult.OK;
			BtnOK.Name = "BtnOK";
			BtnOK.UseVisualStyleBackColor = true;
			BtnOK.Click += BtnOK_Click;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			buttonHelp.UseVisualStyleBackColor = true;
			buttonHelp.Click += buttonHelp_Click;
			// 
			// BtnCancel
			// 
			resources.ApplyResources(BtnCancel, "BtnCancel");
			BtnCancel.DialogResult = DialogResult.Cancel;
			BtnCancel.Name = "BtnCancel";
			BtnCancel.UseVisualStyleBackColor = true;
			BtnCancel.Click += BtnCancel_Click;
			// 
			// statusStrip1
			// 
			resources.ApplyResources(statusStrip1, "statusStrip1");
			statusStrip1.Name = "statusStrip1";
			statusStrip1.RenderMode = ToolStripRenderMode.Professional;
			// 
			// CboTypes
			// 
			CboTypes.BackColor = SystemColors.Window;
			CboTypes.DropDownStyle = ComboBoxStyle.DropDownList;
			CboTypes.DropDownWidth = 166;
			resources.ApplyResources(CboTypes, "CboTypes");
			CboTypes.FormattingEnabled = true;
			CboTypes.Name = "CboTypes";
			CboTypes.TabStop = false;
			CboTypes.DropDownClosed += CboTypes_DropDownClosed;
			// 
			// StyleGrid
			// 
			StyleGrid.AllowUserToAddRows = false;
			StyleGrid.AllowUserToDeleteRows = false;
			StyleGrid.AllowUserToOrderColumns = true;
			alternatingRowStyle.BackColor = Color.FromArgb(244, 244, 244);
			StyleGrid.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
			resources.ApplyResources(StyleGrid, "StyleGrid");
			StyleGrid.AutoGenerateColumns = false;
			columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeaderStyle.BackColor = SystemColors.Control;
			columnHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			columnHeaderStyle.ForeColor = SystemColors.WindowText;
			columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeaderStyle.WrapMode = DataGridViewTriState.True;
			StyleGrid.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
			StyleGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			StyleGrid.Columns.AddRange(new DataGridViewColumn[] {columnVisible, columnName, LineOpacity, columnColor, columnScale, columnLineType, columnWeight, columnDescription});
			StyleGrid.DataSource = twoDStyleInstanceBindingSource;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			StyleGrid.DefaultCellStyle = defaultCellStyle;
			StyleGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
			StyleGrid.MultiSelect = false;
			StyleGrid.Name = "StyleGrid";
			rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeaderStyle.BackColor = SystemColors.Control;
			rowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			rowHeaderStyle.ForeColor = SystemColors.WindowText;
			rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeaderStyle.WrapMode = DataGridViewTriState.True;
			StyleGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
			StyleGrid.RowHeadersVisible = false;
			StyleGrid.StandardTab = true;
			StyleGrid.CellClick += StyleGrid_CellClick;
			StyleGrid.CellPainting += StyleGrid_CellPainting;
			StyleGrid.CellValidating += StyleGrid_CellValidating;
			StyleGrid.CellValueChanged += StyleGrid_CellValueChanged;
			StyleGrid.Validating += StyleGrid_Validating;
			// 
			// columnVisible
			// 
			columnVisible.DataPropertyName = "Visible";
			resources.ApplyResources(columnVisible, "columnVisible");
			columnVisible.Name = "columnVisible";
			columnVisible.ReadOnly = true;
			columnVisible.Resizable = DataGridViewTriState.True;
			columnVisible.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// columnName
			// 
			columnName.DataPropertyName = "Name";
			nameCellStyle.ForeColor = SystemColors.WindowText;
			columnName.DefaultCellStyle = nameCellStyle;
			resources.ApplyResources(columnName, "columnName");
			columnName.Name = "columnName";
			columnName.ReadOnly = true;
			// 
			// LineOpacity
			// 
			LineOpacity.DataPropertyName = "OpacityString";
			resources.ApplyResources(LineOpacity, "LineOpacity");
			LineOpacity.Name = "LineOpacity";
			LineOpacity.ReadOnly = true;
			// 
			// columnColor
			// 
			columnColor.DataPropertyName = "LineColor";
			resources.ApplyResources(columnColor, "columnColor");
			columnColor.Name = "columnColor";
			columnColor.ReadOnly = true;
			columnColor.Resizable = DataGridViewTriState.True;
			columnColor.SortMode = DataGridViewColumnSortMode.Automatic;
			// 
			// columnScale
			// 
			columnScale.DataPropertyName = "LineScale";
			resources.ApplyResources(columnScale, "columnScale");
			columnScale.Name = "columnScale";
			columnScale.ReadOnly = true;
			// 
			// columnLineType
			// 
			columnLineType.DataPropertyName = "LineTypeText";
			resources.ApplyResources(columnLineType, "columnLineType");
			columnLineType.Name = "columnLineType";
			columnLineType.ReadOnly = true;
			columnLineType.Resizable = DataGridViewTriState.True;
			// 
			// columnWeight
			// 
			columnWeight.DataPropertyName = "LineWeightString";
			resources.ApplyResources(columnWeight, "columnWeight");
			columnWeight.Name = "columnWeight";
			columnWeight.ReadOnly = true;
			columnWeight.Resizable = DataGridViewTriState.True;
			// 
			// columnDescription
			// 
			columnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			columnDescription.DataPropertyName = "Description";
			resources.ApplyResources(columnDescription, "columnDescription");
			columnDescription.Name = "columnDescription";
			columnDescription.ReadOnly = true;
			columnDescription.Resizable = DataGridViewTriState.False;
			// 
			// twoDStyleInstanceBindingSource
			// 
			twoDStyleInstanceBindingSource.DataSource = typeof(TwoDStyleInstance);
			// 
			// MnuWeight
			// 
			MnuWeight.Name = "MnuWeight";
			resources.ApplyResources(MnuWeight, "MnuWeight");
			MnuWeight.Closed += Mnu_Closed;
			MnuWeight.Opened += Mnu_Opened;
			// 
			// MnuType
			// 
			MnuType.ImageScalingSize = new Size(12, 12);
			MnuType.Name = "MnuWeight";
			MnuType.ShowImageMargin = false;
			resources.ApplyResources(MnuType, "MnuType");
			MnuType.Closed += Mnu_Closed;
			MnuType.Opened += Mnu_Opened;
			// 
			// MnuColor
			// 
			MnuColor.Name = "MnuWeight";
			resources.ApplyResources(MnuColor, "MnuColor");
			MnuColor.Closed += Mnu_Closed;
			MnuColor.Opened += Mnu_Opened;
			// 
			// Timer
			// 
			Timer.Interval = 300;
			Timer.Tick += Timer_Tick;
			// 
			// MnuOpacity
			// 
			MnuOpacity.ImageScalingSize = new Size(12, 12);
			MnuOpacity.Name = "MnuWeight";
			resources.ApplyResources(MnuOpacity, "MnuOpacity");
			MnuOpacity.Closed += Mnu_Closed;
			MnuOpacity.Opened += Mnu_Opened;
			// 
			// LayerForm
			// 
			AcceptButton = BtnOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = BtnCancel;
			Controls.Add(PnlButtons);
			Controls.Add(CboTypes);
			Controls.Add(StyleGrid);
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LayerForm";
			ShowInTaskbar = false;
			FormClosed += LayerForm_FormClosed;
			Shown += LayerForm_Shown;
			KeyUp += LayerForm_KeyUp;
			PnlButtons.ResumeLayout(false);
			PnlButtons.PerformLayout();
			((ISupportInitialize) StyleGrid).EndInit();
			((ISupportInitialize) twoDStyleInstanceBindingSource).EndInit();
			ResumeLayout(false);
		}
	}
}
