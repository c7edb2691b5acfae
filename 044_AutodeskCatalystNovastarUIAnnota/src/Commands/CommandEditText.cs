using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Edits the text of the callout or label given as the execute context (a double click on it)
    /// in a text box; the text typed replaces it, keeping its font, as one undo step.
    /// </summary>
    internal class CommandEditText : CommandForModel
    {
        public CommandEditText(Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandEditTextUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditText; }
        }

        protected override void OnExecute()
        {
            Annotation annotation = ExecuteContext as Annotation;
            string rtf = annotation is Callout ? ((Callout)annotation).RTFString : annotation is Label ? ((Label)annotation).RTFString : null;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (rtf == null || document == null)
            {
                return;
            }
            string text = Edit(RTFConvertor.GetText(rtf));
            if (text == null)
            {
                return;
            }
            SetText(document, annotation, text);
        }

        /// <summary>
        /// Gives the callout or label the text, in its own font, as one undo step.
        /// </summary>
        internal void SetText(IllustrationDocument document, Annotation annotation, string text)
        {
            document.BeginTransaction(this, true);
            if (annotation is Callout)
            {
                Callout callout = (Callout)annotation;
                callout.RTFString = RTFConvertor.ApplyText(callout.RTFString, text);
            }
            else if (annotation is Label)
            {
                Label label = (Label)annotation;
                label.RTFString = RTFConvertor.ApplyText(label.RTFString, text);
            }
            document.EndTransaction();
            document.Draw();
        }

        /// <summary>
        /// The text typed in the box, or null when it was cancelled.
        /// </summary>
        private static string Edit(string text)
        {
            using (Form form = new Form())
            using (TextBox box = new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = text, AcceptsReturn = true })
            using (Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom })
            {
                form.Text = Properties.Resources.FontGlb;
                form.ClientSize = new Size(320, 160);
                form.StartPosition = FormStartPosition.CenterParent;
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }
    }
}
