/*
 * Shows and toggles an AutoFit flag across the selected callouts and labels, where a selected
 * leader stands for its callout. OnUpdateUI derives a three-state value from the selection and
 * caches it in mAutoFit. OnExecute flips that cached value and writes it to every matching object
 * inside one document transaction, with a nested transaction for each object's change. Execution
 * therefore relies on OnUpdateUI having run for the current selection.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using System;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Annotations.Transactions;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Common.Utility;


    internal class CommandAutoFit : CommandForModel
    {
        /// <summary>
        /// Cached check state: true or false when all matching objects agree, null when they
        /// differ.
        /// </summary>
        private bool? mAutoFit = false;

        public CommandAutoFit(Application application)
            : base(application)
        {
            UserName = Properties.Resources.AutoSizeCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandAutoFit; }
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

            // Marks whether a first value has been taken yet. For example, callouts with true and
            // true give true, while true and false give null and stop the scan.
            var first = true;
            // Reset first so a selection with no callouts or labels shows as false.
            mAutoFit = false;

            if (ModelDocument == null ||
                ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            foreach (var pathedObject in ModelDocument.SelectionSet)
            {
                var callout = pathedObject.Object as Callout;
                if (callout == null)
                {
                    var leader = pathedObject.Object as Leader;
                    if (leader != null)
                    {
                        callout = leader.Callout;
                    }
                }

                if (callout != null)
                {
                    if (first)
                    {
                        mAutoFit = callout.AutoFit;
                        first = false;
                    }
                    else
                    {
                        if (mAutoFit != callout.AutoFit)
                        {
                            mAutoFit = null;
                            break;
                        }
                    }
                }

                // The label test runs for every object, not only those that yielded no callout.
                var label = pathedObject.Object as Label;
                if (label != null)
                {
                    if (first)
                    {
                        mAutoFit = label.AutoFit;
                        first = false;
                    }
                    else
                    {
                        if (mAutoFit != label.AutoFit)
                        {
                            mAutoFit = null;
                            break;
                        }
                    }
                }
            }

            // The same cached value drives the toggle in OnExecute.
            Checked = mAutoFit;
        }

        protected override void OnExecute()
        {
            if (ModelDocument == null ||
                ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            var illustrationDocument = Application.ActiveDocument as IllustrationDocument;

            //Toggle
            if (mAutoFit != null)
            {
                // True becomes false and false becomes true; a mixed (null) state becomes false.
                mAutoFit = !mAutoFit.GetValueOrDefault();
            }
            else
            {
                mAutoFit = false;
            }

            // The outer transaction groups all the per-object changes. Drawing is suspended during
            // the loop and resumed before the transaction ends.
            illustrationDocument.BeginTransaction(this, true);
            var busyCursor = new AnimatedBusyCursor(ModelDocument);
            busyCursor.Start();
            ModelDocument.DrawSuspend();

            foreach (var pathedObject in ModelDocument.SelectionSet)
            {
                var callout = pathedObject.Object as Callout;
                if (callout == null)
                {
                    var leader = pathedObject.Object as Leader;
                    if (leader != null)
                    {
                        callout = leader.Callout;
                    }
                }

                if (callout != null)
                {
                    // Each callout change gets its own transaction, started before the property is
                    // set and committed after it; continue skips the label test for that object.
                    var transaction = new TransactionForCallout((illustrationDocument.Application).TransactionManager, callout);
                    illustrationDocument.Application.TransactionManager.StartTransaction(illustrationDocument, transaction);
                    // After the toggle above, mAutoFit always holds a value here.
                    callout.AutoFit = mAutoFit.HasValue ? mAutoFit.Value : false;
                    transaction.Commit();
                    continue;
                }

                var label = pathedObject.Object as Label;
                if (label != null)
                {
                    var transaction = new TransactionForLabel((illustrationDocument.Application).TransactionManager, label);
                    illustrationDocument.Application.TransactionManager.StartTransaction(illustrationDocument, transaction);
                    label.AutoFit = mAutoFit.HasValue ? mAutoFit.Value : false;
                    transaction.Commit();
                }
            }

            ModelDocument.DrawResume(true);
            illustrationDocument.EndTransaction();

            busyCursor.Stop();
        }
    }
}
