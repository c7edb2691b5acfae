using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Display.Attributes;

using Instance = Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// InPlaceEditControl represent a text which is on-the-place editable.
    /// </summary>
    public class InPlaceEditControl : Control
    {

        #region Private and protected constant fields
        
        private static readonly Margins CONTROL_MARGINS = new Margins(5, 5, 5, 5);

        private static readonly int BORDER_WIDTH = 2;
        /// <summary>
        /// Extra inset applied on each side of the editor box, in addition to the border.
        /// </summary>
        private static readonly int BORDER_ROUND = 1;

        // OSG setting their text 2 pixels from the top of the rectangle.
        public static readonly Margins OGS_TEXT_PADDING = new Margins(2,2,5,2);

        // Padding assume an outcrop of 6 pixels
        private static readonly Margins DEFAULT_PADDING = new Margins(
            3 - OGS_TEXT_PADDING.Left, 
            6 + BORDER_WIDTH + OGS_TEXT_PADDING.Left, 
            7 - OGS_TEXT_PADDING.Top, 
            6 - OGS_TEXT_PADDING.Bottom);

        private static String DEFAULT_TEXT_WRAP_WORD = "...";

        /// <summary>
        /// Stands in for empty text, so the caption always has something to measure.
        /// </summary>
        private static String EMPTY_NAME = " ";

        private static String TEXT_TYPEFACE = "Segoe UI";

        private static readonly int TEXT_SIZE = 15;

        #endregion

        #region Private fields

        // Maximu width of this control. This control can not exceed the maximu width
        // when it expands himself.
        private int mMaxWidth = 120;

        // Identify this control start/stop editing.
        private bool mEditing;

        // Whether hooked the edit events.
        private bool mHasHookEditEvents = false;

        // Message which animates the control to the size of its whole text.
        private SizeMessage mAnimationMessage;

        // Whole text of this control. It may be truncated.
        private string mWholeText = string.Empty;

        // If the whole is truncated, this value is the size of the truncated text.
        private System.Drawing.Size mTextSize = System.Drawing.Size.Empty;

        // This value is the actual text size of this control.
        private System.Drawing.Size mActualTextSize = System.Drawing.Size.Empty;

        // Caption text which actaully be displayed.
        private Text mCaptionText;

        // Recording the default foreground color.
        private System.Drawing.Color? mDefaultForeColor = null;

        // Indicate whether automatically expand the text when cursor is highlight this control.
        private bool mUseImageSize = false;

        // Whether support multiple lines text.
        private bool mMultiline = false;

        // The position of this text overrided.
        private Point3d? mTextOverridePosition = null;

        // Whether need to call Call Back to validate text
        private bool mNeedCallBackValidation = false;

        // Whether need to set max characters count that user can input
        private bool mSetMaxInputCount = false;

        // The max characters count that user can input.
        private int mMaxInputCount = 0;

        private EventHandler mTextBeginEdit;
        private EventHandler mTextEndEdit;
        private EventHandler mTextChangeEdit;
        private OnTheControlHandler mBeginHighlight;
        private OnTheControlHandler mEndHighlight;
        private OnTheControlHandler mBeginSelection;
        private OnTheControlHandler mEndSelection;
        private MouseEventHandler mClick;
        private MouseEventHandler mDoubleClick;
        private MouseEventHandler mMouseDown;
        private MouseEventHandler mMouseUp;

        #endregion

        #region Public constructor
        /// <summary>
        /// Initialize a new instance of InPlaceEditControl class.
        /// </summary>
        /// <param name="headsUpDisplay">The HeadsUpDisplay object which will contain this control.</param>
        public InPlaceEditControl(HeadsUpDisplay headsUpDisplay) :
            base(headsUpDisplay)
        {
            ImageForSelectedActive = PlugIn.Statics.SelectedRightActive;
            ImageForSelectedHighlight = PlugIn.Statics.SelectedRightHighlight;
            ImageForSelectedNormal = PlugIn.Statics.SelectedRight;

            ImageForUnselectedActive = PlugIn.Statics.UnselectedRightActive;
            ImageForUnselectedHighlight = PlugIn.Statics.UnselectedRightHighlight;
            ImageForUnselectedNormal = PlugIn.Statics.UnselectedRight;

            ImageForSelectedEditText = PlugIn.Statics.SelectedRightEditText;

            // These are only initial images. Each Draw replaces them through SetBackgroundImage.
            SetImages(ImageForUnselectedHighlight, ImageForUnselectedNormal);

            Border = new Margins(BORDER_WIDTH, BORDER_WIDTH, BORDER_WIDTH, BORDER_WIDTH);
            // The ellipsis is positioned by Padding.Right. Changing that padding also requires
            // changing DEFAULT_TEXT_WRAP_WORD, as the note below says.
            Padding = DEFAULT_PADDING;
            // NOTE: when Padding.Right is not 6 pixels, you should also modifiy DEFAULT_TEXT_WRAP_WORD's value,
            //        in order that '...' display in right-center

            Readonly = true;
            Multiline = false;
            SizeFixed = false;
            Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Near;
            VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Near;
            AutoEllipsis = true;
            EllipsisWords = DEFAULT_TEXT_WRAP_WORD;
        }

        #endregion

        #region Public properties
        
        /// <summary>
        /// Arguments whether used for supporting editing text on.
        /// </summary>
        public bool Readonly { get; set; }

        public bool SizeFixed { get; set; }

        /// <summary>
        /// Maximu width of this control. This control can not exceed the maximu width
        /// when it expands himself.
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return mMaxWidth;
            }
            set
            {
                mMaxWidth = value;
            }
        }

        /// <summary>
        /// Whether this control is in editing status.
        /// </summary>
        public bool Editing
        {
            get
            {
                return this.mEditing;
            }
        }

        /// <summary>
        /// Whether this control is selected.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Whether this control is highlighted.
        /// </summary>
        public bool Highlighted { get; set; }

        /// <summary>
        /// Whether this control is actived. 
        /// Different from being selected, actived only happends when user selected edit text
        /// or selected context menu (for context menu, it behaves in a sort of temporary wayxs).
        /// </summary>
        public bool Actived { get; set; }

        /// <summary>
        /// The image that be displayed when this control selected and activated.
        /// </summary>
        public System.Drawing.Bitmap ImageForSelectedActive { get; set; }

        /// <summary>
        /// The image that be displayed when this control selected and highlighted.
        /// </summary>
        public System.Drawing.Bitmap ImageForSelectedHighlight { get; set; }

        /// <summary>
        /// The image that be displayed when this control selected and normal.
        /// </summary>
        public System.Drawing.Bitmap ImageForSelectedNormal { get; set; }

        /// <summary>
        /// The image that be displayed when this control unselected and activated.
        /// </summary>
        public System.Drawing.Bitmap ImageForUnselectedActive { get; set; }

        /// <summary>
        /// The image that be displayed when this control unselected and highlighted.
        /// </summary>
        public System.Drawing.Bitmap ImageForUnselectedHighlight { get; set; }

        /// <summary>
        /// The image that be displayed when this control unselected and normal.
        /// </summary>
        public System.Drawing.Bitmap ImageForUnselectedNormal { get; set; }

        /// <summary>
        /// The image that be displayed when this control is in editing state.
        /// </summary>
        public System.Drawing.Bitmap ImageForSelectedEditText { get; set; }

        /// <summary>
        /// The border of this control.
        /// </summary>
        public Margins Border { get; set; }

        /// <summary>
        /// Padding of this control.
        /// </summary>
        public Margins Padding { get; set; }
        
        /// <summary>
        /// Whether support multiple lines text.
        /// </summary>
        public bool Multiline 
        {
            get
            {
                return mMultiline;
            }
            set
            {
                mMultiline = value;
            }
        }

        /// <summary>
        /// Whether need to call Call Back to validate text
        /// </summary>
        public bool NeedCallBackValidation 
        {
            get
            {
                return mNeedCallBackValidation;
            }
            set
            {
                mNeedCallBackValidation = value;
            }
        }

        /// <summary>
        /// Whether need to set max characters count that user can input
        /// </summary>
        public bool SetMaxInputCount
        {
            get
            {
                return mSetMaxInputCount;
            }
            set
            {
                mSetMaxInputCount = value;
            }
        }
                
        /// <summary>
        /// The max characters count that user can input.
        /// </summary>
        public int MaxInputCount 
        {
            get
            {
                return mMaxInputCount;
            }
            set
            {
                mMaxInputCount = value;
            }
        }
                
        /// <summary>
        /// Actual text size of this control.
        /// </summary>
        public System.Drawing.Size TextSize
        {
            get
            {
                return this.mActualTextSize;
            }
        }
                
        /// <summary>
        /// Text which he contained.
        /// </summary>
        public string Text
        {
            get
            {
                return mWholeText;
            }
            set
            {
                mWholeText = value;

                // Null or empty text is stored as EMPTY_NAME, so once assigned, Text never returns
                // an empty string.
                if (string.IsNullOrEmpty(mWholeText))
                {
                    mWholeText = EMPTY_NAME;
                }

                // The caption is created lazily on first assignment, because measuring it needs
                // the display's renderer.
                if (mCaptionText == null)
                {
                    InitializeCaptionText();
                }

                mCaptionText.Message = mWholeText;
                // mTextSize is the measured size of the whole text. Both truncation and expansion
                // compute their widths from it.
                mTextSize = ComputeSize(mCaptionText);

                mActualTextSize = mTextSize;
            }
        }
                
        /// <summary>
        /// The alignment of text, default is near.
        /// </summary>
        public Text.TextAlignment Alignment { get; set; }

        /// <summary>
        /// The vertical alignment of text, default is near.
        /// </summary>
        public Text.VerticalTextAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Whether automatically ellipisis if he control is not suit for displaying his whole contents.
        /// </summary>
        public bool AutoEllipsis { get; set; }

        /// <summary>
        /// If auto ellipsis enabled, the wordings using to ellipsis text.
        /// </summary>
        public string EllipsisWords { get; set; }
                
        /// <summary>
        /// Text color for default mode. When the control is selected,
        /// text color using white, else using this setting.
        /// </summary>
        public System.Drawing.Color? DefaultForeColor 
        { 
            get
            {
                return mDefaultForeColor;
            }
            set
            {
                mDefaultForeColor = value;
            }
        }
                
        /// <summary>
        /// The position of this text overrided. The position array consists of two members,
        /// the first member indicates the x offset and second member indicates the y offset.
        /// The result position is expressed as the original text earmarked position plus the
        /// offset value. A null return value indicates that the text will be displayed at
        /// its original position.
        /// </summary>
        public Point3d? TextOverridePosition
        {
            get
            {
                return this.mTextOverridePosition;
            }
            set
            {
                this.mTextOverridePosition = value;
            }
        }
                
        /// <summary>
        /// Get the position of this control display.
        /// </summary>
        public Point3d TextPosition
        {
            get
            {
                // Returns the origin until a caption exists.
                Point3d position = Point3d.kOrigin;

                if (mCaptionText != null)
                {
                    position = mCaptionText.Position;
                }

                return position;
            }
        }
                
        // Indicate whether automatically expand the text when cursor is highlight this control.
        public bool UseImageSize
        {
            get
            {
                return this.mUseImageSize;
            }
            set
            {
                mUseImageSize = value;
            }
        }
        
        #endregion
        
        #region Public methods
        
        /// <summary>
        /// Whole text dispaly on user interface.
        /// </summary>
        public void ShowWholeText()
        {
            if (SizeFixed)
            {
                return;
            }

            // Animation starts only when the whole text plus horizontal padding is wider than the
            // control is now. For example, 150 pixels of text with padding 1 and 10 needs 161,
            // which is more than a width of 120.
            if (mTextSize.Width + (Padding.Left + Padding.Right)  > this.Extents.Width)
            {
                BeginAnimation();
            }
        }
        
        /// <summary>
        /// If the whole text is too long, truncated it.
        /// </summary>
        public void TruncateText()
        {
            if (SizeFixed)
            {
                return;
            }

            // A running expansion is removed from the queue first, so it cannot widen the control
            // again after this resize.
            if (mAnimationMessage != null)
            {
                EndAnimation();
            }

            // Shrinks to whichever is smaller: text plus padding, or MaxWidth. For example, a
            // 200-pixel text with padding 1 and 10 gives min(211, 120) = 120, while an 80-pixel
            // text gives 91.
            int widthOfTruncatedText = mTextSize.Width + Padding.Left + Padding.Right;
            widthOfTruncatedText = Math.Min(widthOfTruncatedText, MaxWidth);

            if (this.Extents.Width != widthOfTruncatedText)
            {
                SetWidth(widthOfTruncatedText);
            }
        }

        /// <summary>
        /// Start editing.
        /// </summary>
        public void BeginEdit()
        {
            if (mEditing)
            {
                return;
            }

            // TextBeginEdit is raised before the editor service is checked. If InPlaceEditEvents
            // is null, subscribers still get the begin notice, but mEditing stays false and no
            // editor appears.
            FireTextBeginEdit();

            InPlaceEditEvents editEvents = HeadsUpDisplay.Application.EventManager.InPlaceEditEvents;
            if (editEvents == null)
            {
                return;
            }

            mEditing = true;

            if (!SizeFixed)
            {
                EndAnimation();
                ExpandeWholeText();
            }

            HeadsUpDisplay.Invalidate();            
            HeadsUpDisplay.Document.Draw();
            // Draws one frame in the editing state first: opaque background, edit image and the
            // whole text at full width. Drawing is then suspended so the document is not redrawn
            // under the editor. EndEdit always calls DrawResume to balance this.
            HeadsUpDisplay.Document.DrawSuspend();

            // These handlers are attached before FireInPlaceEditShow, so the editor's closed and
            // text-changed events reach this control. EndEdit detaches both.
            editEvents.OnInPlaceEditClosed += EditEvents_OnInPlaceEditClosed;
            editEvents.OnInPlaceEditTextChanged += EditEvents_OnInPlaceEditTextChanged;

            InPlaceEditShowEventContext showContext = new InPlaceEditShowEventContext(
                HeadsUpDisplay.Application, HeadsUpDisplay.Document);
            showContext.Text = mWholeText;
            Point showPosition = Extents.Location;
            // The editor box sits inside the border plus BORDER_ROUND on every side. For example,
            // extents of 120x30 at (10,20) with a border of 2 give a box at (13,23) sized
            // 120-2-2-2 = 114 by 30-2-2-2 = 24.
            showPosition.Offset(BORDER_ROUND + Border.Left, BORDER_ROUND + Border.Top);
            showContext.ShowPlace = new System.Drawing.Rectangle(showPosition, 
                new Size(Extents.Width - Border.Left - Border.Right - BORDER_ROUND * 2, 
                    Extents.Height - Border.Top - Border.Bottom - BORDER_ROUND * 2));
            showContext.MultiLines = mMultiline;
            showContext.NeedCallBackValidation = mNeedCallBackValidation;
            showContext.SetMaxInputCount = mSetMaxInputCount;
            showContext.MaxInputCount = mMaxInputCount;
            editEvents.FireInPlaceEditShow(showContext);

            InPlaceEditChangeStyleEventContext changeStyleContext = new InPlaceEditChangeStyleEventContext(
                HeadsUpDisplay.Application, HeadsUpDisplay.Document);
            // The editor uses its own fixed style: size 12, black on white. This is separate from
            // the caption's TEXT_SIZE and colors.
            changeStyleContext.FontName = "Segoe UI";
            changeStyleContext.FontColor = System.Drawing.Color.Black;
            changeStyleContext.FontSize = 12.0f;
            changeStyleContext.BackGroundColor = System.Drawing.Color.White;
            changeStyleContext.FontStyle = System.Drawing.FontStyle.Regular;
            HeadsUpDisplay.Application.EventManager.InPlaceEditEvents.FireInPlaceEditChangeStyle(changeStyleContext);
        }
        
        #endregion

        #region Public events

        /// <summary>
        /// Identify that this control start editing.
        /// </summary>
        public event EventHandler TextBeginEdit
        {
            add
            {
                this.mTextBeginEdit += value;
            }
            remove
            {
                this.mTextBeginEdit -= value;
            }
        }

        /// <summary>
        /// Identify that this control finished editing.
        /// </summary>
        public event EventHandler TextEndEdit
        {
            add
            {
                this.mTextEndEdit += value;
            }
            remove
            {
                this.mTextEndEdit -= value;
            }
        }

        /// <summary>
        /// Identify that this control's text has changed.
        /// </summary>
        public event EventHandler TextChangedEdit
        {
            add
            {
                this.mTextChangeEdit += value;
            }
            remove
            {
                this.mTextChangeEdit -= value;
            }
        }

        /// <summary>
        /// Identify this control which is highlighted. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event OnTheControlHandler BeginHighlight
        {
            add
            {
                this.mBeginHighlight += value;
            }
            remove
            {
                this.mBeginHighlight -= value;
            }
        }

        /// <summary>
        /// Identify this control which is un-highlighted. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event OnTheControlHandler EndHighlight
        {
            add
            {
                this.mEndHighlight += value;
            }
            remove
            {
                this.mEndHighlight -= value;
            }
        }

        /// <summary>
        /// Identify this control which is selected. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event OnTheControlHandler BeginSelection
        {
            add
            {
                this.mBeginSelection += value;
            }
            remove
            {
                this.mBeginSelection -= value;
            }
        }

        /// <summary>
        /// Identify this control which is un-selected. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event OnTheControlHandler EndSelection
        {
            add
            {
                this.mEndSelection += value;
            }
            remove
            {
                this.mEndSelection -= value;
            }
        }

        /// <summary>
        /// Identify this control which is clicked. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event MouseEventHandler Click
        {
            add
            {
                this.mClick += value;
            }
            remove
            {
                this.mClick -= value;
            }
        }

        /// <summary>
        /// Identify this control which is double clicked. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event MouseEventHandler DoubleClick
        {
            add
            {
                this.mDoubleClick += value;
            }
            remove
            {
                this.mDoubleClick -= value;
            }
        }

        /// <summary>
        /// Identify this control which is mouse pressed. Delegates must be 
        /// in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event MouseEventHandler MouseDown
        {
            add
            {
                this.mMouseDown += value;
            }
            remove
            {
                this.mMouseDown -= value;
            }
        }

        /// <summary>
        /// Identify this control which is mouse released (pressed and released both occured on 
        /// this control). Delegates must be in the form ControlHandler(object, PathToObject).
        /// </summary>
        public event MouseEventHandler MouseUp
        {
            add
            {
                this.mMouseUp += value;
            }
            remove
            {
                this.mMouseUp -= value;
            }
        }

        #endregion

        #region Public delegations

        public delegate void OnTheControlHandler(object sender, PathedObject source);

        public delegate void MouseEventHandler(Object sender, MouseEventContext context);

        #endregion

        # region Public methods override

        /// <summary>
        /// Draws the object on the screen.
        /// </summary>
        /// <param name="context">The draw context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Draw assumes mCaptionText exists. Text must therefore be assigned before the first
            // draw, because only the Text setter creates the caption.
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            if (drawContext == null)
            {
                return;
            }

            // Text are not allow to set width, so if in mode of TextSizeMode.SingleLine
            // We need to update the text before drawing it.
            string drawingText = mWholeText;

            // Single-line text is truncated every frame. GetTruncatedText may also call SetWidth,
            // so the extents can change here before layout. Multiline text is always drawn whole.
            if (!Multiline)
            {
                drawingText = GetTruncatedText();
            }

            // Only the displayed string and mActualTextSize change here. mTextSize keeps the size
            // of the whole text, which the truncation estimate depends on.
            if (mCaptionText.Message != drawingText)
            {
                mCaptionText.Message = drawingText;
                mActualTextSize = ComputeSize(mCaptionText);
            }

            PerformLayout();

            // Black text is used when active, or when selected and not highlighted. Otherwise
            // DefaultForeColor is used, or white if it is null.
            if (Actived)
            {
                mCaptionText.Color = Color.Black;
            }
            else if (Selected && !Highlighted)
            {
                mCaptionText.Color = Color.Black;
            }
            else
            {
                if (mDefaultForeColor != null)
                {
                    mCaptionText.Color = mDefaultForeColor.Value;
                }
                else
                {
                    mCaptionText.Color = Color.White;
                }
            }

            Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute originalAttribute = null;

            // While editing, the background is drawn fully opaque. The opacity attribute is popped
            // only if it was pushed, keeping the attribute stack balanced.
            if (mEditing)
            {
                originalAttribute = Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute.AbsoluteOpaque;
                drawContext.PushAttribute(originalAttribute);
            }

            SetBackgroundImage();
            base.Draw(context);

            if (originalAttribute != null)
            {
                drawContext.PopAttribute();
            }

            drawContext.PushAttribute(
                Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute.AbsoluteEightyPercentage);

            // The caption is drawn at eighty percent opacity and clipped to the control's extents,
            // so truncated or overflowing text never paints outside the control. The two pops
            // below undo these two pushes in reverse order.
            drawContext.PushAttribute(new ClippingRectangleAttribute(
                new System.Drawing.Rectangle(Extents.X, Extents.Y, 
                    Extents.Width, Extents.Height)));
            drawContext.Draw(mCaptionText);
            drawContext.PopAttribute();
            drawContext.PopAttribute();
        }

        protected override Margins ControlMargins
        {
            get
            {
                return CONTROL_MARGINS;
            }
        }

        /// <summary>
        /// When the pointer enters the control's boundaries.
        /// </summary>
        /// <param name="pathToObject">The virtual path to the control.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            Highlighted = true;

            if (!Readonly)
            {
                AdviseEditEvents();
            }

            base.OnHighlightBegin(pathToObject);

            if (!SizeFixed)
            {
                ShowWholeText();
            }

            FireBeginHighlight(pathToObject);
        }
                
        /// <summary>
        /// When the pointer leaves the control's boundaries.
        /// </summary>
        /// <param name="pathToObject">The virtual path to the control.</param>
        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            Highlighted = false;
            base.OnHighlightEnd(pathToObject);

            // While editing, the double-click hook and the expanded width are kept when the
            // pointer leaves. EndEdit releases and shrinks them instead.
            if (!mEditing)
            {
                if (mHasHookEditEvents)
                {
                    UnAdviseEditEvents();
                }

                if (!SizeFixed)
                {
                    TruncateText();
                }
            }

            FireEndHighlight(pathToObject);
        }

        /// <summary>
        /// When the control becomes selected.
        /// </summary>
        /// <param name="pathToObject">The virtual path to the control.</param>
        public override void OnSelectionBegin(PathedObject pathToObject)
        {
            base.OnSelectionBegin(pathToObject);

            FireBeginSelection(pathToObject);
        }
        
        /// <summary>
        /// When the control becomes unselected.
        /// </summary>
        /// <param name="pathToObject">The virtual path to the control.</param>
        public override void OnSelectionEnd(PathedObject pathToObject)
        {
            base.OnSelectionEnd(pathToObject);
            FireEndSelection(pathToObject);
        }

        /// <summary>
        /// When the left mouse button is clicked on the control.
        /// </summary>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            base.OnMouseEventClick(context);
            FireClick(context);
        }
        
        /// <summary>
        /// When the left mouse button is double clicked on the control.
        /// </summary>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            base.OnMouseEventDoubleClick(context);
            FireDoubleClick(context);
        }

        /// <summary>
        /// Handle the event that a mouse pressed occured on on the control.
        /// </summary>
        public override void OnMouseEventDown(MouseEventContext context)
        {
            base.OnMouseEventDown(context);
            FireMouseDown(context);
        }

        /// <summary>
        /// Handle the event that a mouse pressed and released both occured on on the control.
        /// </summary>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);
            FireMouseUp(context);
        }

        /// <summary>
        /// The base is told this control cannot be selected. Selected is only read from the
        /// property here.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }
        
        #endregion

        # region Private methods

        private void MouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
        {
            if (mEditing == false)
            {
                // Because the hooked event is global, a double-click counts only when its location
                // falls inside this control's extents.
                if (this.Extents.Contains(context.MouseEventArgs.Location))
                {
                    BeginEdit();
                }
            }
        }
        
        private void EditEvents_OnInPlaceEditClosed(InPlaceEditClosedEventContext context)
        {
            EndEdit(context.NewValue, context.Permited);
        }

        private void EditEvents_OnInPlaceEditTextChanged(InPlaceEditTextChangedEventContext context)
        {
            TextChanged(context.NewText, context.OldText, context.IsValidated);
        }

        private void PerformLayout()
        {
            // Performs change
            if (mCaptionText.TextContentAlignment != Alignment)
            {
                mCaptionText.TextContentAlignment = Alignment;
            }

            if (mCaptionText.TextContentVerticalAlignment != VerticalAlignment)
            {
                mCaptionText.TextContentVerticalAlignment = VerticalAlignment;
            }

            if (Multiline)
            {
                mCaptionText.Envelope = new System.Drawing.Size
                {
                    Width = Extents.Width - 2 * OGS_TEXT_PADDING.Left,
                    Height = Extents.Height - 2 * OGS_TEXT_PADDING.Top
                };
            }
            else
            {
                mCaptionText.Envelope = System.Drawing.Size.Empty;
            }

            // The caption's origin is the control's top-left corner moved by Padding. The envelope
            // is the extents minus Padding. For example, a width of 120 with Padding.Left 1 and
            // Right 10 leaves 109.
            int x = Extents.X + Padding.Left;
            int y = Extents.Y + Padding.Top;
           
            System.Drawing.Size envelope = Extents.Size;
            envelope.Width -= Padding.Left + Padding.Right;
            envelope.Height -= Padding.Top + Padding.Bottom;
            mCaptionText.Envelope = envelope;
            mCaptionText.Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Near;
            mCaptionText.VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Near;
                
            Point3d p = new Point3d(x, y, 0);
                
            // TextOverridePosition, when set, replaces the computed origin.
            if (TextOverridePosition != null)
            {
                p = TextOverridePosition.Value;
            }

            if (mCaptionText.Position.x != p.x || mCaptionText.Position.y != p.y || mCaptionText.Position.z != p.z)
            {
                mCaptionText.Position = p;
            }     
        }

        private void SetBackgroundImage()
        {
            // Image precedence: editing first, then selected or unselected, and within each
            // active, then highlighted, then normal.
            if (mEditing)
            {
                SetImages(ImageForSelectedEditText, ImageForSelectedEditText, !UseImageSize);
            }
            else if(Selected)
            {
                if (Actived)
                {
                    SetImages(ImageForSelectedActive, ImageForSelectedActive, !UseImageSize);
                }
                else if (Highlighted)
                {
                    SetImages(ImageForSelectedHighlight, ImageForSelectedHighlight, !UseImageSize);
                }
                else
                {
                    SetImages(ImageForSelectedNormal, ImageForSelectedNormal, !UseImageSize);
                }
            }
            else
            {
                if (Actived)
                {
                    SetImages(ImageForUnselectedActive, ImageForUnselectedActive, !UseImageSize);
                }
                else if (Highlighted)
                {
                    SetImages(ImageForUnselectedHighlight, ImageForUnselectedHighlight, !UseImageSize);
                }
                else
                {
                    SetImages(ImageForUnselectedNormal, ImageForUnselectedNormal, !UseImageSize);
                }
            }
        }

        private void BeginAnimation()
        {
            // The animation target is the full text width plus padding, not capped by MaxWidth.
            // Height is kept.
            mAnimationMessage = new SizeMessage(
                this, 
                new System.Drawing.Size(mTextSize.Width + Padding.Left + Padding.Right, Extents.Height));

            HeadsUpDisplay.Window.MessageQueue.Add(mAnimationMessage);
        }

        private void EndAnimation()
        {
            HeadsUpDisplay.Window.MessageQueue.Remove(mAnimationMessage);
        }

        private void InitializeCaptionText()
        {
            mCaptionText = new Text(Instance.Instance, mWholeText)
            {
                FontSize = TEXT_SIZE,
                Typeface = TEXT_TYPEFACE,
            };

            if (mDefaultForeColor != null)
            {
                mCaptionText.Color = mDefaultForeColor.Value;
            }
            else
            {
                mCaptionText.Color = System.Drawing.Color.White;
            }

            mCaptionText.Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Near;
            mCaptionText.VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Near;
        }

        private string GetTruncatedText()
        {
            int widthOfTruncatedText = mTextSize.Width + Padding.Left + Padding.Right;

            // Size of text smaller than maximum width,
            // but still larger than current width.
            if (widthOfTruncatedText <= MaxWidth)
            {
                // Whole text plus padding fits within MaxWidth. The control snaps to exactly that
                // width unless SizeFixed is set, and the text is shown uncut. For example, a
                // 91-pixel need with a MaxWidth of 120 sets the width to 91.
                if (Extents.Width != widthOfTruncatedText)
                {
                    if (!SizeFixed)
                    {
                        this.SetWidth(widthOfTruncatedText);
                    }
                }
                return mWholeText;
            }

            // Reached only when the text needs more than MaxWidth. If the control is already at
            // least that wide, the whole text is shown without truncation.
            if (Extents.Width >= widthOfTruncatedText)
            {
                return mWholeText;
            }

            // A control narrower than MaxWidth is widened to MaxWidth, unless SizeFixed is set,
            // before the estimate, so the widest allowed space is used for the truncated text.
            if (Extents.Width < MaxWidth && !SizeFixed)
            {
                SetWidth(MaxWidth);
            }

            // Size of text larger than max width.
            int widthForText = Extents.Width - Padding.Left - Padding.Right;
            // Estimates how many characters fit by assuming every character is equally wide. For
            // example, 109 pixels of room for a 218-pixel text of 40 characters gives 109 / 218 *
            // 40 = 20 characters. The fraction is worked out in double, then truncated toward zero
            // by the cast.
            int visableCharactier = (int)((double)widthForText / mTextSize.Width * mWholeText.Length);

            // The control can already be wider than MaxWidth, after it was expanded on hover or
            // for editing and before it is shrunk again. In that state the text is cut at the
            // estimate with no ellipsis.
            if (Extents.Width > MaxWidth)
            {
                return mWholeText.Substring(0, visableCharactier);
            }

            if (AutoEllipsis)
            {
                // The ellipsis takes the place of the last EllipsisWords.Length visible
                // characters. For example, 20 visible characters become 17 characters of text plus
                // "...". If no more than that fits, a leading part of the ellipsis itself is
                // shown.
                if (visableCharactier > EllipsisWords.Length)
                {
                    visableCharactier -= EllipsisWords.Length;
                    return mWholeText.Substring(0, visableCharactier) + EllipsisWords;
                }
                else
                {
                    return EllipsisWords.Substring(0, visableCharactier);
                }
            }
            else
            {
                return mWholeText.Substring(0, visableCharactier);
            }
        }

        private System.Drawing.Size ComputeSize(Autodesk.Catalyst.Components.Display.Geometry.Text camputeText)
        {
            // Requires HeadsUpDisplay.Window to be a ModelWindow, whose renderer does the
            // measuring.
            ModelWindow window = HeadsUpDisplay.Window as ModelWindow;
            return window.Renderer.ComputeSize(camputeText).Size;
        }

        private void AdviseEditEvents()
        {
            if (!mHasHookEditEvents)
            {
                MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
                // The double-click hook is on the application-wide MouseEvents, not on this
                // control. It is attached only while the pointer is over an editable control. The
                // mHasHookEditEvents flag keeps it from being attached twice.
                mouseEvents.OnMouseEventDoubleClick += MouseEvents_OnMouseEventDoubleClick;

                mHasHookEditEvents = true;
            }
        }

        private void UnAdviseEditEvents()
        {
            if (mHasHookEditEvents)
            {
                MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
                mouseEvents.OnMouseEventDoubleClick -= MouseEvents_OnMouseEventDoubleClick;

                mHasHookEditEvents = false;
            }
        }

        private void EndEdit(string newName, bool permited)
        {
            // A refused edit leaves the text unchanged and raises no TextEndEdit. The editor is
            // still torn down below either way.
            if (permited == true)
            {
                // Null or empty input becomes EMPTY_NAME, so the stored text is never empty after
                // an edit.
                if (string.IsNullOrEmpty(newName))
                {
                    newName = EMPTY_NAME;
                }

                if (newName != mWholeText)
                {
                    mWholeText = newName;
                    mCaptionText.Message = mWholeText;
                    mTextSize = ComputeSize(mCaptionText);

                    mActualTextSize = mTextSize;
                }

                FireTextEndEdit();
            }

            // Teardown runs in this order: unhook the double-click, detach the editor handlers,
            // clear mEditing, then shrink back. TruncateText runs after mEditing is false,
            // matching what OnHighlightEnd skipped while editing.
            UnAdviseEditEvents();

            InPlaceEditEvents editEvents = HeadsUpDisplay.Application.EventManager.InPlaceEditEvents;

            editEvents.OnInPlaceEditClosed -= EditEvents_OnInPlaceEditClosed;
            editEvents.OnInPlaceEditTextChanged -= EditEvents_OnInPlaceEditTextChanged;

            mEditing = false;

            TruncateText();
            HeadsUpDisplay.Invalidate();
            // Balances DrawSuspend in BeginEdit.
            HeadsUpDisplay.Document.DrawResume(true);
        }

        private void TextChanged(string newText, string oldText, bool isValidate)
        {
            if (string.IsNullOrEmpty(newText))
            {
                newText = EMPTY_NAME;
            }

            // The text is updated while the user types, so the width and truncation follow the
            // editor. TextChangedEdit is raised even when the normalized text is unchanged.
            if (newText != mWholeText)
            {
                mWholeText = newText;
                mCaptionText.Message = mWholeText;
                mTextSize = ComputeSize(mCaptionText);

                mActualTextSize = mTextSize;
            }

            FireTextChanged();
        }

        private void ExpandeWholeText()
        {
            // Draw may have left a truncated string in the caption. The whole text is restored and
            // measured again before the width is computed.
            if (mCaptionText.Message != mWholeText)
            {
                mCaptionText.Message = mWholeText;
                mTextSize = ComputeSize(mCaptionText);
            }

            // Unlike TruncateText, this width is not capped by MaxWidth, so the whole text is
            // visible while editing.
            int widthOfWholeText = mTextSize.Width + Padding.Left + Padding.Right;
            if ( this.Extents.Width != widthOfWholeText)
            {
                SetWidth(widthOfWholeText);
            }
        }

        private void FireTextBeginEdit()
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot leave a null invocation. The same applies to
            // every Fire method below.
            EventHandler handler = mTextBeginEdit;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void FireTextEndEdit()
        {
            EventHandler handler = mTextEndEdit;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void FireTextChanged()
        {
            EventHandler handler = mTextChangeEdit;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void FireBeginHighlight(PathedObject source)
        {
            OnTheControlHandler handler = this.mBeginHighlight;

            if (handler != null)
            {
                handler(this, source);
            }
        }

        private void FireEndHighlight(PathedObject source)
        {
            OnTheControlHandler handler = this.mEndHighlight;

            if (handler != null)
            {
                handler(this, source);
            }
        }

        private void FireBeginSelection(PathedObject source)
        {
            OnTheControlHandler handler = this.mBeginSelection;

            if (handler != null)
            {
                handler(this, source);
            }
        }

        private void FireEndSelection(PathedObject source)
        {
            OnTheControlHandler handler = this.mEndSelection;

            if (handler != null)
            {
                handler(this, source);
            }
        }


        private void FireClick(MouseEventContext context)
        {
            MouseEventHandler handler = this.mClick;

            if (handler != null)
            {
                handler(this, context);
            }
        }

        private void FireDoubleClick(MouseEventContext context)
        {
            MouseEventHandler handler = this.mDoubleClick;

            if (handler != null)
            {
                handler(this, context);
            }
        }
        
        private void FireMouseDown(MouseEventContext context)
        {
            MouseEventHandler handler = this.mMouseDown;

            if (handler != null)
            {
                handler(this, context);
            }
        }

        private void FireMouseUp(MouseEventContext context)
        {
            MouseEventHandler handler = this.mMouseUp;

            if (handler != null)
            {
                handler(this, context);
            }
        }

        #endregion

    }
}
