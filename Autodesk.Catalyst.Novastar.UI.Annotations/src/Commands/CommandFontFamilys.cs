/*
 * Applies a font family chosen in a ribbon combo box to each selected annotation that has rich
 * text, and keeps the combo box showing the family the selection shares. OnUpdateUI gets the
 * shared name from GetValueFromSelection and hands it to UpdateUICore, which selects the matching
 * item or clears the box. OnExecute reads the family from the Tag of the clicked combo item,
 * rewrites each RTF string inside one document transaction, then redraws. Both methods return
 * early on an empty selection, and in that case OnUpdateUI skips base.OnUpdateUI too.
 */
using System;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;

using Properties = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandFontFamilys: CommandForFontStyle
    {
        public CommandFontFamilys(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
            UserName = Properties.Resources.FontNameCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Annotations.PlugIn.Globals.CommandFontFamilys; }
        }

        public override void OnUpdateUI()
        {
            if (EmptySelection)
            {
                return;
            }

            string fontFamily = GetValueFromSelection();
            UpdateUICore(fontFamily);
            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            // An empty string means no family was chosen: a missing item, a null Tag, or a Tag
            // whose text is empty all stop the command before a transaction is opened.
            string comboBoxValue = string.Empty;
            RibbonControlComboBoxItem comboBoxItem = ExecuteContext as RibbonControlComboBoxItem;
            if ((comboBoxItem != null) && (comboBoxItem.Tag != null))
                comboBoxValue = comboBoxItem.Tag.ToString();

            if (comboBoxValue == string.Empty)
                return;

            // All the edits are bracketed by one BeginTransaction/EndTransaction pair, and Draw
            // comes after EndTransaction so the redraw shows the finished changes.
            IllustrationDocument.BeginTransaction(this, true);

            foreach (var po in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(po.Object);
                // Objects other than callouts, labels, tables and leaders give an empty string
                // from GetRtfString and are left untouched.
                if (rtfString != string.Empty)
                {
                    rtfString = RTFConvertor.ApplyFontName(rtfString, comboBoxValue);
                    SetRtfString(po.Object, rtfString);
                }
            }

            IllustrationDocument.EndTransaction();
            IllustrationDocument.Draw();
        }

        /// <summary>
        /// Returns the single font name shared by every selected annotation that reports one. It
        /// returns an empty string when two names differ or when no object reports a name. Objects
        /// without RTF, or whose RTF yields no name, are ignored.
        /// </summary>
        private string GetValueFromSelection()
        {
            string fontFamily = string.Empty;

            foreach (var po in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(po.Object);
                if (rtfString != string.Empty)
                {
                    string oneItem = RTFConvertor.GetFontName(rtfString);
                    if (!string.IsNullOrEmpty(oneItem))
                    {
                        // Trace with names A, A, B: the first A is stored, the second A continues,
                        // then B differs, so the result is reset to empty and the loop stops.
                        if (fontFamily != string.Empty)
                        {
                            if (oneItem == fontFamily)
                                continue;
                            else
                            {
                                fontFamily= string.Empty;
                                break;
                            }
                        }
                        fontFamily = oneItem;
                    }
                }
            }
            return fontFamily;
        }


        /// <summary>
        /// An empty family clears every combo box. Otherwise each box selects the first item whose
        /// Tag string matches, ignoring case in the current culture, and clears itself when nothing
        /// matches.
        /// </summary>
        private void UpdateUICore(string fontFamily)
        {
            var comboBoxes = GetUnderlyingControls<RibbonControlComboBox>();
            if (fontFamily == string.Empty)
            {
                comboBoxes.ForEach(comboBox => { comboBox.SelectedItem = null; });
            }
            else
            {
                comboBoxes.ForEach((RibbonControlComboBox comboBox) =>
                {
                    bool found = false;
                    foreach (RibbonControlComboBoxItem item in comboBox.Items)
                    {
                        string thisFontFamilyName = item.Tag as String;
                        if (!string.IsNullOrEmpty(thisFontFamilyName))
                        {
                            if (string.Compare(thisFontFamilyName, fontFamily, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                comboBox.SelectedItem = item;
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                        comboBox.SelectedItem = null;
                });
            }
        }
    }
}
