/*
 * Font name command for selected dimension text. OnUpdateUI finds the font name shared by all
 * selected dimensions and selects the matching entry in every bound combo box, clearing the
 * selection when names differ or no entry matches. OnExecute takes the name from the executed
 * combo item's tag and rewrites each selected dimension's text inside one multi-transaction, then
 * redraws.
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
    public class CommandFontFamilies : CommandForFontStyle
    {
        public CommandFontFamilies(Application application)
            : base(application)
        {
            UserName = Resources.FontNameCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFontFamilies; }
        }

        public override void OnUpdateUI()
        {
            // Returning here also skips base.OnUpdateUI, so the combo boxes keep whatever they
            // last showed.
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

            string fontFamilyName = string.Empty;
            RibbonControlComboBoxItem item = this.ExecuteContext as RibbonControlComboBoxItem;
            if (item != null && item.Tag != null)
            {
                fontFamilyName = item.Tag.ToString();
            }

            // If there is no combo item or its tag is empty, nothing is changed and no redraw
            // happens.
            if (fontFamilyName == string.Empty)
            {
                return;
            }
            Application.TransactionManager.StartMultiTransaction(IllustrationDocument, UserName, null, false);
            foreach (var obj in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(obj);
                if (rtfString != string.Empty)
                {
                    rtfString = RTFConvertor.ApplyFontName(rtfString, fontFamilyName);
                    SetRtfString(obj, rtfString);
                }
            }
            Application.TransactionManager.EndMultiTransaction(null);
            IllustrationDocument.Draw();
        }

        /// <summary>
        /// Returns the single font name common to every selected dimension whose text yields a
        /// non-empty name; items without text or without a name are ignored. For example, Arial and
        /// Arial give "Arial", while Arial then Calibri gives an empty string and stops at the
        /// first mismatch. It is also empty when no item yields a name.
        /// </summary>
        private string GetValueFromSelection()
        {
            string fontFamily = string.Empty;
            foreach (var item in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(item);
                if (rtfString != string.Empty)
                {
                    string tempFontFamily = RTFConvertor.GetFontName(rtfString);
                    if (!string.IsNullOrEmpty(tempFontFamily))
                    {
                        if (fontFamily != string.Empty)
                        {
                            if (tempFontFamily != fontFamily)
                            {
                                fontFamily = string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            fontFamily = tempFontFamily;
                        }
                    }
                }
            }

            return fontFamily;
        }

        /// <summary>
        /// Synchronizes every combo box bound to this command; an empty name clears all of them.
        /// </summary>
        private void UpdateUICore(string fontFamily)
        {
            List<RibbonControlComboBox> lst = GetUnderlyingControls<RibbonControlComboBox>();
            if (fontFamily == string.Empty)
            {
                lst.ForEach((comboBox) => { comboBox.SelectedItem = null; });
            }
            else
            {
                lst.ForEach((comboBox) =>
                {
                    bool itemFound = false;
                    foreach (var item in comboBox.Items)
                    {
                        string tag = item.Tag as string;
                        if (!string.IsNullOrEmpty(tag))
                        {
                            // Matches ignoring case under the current culture, so a tag of "arial"
                            // selects for a font named "Arial".
                            if (string.Compare(tag, fontFamily, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                comboBox.SelectedItem = item;
                                itemFound = true;
                                break;
                            }
                        }
                    }
                    // Clears the selection when the font is not in the list, so an earlier entry
                    // is not left showing.
                    if (!itemFound)
                        comboBox.SelectedItem = null;
                });
            }
        }
    }
}
