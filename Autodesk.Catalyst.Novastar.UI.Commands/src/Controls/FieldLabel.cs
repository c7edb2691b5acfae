/*
 * A label showing one formatted triad HUD value on a FieldEditorsForm, drawn entirely by its own
 * OnPaint in colours chosen by Actived and Enabled. Setting Value formats the number and keeps the
 * form's active FieldEditor in step while editing. It also widens the label to fit, which through
 * SizeChanged makes the form lay out its controls again. A click, or a call to StartEditor, makes
 * this label the form's active field and opens the form's editor for it, closing another field's
 * edit first. Labels can be chained through Label, so Actived spreads along the chain.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TriadHUDsDecorator = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    public class FieldLabel : Label
    {
        #region Private member

        /// <summary>
        /// Pixel offsets for the text and its highlight, and the extra width reserved beyond the
        /// measured text.
        /// </summary>
        private const int LeftMargin = 3;
        private const int TopMargin = 2;
        private const int TextPadding = 4;

        private TriadHUDsDecorator.TriadHUDsType mType;
        private bool mActived = true;
        private Color mBackgroundColor = FieldColors.ActiveBackgroundColor;
        /// <summary>
        /// Linked label that receives every Actived change made to this one.
        /// </summary>
        private FieldLabel mLabel;
        private FieldTextParseHelper mTextParser;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FieldLabel()
        {
            SizeChanged += new EventHandler(FieldLabel_SizeChanged);
            MouseClick += new MouseEventHandler(FieldLabel_MouseClick);
            Font = new System.Drawing.Font("Segoe UI", 9);
            mTextParser = new FieldTextParseHelper(this);
        }

        #endregion

        #region Public properties

        public FieldLabel Label
        {
            get { return mLabel; }
            set { mLabel = value; }
        }

        public bool Actived
        {
            get
            {
                return mActived;
            }
            set
            {
                mActived = value;
                
                // The change is passed on before this label repaints, so a chain of linked labels
                // is updated link by link.
                if (Label != null)
                {
                    Label.Actived = value;
                }
                Refresh();
            }
        }

        public new TriadHUDsDecorator.TriadHUDsType EditorType
        {
            get { return mType; }
            set { mType = value; }
        }
        /// <summary>
        /// Sets the value of the editor.
        /// </summary>
        public double Value
        {
            set
            {
                FieldEditorsForm Form = Parent as FieldEditorsForm;
                // Without a FieldEditorsForm parent the value is ignored entirely, not even
                // formatted.
                if (Form != null)
                {
                    // check the text
                    Text = mTextParser.ParseStringFromUnitValue(value, EditorType);

                    // keep the activedEditor sync with the fieldLabel always
                    if (!Visible || Form.IsEditing)
                    {
                        // The flags are set before the text is copied, so the editor treats the
                        // incoming text as already validated. If the active field is a label of
                        // another type, the open editor is closed with its edit applied instead.
                        Form.ActivedEditor.IsValidated = true;
                        Form.ActivedEditor.NeedValidate = false;
                        Form.ActivedEditor.ValueValidated = true;

                        if (Form.ActivedField.EditorType == EditorType)
                        {
                            Form.ActivedEditor.Text = Text;
                        }
                        else
                        {
                            Form.CloseEditor(false);
                        }
                    }

                    // update the size
                    SizeF TextSize = Graphics.FromHwnd(Handle).MeasureString(Text, Font);

                    // Width only grows, to the measured text plus padding plus one pixel per
                    // border. Example: text 40.6 wide needs 46.6, so a 45-wide label becomes
                    // (int)40.6 + 4 + 2 = 46. A later call finds 46 < 46.6 again and sets the same
                    // width.
                    if (Width < TextSize.Width + TextPadding + 1 + 1)
                    {
                        Width = (int)TextSize.Width + TextPadding + 1 + 1 ;
                    }
                    Refresh();
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Override OnPaint() method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Inactive labels switch to the inactive palette; being disabled overrides the fill
            // and text colours below.
            Color BackColor = Actived ? FieldColors.ActiveBackgroundColor : FieldColors.InActiveBackgroundColor;
            Color BorderColor = Actived ? FieldColors.ActiveBorderColor : FieldColors.InActiveBorderColor;
            Color ForColor = Actived ? FieldColors.NormalForeColor : FieldColors.InActiveForeColor;

            e.Graphics.FillRectangle(new SolidBrush(Enabled ? BackColor : FieldColors.DisabledBackgroundColor), e.ClipRectangle);
            e.Graphics.DrawRectangle(
                new Pen(BorderColor),
                e.ClipRectangle.X,
                e.ClipRectangle.Y,
                e.ClipRectangle.Width - 1,
                e.ClipRectangle.Height- 1);

            // A typed label that is active and enabled gets a highlight behind its text. The
            // highlight uses the select colour, or the active-disabled colour when the form
            // disallows user input. An inactive typed label overdraws its left border line with
            // the background colour, and an untyped label its right one.
            if (EditorType != TriadHUDsDecorator.TriadHUDsType.None)
            {
                // fill the background
                SizeF TextSize = e.Graphics.MeasureString(Text, Font);

                if (Actived)
                {
                    if (Enabled)
                    {
                        Color activeBackColor = FieldColors.ActiveSelectColor;
                        FieldEditorsForm form = Parent as FieldEditorsForm;
                        if (form != null && !form.AllowUserInput)
                        {
                            activeBackColor = FieldColors.ActiveDisabledColor;
                        }
                        e.Graphics.FillRectangle(new SolidBrush(activeBackColor), LeftMargin, TopMargin, TextSize.Width, TextSize.Height - 1);
                    }

                }
                else
                {
                    // update left line
                    e.Graphics.DrawLine(
                        new Pen(BackColor),
                        new Point(e.ClipRectangle.X, e.ClipRectangle.Y + 1),
                        new Point(e.ClipRectangle.X, e.ClipRectangle.Y + e.ClipRectangle.Height - 2));
                }
            }
            else
            {
                // update right line
                e.Graphics.DrawLine(
                    new Pen(BackColor),
                    new Point(e.ClipRectangle.X + e.ClipRectangle.Width - 1, e.ClipRectangle.Y + 1),
                    new Point(e.ClipRectangle.X + e.ClipRectangle.Width - 1, e.ClipRectangle.Y + e.ClipRectangle.Height - 2));
            }

            // draw the text after otherwide will get highlight
            e.Graphics.DrawString(
                Text,
                Font,
                new SolidBrush(Enabled ? ForColor : FieldColors.DisabledForeColor),
                new PointF(LeftMargin, TopMargin));

        }

        #region Event Handlers

        private void FieldLabel_SizeChanged(object sender, EventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                // Any size change, including the widening done by Value, triggers a fresh layout
                // of the form.
                Form.LayoutControls();
            }
        }

        private void FieldLabel_MouseClick(object sender, MouseEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            // Clicks do nothing unless the form allows user input.
            if (Form == null || !Form.AllowUserInput)
            {
                return;
            }
            StartEditor(null);
            // In case this is active widget already, select all current text
            if (Form.ActivedEditor != null)
            {
                Form.ActivedEditor.Select(0, Form.ActivedEditor.Text.Length);
            }
        }

        #endregion

        #region Public member

        /// <summary>
        /// Labels of type None and disabled labels never open an editor; str is passed unchanged to
        /// OpenEditor.
        /// </summary>
        public void StartEditor(string str)
        {
            if (EditorType == TriadHUDsDecorator.TriadHUDsType.None || !Enabled)
                return;

            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                if (Form.ActivedField == this)
                {
                    // if editor is not editing...
                    // open editor to make it editable
                    // else user is already editing in the activededitor, do nothing
                    if (!Form.IsEditing || Form.ActivedEditor.EditorType != Form.ActivedField.EditorType)
                    {
                        // The editor is also reopened when it is still set up for a different type
                        // than this active field.
                        Form.OpenEditor(str);
                    }
                }
                else
                {
                    // close the editing if there is one
                    if (Form.IsEditing)
                    {
                        // The previous field's edit is applied, not discarded, before this label
                        // becomes the active field.
                        Form.CloseEditor(false);
                    }

                    // set the current active field and start editor for this field
                    Form.ActivedField = this;
                    Form.OpenEditor(str);
                }
            }
        }

        #endregion
    }
}
