/*
 * Flips every Arrow in the current model selection as one document transaction. The order is begin
 * transaction, suspend drawing, flip each arrow inside its own TransactionForArrow, resume
 * drawing, then end the transaction. Selected objects that are not arrows are skipped.
 */
using System;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.Components.Annotations.Transactions;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Command to flip arrow direction
    /// </summary>
    class CommandFlipDirection : CommandForModel
    {
        public CommandFlipDirection(Application application)
            : base(application)
        {
            this.UserName = Resources.CommandFlipDirectionName;
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandFlipDirection; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            // Returns before any transaction or draw suspension starts, so an empty selection
            // opens nothing that would need closing.
            if (this.ModelDocument == null || this.ModelDocument.SelectionSet == null || this.ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }
            // The outer transaction is opened on the active document taken as an
            // IllustrationDocument, while the selection is read from ModelDocument.
            IllustrationDocument doc = (this.Application.ActiveDocument as IllustrationDocument);
            doc.BeginTransaction(this, true);
            // Drawing stays suspended for the whole loop and is resumed only once every arrow has
            // been flipped.
            ModelDocument.DrawSuspend();
            foreach (var sm in this.ModelDocument.SelectionSet)
            {
                Arrow arrow = sm.Object as Arrow;
                if (arrow != null)
                {
                    // Each arrow gets its own TransactionForArrow, started before Flip and
                    // committed after it, nested inside the outer transaction begun above.
                    TransactionForArrow t = new TransactionForArrow(doc.Application.TransactionManager, arrow);
                    doc.Application.TransactionManager.StartTransaction(doc, t);
                    arrow.Flip();
                    t.Commit();
                }
            }
            // Closing calls run in reverse order of the opening ones: drawing resumes first, then
            // the outer transaction ends.
            ModelDocument.DrawResume(true);
            doc.EndTransaction();
        }
    }
}
