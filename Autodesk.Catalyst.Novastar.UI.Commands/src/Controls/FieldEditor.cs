/*
 * A text box for typing one triad HUD value on a FieldEditorsForm. Text changes are validated live
 * through FieldTextParseHelper, and the text turns to the error colour when parsing fails.
 * ForceValidation also pushes the parsed value to the form's TriadOwner and reloads the formatted
 * text from the form's active FieldLabel. Tab, Shift+Tab, Enter and Escape close the editor
 * through the form. WndProc draws a one-pixel border coloured by Actived. FieldLabel sets the
 * NeedValidate, ValueValidated and IsValidated flags when it syncs text into the editor.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using TriadHUDsDecorator = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    public class FieldEditor : TextBox
    {
        /// <summary>
        /// Win32 message ids after which the custom border is redrawn: WM_PAINT, WM_CTLCOLOREDIT,
        /// WM_NCPAINT and WM_ERASEBKGND.
        /// </summary>
        private const int WmPaint = 0x000F;
        private const int WmCtlColorEdit = 0x0133;
        private const int WmNcPaint = 0x0085;
        private const int WmEraseBkgnd = 0x0014;

        private TriadHUDsDecorator.TriadHUDsType mType;
        /// <summary>
        /// True once ValidateText has run for the current text; any key press resets it to false.
        /// </summary>
        private bool mValueValidated;
        private bool mIsValidated;
        /// <summary>
        /// While this is false, TextChanged skips validation; the Text setter clears it around its
        /// own assignment.
        /// </summary>
        private bool mNeedValidate = true;
        private bool mActived = true;
        private FieldTextParseHelper mTextParser;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FieldEditor()
        {
            BorderStyle = BorderStyle.FixedSingle;

            KeyDown += FieldEditor_KeyDown;
            KeyUp += FieldEditor_KeyUp;
            KeyPress += FieldEditor_KeyPress;
            TextChanged += FieldEditor_TextChanged;
            
            BackColor = FieldColors.ActiveBackgroundColor;
            ForeColor = FieldColors.NormalForeColor;
            // With Multiline on, Enter would insert a line break, so FieldEditor_KeyPress swallows
            // tab and newline characters to keep the text on one line.
            Multiline = true;
            Font = new System.Drawing.Font("Segoe UI", 9);
            mTextParser = new FieldTextParseHelper(this);
        }
        #endregion

        #region Public properties

        public bool Actived
        {
            get { return mActived; }
            set { mActived = value; }
        }
        
        /// <summary>
        /// Sets the value of the editor.
        /// </summary>
        public double Value
        {
            set
            {
                // The number goes through the parser built around this control, and the error
                // colour is reset regardless of any earlier failed parse.
                mTextParser.ParseStringFromUnitValue(value, EditorType);
                ClearErrorIndicator();
            }
        }

        /// <summary>
        /// Gets/sets the string of the editor
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Validation is off while the text is assigned, so text set from code is never
                // reparsed or recoloured. An active editor that has lost focus takes it back, and
                // validation is switched on again afterwards.
                NeedValidate = false;
                base.Text = value;
                if (Actived && !Focused)
                {
                    Focus();
                }
                NeedValidate = true;
            }
        }

        public TriadHUDsDecorator.TriadHUDsType EditorType
        {
            get { return mType; }
            set { mType = value; }
        }

        public bool NeedValidate
        {
            get
            {
                return mNeedValidate;
            }
            set
            {
                mNeedValidate = value;
            }
        }

        public bool ValueValidated
        {
            get
            {
                return mValueValidated;
            }
            set
            {
                mValueValidated = value;
            }
        }

        public bool IsValidated
        {
            get
            {
                return mIsValidated;
            }
            set
            {
                mIsValidated=value;
            }
        }

        #endregion

        #region Public member

        public void ForceValidation()
        {
            ValidateandUpdateText();
        }

        /// <summary>
        /// Unlike the Text setter, this leaves NeedValidate as it is. If it is true, TextChanged
        /// parses the new text and may show the error colour, but pushes no value.
        /// </summary>
        public void SetUnValidatedText(string text)
        {
            base.Text = text;
            if (Actived && !Focused)
            {
                Focus();
            }
        }

        public void SetErrorIndicator()
        {
            ForeColor = FieldColors.ErrorForeColor;
        }

        public void ClearErrorIndicator()
        {
            ForeColor = FieldColors.NormalForeColor;
        }

        #endregion

        #region Private member

        private void ValidateandUpdateText()
        {
            // Apply the whole text as a Value
            ValidateText(true);
            
            // Update the activedEditor with the formatted text from the FieldLabel
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                // Going through the Text setter means the reloaded label text is not validated
                // again. Without a FieldEditorsForm parent, nothing is validated, pushed or
                // reloaded, and only SelectAll runs.
                Text = Form.ActivedField.Text;
            }
            // Select all text in the activedEditor
            SelectAll();
        }

        /// <summary>
        /// This does the validation of the text.
        /// if validation succeeds and updateValue is true, 
        /// it will also update the the model with new value.
        /// </summary> 
        /// <param name="updateValue"></param>
        private void ValidateText(bool updateValue)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                double defDstToZoomFactor = 0.0;
                // The editor type tells the parser how to read the text. The number it yields goes
                // to TriadOwner.SetValue for this editor's type only when updateValue is true,
                // which only ForceValidation requests.
                IsValidated = mTextParser.ParseUnitValueFromString(Text, EditorType, out defDstToZoomFactor);

                if (IsValidated)
                {
                    // Valid text results
                    if (updateValue)
                    {
                        Form.TriadOwner.SetValue(mType, defDstToZoomFactor);
                    }

                    // Revert to normal text color
                    ClearErrorIndicator();
                }
                else
                {
                    // Invalid text results
                    SetErrorIndicator();
                }
               
                // Set after every parse, successful or not, meaning the current text has been
                // checked.
                ValueValidated = true;
            }
        }
        #endregion

        #region  Event Handlers

        void FieldEditor_TextChanged(object sender, EventArgs e)
        {
            if (NeedValidate)
            {
                ValidateText(false);
            }
        }

        private void FieldEditor_KeyDown(object sender, KeyEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                // Tab and Shift+Tab apply the edit and then hand the same key event to the form.
                // Escape discards the edit, and Enter applies it, neither being forwarded.
                if (e.KeyData == (Keys.Shift | Keys.Tab))
                {
                    Form.CloseEditor(false);
                    Form.OnKeyDown(sender, e);
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Tab)
                {
                    Form.CloseEditor(false);
                    Form.OnKeyDown(sender, e);
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Escape)
                {
                    // Cancel the editing
                    Form.CloseEditor(true);
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Enter)
                {
                    // apply and close.
                    Form.CloseEditor(false);
                    e.Handled = true;
                }
            }
        }

        private void FieldEditor_KeyUp(object sender, KeyEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                // The matching key-up events of the same four keys are consumed here too,
                // mirroring KeyDown.
                if (e.KeyData == (Keys.Shift | Keys.Tab))
                {
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Tab)
                {
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Escape)
                {
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Enter)
                {
                    e.Handled = true;
                }
            }
        }

        private void FieldEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == '\t') || (e.KeyChar == '\r') || (e.KeyChar == '\n'))
            {
                e.Handled = true;
            }
            // Any typed character marks the text as not yet validated and re-enables live
            // validation.
            NeedValidate = true;
            ValueValidated =false;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The border is drawn after the base handler, so it lies on top of what the text box
            // painted.
            if ((m.Msg == WmPaint) || (m.Msg == WmCtlColorEdit) || (m.Msg == WmNcPaint) || (m.Msg == WmEraseBkgnd))
            {
                // GetWindowDC covers the whole window, borders included. A zero handle means no
                // drawing and, since nothing was acquired, no release.
                IntPtr hdc = User32.GetWindowDC(m.HWnd);
                if (hdc.ToInt32() == 0)
                {
                    return;
                }

                if (BorderStyle == BorderStyle.FixedSingle)
                {
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(hdc);

                    if (!Actived)
                    {
                        g.DrawRectangle(new System.Drawing.Pen(FieldColors.InActiveBorderColor), 0, 0, Width - 1, Height - 1);
                        // When inactive, the left edge of the border is overdrawn with the
                        // inactive background colour, as FieldLabel does with its own left line.
                        g.DrawLine(new System.Drawing.Pen(FieldColors.InActiveBackgroundColor), 0, 1, 0, Height - 2);
                    }
                    else
                    {
                        g.DrawRectangle(new System.Drawing.Pen(FieldColors.ActiveBorderColor), 0, 0, Width - 1, Height - 1);
                    }
                }
                m.Result = IntPtr.Zero;
                // The DC obtained above is released here, whether or not a border was drawn.
                User32.ReleaseDC(m.HWnd, hdc);
            }
        }
        #endregion
    }
}
