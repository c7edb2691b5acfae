/*
 * Applies a point size chosen in a ribbon combo box to each selected annotation with rich text,
 * and keeps the combo box showing the size the selection shares. OnUpdateUI rounds each object's
 * RTF font size to a whole number, uses -1 when the sizes disagree or none is found, and selects
 * the matching combo item. OnExecute reads the size from the clicked item's Tag and rewrites each
 * RTF string inside one transaction. Both methods return early on an empty selection.
 */
using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents;

using Properties = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandFontSizes: CommandForFontStyle
    {
        public CommandFontSizes(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
            UserName = Properties.Resources.FontSizeCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Annotations.PlugIn.Globals.CommandFontSizes; }
        }

        public override void OnUpdateUI()
        {
            if (EmptySelection)
            {
                return;
            }

            // The result is either a positive whole size or -1, and UpdateUICore treats -1 as
            // "clear the box".
            int fontsize = GeValueFromSelection();
            UpdateUICore(fontsize);
            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            int? newFontSize = null;
            RibbonControlComboBoxItem comboBoxItem = ExecuteContext as RibbonControlComboBoxItem;
            // The Tag must hold a boxed int; any other Tag type makes the as-cast give null, and
            // no transaction is opened.
            if ((comboBoxItem != null) && (comboBoxItem.Tag != null))
                newFontSize = comboBoxItem.Tag as int?;

            if (newFontSize!=null)
            {
                IllustrationDocument.BeginTransaction(this, true);

                foreach (var po in IllustrationDocument.SelectionSet)
                {
                    string rtfString = GetRtfString(po.Object);
                    if (rtfString != string.Empty)
                    {
                        // The int size is widened to float for the RTF converter, so a Tag of 12
                        // becomes 12.0.
                        rtfString = RTFConvertor.ApplyFontSize(rtfString, (float)newFontSize);
                        SetRtfString(po.Object, rtfString);
                    }
                }

                IllustrationDocument.EndTransaction();
            }
            // Draw runs whether or not a size was applied.
            IllustrationDocument.Draw();
        }

        //-1: invalid; otherwise:valid fontsize
        private int GeValueFromSelection()
        {
            int fontSize= -1;
            foreach (var po in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(po.Object);
                if (rtfString != string.Empty)
                {
                    // Sizes are rounded half away from zero, so 10.5 becomes 11 and 10.4 becomes
                    // 10. A result of zero or less is ignored, which keeps -1 free to mean "no
                    // common size".
                    int newFontSize = (int)Math.Round(RTFConvertor.GetFontSize(rtfString), MidpointRounding.AwayFromZero);
                    if (newFontSize > 0)
                    {
                        // Trace with sizes 12, 12, 14: the first 12 is stored, the second
                        // continues, then 14 differs, so the result resets to -1 and the loop
                        // stops.
                        if (fontSize != -1)
                        {
                            if (newFontSize == fontSize)
                                continue;
                            else
                            {
                                fontSize = -1;
                                break;
                            }
                        }
                        fontSize = newFontSize;
                    }
                }
            }
            return fontSize;
        }

        /// <summary>
        /// For a valid size, each combo box selects the first item whose boxed int Tag equals it.
        /// Tags that are not ints are skipped.
        /// </summary>
        private void UpdateUICore(int fontSize)
        {
            var comboBoxes=  GetUnderlyingControls<RibbonControlComboBox>();
            if (fontSize == -1)
            {
                comboBoxes.ForEach(comboBox => { comboBox.SelectedItem = null; });
            }
            else
            {
                comboBoxes.ForEach((RibbonControlComboBox comboBox) =>
                {
                    foreach (RibbonControlComboBoxItem item in comboBox.Items)
                    {
                        int? thisFontSize = item.Tag as int?;
                        if (thisFontSize != null)
                        {
                            if ((int)thisFontSize == fontSize)
                            {
                                comboBox.SelectedItem = item;
                                break;
                            }
                        }
                    }
                });
            }
        }
    }
}
