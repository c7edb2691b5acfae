/*
 * A borderless floating form, whose Fuchsia background is made transparent, that shows up to three
 * value fields for X, Y and Z, each with a label, plus a measure-from combo box beside a triad
 * HUD. Show subscribes to application mouse, main-frame and window events. Their handlers either
 * keep the form at the cursor (Float) or pin it at FixedPosition inside the document's client
 * window (Locked), and hide it through Suspend when it leaves the canvas or main frame. Key events
 * pick the active field, work the clipboard, open the single shared FieldEditor over that field,
 * or pass keys to the hot key manager. Visibility depends on the suspended flag, the mouse-leave
 * flag and a temporary-close counter.
 */
namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core.Win32;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
    using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
    using Clipboard = System.Windows.Forms.Clipboard;

    public partial class FieldEditorsForm : Form
    {
        /// <summary>
        /// Float makes UpdatePosition place the form at the cursor plus fixed offsets. Locked
        /// places it at FixedPosition, converted from the document's client coordinates. Setting
        /// FixedPosition always switches to Locked.
        /// </summary>
        public enum FormDockStyle
        {
            Float,
            Locked
        }

        /// <summary>
        /// Side of the anchor point the form sits on. Left is chosen when the form would run past
        /// the right edge of the client window. While Left, LayoutControls moves the anchor as the
        /// width changes so the right edge stays where it was.
        /// </summary>
        public enum FormPositionStyle
        {
            Right,
            Left
        }

        /// <summary>
        /// Padding space between Form and left side of Form.
        /// </summary>
        public static int LEFT_PADDING = 10;

        /// <summary>
        /// Padding space between FieldLabel and FieldEditor.
        /// </summary>
        public static int EDITOR_CONTROL_PADDING = 2;

        /// <summary>
        /// Length of FieldLabel.
        /// </summary>
        public static int EDITOR_CONTROL_WIDTH = 65;

        /// <summary>
        /// Height of FieldLabel.
        /// </summary>
        public static int EDITOR_CONTROL_HEIGHT = 23;

        /// <summary>
        /// Width given to each of the three labels; the value field is placed right after its label
        /// with no gap.
        /// </summary>
        public static int LABEL_CONTROL_WIDTH = 30;

        /// <summary>
        /// Width of the measure-from combo box, which is always the last control in the row.
        /// </summary>
        public static int EDITOR_COMBOBOX_WIDTH = 60;

        /// <summary>
        /// With FORM_VERTICAL_OFFSET, this is the offset from the cursor in Float mode: a cursor at
        /// (500, 300) puts the form at (520, 310).
        /// </summary>
        public static int FORM_HORIZONAL_OFFSET = 20;

        public static int FORM_VERTICAL_OFFSET = 10;

        /// <summary>
        /// Added to the anchor X when the form sits to the right of the anchor point.
        /// </summary>
        public static int DOCKING_X_OFFSET = 25;

        /// <summary>
        /// Added to the anchor Y on both sides.
        /// </summary>
        public static int DOCKING_Y_OFFSET = 6;

        /// <summary>
        /// X offset used in place of DOCKING_X_OFFSET when the form sits to the left.
        /// LayoutControls also uses it when it flips the form from Right to Left.
        /// </summary>
        public static int DOCKING_X_COMPENSATION = 33;

        /// <summary>
        /// Margin added to the form width when checking whether the form still fits to the right of
        /// the anchor.
        /// </summary>
        public static int APP_BOUND_PADDING = 20;

        public static byte MeasureLengthUnitType = 4;

        public static byte MeasureAngleUnitType = 3;

        public static byte MeasurePrecision = 2;

        /// <summary>
        /// Anchor in the document's client-window coordinates, with the docking offsets already
        /// applied. UpdatePosition uses it only when Locked, but RefreshWindow tests it in both
        /// modes.
        /// </summary>
        private Point mFixedPosition = Point.Empty;

        /// <summary>
        /// Top-left corner where the row of controls starts. InitControls computes it once, from
        /// LEFT_PADDING and the vertical centring of the designer height.
        /// </summary>
        private Point mInnerControlPosition = Point.Empty;

        /// <summary>
        /// Last flag combination stored by UpdateFieldState, which tests each axis and rotation bit
        /// separately.
        /// </summary>
        private TriadHUDsDecorator.TriadHUDsType mHUDType = TriadHUDsDecorator.TriadHUDsType.All;

        private bool mAllowUserInput = true;

        /// <summary>
        /// Set by Suspend and cleared by Resume; while it is set the form is hidden but still
        /// subscribed to events.
        /// </summary>
        private bool mSuspended;

        /// <summary>
        /// Set once base.Show has run. While it is false and the form is hidden, Resume goes
        /// through Show instead of just setting Visible.
        /// </summary>
        private bool mShown;

        /// <summary>
        /// True while the handlers are attached to application events, so Advice and UnAdvice each
        /// take effect only once.
        /// </summary>
        private bool mAdviced;

        /// <summary>
        /// A count, not a flag. Each TemporaryClosed = true adds one and each false subtracts one,
        /// and the form stays suspended until the count is back to zero.
        /// </summary>
        private int mTemporaryClosed;

        /// <summary>
        /// Marks a suspension caused by the mouse leaving, so the mouse-enter handler undoes only
        /// that kind of suspension.
        /// </summary>
        private bool mMouseLeaveSuspended;

        /// <summary>
        /// Set at the end of InitControls. LayoutControls does nothing until then, because it needs
        /// the initial bounds and the shared editor.
        /// </summary>
        private bool mControlInitialized;

        private ModelDocument mDocument;

        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        private FormDockStyle mDockStyle;

        private TriadHUDsDecorator mTriadOwner;

        /// <summary>
        /// Field that receives typed input. The ActivedField setter keeps the Actived flags of mX,
        /// mY and mZ in step with it, but UpdateFieldState changes those flags without reassigning
        /// it.
        /// </summary>
        private FieldLabel mActivedField;

        /// <summary>
        /// The one editor, created in InitControls and shared by all three fields; OpenEditor moves
        /// it over whichever field is active.
        /// </summary>
        private FieldEditor mActivedEditor;

        /// <summary>
        /// Set when KeyDown passes a key to the hot key manager, so KeyUp sends HotKeyUp only for
        /// keys that had a matching HotKeyDown.
        /// </summary>
        private bool mbForwardToHotKeyManager;

        private FormPositionStyle mPositionStyle;

        public FieldEditorsForm(ModelDocument doc)
        {
            // InitializeComponent must run first, because InitControls sets bounds on the designer
            // controls and then creates and adds the shared editor.
            this.InitializeComponent();
            this.InitControls();
            this.mDocument = doc;
            this.mApplication = doc.Application;
            this.KeyDown += new KeyEventHandler(this.FieldEditorsForm_KeyDown);
            this.KeyUp += new KeyEventHandler(this.FieldEditorsForm_KeyUp);
            this.KeyPress += new KeyPressEventHandler(this.FieldEditorsForm_KeyPress);
            this.MouseWheel += new MouseEventHandler(this.FieldEditorsForm_MouseWheel);
            this.ResizeRedraw = true;

            // Uses the setter, so X becomes the only active field. The setter's editor check is
            // safe here because InitControls has already created the editor.
            ActivedField = mX;

            // The combo box is synced only when a move interactor is active on the document.
            CommandMoveInteractor mc = doc.Interactors.ActiveInteractor as CommandMoveInteractor;
            if (mComboBoxMeasureFrom != null && mc != null)
            {
                // The selected index is the integer value of the triad's MeasureType, so the combo
                // items must be in the same order as that enum.
                this.mComboBoxMeasureFrom.SelectedIndex = (int)mc.TriadHUDsDecorator.MeasureType;
            }
        }

        #region property

        public ModelDocument Document
        {
            get { return this.mDocument; }
        }

        public TriadHUDsDecorator TriadOwner
        {
            get { return mTriadOwner; }
            set { mTriadOwner = value; }
        }

        /// <summary>
        /// Returns mX only while it edits X translation. RotationX returns mX only while it edits X
        /// rotation, so at most one of the two is non-null; Y and Z follow the same rule.
        /// </summary>
        public FieldLabel AxisX
        {
            get { return mX.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisX ? mX : null; }
        }

        public FieldLabel AxisY
        {
            get { return mY.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisY ? mY : null; }
        }

        public FieldLabel AxisZ
        {
            get { return mZ.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisZ ? mZ : null; }
        }

        public FieldLabel RotationX
        {
            get { return mX.EditorType == TriadHUDsDecorator.TriadHUDsType.RotationX ? mX : null; }
        }

        public FieldLabel RotationY
        {
            get { return mY.EditorType == TriadHUDsDecorator.TriadHUDsType.RotationY ? mY : null; }
        }

        public FieldLabel RotationZ
        {
            get { return mZ.EditorType == TriadHUDsDecorator.TriadHUDsType.RotationZ ? mZ : null; }
        }

        /// <summary>
        /// Plain storage; setting it does not relayout. UpdateFieldState is the method that applies
        /// a new type to the controls.
        /// </summary>
        public TriadHUDsDecorator.TriadHUDsType HUDType
        {
            get { return this.mHUDType; }
            set { mHUDType = value; }
        }

        public FormPositionStyle PositionStyle
        {
            get { return mPositionStyle; }
            set { mPositionStyle = value; }
        }

        /// <summary>
        /// When the active field changes while the editor is open, the editor's text is validated
        /// first. The new field is then marked active and the other two are cleared.
        /// </summary>
        public FieldLabel ActivedField
        {
            get { return mActivedField; }

            set
            {
                // Validation only happens on a real change; assigning the same field again does
                // nothing extra.
                if (mActivedField != value && ActivedEditor != null && IsEditing)
                {
                    ActivedEditor.ForceValidation();
                }

                mActivedField = value;

                if (mActivedField != null)
                {
                    mActivedField.Actived = true;
                }

                // Each field other than the new one is deactivated, so assigning null clears all
                // three.
                if (mActivedField != mX)
                {
                    mX.Actived = false;
                }

                if (mActivedField != mY)
                {
                    mY.Actived = false;
                }

                if (mActivedField != mZ)
                {
                    mZ.Actived = false;
                }
            }
        }

        public FieldEditor ActivedEditor
        {
            get { return this.mActivedEditor; }
        }

        public bool ForwordToHotKeyManager
        {
            get { return mbForwardToHotKeyManager; }
            set { mbForwardToHotKeyManager = value; }
        }

        /// <summary>
        /// The getter returns Unknown when no field is active. The setter picks the field by axis
        /// letter, so AxisX and RotationX both select mX. That field then gets the value as its
        /// EditorType. Any other value keeps the current active field and still assigns the value
        /// to it.
        /// </summary>
        public TriadHUDsDecorator.TriadHUDsType ActiveFieldType
        {
            get
            {
                return ActivedField != null ? ActivedField.EditorType : TriadHUDsDecorator.TriadHUDsType.Unknown;
            }

            set
            {
                switch (value)
                {
                    case TriadHUDsDecorator.TriadHUDsType.AxisX:
                    case TriadHUDsDecorator.TriadHUDsType.RotationX:
                        {
                            ActivedField = mX;
                            break;
                        }

                    case TriadHUDsDecorator.TriadHUDsType.AxisY:
                    case TriadHUDsDecorator.TriadHUDsType.RotationY:
                        {
                            ActivedField = mY;
                            break;
                        }

                    case TriadHUDsDecorator.TriadHUDsType.AxisZ:
                    case TriadHUDsDecorator.TriadHUDsType.RotationZ:
                        {
                            ActivedField = mZ;
                            break;
                        }
                }

                ActivedField.EditorType = value;
            }
        }
        #endregion

        #region public method

        /// <summary>
        /// Returns true at once if the form already has focus; otherwise it returns whatever the
        /// base Focus call returns.
        /// </summary>
        public bool Focus()
        {
            return Focused || base.Focus();
        }

        public new void Show()
        {
            // Subscribing comes first, so the form tracks the mouse even when it ends up suspended
            // below.
            this.Advice();

            // make sure the position is correct when show
            this.UpdatePosition();

            // don't show the form unless cursor in the canvas
            // unless docked
            if (this.CursorInCanvas || DockStyle == FormDockStyle.Locked)
            {
                // The form is shown as a window owned by the main frame window.
                base.Show(this.Document.Application.MDIParent.Window);
                this.mShown = true;
                // May suspend the form again straight away if FixedPosition is not inside both the
                // canvas and the main frame.
                this.RefreshWindow();
            }
            else
            {
                // mShown stays false, so a later Resume calls Show again.
                this.Suspend();
            }
        }

        /// <summary>
        /// Applies a combination of axis and rotation flags to the three fields. While suspended,
        /// the call does nothing, and mHUDType is not stored either. Unless keepCurrentActive is
        /// set, the axis flags decide which fields are active. A rotation flag makes its field
        /// active. Example: RotationZ alone with keepCurrentActive false leaves X and Y inactive,
        /// makes Z a rotation field and active, and shows only Z.
        /// </summary>
        public void UpdateFieldState(TriadHUDsDecorator.TriadHUDsType type, bool keepCurrentActive)
        {
            if (Suspended)
            {
                return;
            }

            this.mHUDType = type;
            if (!keepCurrentActive)
            {
                mX.Actived = ((type & TriadHUDsDecorator.TriadHUDsType.AxisX) == TriadHUDsDecorator.TriadHUDsType.AxisX);
                mY.Actived = ((type & TriadHUDsDecorator.TriadHUDsType.AxisY) == TriadHUDsDecorator.TriadHUDsType.AxisY);
                mZ.Actived = ((type & TriadHUDsDecorator.TriadHUDsType.AxisZ) == TriadHUDsDecorator.TriadHUDsType.AxisZ);
            }

            // A field shows rotation only when its rotation flag is set and its axis flag is not;
            // if both are set, the axis wins.
            bool isRotationX = ((type & TriadHUDsDecorator.TriadHUDsType.RotationX) == TriadHUDsDecorator.TriadHUDsType.RotationX)
                && !((type & TriadHUDsDecorator.TriadHUDsType.AxisX) == TriadHUDsDecorator.TriadHUDsType.AxisX);

            bool isRotationY = ((type & TriadHUDsDecorator.TriadHUDsType.RotationY) == TriadHUDsDecorator.TriadHUDsType.RotationY)
                && !((type & TriadHUDsDecorator.TriadHUDsType.AxisY) == TriadHUDsDecorator.TriadHUDsType.AxisY);

            bool isRotationZ = ((type & TriadHUDsDecorator.TriadHUDsType.RotationZ) == TriadHUDsDecorator.TriadHUDsType.RotationZ)
                && !((type & TriadHUDsDecorator.TriadHUDsType.AxisZ) == TriadHUDsDecorator.TriadHUDsType.AxisZ);

            if (isRotationX)
            {
                mlabelX.Text = Resources.LabelXRotation;
                mX.EditorType = TriadHUDsDecorator.TriadHUDsType.RotationX;
                mX.Actived = true;
            }
            else
            {
                mlabelX.Text = Resources.LabelXAxis;
                mX.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisX;
            }

            if (isRotationY)
            {
                mlabelY.Text = Resources.LabelYRotation;
                mY.EditorType = TriadHUDsDecorator.TriadHUDsType.RotationY;
                mY.Actived = true;
            }
            else
            {
                mlabelY.Text = Resources.LabelYAxis;
                mY.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisY;
            }

            if (isRotationZ)
            {
                mlabelZ.Text = Resources.LabelZRotation;
                mZ.EditorType = TriadHUDsDecorator.TriadHUDsType.RotationZ;
                mZ.Actived = true;
            }
            else
            {
                mlabelZ.Text = Resources.LabelZAxis;
                mZ.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisZ;
            }

            // X has priority over Y, and Y over Z, so at most one field stays active. For example,
            // AxisX|AxisY first activates both X and Y, and then only X is left.
            if (mX.Actived)
            {
                mY.Actived = false;
                mZ.Actived = false;
            }
            else if (mY.Actived)
            {
                mX.Actived = false;
                mZ.Actived = false;
            }
            else
            {
                mX.Actived = false;
                mY.Actived = false;
            }

            // hide unnecessary controls
            mX.Visible = ((type & TriadHUDsDecorator.TriadHUDsType.AxisX) == TriadHUDsDecorator.TriadHUDsType.AxisX)
                || ((type & TriadHUDsDecorator.TriadHUDsType.RotationX) == TriadHUDsDecorator.TriadHUDsType.RotationX);
            mY.Visible = ((type & TriadHUDsDecorator.TriadHUDsType.AxisY) == TriadHUDsDecorator.TriadHUDsType.AxisY)
                || ((type & TriadHUDsDecorator.TriadHUDsType.RotationY) == TriadHUDsDecorator.TriadHUDsType.RotationY);
            mZ.Visible = ((type & TriadHUDsDecorator.TriadHUDsType.AxisZ) == TriadHUDsDecorator.TriadHUDsType.AxisZ)
                || ((type & TriadHUDsDecorator.TriadHUDsType.RotationZ) == TriadHUDsDecorator.TriadHUDsType.RotationZ);

            // Must run after visibility is set, because LayoutControls leaves space only for
            // visible fields.
            LayoutControls();
        }

        public new void Show(Point p)
        {
            // Setting the anchor switches to Locked, so Show displays the form even when the
            // cursor is outside the canvas.
            FixedPosition = p;
            Show();
        }

        public new void Close()
        {
            // Unsubscribes before closing, so application events stop reaching the closed form.
            UnAdvice();
            base.Close();
        }

        public bool CursorInCanvas
        {
            get
            {
                Point cp = Cursor.Position;
                // Converts the client rectangle to screen coordinates to match Cursor.Position.
                return mDocument.MDIChild.ClientWindowRectangleToScreen(mDocument.MDIChild.ClientWindowRectangle).Contains(cp);
            }
        }

        public bool Suspended
        {
            get { return this.mSuspended; }
        }

        public void Suspend()
        {
            // Hides the form but stays subscribed, so mouse and window events can still call
            // Resume.
            Visible = false;
            this.mSuspended = true;
        }

        public void Resume()
        {
            // Does nothing while any temporary close is outstanding.
            if (TemporaryClosed)
            {
                return;
            }

            // A form that was never shown goes through Show, which subscribes and positions it.
            // Visible and the suspended flag are set by the next lines regardless of what Show
            // decided.
            if (!this.mShown && Visible == false)
            {
                Show();
            }

            Visible = true;
            this.mSuspended = false;
        }

        public FormDockStyle DockStyle
        {
            get { return this.mDockStyle; }
            set { this.mDockStyle = value; }
        }

        public Point FixedPosition
        {
            get
            {
                return this.mFixedPosition;
            }

            // Stores the anchor, chooses a side and applies the docking offsets, then always
            // switches to Locked, repositions and refreshes. Example: Width 250 gives appX 270.
            // With a client rect at X 0 and width 1000, a value with X 800 is past 730, so X
            // becomes 530 on the Left side and then 563 after the +33 offset. A value with X 500
            // stays on the Right and becomes 525. Y always gets +6.
            set
            {
                this.mFixedPosition = value;

                int appX = this.Width + FieldEditorsForm.APP_BOUND_PADDING;
                Rectangle rect = Document.MDIChild.ClientWindowRectangle;
                if (mFixedPosition.X > (rect.X + rect.Width) - appX)
                {
                    mFixedPosition.X = mFixedPosition.X - appX;
                    PositionStyle = FormPositionStyle.Left;
                }
                else
                {
                    PositionStyle = FormPositionStyle.Right;
                }

                this.DockStyle = FormDockStyle.Locked;

                switch (PositionStyle)
                {
                    case FormPositionStyle.Left:
                        mFixedPosition.Offset(FieldEditorsForm.DOCKING_X_COMPENSATION, FieldEditorsForm.DOCKING_Y_OFFSET);
                        break;
                    case FormPositionStyle.Right:
                    default:
                        mFixedPosition.Offset(FieldEditorsForm.DOCKING_X_OFFSET, FieldEditorsForm.DOCKING_Y_OFFSET);
                        break;
                }

                this.UpdatePosition();
                this.RefreshWindow();
            }
        }

        public Point FixedPositionRelatedtoMainFrame
        {
            get
            {
                // Screen origin of the client rectangle plus the anchor; returns Point.Empty when
                // there is no document.
                if (mDocument != null)
                {
                    Rectangle clientToScreenRect = mDocument.MDIChild.ClientWindowRectangleToScreen(mDocument.MDIChild.ClientWindowRectangle);
                    return new Point(clientToScreenRect.X + FixedPosition.X, clientToScreenRect.Location.Y + FixedPosition.Y);
                }

                return Point.Empty;
            }
        }

        /// <summary>
        /// Does nothing before InitControls. An open editor is closed with abort, so its text is
        /// discarded. Visible fields are laid out left to right from mInnerControlPosition, and
        /// hidden ones take no space. With all fields visible and 65 wide: X spans 40–105, Y
        /// 137–202, Z 234–299 and the combo 301–361. The width is then 363 + 4 = 367 and the height
        /// 23 + 4 = 27.
        /// </summary>
        public void LayoutControls()
        {
            if (!mControlInitialized)
            {
                return;
            }

            if (IsEditing)
            {
                CloseEditor(true);
            }

            this.SuspendLayout();

            int currentX = mInnerControlPosition.X;
            int currentY = mInnerControlPosition.Y;

            if (mX.Visible)
            {
                mlabelX.Bounds = new Rectangle(new Point(currentX, currentY), new Size(LABEL_CONTROL_WIDTH, EDITOR_CONTROL_HEIGHT));
                // Only the height is reset; the field keeps its current width, which InitControls
                // set to EDITOR_CONTROL_WIDTH.
                mX.Bounds = new Rectangle(new Point(mlabelX.Location.X + mlabelX.Width, currentY), new Size(mX.Width, EDITOR_CONTROL_HEIGHT));
                mlabelX.Visible = true;
                mX.Visible = true;
                currentX = mX.Location.X + mX.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING;

                // A field is enabled in Viewport measure mode, or whenever it edits translation,
                // so rotation fields are disabled in other modes. TriadOwner must be set before
                // any visible field is laid out.
                mX.Enabled = ((this.TriadOwner.MeasureType == TriadHUDsDecorator.TriadLocalCoordinatesMode.Viewport) || (mX.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisX));
            }
            else
            {
                mlabelX.Visible = false;
            }
            
            if (mY.Visible)
            {
                mlabelY.Bounds = new Rectangle(new Point(currentX, currentY), new Size(LABEL_CONTROL_WIDTH, EDITOR_CONTROL_HEIGHT));
                mY.Bounds = new Rectangle(new Point(mlabelY.Location.X + mlabelY.Width, currentY), new Size(mY.Width, EDITOR_CONTROL_HEIGHT));
                mlabelY.Visible = true;
                mY.Visible = true;
                currentX = mY.Location.X + mY.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING;

                mY.Enabled = ((this.TriadOwner.MeasureType == TriadHUDsDecorator.TriadLocalCoordinatesMode.Viewport) || (mY.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisY));
            }
            else
            {
                mlabelY.Visible = false;
            }
            
            if (mZ.Visible)
            {
                mlabelZ.Bounds = new Rectangle(new Point(currentX, currentY), new Size(LABEL_CONTROL_WIDTH, EDITOR_CONTROL_HEIGHT));
                mZ.Bounds = new Rectangle(new Point(mlabelZ.Location.X + mlabelZ.Width, currentY), new Size(mZ.Width, EDITOR_CONTROL_HEIGHT));
                mlabelZ.Visible = true;
                mZ.Visible = true;
                currentX = mZ.Location.X + mZ.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING;

                mZ.Enabled = ((this.TriadOwner.MeasureType == TriadHUDsDecorator.TriadLocalCoordinatesMode.Viewport) || (mZ.EditorType == TriadHUDsDecorator.TriadHUDsType.AxisZ));
            }
            else
            {
                mlabelZ.Visible = false;
            }
            
            mComboBoxMeasureFrom.Bounds = new Rectangle(new Point(currentX, currentY),
                new Size(FieldEditorsForm.EDITOR_COMBOBOX_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));
            currentX = mComboBoxMeasureFrom.Location.X + mComboBoxMeasureFrom.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING;

            // The old width is kept so a Left-side form can move by the width change. For example,
            // shrinking from 367 to 270 moves the anchor right by 97, so the right edge does not
            // move.
            int oldWDTH = this.Width;
            this.Width = currentX + 2 * EDITOR_CONTROL_PADDING;
            this.Height = EDITOR_CONTROL_HEIGHT + 2 * EDITOR_CONTROL_PADDING;
            
            switch (mPositionStyle)
            {
                case FormPositionStyle.Left:
                    this.mFixedPosition.Offset(oldWDTH - this.Width , 0);
                    break;
                case FormPositionStyle.Right:
                default:
                    int appX = this.Width + FieldEditorsForm.APP_BOUND_PADDING;
                    Rectangle rect = this.Document.MDIChild.ClientWindowRectangle;
                    // If the new width no longer fits to the right of the anchor, the form flips
                    // to Left. The shift of COMPENSATION − appX − OFFSET cancels the +25
                    // right-side offset and applies what the FixedPosition setter does for the
                    // left side: −appX, then +33.
                    if (Width > (rect.X + rect.Width) - mFixedPosition.X)
                    {
                        mPositionStyle = FormPositionStyle.Left;
                        mFixedPosition.Offset(FieldEditorsForm.DOCKING_X_COMPENSATION - appX - FieldEditorsForm.DOCKING_X_OFFSET, 0);
                    }
                    break;
            }

            // Moves the window to the possibly changed anchor before layout resumes and the form
            // repaints.
            UpdatePosition();

            this.ResumeLayout();
            this.Refresh();
            this.Focus();
        }

        /// <summary>
        /// Lets other code pass key events into this form's handlers; they are handled exactly as
        /// keys pressed on the form.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            FieldEditorsForm_KeyDown(sender, e);
        }

        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            FieldEditorsForm_KeyUp(sender, e);
        }

        public void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            FieldEditorsForm_KeyPress(sender, e);
        }

        public void OpenEditor(string inputChar)
        {
            // Needs an active field; the shared editor always exists once the constructor has run.
            if (ActivedField == null)
            {
                return;
            }

            this.mActivedEditor.Bounds = new Rectangle(ActivedField.Bounds.X, ActivedField.Bounds.Y, ActivedField.Width, ActivedField.Height);
            this.mActivedEditor.Visible = true;
            ActivedField.Visible = false;
            mActivedEditor.EditorType = ActivedField.EditorType;
            mActivedEditor.ClearErrorIndicator();
            // With null, the editor starts with the field's current text. Otherwise the given
            // string, such as a typed character, replaces that text.
            mActivedEditor.SetUnValidatedText(inputChar == null ? ActivedField.Text : inputChar);
            // Puts the caret at the end of the text with nothing selected.
            mActivedEditor.Select(mActivedEditor.Text.Length, 0);
        }

        /// <summary>
        /// Does nothing when the editor is hidden. With abort, the field text stays as it was.
        /// Otherwise the field takes the editor's text only if validation succeeds. Either way
        /// NeedValidate is cleared and focus goes back to the form.
        /// </summary>
        public void CloseEditor(bool abort = false)
        {
            if (!mActivedEditor.Visible)
            {
                return;
            }

            ActivedField.Visible = true;
            mActivedEditor.Visible = false;
            if (!abort)
            {
                mActivedEditor.ForceValidation();

                if (mActivedEditor.IsValidated)
                {
                    ActivedField.Text = mActivedEditor.Text;
                }
            }

            mActivedEditor.NeedValidate = false;
            Focus();
        }

        public bool IsEditing
        {
            get
            {
                // False before InitControls creates the editor, and false whenever the editor is
                // hidden.
                return mActivedEditor != null && mActivedEditor.Visible;
            }
        }
        /// <summary>
        /// Controls typing, Space and the clipboard shortcuts. Tab, Escape and hot keys work
        /// regardless. The setter repaints so the change shows at once.
        /// </summary>
        public bool AllowUserInput
        {
            get
            {
                return mAllowUserInput;
            }
            set
            {
                mAllowUserInput = value;
                this.Refresh();
            }
        }

        public bool PositionInCanvas
        {
            get
            {
                // Compares the anchor with the client rectangle, both in client coordinates.
                return Document.MDIChild.ClientWindowRectangle.Contains(FixedPosition);
            }
        }

        public bool PositionInMainFrame
        {
            get
            {
                // Main frame bounds built from its Location and Size, compared with the anchor
                // converted to screen coordinates.
                Rectangle mainframBound = new Rectangle(mApplication.MDIParent.Location, mApplication.MDIParent.Size);
                return mainframBound.Contains(FixedPositionRelatedtoMainFrame);
            }
        }

        /// <summary>
        /// Hides the base property, but both accessors pass straight through to base.Visible.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Each true needs exactly one matching false, because the count is not clamped. Example:
        /// two callers set true, giving 2, and the form is suspended; one false gives 1 and it
        /// stays hidden; the second false gives 0 and it resumes.
        /// </summary>
        public bool TemporaryClosed
        {
            get
            {
                return mTemporaryClosed != 0;
            }
            set
            {
                if (value)
                {
                    ++mTemporaryClosed;
                }
                else
                {
                    --mTemporaryClosed;
                }

                if (mTemporaryClosed != 0)
                {
                    Suspend();
                }
                else
                {
                    Resume();
                }
            }
        }

        /// <summary>
        /// When the cursor is over the document's client window rather than this form, the wheel
        /// event is rebuilt at the cursor's screen position and fired through the application's
        /// mouse events. This lets the canvas react while the form has focus. In any case where the
        /// cursor is not over the form, HandledMouseEventArgs are marked handled. When the cursor
        /// is over the form itself, nothing happens.
        /// </summary>
        public void HandleMouseWheel(MouseEventArgs e)
        {
            IntPtr handle = User32.WindowFromPoint(Cursor.Position);
            if (handle != Handle)
            {
                if ((Document != null) && (Document.MDIChild.ClientWindow.Handle == handle))
                {
                    Point p = Cursor.Position;
                    MouseEventArgs ne = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
                    MouseEventContext context = new MouseEventContext(Document.Application, Document, ne);
                    Document.Application.EventManager.MouseEvents.FireMouseWheel(context);
                }

                HandledMouseEventArgs h = e as HandledMouseEventArgs;
                if (h != null)
                {
                    h.Handled = true;
                }
            }
        }

        #endregion

        #region private method

        private void UpdatePosition()
        {
            // Locked converts the anchor from the MDI child's coordinates to the screen. Float
            // follows the cursor plus the form offsets.
            if (DockStyle == FormDockStyle.Locked)
            {
                Point p = mDocument.MDIChild.PointToScreen(FixedPosition);
                DesktopLocation = p;
            }
            else
            {
                Point p = Cursor.Position;
                p.Offset(FORM_HORIZONAL_OFFSET, FORM_VERTICAL_OFFSET);
                DesktopLocation = p;
            }
        }

        private void Advice()
        {
            // The guard matters because Show can run more than once, for example from Resume, and
            // each handler must be added only once.
            if (mApplication != null && (!mAdviced))
            {
                mApplication.EventManager.MouseEvents.OnMouseEventMove += this.MouseEvents_OnMouseEventMove;
                mApplication.EventManager.MouseEvents.OnMouseEventEnter += this.MouseEvents_OnMouseEventEnter;
                mApplication.EventManager.MouseEvents.OnMouseEventLeave += this.MouseEvents_OnMouseEventLeave;
                mApplication.EventManager.MainFrameEvents.OnMainFrameMoved += this.MainFrameEvents_OnMainFrameMoved;
                mApplication.EventManager.WindowEvents.OnWindowEventWindowPosChanged += this.WindowEvents_OnWindowEventWindowPosChanged;
                mAdviced = true;
            }
        }

        private void UnAdvice()
        {
            // Removes the same five handlers that Advice added, and only if they were added.
            if (mApplication != null && mAdviced)
            {
                mApplication.EventManager.MouseEvents.OnMouseEventMove -= this.MouseEvents_OnMouseEventMove;
                mApplication.EventManager.MouseEvents.OnMouseEventEnter -= this.MouseEvents_OnMouseEventEnter;
                mApplication.EventManager.MouseEvents.OnMouseEventLeave -= this.MouseEvents_OnMouseEventLeave;
                mApplication.EventManager.MainFrameEvents.OnMainFrameMoved -= this.MainFrameEvents_OnMainFrameMoved;
                mApplication.EventManager.WindowEvents.OnWindowEventWindowPosChanged -= this.WindowEvents_OnWindowEventWindowPosChanged;
                mAdviced = false;
            }
        }

        private void InitControls()
        {
            // Links each value field to its label control.
            mX.Label = mlabelX;
            mY.Label = mlabelY;
            mZ.Label = mlabelZ;

            int startPoint = LEFT_PADDING;
            // Centres the row vertically within the form height that InitializeComponent set.
            int startY = (Height - EDITOR_CONTROL_HEIGHT) / 2;
            mInnerControlPosition = new Point(startPoint, startY);
            // Uses the same spacing as LayoutControls with all fields visible, and sets each field
            // width to EDITOR_CONTROL_WIDTH, which LayoutControls then keeps.
            this.mlabelX.Bounds = new Rectangle(new Point(startPoint, startY),
                new Size(FieldEditorsForm.LABEL_CONTROL_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));
            this.mX.Bounds = new Rectangle(new Point(mlabelX.Location.X + mlabelX.Width, startY),
                new Size(EDITOR_CONTROL_WIDTH, EDITOR_CONTROL_HEIGHT));

            this.mlabelY.Bounds = new Rectangle(new Point(mX.Location.X + mX.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING, startY),
                new Size(FieldEditorsForm.LABEL_CONTROL_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));
            this.mY.Bounds = new Rectangle(new Point(mlabelY.Location.X + mlabelY.Width, startY),
                new Size(FieldEditorsForm.EDITOR_CONTROL_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));

            this.mlabelZ.Bounds = new Rectangle(new Point(mY.Location.X + mY.Width + FieldEditorsForm.EDITOR_CONTROL_PADDING, startY),
                new Size(FieldEditorsForm.LABEL_CONTROL_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));
            this.mZ.Bounds = new Rectangle(new Point(mlabelZ.Location.X + mlabelZ.Width, startY),
                new Size(FieldEditorsForm.EDITOR_CONTROL_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));

            this.mComboBoxMeasureFrom.Bounds = new Rectangle(new Point(mZ.Location.X + mZ.Width +FieldEditorsForm.EDITOR_CONTROL_PADDING, startY),
                new Size(FieldEditorsForm.EDITOR_COMBOBOX_WIDTH, FieldEditorsForm.EDITOR_CONTROL_HEIGHT));

            this.mX.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisX;
            this.mY.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisY;
            this.mZ.EditorType = TriadHUDsDecorator.TriadHUDsType.AxisZ;

            // The shared editor starts hidden and belongs to the form's controls; OpenEditor
            // positions it later.
            this.mActivedEditor = new FieldEditor();
            this.mActivedEditor.Visible = false;
            this.Controls.Add(this.mActivedEditor);

            // Must come last, because LayoutControls relies on everything above.
            mControlInitialized = true;
        }

        /// <summary>
        /// Does nothing while temporarily closed. The form is shown only when the anchor is inside
        /// both the canvas and the main frame; otherwise it is suspended and the method returns.
        /// Both tests use FixedPosition whatever the DockStyle.
        /// </summary>
        private void RefreshWindow()
        {
            if (TemporaryClosed)
            {
                return;
            }

            int flags = 0;
            if (PositionInCanvas && PositionInMainFrame)
            {
                if (Suspended)
                {
                    Resume();
                }
                flags = SWProperty.SWP_SHOWWINDOW;
            }
            else
            {
                if (!Suspended)
                {
                    Suspend();
                }
                return;
            }

            // An insert-after handle of zero is HWND_TOP, so the form is raised and shown at its
            // current location and size.
            User32.SetWindowPos(Handle, new IntPtr(0), DesktopLocation.X, DesktopLocation.Y, Size.Width, Size.Height, flags);
            if (ActivedEditor == null)
            {
                Focus();
            }
        }

        #endregion

        #region event handle

        /// <summary>
        /// Ignored while input is not allowed. Only letters, digits and punctuation start an edit,
        /// so '-' and '.' do but '+' does not. The character goes to the active field's StartEditor
        /// as the starting text.
        /// </summary>
        private void FieldEditorsForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!AllowUserInput)
            {
                return;
            }

            if (!char.IsLetterOrDigit(e.KeyChar) && !char.IsPunctuation(e.KeyChar))
            {
                return;
            }

            if (ActivedField != null)
            {
                ActivedField.StartEditor(e.KeyChar.ToString());
            }
        }

        /// <summary>
        /// Matches on the full KeyData, so modifiers count: Tab and Shift+Tab are separate cases.
        /// Cases that return skip the Focus call at the end.
        /// </summary>
        private void FieldEditorsForm_KeyDown(object sender, KeyEventArgs e)
        {
            string text = null;
            switch (e.KeyData)
            {
                // Moves forward X→Y→Z→X, skipping hidden fields. Example: with only X and Z
                // visible, Tab from X goes to Z, and Tab again goes back to X.
                case Keys.Tab:
                    {
                        if (mX.Actived)
                        {
                            if (mY.Visible)
                            {
                                ActivedField = mY;
                            }
                            else if (mZ.Visible)
                            {
                                ActivedField = mZ;
                            }
                        }
                        else if (mY.Actived)
                        {
                            if (mZ.Visible)
                            {
                                ActivedField = mZ;
                            }
                            else if (mX.Visible)
                            {
                                ActivedField = mX;
                            }
                        }
                        else
                        {
                            if (mX.Visible)
                            {
                                ActivedField = mX;
                            }
                            else if (mY.Visible)
                            {
                                ActivedField = mY;
                            }
                        }
                        break;
                    }

                // Requires TriadOwner to be set. Escape ends the move interactor only when the
                // modifier is an AdvanceTriadModifier.
                case Keys.Escape:
                    {
                        if (!(this.TriadOwner.TriadModifier is AdvanceTriadModifier))
                        {
                            break;
                        }

                        (this.TriadOwner.TriadModifier as AdvanceTriadModifier).MoveInteractor.End(Interactor.ReasonsForEnding.Escape);
                        break;
                    }

                // Enter and Delete are handled with no action, so they never reach the hot key
                // lookup in the default case.
                case Keys.Enter:
                    {
                        break;
                    }

                // Switches the triad between positioning modes. If the new mode is relative, the
                // form is temporarily closed, which adds one to the close count.
                case Keys.Space:
                    {
                        if (!AllowUserInput)
                        {
                            return;
                        }

                        if (TriadOwner == null || TriadOwner.TriadModifier == null)
                        {
                            break;
                        }

                        AdvanceTriadModifier atm = TriadOwner.TriadModifier as AdvanceTriadModifier;
                        if (atm == null || atm.MoveInteractor == null)
                        {
                            break;
                        }

                        atm.MoveInteractor.SwitchTriadPositionRelative();
                        if (atm.PositionRelative)
                        {
                            TemporaryClosed = true;
                        }

                        break;
                    }

                // Moves backward X→Z→Y→X, skipping hidden fields.
                case Keys.Tab | Keys.Shift:
                    {
                        if (mX.Actived)
                        {
                            if (mZ.Visible)
                            {
                                ActivedField = mZ;
                            }
                            else if (mY.Visible)
                            {
                                ActivedField = mY;
                            }
                        }
                        else if (mY.Actived)
                        {
                            if (mX.Visible)
                            {
                                ActivedField = mX;
                            }
                            else if (mZ.Visible)
                            {
                                ActivedField = mZ;
                            }
                        }
                        else
                        {
                            if (mY.Visible)
                            {
                                ActivedField = mY;
                            }
                            else if (mX.Visible)
                            {
                                ActivedField = mX;
                            }
                        }

                        break;
                    }
                case Keys.Delete:
                    break;

                // Copies the active field's text; does nothing without an active field or text.
                case Keys.C | Keys.Control:
                    {
                        if (!AllowUserInput)
                        {
                            return;
                        }

                        if (ActivedField != null)
                        {
                            text = ActivedField.Text;
                        }

                        if (text == null)
                        {
                            break;
                        }

                        Clipboard.SetText(text);
                        break;
                    }

                // Copies the text, then opens the editor empty. This path needs an active field.
                case Keys.X | Keys.Control:
                    {
                        if (!AllowUserInput)
                        {
                            return;
                        }

                        if (ActivedField != null)
                        {
                            text = ActivedField.Text;
                        }

                        if (text != null)
                        {
                            Clipboard.SetText(text);
                        }
                        ActivedField.StartEditor("");
                        break;
                    }

                // Opens the editor with the clipboard text and validates it at once.
                case Keys.V | Keys.Control:
                    {
                        if (!AllowUserInput)
                        {
                            return;
                        }

                        text = Clipboard.GetText();
                        if (text == null || ActivedField == null)
                        {
                            break;
                        }

                        ActivedField.StartEditor(text);
                        ActivedEditor.ForceValidation();

                        break;
                    }

                // Any other key, including Ctrl+W, is looked up among the assigned hot keys. If
                // found, it is passed on as HotKeyDown and the forwarding flag is set.
                case Keys.W | Keys.Control:
                default:
                    {
                        if (Document.Application.HotKeyManager.HotKeyAssignments.ContainsKey(e.KeyData))
                        {
                            ForwordToHotKeyManager = true;
                            Document.Application.HotKeyManager.HotKeyDown(Document.Application.HotKeyManager.HotKeyAssignments[e.KeyData]);
                        }
                        break;
                    }
            }

            this.Focus();
        }

        private void FieldEditorsForm_KeyUp(object sender, KeyEventArgs e)
        {
            // A single flag covers all keys, and it is cleared before HotKeyUp is sent.
            if (Document.Application.HotKeyManager.HotKeyAssignments.ContainsKey(e.KeyData) && ForwordToHotKeyManager)
            {
                ForwordToHotKeyManager = false;
                Document.Application.HotKeyManager.HotKeyUp(Document.Application.HotKeyManager.HotKeyAssignments[e.KeyData]);
            }
        }

        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Mouse moves with the middle button held are ignored.
            if ((context.MouseEventArgs.Button & MouseButtons.Middle) == MouseButtons.Middle)
            {
                return;
            }

            if (DockStyle == FormDockStyle.Locked)
            {
                // A Locked form is refreshed only while not suspended, so a mouse move never
                // brings back a suspended Locked form. A Float form just follows the cursor.
                if (!Suspended)
                {
                    this.RefreshWindow();
                }
            }
            else
            {
                UpdatePosition();
            }
        }

        private void MouseEvents_OnMouseEventLeave(EventContext context)
        {
            // A Float form always hides when the mouse leaves; a Locked one hides only when its
            // anchor is outside the canvas.
            if (DockStyle == FormDockStyle.Float || ((DockStyle == FormDockStyle.Locked) && (!PositionInCanvas)))
            {
                if (!Suspended)
                {
                    Suspend();
                    mMouseLeaveSuspended = true;
                }
            }
        }

        private void MouseEvents_OnMouseEventEnter(EventContext context)
        {
            // Resumes only a suspension that came from the mouse leaving. Focus then returns to
            // the form unless the editor is open, so typed keys reach the form's handlers.
            if (mSuspended == true && mMouseLeaveSuspended == true)
            {
                Resume();
                mMouseLeaveSuspended = false;
            }
            
            if (!IsEditing)
            {
                Focus();
            }
        }

        private void FieldEditorsForm_MouseWheel(object sender, MouseEventArgs e)
        {
            HandleMouseWheel(e);
        }

        private void MainFrameEvents_OnMainFrameMoved(MainFrameEventContext ctx)
        {
            // Places the form at the client rectangle's screen origin plus the anchor, then lets
            // RefreshWindow show or suspend it.
            Rectangle clientToScreenRect = mDocument.MDIChild.ClientWindowRectangleToScreen(mDocument.MDIChild.ClientWindowRectangle);
            DesktopLocation = new Point(clientToScreenRect.Location.X + FixedPosition.X, clientToScreenRect.Location.Y + FixedPosition.Y);
            this.RefreshWindow();
        }

        private void WindowEvents_OnWindowEventWindowPosChanged(WindowPosEventContext ctx)
        {
            FormWindowState state = ctx.Window.MDIChild.WindowState;
            // A minimized MDI child hides the form and stops here. Otherwise any suspension is
            // lifted, subject to the temporary-close count.
            if (state == FormWindowState.Minimized)
            {
                Suspend();
                return;
            }
            else if (Suspended)
            {
                Resume();
            }

            if (DockStyle == FormDockStyle.Locked)
            {
                if (TriadOwner != null)
                {
                    // For a Locked form, the triad owner may first recompute the anchor, and then
                    // the form moves to that anchor in screen coordinates.
                    TriadOwner.UpdateEditorFormPosition();
                }

                Point p = mDocument.MDIChild.PointToScreen(FixedPosition);
                DesktopLocation = p;
            }

            this.RefreshWindow();
        }
        #endregion
   }
}
