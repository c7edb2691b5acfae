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
    /// in place over its text block; the text typed replaces it, keeping its font, as one undo step.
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
            TextBlock textBlock = annotation is Callout ? ((Callout)annotation).Shape.TextBlock : annotation is Label ? ((Label)annotation).Shape.TextBlock : null;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (rtf == null || document == null)
            {
                return;
            }
            new CommandEditTextInteractor(Application, document, this, annotation, textBlock, rtf).Begin();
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
    }
}
