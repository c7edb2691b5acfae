using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;

using Transaction = Autodesk.Catalyst.Components.Framework.Objects.Transaction;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    /// <summary>
    /// Sets the line weight of every selected dimension as one undoable step and checks the menu
    /// item that matches the current weight.
    /// </summary>
    public class CommandLineWeight : Command
    {
        public CommandLineWeight(Application application) :
            base(application)
        {
            UserName = Properties.Resources.LineWeightCommandUserName;
        }

        ///<summary>
        /// Simple location to record unique identifiers across the system
        ///</summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Catalyst.Novastar.UI.Dimensions.PlugIn.Globals.CommandLineWeight;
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

        public override bool Enabled
        {
            get
            {
                return base.Enabled && IsExecutable();
            }
        }

        /// <summary>
        /// Updates the weight menu checks from the selection, leaving them untouched when there is
        /// no document, no dimension or a mix of weights.
        /// </summary>
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            IllustrationDocument document = Application.ActiveDocument as IllustrationDocument;
            if (document == null)
            {
                return;
            }

            List<AnnotativeDimension> dimensions = new List<AnnotativeDimension>();
            foreach (TypedPathedObject<object, object> each in document.SelectionSet)
            {
                PathedObject po = new PathedObject(each);
                if (po.PopToLast(typeof(AnnotativeDimension), true))
                {
                    dimensions.Add(po.Object as AnnotativeDimension);
                }
            }

            if (dimensions.Count == 0)
            {
                return;
            }

            // Record the current thickness. Multi-selection will be using the 
            // first item in the selected items list.
            float lineWeight = dimensions[0].DimensionProperties.LineThickness;
            // Weights within 0.01 count as equal, so float rounding still matches a menu value;
            // for example 0.499 against 0.5 differs by 0.001 and matches.
            float tol = 0.01f;

            // With several dimensions the checks change only if every weight is within tolerance
            // of the first; a single dimension always goes on.
            if (dimensions.Count > 1 && dimensions.TrueForAll(delegate(AnnotativeDimension dimension)
                                                                  {
                                                                      return Math.Abs(lineWeight - dimension.DimensionProperties.LineThickness) < tol;
                                                                  }) == false)
            {
                // this is the case where the selection set has multiple dimensions
                // with different thickness settings. Should this case arise, there
                // will not be an update to the UI
                return;
            }

            // Update the "check" next to the menu item control that has a value
            // that matches the value of the thickness being used in the selection.
            foreach (IControl iControl in UnderlyingControls)
            {
                RibbonControlMenuItem menuItem = iControl as RibbonControlMenuItem;

                // Required because dynamic control may not have tags.
                // If the control has no tags, then there is no support
                // for selection updating.
                if (menuItem != null && menuItem.Tag != null && menuItem.Tag is float)
                {
                    // Exactly the items within tolerance are checked and all other float items
                    // cleared, so a stale check is not left behind.
                    if (Math.Abs(lineWeight - (float)menuItem.Tag) < tol)
                    {
                        menuItem.IsChecked = true;
                    }
                    else
                    {
                        menuItem.IsChecked = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// The method that executes when the user invokes the command
        /// </summary>
        protected override void OnExecute()
        {
            IllustrationDocument document = Application.ActiveDocument as IllustrationDocument;
            List<AnnotativeDimension> dimensions = new List<AnnotativeDimension>();

            foreach (TypedPathedObject<object, object> each in document.SelectionSet)
            {
                PathedObject po = new PathedObject(each);
                if (po.PopToLast(typeof(AnnotativeDimension), true))
                {
                    dimensions.Add(po.Object as AnnotativeDimension);
                }
            }

            if (dimensions.Count == 0)
            {
                return;
            }

            // Determine the execution value
            RibbonControlMenuItem item = ExecuteContext as RibbonControlMenuItem;
            if (item != null && item.Tag != null)
            {
                // A non-float tag gives a null here and the command does nothing.
                float? lineWeight = item.Tag as float?;

                // Get the new line weight
                if ((lineWeight.HasValue == true))
                {
                    TransactionManager transactionManager = Application.TransactionManager;

                    // One multi-transaction wraps every dimension, so a single undo restores all
                    // the previous weights.
                    transactionManager.StartMultiTransaction(document, UserName, null, false);

                    foreach (AnnotativeDimension dimension in dimensions)
                    {
                        var transaction = new TransactionForLineWeight(transactionManager, document, dimension, lineWeight.Value);

                        transactionManager.StartTransaction(document, transaction);
                        transaction.Commit();

                        dimension.DimensionProperties.LineThickness = lineWeight.Value;
                        // Arrowhead size is recalculated before Update, so the redraw uses
                        // arrowheads that match the new thickness.
                        dimension.UpdateArrowHeadSize();
                        dimension.Update();
                    }

                    transactionManager.EndMultiTransaction();
                    // The document is drawn once, after the multi-transaction ends, not once for
                    // each dimension.
                    document.Draw();
                }
            }
        }

        private bool IsExecutable()
        {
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
    }
}
