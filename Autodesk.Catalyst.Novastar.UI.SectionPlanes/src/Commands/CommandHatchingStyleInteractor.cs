/*
 * Runs an interactive command that edits the hatching style of selected component instances that
 * are clipped by a section plane. OnBegin opens one multi transaction, creates a shared
 * HatchingStyleData plus a ribbon selector and a floating canvas selector, then Advise subscribes
 * to both selectors, to selection events and to document events. Changes from either selector
 * update the shared data, are mirrored to the other selector where handled, and are written as a
 * HatchingStyle trait onto every tracked component. UnAdvise undoes these subscriptions on suspend
 * and end. OnEnd undoes and discards the multi transaction on Cancel and ends it on any other
 * reason.
 */
namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{ 
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Utils;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Controls;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Ribbons;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Common.Commands.Edit;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
    using PlugIn = Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
    using SectionPlanes = Autodesk.Catalyst.Components.Model.Objects.SectionPlanes;

	//Interactor subclasses provide interactivity (input from events) for commands at runtime.
	//Exactly one Interactor instance will be constructed by the Command at run-time,
	//then that Interactor instance's Start() method will be called.
	internal class CommandHatchingStyleInteractor : AreaSelectionInteractor
    {
        //List of selected components
        List<PathedObject> mSelectedComponents = new List<PathedObject>();

        /// <summary>
        /// Current style settings shared by both selectors. PatternId holds selector item ids
        /// rather than HatchingPatternIds, and Angle is in degrees. DataChanged decides whether a
        /// newly tracked component is read into this data or receives it.
        /// </summary>
        HatchingStyleData mHatchingStyleData;
        /// <summary>
        /// Floating panel that is placed at the cursor and shown or hidden from the
        /// ribbon-categories query. It also has a close button that ends the interactor.
        /// </summary>
        HatchingStyleCanvasSelector mHatchingStyleCanvasSelector;
        /// <summary>
        /// Supplies the contextual page category that is added to the ribbon while at least one
        /// component is tracked.
        /// </summary>
        HatchingStyleRibbonSelector mHatchingStyleRibbonSelector;
        
        /// <summary>
		/// Constructor for the Interactor subclass.
		/// </summary>
		/// <param name="application">The application instance.</param>
		/// <param name="document">The document instance, or null for document-less commands.</param>
		/// <param name="command">The command (owner) instance.</param>
        public CommandHatchingStyleInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
		{
		}

        /// <summary>
		/// Called when the Interactor instance begins.
		/// <para>
		/// Starts the multi transaction, creates the hatching style UI and hooks up the events.
		/// </para>
		/// </summary>
        public override void OnBegin()
        {
            // Each per-component transaction opened later in ApplyStyleDataToComponent falls
            // inside this multi transaction. That lets OnEnd roll back every trait change at once
            // on Cancel, or keep them all on any other reason.
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, Command.UserName, null, false);
            
            base.OnBegin();
            // Turns on area selection in the base class. The area-permitted handler below grants
            // every such request.
            AreaSeletion = true;
            // The null checks make OnBegin keep any existing data and selectors instead of
            // replacing them, so the settings already gathered are not lost.
            if (null == mHatchingStyleData)
            {
                mHatchingStyleData = new HatchingStyleData();
            }

            if (null == mHatchingStyleRibbonSelector)
            {
                mHatchingStyleRibbonSelector = new HatchingStyleRibbonSelector(Application);
                // Created once here so that the ribbon-categories handler has a page category to
                // add while components are tracked.
                mHatchingStyleRibbonSelector.CreateHatchingStyleContextCategory();
            }

            if (null == mHatchingStyleCanvasSelector)
            {
                mHatchingStyleCanvasSelector = new HatchingStyleCanvasSelector(Application);
            }

            // Runs after the selectors exist, because Advise subscribes only to non-null
            // selectors. It also rebuilds mSelectedComponents from the document's current
            // selection set.
            Advise();
            UIInteractButtonState = UIInteractButtonStates.All;
        }

        /// <summary>
        /// Suspending drops every subscription and empties the tracked list. OnResume re-subscribes
        /// and rebuilds the list from the selection as it stands at resume time.
        /// </summary>
        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
        }

        /// <summary>
        /// Base handling runs first, then UnAdvise, then the transaction decision. Cancel, which
        /// comes from OnCancel or Escape, discards every hatching change made during the run. Any
        /// other reason, including the End() calls from the close button or from an emptied list,
        /// ends the multi transaction and keeps the changes.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            base.OnEnd(reason);
            bool bCancel = (reason == ReasonsForEnding.Cancel);
            UnAdvise();
            if (bCancel)
            {
                Application.TransactionManager.UndoAndDiscard(null);
            }
            else
            {
                Application.TransactionManager.EndMultiTransaction(null, unchecked((TransactionManager.TransactingUnitLevel)(-1)));
            }            
        }

        public override bool IsTransient()
        {
            return false;
        }

        /// <summary>
        /// Only Done and Cancel are offered; they arrive through OnDone and OnCancel below.
        /// </summary>
        public override SupportUIInteract UIInteract
        {
            get
            {
                return SupportUIInteract.Done | SupportUIInteract.Cancel;
            }
        }

        public override void OnDone()
        {
            End(ReasonsForEnding.Done);
        }

        public override void OnCancel()
        {
            End(ReasonsForEnding.Cancel);
        }

        /// <summary>
        /// Escape behaves exactly like Cancel, so all trait changes made in this run are undone.
        /// </summary>
        public override void OnEscapePressed()
        {
            End(ReasonsForEnding.Cancel);
        }

        /// <summary>
        /// The same handler methods are subscribed on both selectors, so either UI drives the one
        /// shared data object. Every subscription here has a matching removal in UnAdvise. The
        /// method then reseeds the tracked list from the active selection set, refreshes the
        /// contextual tabs and sets the status bar text.
        /// </summary>
        private void Advise()
        {
            // Hooks up canvas selector UI
            if (null != mHatchingStyleCanvasSelector)
            {
                mHatchingStyleCanvasSelector.OnPatternChanged += OnPatternChanged;
                mHatchingStyleCanvasSelector.OnLineWeightChanged += OnLineWeightChanged;
                mHatchingStyleCanvasSelector.OnColorChanged += OnColorChanged;
                mHatchingStyleCanvasSelector.OnAngleChanged += OnAngleChanged;
                mHatchingStyleCanvasSelector.OnScaleChanged += OnScaleChanged;
                mHatchingStyleCanvasSelector.CloseButton.OnBtnClick += CloseButton_OnBtnClick;
            }

            // Hooks up ribbon selector UI
            if (null != mHatchingStyleRibbonSelector)
            {
                mHatchingStyleRibbonSelector.OnPatternChanged += OnPatternChanged;
                mHatchingStyleRibbonSelector.OnLineWeightChanged += OnLineWeightChanged;
                mHatchingStyleRibbonSelector.OnColorChanged += OnColorChanged;
                mHatchingStyleRibbonSelector.OnAngleChanged += OnAngleChanged;
                mHatchingStyleRibbonSelector.OnScaleChanged += OnScaleChanged;
            }

            // Hooks up all selection related events
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // These selection handlers keep mSelectedComponents in step with the user's picks
            // while the interactor is advised.
            selectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            selectionEvents.OnSelectionEventUnSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnSelect);
            selectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            selectionEvents.OnSelectionEventQueryMultiselect += new SelectionEventQueryMultiselectContextHandler(selectionEvents_OnSelectionEventQueryMultiselect);
            selectionEvents.OnSelectionEventPreSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selectionEvents.OnSelectionEventSelectEmpty += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            selectionEvents.OnSelectionEventQueryRibbonCategories += new SelectionEventQueryRibbonCategoriesHandler(selectionEvents_OnSelectionEventQueryRibbonCategories);

            // Hooks up for document close event
            Application.EventManager.DocumentEvents.OnDocumentEventDeactivated += DocumentEvents_OnDocumentEventDeActivated;
            Application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;

            // Update list of currently selected components
            UpdateSelectedComponents(Application.ActiveDocument.SelectionSet, true);

            // Update/Show related Contextual Tabs
            UpdateContextPageCategoryDisplay();

            // Update status bar
            Application.StatusBarText = PlugIn.Statics.CommandHatchingStyleStatusBarText;
        }

        private void UnAdvise()
        {
            // The list is cleared before the display update while the ribbon-categories handler is
            // still subscribed. That handler then sees zero components, adds no hatching category
            // and hides the canvas selector.
            mSelectedComponents.Clear();

            // Update/Hide related Contextual Tabs
            UpdateContextPageCategoryDisplay();

            // Unhooks canvas selector UI
            if (null != mHatchingStyleCanvasSelector)
            {
                mHatchingStyleCanvasSelector.OnPatternChanged -= OnPatternChanged;
                mHatchingStyleCanvasSelector.OnLineWeightChanged -= OnLineWeightChanged;
                mHatchingStyleCanvasSelector.OnColorChanged -= OnColorChanged;
                mHatchingStyleCanvasSelector.OnAngleChanged -= OnAngleChanged;
                mHatchingStyleCanvasSelector.OnScaleChanged -= OnScaleChanged;
                mHatchingStyleCanvasSelector.CloseButton.OnBtnClick -= CloseButton_OnBtnClick;
            }

            // Unhooks ribbon selector UI
            if (null != mHatchingStyleRibbonSelector)
            {
                mHatchingStyleRibbonSelector.OnPatternChanged -= OnPatternChanged;
                mHatchingStyleRibbonSelector.OnLineWeightChanged -= OnLineWeightChanged;
                mHatchingStyleRibbonSelector.OnColorChanged -= OnColorChanged;
                mHatchingStyleRibbonSelector.OnAngleChanged -= OnAngleChanged;
                mHatchingStyleRibbonSelector.OnScaleChanged -= OnScaleChanged;
            }

            // Unhooks all selection related events
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // Removal works with freshly created delegates because C# delegate equality compares
            // target and method, not instance identity.
            selectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            selectionEvents.OnSelectionEventUnSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnSelect);
            selectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            selectionEvents.OnSelectionEventQueryMultiselect -= new SelectionEventQueryMultiselectContextHandler(selectionEvents_OnSelectionEventQueryMultiselect);
            selectionEvents.OnSelectionEventPreSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selectionEvents.OnSelectionEventSelectEmpty -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            selectionEvents.OnSelectionEventQueryRibbonCategories -= new SelectionEventQueryRibbonCategoriesHandler(selectionEvents_OnSelectionEventQueryRibbonCategories);

            // Unhooks document close event
            Application.EventManager.DocumentEvents.OnDocumentEventDeactivated -= DocumentEvents_OnDocumentEventDeActivated;
            Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;

            // Update status text back to Ready
            Application.StatusBarText = PlugIn.Statics.Ready;
        }

        #region Selection Events
        /// <summary>
        /// Ignores selections without a pathed object or whose object is not a ComponentInstance.
        /// UpdateSelectedComponents then tracks the object only if a section plane clips it.
        /// </summary>
        protected void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if ((null == context.Selection) ||
                (null == context.Selection.PathedObject))
            {
                return;
            }

            object pathedObject = context.Selection.PathedObject.Object;

            // Only accept component instance
            if (!(pathedObject is ComponentInstance))
            {
                return;
            }

            // Update components list
            UpdateSelectedComponents(context.Selection.PathedObject, true);
        }
        
        /// <summary>
        /// Uses the same filter as select. If removing the object empties the tracked list,
        /// UpdateSelectedComponents ends the interactor.
        /// </summary>
        protected void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            if ((null == context.Selection) ||
                (null == context.Selection.PathedObject))
            {
                return;
            }

            object pathedObject = context.Selection.PathedObject.Object;

            // Only accept component instance
            if (!(pathedObject is ComponentInstance))
            {
                return;
            }

            // Update components list
            UpdateSelectedComponents(context.Selection.PathedObject, false);
        }
       
        protected void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            // The user wants to perform a "fence" selection; it is always permitted
            if (null != context)
            {
                context.IsPermitted = true;
            }
        }
       
        /// <summary>
        /// Sets the multiselect behavior to Add for each query raised while the interactor is
        /// advised.
        /// </summary>
        protected void selectionEvents_OnSelectionEventQueryMultiselect(SelectionEventQueryMultiselectContext context)
        {
            if (null != context)
            {
                context.MultiselectBehavior = SelectionEventQueryMultiselectContext.Behavior.Add;
            }
        }
        
        /// <summary>
        /// Subscribed, but it leaves the context unchanged, so pre-selection keeps its default
        /// outcome.
        /// </summary>
        protected void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            // This callback will be called on mouse hovering
        }
        
        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
        }

        /// <summary>
        /// The canvas selector's visibility is driven from here, so it follows the same condition
        /// as the ribbon category: at least one tracked component and an existing category. When
        /// either is missing, the canvas is hidden.
        /// </summary>
        protected void selectionEvents_OnSelectionEventQueryRibbonCategories(SelectionEventQueryRibbonCategoriesContext context)
        {
            if ((mSelectedComponents.Count > 0) && 
                (null != mHatchingStyleRibbonSelector) &&
                (null != mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory))
            {
                context.PageCategories.Add(mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory);

                // Show hatching style canvas selector UI
                ShowHatchingCanvasSelector();
            }
            else
            {
                // Hide hatching style canvas selector UI
                HideHatchingCanvasSelector();
            }
        }
        #endregion

        #region Document Events
        // The current document has been deactivated
        private void DocumentEvents_OnDocumentEventDeActivated(DocumentEventContext context)
        {
            // Acts only on the After timing of deactivation, removing the hatching category from
            // the ribbon. The Count > 0 guard skips removal when the ribbon holds no categories at
            // all.
            if (context.Timing == EventContextTiming.After)
            {
				if ((Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0) &&
					(null != mHatchingStyleRibbonSelector) &&
					(null != mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory))
				{

					Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory);
				}
			}
        }

        // A document is being closed.
        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
			// Same removal as on deactivation, but without a timing check, so it runs on each
			// closed notification received.
			if ((Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0) &&
				(null != mHatchingStyleRibbonSelector) &&
				(null != mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory))
			{

				Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mHatchingStyleRibbonSelector.HatchingStyleContextPageCategory);
			}
		}
       
        #endregion

        #region UI Handlers
        // Format change for UI selections

        private void OnPatternChanged(object sender, string idPattern)
        {
            if (null == mHatchingStyleData)
            {
                return;
            }

            // Marks the data as edited, so components tracked afterwards receive this style
            // instead of loading their own into the data.
            mHatchingStyleData.DataChanged = true;

            mHatchingStyleData.PatternId = idPattern;
            mHatchingStyleData.ResetPatternData();
            // Both selectors are refreshed from the data, so the selector that did not raise the
            // change shows the new pattern too.
            UpdateCanvasSelector();
            UpdateRibbonSelector();

            // The style is written to every tracked component, one transaction each, inside the
            // interactor's multi transaction.
            foreach (PathedObject pathedObject in mSelectedComponents)
            {
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            }
        }
        private void OnLineWeightChanged(object sender, string idLineWeight)
        {
            if (null == mHatchingStyleData)
            {
                return;
            }

            // The id is mapped to a point weight by GetLineWeightFromId; an unrecognised id gives
            // 0.0. Neither selector is refreshed here.
            mHatchingStyleData.LineWeight = GetLineWeightFromId(idLineWeight);

            foreach (PathedObject pathedObject in mSelectedComponents)
            {
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            }
        }

        private void OnColorChanged(object sender, Color newColor)
        {
            if (null == mHatchingStyleData)
            {
                return;
            }

            // An unchanged colour returns before anything is written, so repeated notifications
            // with the same value apply nothing.
            if (mHatchingStyleData.LineColor == newColor)
            {
                return;
            }

            mHatchingStyleData.LineColor = newColor;

            // A ribbon colour is pushed to the canvas. A canvas colour is not pushed to the
            // ribbon, and UpdateRibbonSelector sets no colour either.
            if (sender == mHatchingStyleRibbonSelector)
            {
                mHatchingStyleCanvasSelector.SetColor(newColor);
            }

            foreach (PathedObject pathedObject in mSelectedComponents)
            {
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            }
            
        }

        private void OnAngleChanged(object sender, double newDegAngle)
        {
            if (null == mHatchingStyleData)
            {
                return;
            }

            // Stored in degrees and mirrored to the other selector. The canvas takes an int, so
            // 37.8 shows there as 37 while the data keeps 37.8.
            mHatchingStyleData.Angle = newDegAngle;

            if ((sender == mHatchingStyleCanvasSelector) &&
				(null != mHatchingStyleRibbonSelector))
            {
                mHatchingStyleRibbonSelector.SetAngle(mHatchingStyleData.Angle);
            }

            if ((sender == mHatchingStyleRibbonSelector) &&
				(null != mHatchingStyleCanvasSelector))
            {
                mHatchingStyleCanvasSelector.SetAngle((int)mHatchingStyleData.Angle);
            }

            foreach (PathedObject pathedObject in mSelectedComponents)
            {
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            }
        }

        private void OnScaleChanged(object sender, double newScale)
        {
            if (null == mHatchingStyleData)
            {
                return;
            }

            // From the canvas, the value is treated as an increment scaled by ten and then clamped
            // to 0.01..100. Example: Scale 2.0 and newScale 0.5 give 7.0. Scale 2.0 and newScale
            // -0.5 give -3.0, which is clamped to 0.01. This path runs only when the ribbon
            // selector exists, and it then shows the result there.
            if ((sender == mHatchingStyleCanvasSelector) &&
				(null != mHatchingStyleRibbonSelector))
            {
                mHatchingStyleData.Scale += 10.0 * newScale;
                if (mHatchingStyleData.Scale < 0.01)
                {
                    // Conforming to C900-304387 & 306337
                    mHatchingStyleData.Scale = 0.01;
                }
                if (mHatchingStyleData.Scale > 100.0)
                {
                    // Conforming to C900-304387 & 306337
                    mHatchingStyleData.Scale = 100.0;
                }
                mHatchingStyleRibbonSelector.SetScale(mHatchingStyleData.Scale );
            }

            // From the ribbon, the value replaces Scale as an absolute value, with no clamping
            // here.
            if (sender == mHatchingStyleRibbonSelector)
            {
                mHatchingStyleData.Scale = newScale;
            }

            foreach (PathedObject pathedObject in mSelectedComponents)
            {
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            }
        }

        /// <summary>
        /// Calls End() directly. OnEnd then unsubscribes everything and, since the reason is not
        /// Cancel, keeps the changes.
        /// </summary>
        private void CloseButton_OnBtnClick(object sender, EventArgs e)
        {
            // Ending interactor will clear hatching canvas
            End();
        }

        // General UI update call for the UI selector that handles hatching interaction
        public void OnUpdateUI()
        {
            // Public refresh that pushes the current data into both selectors.
            UpdateRibbonSelector();
            UpdateCanvasSelector();
        }

        // Show canvas selector at the right side top corner of mouse pointer
        private void ShowHatchingCanvasSelector()
        {
            // Returning while the canvas is already showing keeps it from jumping to a new cursor
            // position on each ribbon query.
            if ((null == mHatchingStyleCanvasSelector) ||
                (mHatchingStyleCanvasSelector.IsShowing()))
            {
                return;
            }

            // The screen cursor position is converted to client coordinates of the active document
            // window. It becomes the panel's top-left corner, and the panel's size is unchanged.
            Point cursorPosition = Cursor.Position;
            cursorPosition = Application.ActiveDocument.MDIChild.PointToClientWindow(cursorPosition);
			mHatchingStyleCanvasSelector.Bounds = new Rectangle(
				cursorPosition,
				new Size(mHatchingStyleCanvasSelector.Bounds.Width,
						 mHatchingStyleCanvasSelector.Bounds.Height
						 )
						 );

            // Refreshed before Show so that the panel opens with the current pattern, colour and
            // angle.
            UpdateCanvasSelector();

            mHatchingStyleCanvasSelector.Show();
        }

        // Hide hatching canvas selector
        private void HideHatchingCanvasSelector()
        {
            if ((null == mHatchingStyleCanvasSelector) ||
                (!mHatchingStyleCanvasSelector.IsShowing()))
            {
                return;
            }

            mHatchingStyleCanvasSelector.Hide();
        }

        // Updates the context category display for hatching ribbon contextual add in
        // This method will be called when any component selection state is changed
        private void UpdateContextPageCategoryDisplay()
        {
            // Update/Hide related Contextual Tabs
            // A model sheet has no edit context (Components.Model ModelSheet.EditContext is null), as UpdateUIMessage allows.
            if (null != Application.ActiveDocument.ActiveSheet.EditContext)
                Application.ActiveDocument.ActiveSheet.EditContext.UpdateActiveSelectionPageCategories();

            // Update selections in hatching style ribbon selector
            UpdateRibbonSelector();
        }

        // Update hatching style ribbon selector canvas
        private void UpdateRibbonSelector()
        {
            // Only pattern, scale and angle are pushed to the ribbon; colour and line weight are
            // left as the ribbon has them.
            if ((null == mHatchingStyleData) ||
                (null == mHatchingStyleRibbonSelector))
            {
                return;
            }

            mHatchingStyleRibbonSelector.SetPattern(mHatchingStyleData.PatternId);
			mHatchingStyleRibbonSelector.SetScale(mHatchingStyleData.Scale);
			mHatchingStyleRibbonSelector.SetAngle(mHatchingStyleData.Angle);
        }

        // Update hatching style canvas selector UI
        private void UpdateCanvasSelector()
        {
            // Pattern, colour and angle are pushed to the canvas, with the angle truncated to int.
            // Scale is not pushed.
            if ((null == mHatchingStyleData) ||
                (null == mHatchingStyleCanvasSelector))
            {
                return;
            }

            mHatchingStyleCanvasSelector.SetPattern(mHatchingStyleData.PatternId);
            mHatchingStyleCanvasSelector.SetColor(mHatchingStyleData.LineColor);
            mHatchingStyleCanvasSelector.SetAngle((int)mHatchingStyleData.Angle);
        }

        /// <summary>
        /// Maps the four known line-weight item ids to 1, 2, 4 and 6 points. Any other id,
        /// including null, yields 0.0.
        /// </summary>
        private double GetLineWeightFromId(string idLineWeight)
        {
            double lineWeight = 0.0;

            if (idLineWeight == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStyleLineWeightOnePtItem)
            {
                lineWeight = 1.0;
            }
            else if (idLineWeight == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStyleLineWeightTwoPtItem)
            {
                lineWeight = 2.0;
            }
            else if (idLineWeight == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStyleLineWeightFourPtItem)
            {
                lineWeight = 4.0;
            }
            else if (idLineWeight == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStyleLineWeightSixPtItem)
            {
                lineWeight = 6.0;
            }

            return lineWeight;
        }

         #endregion

        #region Utilities methods
         // Update list of currently selected components
        private void UpdateSelectedComponents(SelectionSet selSet, bool bAdd)
        {
            // A null or empty set returns early and leaves the tracked list as it was. Otherwise
            // the list is rebuilt from scratch. Example: with three selected objects of which two
            // are clipped component instances, the list ends with two entries.
            if ((null == selSet) ||
                (selSet.Count <= 0))
            {
                return;
            }

            // Clear last selection in the list
            mSelectedComponents.Clear();

            foreach (PathedObject selObject in selSet)
            {
                // Each object goes through the single-object overload, so the first clipped
                // component can seed the style data and later ones can receive it.
                UpdateSelectedComponents(selObject,  bAdd);

            }
        }

        // Update list of currently selected components
        private void UpdateSelectedComponents(PathedObject selObject, bool bAdd)
        {
            // Adding requires a ComponentInstance that is not already listed and is clipped by a
            // section plane, so duplicates never enter the list. Removing requires that the object
            // is listed.
            if (null == selObject)
            {
                return;
            }

            object pathedObject = selObject.Object;
            if (!(pathedObject is ComponentInstance))
            {
                return;
            }

            bool bDataChanged = false;
            if (bAdd)
            {
                SectionPlanes sectionPlanes = SectionPlaneUtility.GetSectionPlanes(Application);

                if ((!mSelectedComponents.Contains(selObject)) && 
                    (SectionPlaneUtility.IsClippedBySectionPlane(sectionPlanes, selObject)))
                {
                    mSelectedComponents.Add(selObject);
                    bDataChanged = true;
                }
            }
            else if (mSelectedComponents.Contains(selObject))
            {
                mSelectedComponents.Remove(selObject);
                bDataChanged = true;
            }

            if (!bDataChanged)
            {
                return;
            }

            // Only a removal can reach zero here, because a successful add leaves at least one
            // entry. Losing the last tracked component ends the interactor.
            if (mSelectedComponents.Count <= 0)
            {
                End();
                return;
            }

            // A removal stops here; only additions go on to sync the style.
            if (!bAdd)
            {
                return;
            }

            // Until the data has been edited or seeded, a newly added component seeds it. After
            // that, new components receive it. Example: with no edits, selecting A copies A's
            // style into the data and sets DataChanged; selecting B then writes A's style onto B.
            if (!mHatchingStyleData.DataChanged)
            {
                UpdateStyleDataFromComponent(selObject);
            }
            else
            {
                ApplyStyleDataToComponent(mHatchingStyleData, selObject);
            }
        }

        
        /// <summary>
        /// Reads the component's HatchingStyle trait into the shared data. If the component has
        /// none, the data is reset and that reset style is written back onto the component. In both
        /// cases the data is marked as changed and both selectors are refreshed.
        /// </summary>
        private void UpdateStyleDataFromComponent(PathedObject pathedObject)
        {
            if (null == pathedObject)
            {
                return;
            }

            ComponentInstance instance = pathedObject.Object as ComponentInstance;
            if (null == instance)
            {
                return;
            }

            HatchingStyle hatchingStyle = instance.GetTraitValue(ComponentInstanceTraitName.HatchingStyle, pathedObject) as HatchingStyle;
            if (null != hatchingStyle)
            {
                UpdateStyleData(hatchingStyle, mHatchingStyleData);
            }
            else
            {
                mHatchingStyleData.ResetStyleData(); 
                ApplyStyleDataToComponent(mHatchingStyleData, pathedObject);
            
            }
            mHatchingStyleData.DataChanged = true;
            UpdateRibbonSelector();
            UpdateCanvasSelector();
        }


        /// <summary>
        /// Builds a style from the data and compares it with the component's current trait value.
        /// Nothing is written when == reports them equal.
        /// </summary>
        private void ApplyStyleDataToComponent(HatchingStyleData styleData, PathedObject pathedObject)
        {
        
            if ((null == styleData) ||
                (null == pathedObject))
            {
                return;
            }

            ComponentInstance instance = pathedObject.Object as ComponentInstance;
            if (null == instance)
            {
                return;
            }

            HatchingStyle newHatchingStyle = CreateHatchingStyle(styleData);
            HatchingStyle orgHatchingStyle = instance.GetTraitValue(ComponentInstanceTraitName.HatchingStyle, pathedObject) as HatchingStyle;
            // Avoid to add the same data to the component
            if (newHatchingStyle == orgHatchingStyle)
            {
                return;
            }

            // The trait is written only when the owning command is a CommandHatchingStyle, because
            // that command is what the transaction is opened with.
            CommandHatchingStyle CommandHatchingStyle = Command as CommandHatchingStyle;
            if (null == CommandHatchingStyle)
            {
                return;
            }

			
            IllustrationDocument doc = Document as IllustrationDocument;
            // Each trait write gets its own document transaction, nested inside the multi
            // transaction opened in OnBegin.
            doc.BeginTransaction(CommandHatchingStyle, true);

            instance.SetTraitValue(ComponentInstanceTraitName.HatchingStyle, pathedObject, newHatchingStyle);

            doc.EndTransaction();
        
        }

        // Create a new instance of hatching style by the current configuration in UI
        private HatchingStyle CreateHatchingStyle(HatchingStyleData styleData)
        {
            // Maps the three pattern items from the selector to HatchingPatternIds. Any other
            // item, including the clear item set by UpdateStyleData, yields null.
            if (null == styleData)
            {
                return null;
            }

            string patternId = String.Empty;
            if (styleData.PatternId == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI31Item)
            {
                patternId = HatchingPatternIds.Simple;
            } 
            else if (styleData.PatternId == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI34Item)
            {
                patternId = HatchingPatternIds.Triple;
            }
            else if (styleData.PatternId == Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI36Item)
            {
                patternId = HatchingPatternIds.Cross;
            }

            // With an unmapped pattern, ApplyStyleDataToComponent writes this null as the trait
            // value unless the current trait already compares equal to it.
            if (patternId == string.Empty)
            {
                return null;
            }

         
            // The other values are copied as they are. The angle is converted from the data's
            // degrees to radians, so 45 becomes about 0.785.
            HatchingStyle style = new HatchingStyle(Document)
            {
                PatternId = patternId,
                LineColor = styleData.LineColor,
                LineWeight = styleData.LineWeight,
                Scale = styleData.Scale,
                Angle = Document.Units.ConvertAngleUnit(styleData.Angle, AngleUnit.Degrees, AngleUnit.Radians),
            };

            return style;
        }

        /// <summary>
        /// This is the inverse of CreateHatchingStyle. Pattern ids map back to selector items, with
        /// any unknown id mapped to the clear item. The angle goes from radians to degrees, so π/2
        /// becomes 90.
        /// </summary>
        private void UpdateStyleData(HatchingStyle hatchingStyle, HatchingStyleData styleData)
        {
            if ((null == hatchingStyle) ||
                (null == styleData))
            {
                return;
            }

            if (hatchingStyle.PatternId == HatchingPatternIds.Simple)
            {
                styleData.PatternId = Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI31Item;
            }
            else if (hatchingStyle.PatternId == HatchingPatternIds.Triple)
            {
                styleData.PatternId = Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI34Item;
            }
            else if (hatchingStyle.PatternId == HatchingPatternIds.Cross)
            {
                styleData.PatternId = Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStylePatternANSI36Item;
            }
            else
            {
                styleData.PatternId = Novastar.UI.SectionPlanes.PlugIn.Globals.HatchingStyleClearPatternItem;
            }

            styleData.LineColor = hatchingStyle.LineColor;
            styleData.LineWeight = hatchingStyle.LineWeight;
            styleData.Scale = hatchingStyle.Scale;
            styleData.Angle = Document.Units.ConvertAngleUnit(hatchingStyle.Angle , AngleUnit.Radians, AngleUnit.Degrees);
        
        }
        #endregion
	}
}
