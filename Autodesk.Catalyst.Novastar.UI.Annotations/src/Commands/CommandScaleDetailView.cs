/*
 * Applies a scale taken from a ribbon menu item's Tag to every selected detail view, and keeps
 * that menu's check marks in step with the scale the selection shares. OnUpdateUI scans the
 * selection for one common scale (within 0.05) or marks it as mixed, then checks the item whose
 * Tag matches. OnExecute wraps the work in a document transaction, a busy cursor and suspended
 * drawing. Inside that, each detail view gets its own started and committed transaction around
 * SetScale.
 */
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
	class CommandScaleDetailView : CommandForModel
	{
		public CommandScaleDetailView( Application application )
			: base( application )
		{
			this.UserName = Resources.ScaleDetailViewCommandUserName;
		}

		public override string UniqueIdentifier
		{
			get
			{
				return Globals.CommandScaleDetailView;
			}
		}

		public override bool IsSelectionUsed()
		{
			return true;
		}

		public override bool IsExclusive()
		{
			return false;
		}

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

			// Returns before touching any check mark when there is no illustration document or
			// control manager, or the command is suspended, so earlier check states stay as they
			// were.
			IllustrationDocument doc = Application.ActiveDocument as IllustrationDocument;
			if ((doc == null) || (this.Application.ControlManager == null) || 
				this.Suspended)
				return;

			if (doc.SelectionSet.Count == 0)
				return;

			bool first = true;
			// -1 stands for mixed scales; with it an item is checked only if its Tag lies within
			// 0.05 of -1.
			float scale = -1f;

			foreach (TypedPathedObject<object, object> po in doc.SelectionSet)
			{
				DetailView dv = po.Object as DetailView;

				if (dv != null)
				{
					if(first)
					{
						first = false;
						scale = dv.Scale;
					}
					else if (Math.Abs(scale - dv.Scale) > 0.05)
					{
						// Example: views at 2.0 and 2.04 differ by 0.04 and count as one scale,
						// while 2.0 and 2.1 differ by 0.1, so scale becomes -1 and the scan stops.
						scale = -1f;
						break;
					}
				}
			}

			// Still true means the selection held no DetailView, so check marks are left
			// untouched.
			if(first)
				return;

			foreach(IControl control in this.UnderlyingControls)
			{
				RibbonControlMenuItem button = control as RibbonControlMenuItem;
				if (button != null)
				{
					// The cast requires every menu item's Tag to hold a boxed float.
					if (Math.Abs((float)button.Tag - scale) < 0.05)
					{
						button.IsChecked = true;
					}
					else
					{
						button.IsChecked = false;
					}
				}
			}
        }

		protected override void OnExecute()
		{
			if ((this.ModelDocument == null) || (this.ModelDocument.SelectionSet == null) || this.ModelDocument.SelectionSet.Count == 0)
				return;

			IllustrationDocument doc = Application.ActiveDocument as IllustrationDocument;

			// The scale comes from the invoking menu item's Tag, so without such an item nothing
			// can be applied.
			if ((this.ExecuteContext == null) || !(this.ExecuteContext is RibbonControlMenuItem) ||
				((RibbonControlMenuItem)this.ExecuteContext).Tag == null)
				return;

			// The outer transaction spans all views, so the per-view transactions below nest
			// inside one operation.
			doc.BeginTransaction(this, true);

			AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(this.ModelDocument);
			busyCursor.Start();

			// Drawing stays suspended while views are rescaled and is resumed once afterwards with
			// DrawResume(true).
			this.ModelDocument.DrawSuspend();

			foreach (TypedPathedObject<object, object> po in this.ModelDocument.SelectionSet)
			{
				DetailView view = po.Object as DetailView;

				if (view != null)
				{
					TransactionForDetailView transaction = new TransactionForDetailView(doc.Application.TransactionManager, view);
					// The transaction is started before SetScale so the view's change falls inside
					// it, and committed right after.
					doc.Application.TransactionManager.StartTransaction(doc, transaction);

					view.SetScale((float)((RibbonControlMenuItem)this.ExecuteContext).Tag, true);
					
					transaction.Commit();
				}
			}

			this.ModelDocument.DrawResume(true);

			doc.EndTransaction();

			busyCursor.Stop();
		}
	}
}
