using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using Resources = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
    /// <summary>
    /// Asks the name of a custom annotation style: it starts with the style's name and accepts a
    /// name that is not empty and that no other style of the same kind has.
    /// </summary>
    public class DlgRenameCustomStyle : Form
    {
        private IStyleHandle mStyleHandle;
        private IllustrationDocument mDocument;
        private TextBox mNameBox;

        public DlgRenameCustomStyle(IStyleHandle styleHandle, IllustrationDocument document)
        {
            mStyleHandle = styleHandle;
            mDocument = document;

            Text = Resources.CommandRenameStyle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 80);

            Label label = new Label { Text = Resources.DlgRenameCustomStyleName, Location = new Point(10, 14), AutoSize = true };
            mNameBox = new TextBox { Text = styleHandle.DisplayName, Location = new Point(80, 10), Width = 210 };
            Button ok = new Button { Text = Resources.DlgRenameCustomStyleOK, Location = new Point(134, 45) };
            Button cancel = new Button { Text = Resources.DlgRenameCustomStyleCancel, Location = new Point(215, 45), DialogResult = DialogResult.Cancel };
            ok.Click += new EventHandler(ok_Click);
            Controls.AddRange(new Control[] { label, mNameBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The name typed, without leading and trailing blanks.
        /// </summary>
        public string DisplayName
        {
            get { return mNameBox.Text.Trim(); }
            set { mNameBox.Text = value; }
        }

        /// <summary>
        /// An empty name, or one that another style of the kind has, keeps the dialog open.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            string name = DisplayName;
            bool taken = false;
            IStyleHandleCollection styleHandles = mDocument.StyleManager.GetStyleHandleCollection(mStyleHandle.StyleOwnerType);
            if (styleHandles != null)
            {
                foreach (IStyleHandle styleHandle in styleHandles)
                {
                    if (styleHandle != mStyleHandle && string.Equals(styleHandle.DisplayName, name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        taken = true;
                        break;
                    }
                }
            }
            if (name.Length == 0 || taken)
            {
                MessageBox.Show(this, Resources.DlgRenameCustomStyleNameTaken, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
