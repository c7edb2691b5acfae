/*
 * Switches the selected radius dimensions between diameter and another type, and mirrors the
 * selection's current type in the command's Checked state. RadiusDimensions collects the
 * RadiusDimension objects reached from the model selection set. OnUpdateUI reduces their types
 * into the shared mDiameterType field and shows it as Checked: true when all are Diameter, false
 * when all share one other type, null when mixed. OnExecute reads that field to pick the target
 * type, changes every dimension inside one multi-transaction, stores the choice in
 * DimensionStyleSettings and redraws. OnExecute therefore depends on OnUpdateUI having run for the
 * current selection; until then the field holds its initial false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
    using Globals = Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Globals;

    public class CommandDiameterDimension : CommandForModel
    {
        public CommandDiameterDimension(Application application)
            : base(application)
        {
            UserName = Novastar.UI.Dimensions.Properties.Resources.DiameterDimensionUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDiameterDimension; }
        }
        
        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            // With nothing selected the block below is skipped, so mDiameterType and Checked keep
            // their values from the previous update.
            List<RadiusDimension> radiusDimensions = RadiusDimensions;

            if (radiusDimensions.Count > 0)
            {
                // Example: types Diameter, Diameter, Radius set true here, then the loop hits
                // Radius on the third element and sets null; the loop also compares the first
                // element with itself, which never differs.
                var first = radiusDimensions[0].Type;
                mDiameterType = first == RadiusDimension.RadiusDimensionType.Diameter;

                foreach (RadiusDimension radiusDim in radiusDimensions)
                {
                    if (first != radiusDim.Type)
                    {
                        mDiameterType = null;
                        break;
                    }
                }

                Checked = mDiameterType;
            }
        }

        protected override void OnExecute()
        {
            List<RadiusDimension> radiusDimensions = RadiusDimensions;

            // With no radius dimensions selected, nothing is changed: no transaction is opened, no
            // setting is stored and nothing is redrawn.
            if (radiusDimensions.Count == 0) { return; }

            TransactionManager transactionMgr = Application.TransactionManager;
            transactionMgr.StartMultiTransaction(ModelDocument, UserName);

            // Mixed (null) and all-Diameter (true) both lead to Radius; only false, a selection
            // sharing one non-Diameter type, switches to Diameter, so a mixed selection becomes
            // all radius.
            var diameterType = RadiusDimension.RadiusDimensionType.Radius;
            if (mDiameterType != null && mDiameterType == false)
            {
                diameterType = RadiusDimension.RadiusDimensionType.Diameter;
            }

            // The as cast yields null when the active document is not an IllustrationDocument;
            // this value is what each per-dimension transaction receives.
            IllustrationDocument illusDoc = Application.ActiveDocument as IllustrationDocument;

            foreach (RadiusDimension dim in radiusDimensions)
            {
                // For each dimension the transaction object is built before
                // ChangeRadiusDimensionType runs, then started and committed after it, all between
                // the StartMultiTransaction and EndMultiTransaction calls that group the whole
                // change under UserName.
                var transactionDim = new TransactionForRadiusDimensionType(transactionMgr, illusDoc, dim);

                dim.ChangeRadiusDimensionType(diameterType);

                transactionMgr.StartTransaction(illusDoc, transactionDim);
                transactionDim.Commit();
            }

            transactionMgr.EndMultiTransaction();

            // Make sure this change is remembered next time the user starts a new dimension.
            DimensionStyleSettings.Instance.DiameterType =
                (diameterType == RadiusDimension.RadiusDimensionType.Diameter);

            // A single redraw after the loop and the settings update, rather than one per
            // dimension.
            ModelDocument.Draw();
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
        }

        /// <summary>
        /// Builds a new list on every read, so OnUpdateUI and OnExecute each walk the selection on
        /// their own. Returns an empty list when there is no model document, no selection set or an
        /// empty one. Each selected path is popped to its last AnnotativeDimension; entries where
        /// that fails or where the object found is not a RadiusDimension are skipped.
        /// </summary>
        private List<RadiusDimension> RadiusDimensions
        {
            get
            {
                List<RadiusDimension> dims = new List<RadiusDimension>();

                if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0) { return dims; }

                foreach (var pathedDim in ModelDocument.SelectionSet)
                {
                    var p = new PathedObject(pathedDim);
                    if (p.PopToLast(typeof(AnnotativeDimension), true))
                    {
                        if (p.Object is RadiusDimension)
                            dims.Add(p.Object as RadiusDimension);
                    }
                }

                return dims;
            }

        }

        #region private member variables

        //Null = mixed.
        private bool? mDiameterType = false;

        #endregion
    }
}
