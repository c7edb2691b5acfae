/*
 * A combo box, placed on a FieldEditorsForm, that chooses what the triad move measures from.
 * Changing the selection writes the choice straight into the TriadHUDsDecorator of the active
 * CommandMoveInteractor. Key and mouse-wheel events are forwarded to the parent form, so the
 * form's keyboard handling keeps working while the box has focus. With any other parent, the box
 * still lists its entries but forwards nothing.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using TriadHUDsDecorator = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    public class FieldComboBox : ComboBox
    {
        public FieldComboBox()
        {
            // Item order matters: the selection handler casts SelectedIndex directly to
            // MeasureFromType, so entry n maps to the enum value whose underlying number is n.
            Items.Add(Globals.MoveTraidFieldHereEntry);
            Items.Add(Globals.MoveTraidFieldHomeEntry);
            Items.Add(Globals.MoveTraidFieldFaceEntry);

            this.SelectedValueChanged += new EventHandler(FieldComboBox_SelectedValueChanged);
            this.KeyPress += new KeyPressEventHandler(FieldComboBox_KeyPress);
            this.KeyDown += new KeyEventHandler(FieldComboBox_KeyDown);
            this.KeyUp += new KeyEventHandler(FieldComboBox_KeyUp);
            this.MouseWheel += new MouseEventHandler(FieldComboBox_MouseWheel);
        }

        #region Event Handlers

        void FieldComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                // Each link from form to active interactor is checked. If the active interactor is
                // not a CommandMoveInteractor with a decorator, the choice is dropped.
                if (Form.Document != null && Form.Document.Interactors != null && Form.Document.Interactors.ActiveInteractor != null)
                {
                    CommandMoveInteractor MoveInteractor = Form.Document.Interactors.ActiveInteractor as CommandMoveInteractor;
                    if (MoveInteractor != null && MoveInteractor.TriadHUDsDecorator != null)
                    {
                        TriadHUDsDecorator.MeasureFromType MeasureFromTypeIndex = (TriadHUDsDecorator.MeasureFromType)SelectedIndex;
                        MoveInteractor.TriadHUDsDecorator.MeasureType = MeasureFromTypeIndex;
                    }
                }
            }
        }

        private void FieldComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                Form.OnKeyPress(sender, e);
            }
        }

        private void FieldComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                Form.OnKeyDown(sender, e);
            }

            // F4 is marked handled after the form has seen it, so the combo box does not go on to
            // process that key itself.
            if (e.KeyCode == Keys.F4)
            {
                e.Handled = true;
            }
        }

        private void FieldComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                Form.OnKeyUp(sender, e);
            }
        }

        private void FieldComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            FieldEditorsForm Form = Parent as FieldEditorsForm;
            if (Form != null)
            {
                Form.HandleMouseWheel(e);
            }
        }

        #endregion
    }
}
