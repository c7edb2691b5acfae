/*
 * Recolours the RTF text of each selected object that has text, using the colour carried as the
 * Tag of the ribbon control that ran the command. When the Tag is not a Color, a colour dialog
 * opens instead, preset to the text colour of the first selected object with text, and cancelling
 * it ends the command with nothing changed. All edits go into one transaction, and the document is
 * redrawn after the transaction closes.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Properties = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Colours the text of the selected callouts, labels and parts lists with the colour of the
    /// menu item chosen (its Tag), or with one picked in the colour dialog ("more colors"), as one
    /// undo step.
    /// </summary>
    public class CommandFontColors : CommandForFontStyle
    {
        /// <summary>
        /// Kept for the command's lifetime, so when no selected object has text the dialog opens
        /// with the colour picked last time.
        /// </summary>
        private readonly System.Windows.Forms.ColorDialog mColorDialog = new System.Windows.Forms.ColorDialog();

        public CommandFontColors(Application application)
            : base(application)
        {
            UserName = Properties.Resources.FontColorCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Annotations.PlugIn.Globals.CommandFontColors; }
        }

        protected override void OnExecute()
        {
            RibbonControl control = ExecuteContext as RibbonControl;
            if (EmptySelection || control == null || control.Tag == null)
            {
                return;
            }
            // A Tag of any other type gives null here and sends the command to the dialog.
            Color? color = control.Tag as Color?;
            if (color == null)
            {
                foreach (var po in IllustrationDocument.SelectionSet)
                {
                    string current = GetRtfString(po.Object);
                    if (current != string.Empty)
                    {
                        mColorDialog.Color = RTFConvertor.GetFontColor(current);
                        break;
                    }
                }
                // Cancel returns before the transaction opens, so no empty undo step is recorded.
                if (mColorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                color = mColorDialog.Color;
            }

            IllustrationDocument.BeginTransaction(this, true);
            foreach (var po in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(po.Object);
                // Objects whose text is empty are left as they are.
                if (rtfString != string.Empty)
                {
                    SetRtfString(po.Object, RTFConvertor.ApplyFontColor(rtfString, color.Value));
                }
            }
            IllustrationDocument.EndTransaction();
            IllustrationDocument.Draw();
        }
    }
}
