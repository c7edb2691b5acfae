/*
 * A lazily created singleton that relays selection changes from a RibbonCombo to the logical combo
 * box's handler. Advise and Unadvise attach and detach the same CurrentChanged handler. The combo
 * box support unadvises around programmatic changes to Current so those changes do not reach the
 * handler. A change is forwarded only when the old and new values are both RibbonItems, the new
 * item's Tag is a logical item, and the combo's Tag is a logical combo box with a handler.
 */
using System;

using System.Windows;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    internal class SupportForRibbonControlComboBoxEvents
    {
        #region Singleton

        internal static SupportForRibbonControlComboBoxEvents mInstance = null;

        internal static SupportForRibbonControlComboBoxEvents Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new SupportForRibbonControlComboBoxEvents();
                }

                return mInstance;
            }
        }

        #endregion

        #region Advise & Unadvise Events

        internal void Advise(RibbonCombo actualComboBox)
        {
            // Each Advise adds another subscription, so advising one combo twice without an
            // Unadvise makes the handler run twice per change.
            actualComboBox.CurrentChanged += actualComboBox_CurrentChanged;
        }

        internal void Unadvise(RibbonCombo actualComboBox)
        {
            actualComboBox.CurrentChanged -= actualComboBox_CurrentChanged;
        }

        #endregion // Advise & Unadvise Events

        private void actualComboBox_CurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            RibbonItem oldValue = e.OldValue as RibbonItem;
            RibbonItem newValue = e.NewValue as RibbonItem;
            // Changes from or to a non-RibbonItem value, such as a first selection with no
            // previous item, are not forwarded.
            if (oldValue != null && newValue != null)
            {
                RibbonControlComboBoxItem logicalComboBoxItem = newValue.Tag as RibbonControlComboBoxItem;
                if (logicalComboBoxItem != null)
                {
                    RibbonCombo actualComboBox = sender as RibbonCombo;
                    RibbonControlComboBox logicalComboBox = actualComboBox.Tag as RibbonControlComboBox;
                    if (logicalComboBox != null)
                    {
                        IRibbonControlComboBoxHandler comboBoxHandler = logicalComboBox.Handler;
                        if (comboBoxHandler != null)
                        {
                            comboBoxHandler.OnSelectedValueChanged(logicalComboBoxItem, new EventArgs());
                        }
                    }
                }
            }
        }
    }
}
