/*
 * Changes the dimension line color of the annotative dimensions in the active illustration
 * document's selection. It collects the dimensions by walking each selected path up to its last
 * AnnotativeDimension. It presets a shared ColorDialog with the first dimension's color, then
 * takes the new color from the tag of the invoking ribbon menu item, or from the dialog when the
 * tag is not a Color. All changes go into one multi-transaction, and the document is redrawn once
 * at the end. Enabled uses the same selection test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Transaction = Autodesk.Catalyst.Components.Framework.Objects.Transaction;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public class CommandLineColor : Command
    {
        /// <summary>
        /// Kept for the life of the command so OnExecute can set its Color before GetExecuteValue
        /// shows it.
        /// </summary>
        private readonly ColorDialog mColorDialog = new ColorDialog();

        public CommandLineColor(Application application) :
            base(application)
        {
            UserName = Properties.Resources.LineColorCommandUserName;
        }

        ///<summary>
        /// Simple location to record unique identifiers across the system
        ///</summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Catalyst.Novastar.UI.Dimensions.PlugIn.Globals.CommandLineColor;
            }
        }

        public override bool Enabled
        {
            get
            {
                // The command is enabled only while at least one selected item has an
                // AnnotativeDimension on its path.
                return base.Enabled && IsExecutable();
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// The method that executes when the user invokes the command
        /// </summary>
        protected override void OnExecute()
        {
            IllustrationDocument document = Application.ActiveDocument as IllustrationDocument;
            List<AnnotativeDimension> dimensions = new List<AnnotativeDimension>();

            // Items with no AnnotativeDimension on their path are skipped, so in a mixed selection
            // only the dimensions change.
            foreach (TypedPathedObject<object, object> each in document.SelectionSet)
            {
                PathedObject po = new PathedObject(each);
                if (po.PopToLast(typeof(AnnotativeDimension), true))
                {
                    dimensions.Add(po.Object as AnnotativeDimension);
                }
            }

            // With no dimensions selected, no dialog opens and no transaction starts.
            if (dimensions.Count == 0)
            {
                return;
            }

            // With several dimensions selected, the dialog starts at the first one's color.
            mColorDialog.Color = dimensions[0].DimensionProperties.DimensionLineColor;
            // Null means there was no usable menu item tag or the dialog was cancelled, and then
            // nothing is changed.
            Color? value = GetExecuteValue();

            // Get the new line color
            if (value != null)
            {
                TransactionManager transactionManager = Application.TransactionManager;

                // Opens a group, named by the command's UserName, that holds each per-dimension
                // transaction until EndMultiTransaction.
                transactionManager.StartMultiTransaction(document, UserName, null, false);

                foreach (AnnotativeDimension dimension in dimensions)
                {
                    // The transaction is created with the new value, started and committed before
                    // the property is set and the dimension is updated.
                    var transaction = new TransactionForLineColor(transactionManager, document, dimension, value.Value);

                    transactionManager.StartTransaction(document, transaction);
                    transaction.Commit();

                    dimension.DimensionProperties.DimensionLineColor = value.Value;
                    dimension.Update();
                }

                transactionManager.EndMultiTransaction();
                // Redraws once after the whole batch rather than once per dimension.
                document.Draw();
            }
        }

        private bool IsExecutable()
        {
            // Returns true at the first selected dimension, and false when there is no
            // illustration document.
            IllustrationDocument document = Application.ActiveDocument as IllustrationDocument;
            if (document != null)
            {
                foreach (TypedPathedObject<object, object> each in document.SelectionSet)
                {
                    PathedObject po = new PathedObject(each);
                    if (po.PopToLast(typeof(AnnotativeDimension), true))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private Color? GetExecuteValue()
        {
            // Stays null when the execute context is not a RibbonControlMenuItem or its tag is
            // null.
            Color? colorValue = null;
            // Determine the execution value
            RibbonControlMenuItem item = ExecuteContext as RibbonControlMenuItem;
            if (item != null && item.Tag != null)
            {
                // A Color tag gives the value directly, and any other non-null tag asks for a
                // custom color through the dialog.
                colorValue = item.Tag as Color?;
                if ((colorValue == null))
                {
                    // They want a custom color
                    String customColorTag = item.Tag.ToString();
                    // Cancelling the dialog leaves the result null.
                    if (DialogResult.OK == mColorDialog.ShowDialog())
                    {
                        colorValue = mColorDialog.Color;
                    }
                }
            }

            return colorValue;
        }
    }
}
