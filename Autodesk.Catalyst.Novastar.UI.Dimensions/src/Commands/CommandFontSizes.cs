/*
 * Font size command for selected dimension text. OnUpdateUI computes the rounded size shared by
 * all selected dimensions, using -1 for none or mixed, and selects the combo entry whose integer
 * tag equals it. OnExecute reads the size from the executed combo item's integer tag, applies it
 * to each selected dimension's text in one multi-transaction, and always redraws when the
 * selection is not empty.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public class CommandFontSizes : CommandForFontStyle
    {
        public CommandFontSizes(Application application)
            : base(application)
        {
            UserName = Resources.FontSizeCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFontSizes; }
        }

        public override void OnUpdateUI()
        {
            // Returning here also skips base.OnUpdateUI.
            if (EmptySelection)
            {
                return;
            }

            int size = GeValueFromSelection();
            UpdateUICore(size);

            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            int? size = null;
            RibbonControlComboBoxItem item = this.ExecuteContext as RibbonControlComboBoxItem;
            if (item != null && item.Tag != null)
            {
                // A tag that is not an int gives null, which skips the whole transaction.
                size = item.Tag as int?;
            }

            if (size != null)
            {
                Application.TransactionManager.StartMultiTransaction(IllustrationDocument, UserName, null, false);
                foreach (var obj in IllustrationDocument.SelectionSet)
                {
                    string rtfString = GetRtfString(obj);
                    if (rtfString != string.Empty)
                    {
                        rtfString = RTFConvertor.ApplyFontSize(rtfString, size.Value);
                        SetRtfString(obj, rtfString);
                    }
                }
                Application.TransactionManager.EndMultiTransaction(null);
            }

            IllustrationDocument.Draw();
        }

        /// <summary>
        /// Returns the font size shared by all selected dimension texts, rounded half away from
        /// zero, or -1. Sizes that round to zero or less are ignored. For example, 10.5 rounds to
        /// 11 and 11.4 rounds to 11, so the result is 11; 10.4 rounds to 10, which differs from 11,
        /// so the result is -1 and the loop stops.
        /// </summary>
        private int GeValueFromSelection()
        {
            int size = -1;
            foreach (var item in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(item);
                if (rtfString != string.Empty)
                {
                    int tempSize = (int)Math.Round(RTFConvertor.GetFontSize(rtfString), MidpointRounding.AwayFromZero);
                    if (tempSize > 0)
                    {
                        if (size != -1)
                        {
                            if (tempSize != size)
                            {
                                size = -1;
                                break;
                            }
                        }
                        else
                        {
                            size = tempSize;
                        }
                    }
                }
            }

            return size;
        }

        private void UpdateUICore(int fontSize)
        {
            List<RibbonControlComboBox> lst = GetUnderlyingControls<RibbonControlComboBox>();
            // A value of -1, meaning no common size, clears every bound combo box.
            if (fontSize == -1)
            {
                lst.ForEach((comboBox) => { comboBox.SelectedItem = null; });
            }
            else
            {
                // When no entry's tag equals the size, SelectedItem is left as it was.
                lst.ForEach((comboBox) =>
                {
                    foreach (var item in comboBox.Items)
                    {
                        int? size = item.Tag as int?;
                        if (size != null && size.Value == fontSize)
                        {
                            comboBox.SelectedItem = item;
                            break;
                        }
                    }
                });
            }
        }
    }
}
