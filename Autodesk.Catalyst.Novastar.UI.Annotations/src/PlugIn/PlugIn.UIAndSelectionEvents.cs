/*
 * Builds the annotation plug-in's ribbon controls and reacts to selection and mouse events on
 * annotation objects. OnCreateUI runs first and fills the fields the rest of the class uses: a
 * control context, a ribbon page context and selection category for each annotation kind, the
 * clipboard, parts-list and table controls, and two return pages. It also adds an annotation group
 * to the home tab, but only when another plug-in has registered its control context. The selection
 * handlers set a move cursor on preselect, supply highlight and selection adorners, refuse
 * selection of modifier objects, and decide whether dragging may start. The double-click handler
 * re-selects at the mouse position and opens the matching editor for the annotation type it finds.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
	using Autodesk.Catalyst.Components.Annotations;
	using Autodesk.Catalyst.Components.Body.Selections;
	using Autodesk.Catalyst.Components.Annotations.Objects;
	using Autodesk.Catalyst.Components.Controls.Objects;
	using Autodesk.Catalyst.Components.Core.Math;
	using Autodesk.Catalyst.Components.Core.Utility;
	using Autodesk.Catalyst.Components.Framework.Events;
	using Autodesk.Catalyst.Components.Framework.Objects;
	using Autodesk.Catalyst.Components.Interfaces;
	using Autodesk.Catalyst.Components.Interfaces.Framework;
	using Autodesk.Catalyst.Components.Interfaces.Types;
	using Autodesk.Catalyst.Components.Model;
	using Autodesk.Catalyst.Components.Model.Objects;
	using Autodesk.Catalyst.Novastar.Components.Dimensions;
	using Autodesk.Catalyst.Novastar.UI.Annotations;
	using Autodesk.Catalyst.Novastar.UI.Annotations.Adorners;
	using Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces;
	using Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons;
	using Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories;
	using Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context;
	using Autodesk.Catalyst.UI.Common;
	using Autodesk.Catalyst.UI.Controls;
	using Forms = System.Windows.Forms;
	using System;
	using System.Linq;

	/// <summary>
	/// Summary description for PlugIn.
	/// </summary>
	public partial class PlugIn : IPlugIn
	{
		#region IPlugIn Members
		/// <summary>
		/// IPlugIn.OnCreateUI
		/// </summary>
		void IPlugIn.OnCreateUI()
		{
			// Create our control context
			mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

			//Create Ribbon Page Contex and its category.
			mPageAnnotationContext = AnnotationContext.Create(mControlContext, mApplication);
			// Each annotation kind gets a pair: a ribbon page context and a selection category.
			// Both are built from the same control context and application, and the same pattern
			// repeats for arrows, labels, image labels, image callouts, detail views and tables.
			mCategoryAnnotationSelection = AnnotationSelection.Create(mControlContext, mApplication);

			//Create arrow resource Ribbon Page Contex and its category.
			mPageArrowContext = ArrowContext.Create(mControlContext, mApplication);
			mCategoryArrowSelection = ArrowSelection.Create(mControlContext, mApplication);

			//Create Label resource Ribbon Page Contex and its category.
			mPageLabelContext = LabelContext.Create(mControlContext, mApplication);
			mCategoryLabelSelection = LabelSelection.Create(mControlContext, mApplication);

			//Create Image Label resource Ribbon Page Contex and its category.
			mPageImageLabelContext = ImageLabelContext.Create(mControlContext, mApplication);
			mCategoryImageLabelSelection = ImageLabelSelection.Create(mControlContext, mApplication);

			//Create Image Callout resource Ribbon Page Contex and its category.
			mPageImageCalloutContext = ImageCalloutContext.Create(mControlContext, mApplication);
			mCategoryImageCalloutSelection = ImageCalloutSelection.Create(mControlContext, mApplication);

			//Create DetailView resource Ribbon Page Contex and its category.
			mPageDetailViewContext = DetailViewContext.Create(mControlContext, mApplication);
			mCategoryDetailViewSelection = DetailViewSelection.Create(mControlContext, mApplication);

			//Create Table Annotation resource Ribbon Page Contex and its category.
			mPageTableContext = TableContext.Create(mControlContext, mApplication);
			mCategoryTableSelection = TableSelection.Create(mControlContext, mApplication);

			//"Catalyst-Page-Model-Home" is the id of the home tab in the assembly ribbon
			string controlContextID = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
			// The home tab belongs to the control context registered under the Commands plug-in's
			// identifier, not to this plug-in's context. If that context is not registered, the
			// annotation group is not added to any tab.
			if (mApplication.ControlManager.ControlContexts.Contains(controlContextID))
			{
				ControlContext createTabContext = mApplication.ControlManager.ControlContexts[controlContextID];

				string homeTabID = "Catalyst-Page-Model-Home";
				// The page is looked up by its string id in the other context's ribbon pages. The
				// group is added only when this lookup yields a page.
				RibbonPage homeTab = createTabContext.ControlDefinitions.RibbonPages[homeTabID];
				if(homeTab != null) {
					//Create Annotation Systheses ribbon page and category and add to tab
					RibbonPageGroup annotationGroup = Ribbons.Annotations.CreateAnnotationGroup(mControlContext.ControlDefinitions, mApplication);
					// The group's controls are defined in this plug-in's own control definitions,
					// but the group is placed on a page owned by the other context.
					homeTab.Groups.Add(annotationGroup);
				}
			}

			//Annotation Actions
			mClipboardTitle = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
			// DrawTextOnly makes this separator show the clipboard title text, where the Line
			// style below draws only a rule.
			mClipboardTitle.SeparatorStyle = RibbonControlSeparatorStyle.DrawTextOnly;
			mClipboardTitle.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.RibbonControlClipboardTitle;
			mDeleteBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDelete);
			mDeleteBtn.Icon = Statics.Delete;
			mDeleteBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.DeleteButtonText;
			// The control id and the handler lookup use the same command name. The button
			// therefore runs whatever command the command manager has registered under that name.
			mDeleteBtn.Handler = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDelete];
			mSeparator = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
			mSeparator.SeparatorStyle = RibbonControlSeparatorStyle.Line;
			mPartsListSplitBtn = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton("PartsListCategory");
			// With synchronization to the current item turned off, the split button keeps its own
			// table icon and parts-list text. It does not take on those of the item last chosen
			// from its small list.
			mPartsListSplitBtn.IsSynchronizedWithCurrentItem = false;
			mPartsListSplitBtn.IsSplit = false;
			mPartsListSplitBtn.ListStyle = RibbonSplitButtonListStyle.SmallList;
			mPartsListSplitBtn.ListImageSize = RibbonImageSize.Small;
			mPartsListSplitBtn.Icon = Statics.TableAnnotation;
			mPartsListSplitBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.PartsListCategoryText;
			// The add button is bound to the context-menu variant of the create-parts-list
			// command, and its id and handler use that same name.
			mAddTableAnnotationBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandCreatePartsListForContextMenu);
			mAddTableAnnotationBtn.Icon = Statics.TableAnnotation;
			mAddTableAnnotationBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CommandCreateTableAnnotationText;
			mAddTableAnnotationBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandCreatePartsListForContextMenu];
			mEditTableAnnotationBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandEditTableAnnotation);
			mEditTableAnnotationBtn.Icon = Statics.EditTableAnnotation;
			mEditTableAnnotationBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CommandEditTableAnnotationText;
			mEditTableAnnotationBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandEditTableAnnotation];
			mCreateAutoBalloonBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandAutoBalloon);
			mCreateAutoBalloonBtn.Icon = Statics.AutoBalloon;
			mCreateAutoBalloonBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CommandAutoBalloonText;
			mCreateAutoBalloonBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandAutoBalloon];
			mPublishOffCanvasChkBox = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandPublishOffCanvas);
			mPublishOffCanvasChkBox.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CommandPublishOffCanvasText;
			mPublishOffCanvasChkBox.Icon = Statics.PublishOffCanvas;
			// The publish-off-canvas check box starts in the checked state when the UI is created.
			mPublishOffCanvasChkBox.IsChecked = true;
			mPublishOffCanvasChkBox.Handler = mApplication.CommandManager.Commands[Globals.CommandPublishOffCanvas];
			mExportTableAnnotationButton = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandExportTableAnnotation);
			mExportTableAnnotationButton.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CommandExportTableAnnotationText;
			mExportTableAnnotationButton.Icon = Statics.ExportTableAnnotation;
			mExportTableAnnotationButton.Handler = mApplication.CommandManager.Commands[Globals.CommandExportTableAnnotation];

			// This button is kept only in a local variable, so after this method it can be reached
			// only through the control definitions it was created in.
			RibbonControlButton createDetailViewBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandActivateDetailView);
			createDetailViewBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.EditDetailViewText;
			createDetailViewBtn.Icon = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.DetailView;
			createDetailViewBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandActivateDetailView];

			// The return pages are built last, after every control above already exists in the
			// control definitions.
			mPageReturn = CreateReturnPage(mControlContext.ControlDefinitions, mApplication);
			mPageReturnForPreviewDetailView = CreateReturnPageForPreviewDetailView(mControlContext.ControlDefinitions, mApplication);
		}

		/// <summary>
		/// IPlugIn.OnDestroyUI
		/// </summary>
		void IPlugIn.OnDestroyUI()
		{
		}

		/// <summary>
		/// Registration of the callbacks which create the types we own.
		/// </summary>
		/// <see cref="RegisteredTypeFactories"/>
		RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
		{
			// Returning null tells the framework this plug-in registers no type factories.
			get
			{
				// We don't have any types we own.
				return null;
			}
		}

		/// <summary>
		/// IPlugIn.OnCreatePropertiesUI
		/// </summary>
		/// <param name="propUI">Property UI we can add items to.</param>
		void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
		{
		}

		/// <summary>
		/// Provide access to settings for the given plugin.  This may return null if there are no settings to be persisted.  
		/// </summary>
		IFrameworkSettings IPlugIn.Settings
		{
			// Returning null means there are no settings for the framework to persist for this
			// plug-in.
			get
			{
				// We have no settings.
				return null;
			}
		}
		#endregion

		#region SelectionEvents
		/// <summary>
		/// Gives the move cursor to annotation objects under the pointer during preselection. The
		/// cursor is only set here and is not restored in this method.
		/// </summary>
		private void SelectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
		{
			// Because && binds tighter than ||, the ModelSelection test applies only to the five
			// listed types. An IAnnotationInstance gets the cursor whatever kind of selection it
			// comes from.
			if (context.Selection is ModelSelection && (context.Selection.PathedObject.Object is Callout || context.Selection.PathedObject.Object is Autodesk.Catalyst.Components.Annotations.Objects.Label || context.Selection.PathedObject.Object is DetailViewVisibleWindow || context.Selection.PathedObject.Object is Autodesk.Catalyst.Components.Annotations.Objects.Arrow || context.Selection.PathedObject.Object is TableAnnotation) || context.Selection.PathedObject.Object is IAnnotationInstance)
			{
				mApplication.ActiveDocument.MDIChild.Cursor = Forms.Cursors.SizeAll;		
			}
		}
		
		/// <summary>
		/// The event arguments provider of SelectionEvents_OnSelectionEventQueryHighlightAdorner .
		/// </summary>
		/// <param name="context">The event system provided context.</param>
		private void SelectionEvents_OnSelectionEventQueryHighlightAdorner(SelectionEventQueryAdornerContext context)
		{
			// An adorner already supplied for this query is kept, and this handler adds nothing.
			if (context.Adorner != null)
				return;

			if (context.AdornedObject != null)
			{
				// Callouts, leaders, labels, arrows, tables and annotation instances share the
				// generic AnnotationAdorner. Detail view windows are handled in the branch below
				// with a mask adorner.
				if (context.AdornedObject.Object is Callout
					|| context.AdornedObject.Object is Leader
					|| context.AdornedObject.Object is Autodesk.Catalyst.Components.Annotations.Objects.Label
					|| context.AdornedObject.Object is Arrow
					|| context.AdornedObject.Object is TableAnnotation
					|| context.AdornedObject.Object is IAnnotationInstance)
				{
					// Without an application, active document or selection set, membership cannot
					// be checked, so no highlight adorner is supplied.
					if (context.Application == null || context.Application.ActiveDocument == null || context.Application.ActiveDocument.SelectionSet == null)
						return;
					// Objects already in the selection set get no Sketch-style highlight. Only the
					// Selected-style adorner from the selection query applies to them.
					if (!context.Application.ActiveDocument.SelectionSet.Contains(context.AdornedObject))
					{
						AnnotationAdorner adorner = null;
						adorner = new AnnotationAdorner(context.AdornedObject, mApplication, Autodesk.Catalyst.Components.Adorners.Adorners.HighlightAdornerStyles.Sketch);
						context.Adorner = adorner;
					}
				}
				else if (context.AdornedObject.Object is DetailViewVisibleWindow)
				{
					if (context.Application == null
						|| context.Application.ActiveDocument == null
						|| context.Application.ActiveDocument.SelectionSet == null)
						return;
					// This uses the same membership rule as the branch above, but creates a
					// DetailViewMaskAdorner for the detail view window.
					if (!context.Application.ActiveDocument.SelectionSet.Contains(context.AdornedObject))
					{
						DetailViewMaskAdorner adorner = null;
						adorner = new DetailViewMaskAdorner(context.AdornedObject, mApplication, Autodesk.Catalyst.Components.Adorners.Adorners.HighlightAdornerStyles.Sketch);
						context.Adorner = adorner;
					}
				}
			}
		}

		/// <summary>
		/// The event arguments provider of SelectionEvents_OnSelectionEventQuerySelectionAdorner .
		/// </summary>
		/// <param name="context">The event system provided context.</param>
		private void SelectionEvents_OnSelectionEventQuerySelectionAdorner(SelectionEventQueryAdornerContext context)
		{
			// Unlike the highlight query, this path does not consult the selection set. Every
			// matching object gets a Selected-style adorner unless one is already set.
			if (context.Adorner != null)
				return;

			if (context.AdornedObject != null)
			{
				if (context.AdornedObject.Object is Callout
					|| context.AdornedObject.Object is Leader
					|| context.AdornedObject.Object is Autodesk.Catalyst.Components.Annotations.Objects.Label
					|| context.AdornedObject.Object is Arrow
					|| context.AdornedObject.Object is TableAnnotation
					|| context.AdornedObject.Object is IAnnotationInstance)
				{
					AnnotationAdorner adorner = null;
					adorner = new AnnotationAdorner(context.AdornedObject, mApplication,
													Autodesk.Catalyst.Components.Adorners.Adorners.HighlightAdornerStyles.Selected);
					context.Adorner = adorner;
				}
				else if (context.AdornedObject.Object is DetailViewVisibleWindow)
				{
					DetailViewMaskAdorner adorner = null;
					adorner = new DetailViewMaskAdorner(context.AdornedObject, mApplication, Autodesk.Catalyst.Components.Adorners.Adorners.HighlightAdornerStyles.Selected);
					context.Adorner = adorner;
				}
			}
		}

		/// <summary>
		/// Vetoes selection of the size, add-leader and anchor modifiers and of trail annotations.
		/// It also refuses a click on a table annotation that is already the sole selected object.
		/// </summary>
		private void SelectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
		{
			// An empty or missing selection leaves IsPermitted untouched.
			if (context.Selection != null && !context.Selection.Empty)
			{
				object selectionObj = (context.Selection.PathedObject.Object as object);
				if (selectionObj is Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.SizeModifier
					|| selectionObj is Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.SizeModifierComponent
					|| selectionObj is Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.AddLeaderModifier
					|| selectionObj is Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.AnchorModifier
					|| selectionObj is Autodesk.Catalyst.Components.Annotations.Objects.TrailAnnotation)
				{
					context.IsPermitted = false;
				}
				else if (selectionObj is Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation
						&& mApplication.ActiveDocument.SelectionSet.Count == 1
						&& mApplication.ActiveDocument.SelectionSet[0].Object == selectionObj)
				{
					context.IsPermitted = false;
					// Instead of re-selecting the table, each adorner on it is ended and begun
					// again on the document's adorner collection, and then the document is
					// redrawn.
					foreach (Adorner adorner in mApplication.ActiveDocument.Adorners)
					{
						// The null-conditional access skips adorners whose AdornedObject is not a
						// PathedObject.
						if ((adorner.AdornedObject as PathedObject)?.Object == selectionObj)
						{
							adorner.End(mApplication.ActiveDocument.Adorners);
							adorner.Begin(mApplication.ActiveDocument.Adorners);
						}
					}
					mApplication.ActiveDocument.Draw(true);
				}
			}
		}

		private void SelectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
		{
			// Holding Ctrl or Shift returns before IsPermitted is set, so dragging is not enabled
			// by this handler while either modifier key is down.
			bool b_Ctrl = ((Forms.Control.ModifierKeys & Forms.Keys.Control) == Forms.Keys.Control);
			bool b_Shift = ((Forms.Control.ModifierKeys & Forms.Keys.Shift) == Forms.Keys.Shift);

			if (b_Ctrl || b_Shift)
				return;

			if (context.Selection != null && !context.Selection.Empty)
			{
				// Any model Annotation may be dragged. If it is not yet selected, it is selected
				// before the drag. The existing selection is cleared only when drag is enabled on
				// the selection events, so a drag of an unselected annotation replaces the old
				// selection.
				if (context.Selection.PathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.Annotation)
				{
					context.IsPermitted = true;
					if (!(context.Selection.PathedObject.Object as Autodesk.Catalyst.Components.Model.Objects.Annotation).Document.SelectionSet.Contains(context.Selection.PathedObject))
					{
						context.SelectBeforeDrag = true;
						if (mApplication.EventManager.SelectionEvents.IsDragEnabled)
							(context.Selection.PathedObject.Object as Autodesk.Catalyst.Components.Model.Objects.Annotation).Document.SelectionSet.Clear();
					}
				}
				else if (context.Selection.PathedObject.Object is DetailViewVisibleWindow)
				{
					context.IsPermitted = true;
					// This branch reads the document from Application.ApplicationInstance rather
					// than mApplication. It acts only when that document is a ModelDocument, and
					// otherwise leaves just IsPermitted set.
					if (Application.ApplicationInstance.ActiveDocument is ModelDocument document)
					{
						// An unselected detail view window becomes the only selected object before
						// dragging: the set is cleared, then the window is added.
						if (!document.SelectionSet.Contains(context.Selection.PathedObject))
						{
							context.SelectBeforeDrag = true;
							document.SelectionSet.Clear();
							document.SelectionSet.Add(context.Selection.PathedObject);
						}
					}
				}
			}
		}
		#endregion

		#region MouseEvents
		private void MouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
		{
			SelectionEvents selectionEvents = mApplication.EventManager.SelectionEvents;
			Document document = mApplication.ActiveDocument;

			// The double-click event carries no object, so a fresh selection is made at the event
			// position in the document's default window. A miss returns with nothing edited.
			Selection selection = selectionEvents.Select(document.DefaultWindow, context);
			if (selection == null || selection.PathedObject == null)
				return;

			// A double click on a dimension's text (which stands for the dimension) edits the text as
			// the text's menu item Edit Text does.
			var dimension = selection.PathedObject.Object as Autodesk.Catalyst.Novastar.Components.Dimensions.Objects.AnnotativeDimension;
			// The command is looked up by its string name, and the null check covers the case
			// where no command is registered under that name.
			Command editDimensionText = mApplication.CommandManager.Commands["CommandEditDimensionText"];
			// Editing the dimension text does not end the handler, so the annotation checks below
			// still run on the same selection.
			if (dimension != null && editDimensionText != null && editDimensionText.Enabled)
				editDimensionText.Execute(dimension);

			if ((selection.PathedObject.Object as Autodesk.Catalyst.Components.Model.Objects.Annotation) == null)
				return;

			Annotation baseAnnotation = selection.PathedObject.Object as Annotation;
			if (baseAnnotation == null)
				return;

			// Annotations that report themselves as not Valid are ignored.
			if (!baseAnnotation.Valid)
				return;
			// The branches are tested in order, so an object matching more than one type is
			// handled by the first branch that matches.
			if (baseAnnotation is DetailView)
			{
				EditDetailView(baseAnnotation);
			}
			else if (baseAnnotation is ImageLabel || baseAnnotation is ImageCallout)
			{
				EditImageAnnotation(baseAnnotation);
			}
			else if (baseAnnotation is Autodesk.Catalyst.Components.Annotations.Objects.Label
				&& !(baseAnnotation as Autodesk.Catalyst.Components.Annotations.Objects.Label).Shape.TextBlock.Editing)
			{
				EditAnnotationContent(baseAnnotation);
			}
			else if (baseAnnotation is Autodesk.Catalyst.Components.Annotations.Objects.Callout
				&& !(baseAnnotation as Autodesk.Catalyst.Components.Annotations.Objects.Callout).Shape.TextBlock.Editing
				&& !(baseAnnotation as Autodesk.Catalyst.Components.Annotations.Objects.Callout).EnableAssociateProperty)
			{
				EditAnnotationContent(baseAnnotation);
			}
			else if (baseAnnotation is TableAnnotation)
			{
				TableAnnotation tableAnnotation = baseAnnotation as TableAnnotation;
				// The mouse X and Y are used directly as a 2D point for the table's hit test.
				Point2d mousePoint = new Point2d(context.MouseEventArgs.X, context.MouseEventArgs.Y);
				TableAnnotation.HitTestInfo hitTestResult = tableAnnotation.HitTest(mousePoint);

				// Only a hit on both a row and a column whose view column is a thumbnail opens the
				// preview detail view. A miss or an ordinary cell opens the table editor instead.
				if (hitTestResult != null
					&& hitTestResult.CanvasRow != null
					&& hitTestResult.CanvasColumn != null
					&& hitTestResult.CanvasColumn.ViewColumn.IsThumbnail)
				{
					CanvasCell canvasCell = hitTestResult.CanvasRow.GetCell(hitTestResult.CanvasColumn.ColumnID);
					CanvasCellPreviewDetailViewRepresentor representor = canvasCell.Representor as CanvasCellPreviewDetailViewRepresentor;
					// A thumbnail cell whose representor is not a preview detail view representor
					// does nothing, and it does not fall back to editing the table.
					if (representor != null)
					{
						EditPreviewDetailview(representor);
					}
				}
				else
				{
					EditTableAnnotation(tableAnnotation);
				}
			}
			else if (baseAnnotation is IAnnotationInstance)
			{
				IAnnotationInstance instance = baseAnnotation as IAnnotationInstance;
				// An annotation instance edits itself, and it is passed as the argument to its own
				// EditInstance.
				instance?.EditInstance(instance);
			}
		}
		#endregion
	}
}
