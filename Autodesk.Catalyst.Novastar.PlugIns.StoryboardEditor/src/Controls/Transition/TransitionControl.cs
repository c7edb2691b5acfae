/*
 * Shows one transition sequence entry as a row of three child items: an acceleration drop-down on
 * the left, an editable duration text block in the middle and a duration drop-down on the right.
 * Each Draw first runs PerformLayout, which copies the transition's current duration and
 * acceleration into the children and places them inside the control's extents, then draws each
 * child in its own hit-test scope. Text typed into the middle block is parsed using the locale;
 * negative or unparsable values raise an error dialog, and a valid changed value is applied by
 * executing the application's duration command rather than by writing to the transition. The
 * static constructor sizes the control from the transition images before any instance is built.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Transition
{
    /// <summary>
    /// Control for displaying the Transition options
    /// </summary>
    public class TransitionControl : SequenceEntryControl
    {
        #region constants

        // Horizontal pixels between UI elements in the transition control
        private const int SPACE_BETWEEN_ELEMENTS = 0;
        /// <summary>
        /// Set once by the static constructor, but not readonly, so assigning it changes the size
        /// given to every control constructed afterwards.
        /// </summary>
        public static Size DEFAULT_TRANSITION_SIZE;

        /// <summary>
        /// Space between the TransitionControl's border and its layout of child elements
        /// </summary>
        private static readonly Margins PADDING;

        #endregion

        #region Implementation

        // The acceleration drop down menu
        private AccelerationControl mAccControl;

        // The duration drop down menu
        private TransitionDuration mDurationControl;

        /// <summary>
        /// The middle, editable piece showing the duration as text; built and wired to its four
        /// event handlers in InitializeDurationTextBlock.
        /// </summary>
        private InPlaceEditControl mDurationTextBlock;

        #endregion

        #region constructor

        /// <summary>
        /// sequenceEntry.Transition.Duration seeds the duration drop-down, so a null entry or a
        /// null Transition throws here.
        /// </summary>
        public TransitionControl(HeadsUpDisplay headsUpDisplay, TransitionSequenceEntry sequenceEntry) : base(headsUpDisplay, sequenceEntry)
        {
            SetSize(DEFAULT_TRANSITION_SIZE);
            mAccControl = new AccelerationControl(headsUpDisplay, this);
            mDurationControl = new TransitionDuration(headsUpDisplay, this, sequenceEntry.Transition.Duration);
            
            // Reads the Transition property, so SequenceEntry must already resolve to a
            // TransitionSequenceEntry when this runs.
            InitializeDurationTextBlock();
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Get the transition associated with this control
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.Transition Transition
        {
            // Returns null when the entry is not a TransitionSequenceEntry; the methods in this
            // class use the result without a null check, so they rely on the entry having that
            // type.
            get
            {
                TransitionSequenceEntry transitionSequenceEntry = SequenceEntry as TransitionSequenceEntry;
                if (transitionSequenceEntry != null)
                {
                    return transitionSequenceEntry.Transition;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false, while the click handlers below still call Select() directly.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Layout and rendering

        /// <summary>
        /// Update the layout of the control
        /// </summary>
        public override void PerformLayout()
        {
            // Overrides the drop-down only when its value differs, e.g. after the duration command
            // changes the transition from 1.5 to 2 the drop-down is set to 2 on the next layout.
            if (mDurationControl.Value != Transition.Duration)
            {
                mDurationControl.OverrideValue(Transition.Duration);
                mDurationTextBlock.Text = Transition.Duration.ToString();
            }
            if (mAccControl.Acceleration != Transition.Acceleration)
            {
                mAccControl.Acceleration = Transition.Acceleration;
            }
            
            // Runs on every layout whether or not the branches above changed anything, so the
            // block always shows the transition's duration.
            mDurationTextBlock.Text = Transition.Duration.ToString();

            //calculate bounds
            Rectangle bounds = Extents;

            // Acceleration drop-down goes at the top-left, inset by PADDING; the duration
            // drop-down is right-aligned on the same top; the text block fills the gap between
            // them. Example: control at X=100 and 120 wide, both drop-downs 30 wide: acceleration
            // spans 100–130, duration starts at 100+120-30=190, text block starts at 130 with
            // width 190-130=60.
            Point pt = bounds.Location;
            pt.Offset(PADDING.Left, PADDING.Top);
            mAccControl.SetLocation(pt);
            mDurationControl.SetLocation(new Point(bounds.Right - mDurationControl.Extents.Size.Width - PADDING.Right, mAccControl.Extents.Top));
            int mInPlaceEditControlWidth = mDurationControl.Extents.Left - mAccControl.Extents.Right;
            mDurationTextBlock.SetLocation(new Point(mAccControl.Extents.Right, mAccControl.Extents.Top));
            mDurationTextBlock.SetWidth(mInPlaceEditControlWidth);
            mDurationTextBlock.MaxWidth = mInPlaceEditControlWidth;

            // Mirrors this control's selection so the text block picks its selected or unselected
            // images.
            mDurationTextBlock.Selected = this.Selected;
        }

        /// <summary>
        /// Quickly draws the control fades etc
        /// </summary>
        /// <param name="context">The context the controls are to be drawn in</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a model HUD context gets any drawing; any other context draws nothing.
            ModelHeadsUpDisplayDrawContext modelHUDDrawContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelHUDDrawContext != null)
            {
                PerformLayout();
                HeadsUpDisplayItem[] hudDrawItems = { mAccControl, mDurationTextBlock, mDurationControl };
                // True means an attribute was pushed, and it has to be popped exactly once after
                // all three children are drawn.
                bool boundsSolid = modelHUDDrawContext.PushOpaqueIfChildActive(hudDrawItems);
                // Each child is drawn between its own push and pop of the hit-test item so clicks
                // over it route to that child; the pushes and pops must stay paired.
                modelHUDDrawContext.PushHitTestItem(mAccControl);
                mAccControl.Draw(modelHUDDrawContext);
                modelHUDDrawContext.PopHitTestItem();
                modelHUDDrawContext.PushHitTestItem(mDurationTextBlock);
                mDurationTextBlock.Draw(modelHUDDrawContext);
                modelHUDDrawContext.PopHitTestItem();
                modelHUDDrawContext.PushHitTestItem(mDurationControl);
                mDurationControl.Draw(modelHUDDrawContext);
                modelHUDDrawContext.PopHitTestItem();

                if (boundsSolid)
                {
                    modelHUDDrawContext.PopAttribute();
                }
            }
        }

        #endregion

        #region event handlers

        public override void OnClick(PathedObject pathToObject)
        {
            base.OnClick(pathToObject);
            Select();
        }

        /// <summary>
        /// Commits the edited text. The initial value is always overwritten by the out parameter.
        /// Unparsable or negative text returns without any change, showing the dialog only when
        /// NeedCallBackValidation is false. Example with duration 2: "-1" is rejected, "2.5" runs
        /// the command with 2.5, and "2" does nothing.
        /// </summary>
        private void mInPlaceEditControl_TextEndEdit(object sender, EventArgs e)
        {
            double mDurationValue = Transition.Duration;

            if (LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out mDurationValue) == false || mDurationValue < 0)
            {
                if (!mDurationTextBlock.NeedCallBackValidation)
                {
                    TaskDialog td = new TaskDialog("");
                    td.MainIcon = TaskDialogIcon.Error;
                    td.MainInstruction = Resources.FailMessegeInvalidInputMainInstruction;
                    td.WindowTitle = Resources.FailMessegeInvalidInputTitle;
                    td.AllowDialogCancellation = true;
                    td.CommonButtons = TaskDialogCommonButtons.Ok;
                    td.DefaultButton = 1;

                    IntPtr handle = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
                    td.Show(handle);
                }
                return;
            }

            //modify duration if it changed and is valid.
            if (Transition.Duration != mDurationValue)
            {
                // Looks up the command by PlugIn.Globals.DurationCommand and passes the parsed
                // value; the control itself learns the new duration only through PerformLayout on
                // a later draw.
                Command commandExecution = HeadsUpDisplay.Application.CommandManager.Commands[PlugIn.Globals.DurationCommand];
                commandExecution.Execute(mDurationValue);
            }
        }

        /// <summary>
        /// Advisory check on each text change: it only shows the error dialog and changes nothing,
        /// and unlike the end-of-edit handler it does not check NeedCallBackValidation.
        /// </summary>
        private void mDurationTextBlock_TextChangedEdit(object sender, EventArgs e)
        {
            //check if input value is valid
            //just advisory
            double mDurationValue = Transition.Duration;

            if (LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out mDurationValue) == false || mDurationValue < 0)
            {
                TaskDialog td = new TaskDialog("");
                td.MainIcon = TaskDialogIcon.Error;
                td.MainInstruction = Resources.FailMessegeInvalidInputMainInstruction;
                td.WindowTitle = Resources.FailMessegeInvalidInputTitle;
                td.AllowDialogCancellation = true;
                td.CommonButtons = TaskDialogCommonButtons.Ok;
                td.DefaultButton = 1;

                IntPtr handle = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
                td.Show(handle);                
            }
        }

        /// <summary>
        /// The first left click on an unselected control only selects it; a left click on an
        /// already selected control starts editing the text. Any other button just selects.
        /// </summary>
        private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (!Selected)
                {
                    Select();
                }
                else
                {
                    mDurationTextBlock.BeginEdit();
                }
            }
            else
            {
                Select();
            }
        }

        /// <summary>
        /// A right-button release selects this entry first so ShowContextMenu finds it as the
        /// single selected item.
        /// </summary>
        private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                Select();
                ShowContextMenu();
            }
        }

        #endregion

        #region event handling

        /// <summary>
        /// Sizes the block from its images and keeps that size fixed, centres the text both ways,
        /// and gives it one image per selection and highlight state plus one for editing. Events
        /// are wired last, once every property is set.
        /// </summary>
        private void InitializeDurationTextBlock()
        {
            mDurationTextBlock = new InPlaceEditControl(base.HeadsUpDisplay);
            mDurationTextBlock.Text = Transition.Duration.ToString();
            mDurationTextBlock.Readonly = false;
            mDurationTextBlock.SizeFixed = true;
            mDurationTextBlock.AutoEllipsis = false;
            mDurationTextBlock.UseImageSize = true;
            mDurationTextBlock.Alignment = TextAlignment.Center;
            mDurationTextBlock.VerticalAlignment = VerticalTextAlignment.Center;

            mDurationTextBlock.ImageForSelectedActive = PlugIn.Statics.TransitionMiddleSelected;
            mDurationTextBlock.ImageForSelectedHighlight = PlugIn.Statics.TransitionMiddleSelectedHighlighted;
            mDurationTextBlock.ImageForSelectedNormal = PlugIn.Statics.TransitionMiddleSelected;
            mDurationTextBlock.ImageForUnselectedActive = PlugIn.Statics.TransitionMiddleNormal;
            mDurationTextBlock.ImageForUnselectedHighlight = PlugIn.Statics.TransitionMiddleNormalHighlighted;
            mDurationTextBlock.ImageForUnselectedNormal = PlugIn.Statics.TransitionMiddleNormal;
            mDurationTextBlock.ImageForSelectedEditText = PlugIn.Statics.TransitionMiddleSelectedEdit;
           
            mDurationTextBlock.UniqueIdentifier = PlugIn.Globals.TransitionDurationText;
            mDurationTextBlock.Border = new Margins(0, 0, 2, 6);
            AdviseEditControlEvents();
        }

        /// <summary>
        /// Pairs with UnAdviseEditControlEvents, which removes the same four handlers; removing a
        /// newly created delegate works because delegates compare equal by method and target.
        /// </summary>
        private void AdviseEditControlEvents()
        {
            mDurationTextBlock.TextEndEdit += new EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.Click += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
            mDurationTextBlock.TextChangedEdit += new EventHandler(mDurationTextBlock_TextChangedEdit);
        }

        private void UnAdviseEditControlEvents()
        {
            mDurationTextBlock.TextEndEdit -= new EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.Click -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
            mDurationTextBlock.TextChangedEdit -= new EventHandler(mDurationTextBlock_TextChangedEdit);
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// Displays the associated context menu for this transition sequence entry
        /// </summary>
        internal void ShowContextMenu()
        {
            // The cast throws if the set stored under this key is not a StoryboardSelectionSet.
            StoryboardSelectionSet storyboardSelectionSet =
                (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];

            // The menu appears only when exactly one item is selected and it is a transition
            // entry; it is built for that selected entry and placed at this control's extents.
            if (storyboardSelectionSet.Count != 1)
            {
                return;
            }

            TransitionSequenceEntry transitionSequenceEntry = storyboardSelectionSet[0].Object as TransitionSequenceEntry;

            if (transitionSequenceEntry == null)
            {
                return;
            }

            ContextMenuEvents contextMenuEvents = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;

            ContextMenuHeadsUpDisplayTrigger contextMenuHudTrigger = 
                new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);

            ContextMenuSource contextMenuSource = new ContextMenuTransitionSource(transitionSequenceEntry);

            ContextMenuEventShowContext eventContext =
                new ContextMenuEventShowContext(this.Extents, contextMenuSource, contextMenuHudTrigger, 
                    HeadsUpDisplay.Window);

            contextMenuEvents.FireShow(eventContext);
        }

        #endregion

        /// <summary>
        /// Runs once before the class is first used, so the PlugIn.Statics images must be available
        /// by then. Example: left 20, middle 60 and right 20 pixels wide give a width of 100, and
        /// the height comes from the right image alone.
        /// </summary>
        static TransitionControl()
        {
            Size leftWidgetSize = PlugIn.Statics.TransitionLeftNormal.Size;
            DEFAULT_TRANSITION_SIZE = new Size(leftWidgetSize.Width + PlugIn.Statics.TransitionMiddleNormal.Size.Width + PlugIn.Statics.TransitionRightNormal.Size.Width,
                PlugIn.Statics.TransitionRightNormal.Size.Height);
            PADDING = new Margins(0, 0, 0, 0);
        }
    }
}
