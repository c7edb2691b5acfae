/*
 * Applies one font color to the text of every selected annotative dimension, inside a single
 * multi-transaction. The color comes from the executed menu item's tag. When the tag is not a
 * Color, a color dialog opens, seeded with the first selected dimension's current text color, and
 * cancelling it leaves all text unchanged. The document is redrawn whenever the selection is not
 * empty.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public class CommandFontColors : CommandForFontStyle
    {
        /// <summary>
        /// Kept as a field, so if no selected item resolves to a dimension, the dialog opens with
        /// the color it last held.
        /// </summary>
        private System.Windows.Forms.ColorDialog mColorDialog = new System.Windows.Forms.ColorDialog();

        public CommandFontColors(Application application)
            : base(application)
        {
            UserName = Resources.FontColorCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFontColors; }
        }

        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            RibbonControlMenuItem menuItem = this.ExecuteContext as RibbonControlMenuItem;
            if (menuItem != null && menuItem.Tag != null)
            {
                // `as Color?` yields null for a tag of any other type, and that null is what sends
                // execution into the dialog path.
                Color? tempColor = menuItem.Tag as Color?;
                if (tempColor == null)
                {
                    // Only the first item that resolves to a dimension seeds the dialog; the loop
                    // breaks as soon as it finds one.
                    foreach (var item in IllustrationDocument.SelectionSet)
                    {
                        PathedObject correctPath = new PathedObject(item);
                        if (correctPath.PopToLast(typeof(AnnotativeDimension), true))
                        {
                            AnnotativeDimension dim = correctPath.Object as AnnotativeDimension;
                            mColorDialog.Color = RTFConvertor.GetFontColor(dim.DimensionProperties.TextRTFString);
                            break;
                        }
                    }
                    if (mColorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        tempColor = mColorDialog.Color;
                    }
                }

                if (tempColor != null)
                {
                    Application.TransactionManager.StartMultiTransaction(IllustrationDocument, UserName, null, false);
                    foreach (var item in IllustrationDocument.SelectionSet)
                    {
                        string rtfString = GetRtfString(item);
                        // GetRtfString returns empty for items with no dimension text, so those
                        // items are skipped rather than written.
                        if (rtfString != string.Empty)
                        {
                            rtfString = RTFConvertor.ApplyFontColor(rtfString, tempColor.Value);
                            SetRtfString(item, rtfString);
                        }
                    }
                    Application.TransactionManager.EndMultiTransaction(null);
                }
            }

            // Runs even when there was no menu item or the dialog was cancelled.
            IllustrationDocument.Draw();
        }
    }
}
