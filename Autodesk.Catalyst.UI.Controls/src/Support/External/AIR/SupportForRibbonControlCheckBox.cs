/*
 * Creates ribbon check boxes for logical check boxes and reads and writes their checked state,
 * finding the ribbon check boxes through the logical control's UnderlyingControls.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// The AIR-interface for ISupportForRibbonControlCheckBox: a check box is a button that can be
    /// checked, so the button support does the rest. The indeterminate state shows unchecked.
    /// </summary>
    internal class SupportForRibbonControlCheckBox : SupportForRibbonControlButton, ISupportForRibbonControlCheckBox
    {
        internal SupportForRibbonControlCheckBox(SupportForRibbon supportForRibbon)
            : base(supportForRibbon)
        {
        }

        /// <summary>
        /// The new check box is linked into UnderlyingControls before Update runs and before the
        /// checked state is set. Every check box shares the one command handler instance.
        /// </summary>
        internal RibbonCheckBox CreateActualFromLogical(RibbonControlCheckBox logicalCheckBox)
        {
            RibbonCheckBox actualCheckBox = new RibbonCheckBox();
            logicalCheckBox.UnderlyingControls.Add(actualCheckBox);

            Update(logicalCheckBox, actualCheckBox);
            actualCheckBox.IsCheckable = true;
            actualCheckBox.IsChecked = logicalCheckBox.CheckState == true;
            actualCheckBox.CommandHandler = SupportForRibbonControlCheckBoxEvents.Instance;

            return actualCheckBox;
        }

        /// <summary>
        /// Reads the first linked ribbon check box only. With none linked the answer is false,
        /// never null.
        /// </summary>
        public bool? GetCheckState(IRibbonControlCheckBox control)
        {
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCheckBox actualCheckBox = underlyingControl as RibbonCheckBox;
                if (actualCheckBox != null)
                {
                    return actualCheckBox.IsChecked;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets every linked ribbon check box. As at creation, null stores false, so a later
        /// GetCheckState returns false rather than null.
        /// </summary>
        public void SetCheckState(IRibbonControlCheckBox control, bool? checkState)
        {
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCheckBox actualCheckBox = underlyingControl as RibbonCheckBox;
                if (actualCheckBox != null)
                {
                    actualCheckBox.IsChecked = checkState == true;
                }
            }
        }

        /// <summary>
        /// Does nothing when the control is not a RibbonControlCheckBox, since the tool tips are
        /// built from the logical check box.
        /// </summary>
        public void UpdateToolTips(IControl control)
        {
            RibbonControlCheckBox logicalCheckBox = control as RibbonControlCheckBox;
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCheckBox actualCheckBox = underlyingControl as RibbonCheckBox;
                if (actualCheckBox != null && logicalCheckBox != null)
                {
                    UpdateActualToolTips(logicalCheckBox, actualCheckBox);
                }
            }
        }
    }
}
