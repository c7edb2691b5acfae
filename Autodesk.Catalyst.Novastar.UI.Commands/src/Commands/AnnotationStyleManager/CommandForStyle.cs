/*
 * Commands that act on the annotation styles of the current selection. CommandForStyle turns the
 * document's selection set into a list of style owners. That list holds owners selected directly,
 * the dimension or leader callout reached from a selected sub-object, and trail annotations that
 * point at selected component instances. CommandUpdateStyle writes each eligible owner's flattened
 * overrides back into its shared style, inside one outer document transaction with a nested
 * transaction per owner. CommandSaveAsNewStyle clones the single selected owner's style into the
 * active style asset and lets the user name it in a dialog. It then fills the clone with the
 * owner's flattened style, reassigns the owner to it and registers it with the style manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.UI.Controls.Dialog;

using Translators = Autodesk.Catalyst.Novastar.Components.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands.AnnotationStyleManager
{
    public abstract class CommandForStyle : CommandForModel
    {
        #region Constructors

        public CommandForStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get an option indicating if this command uses a selection set.
        /// </summary>
        /// <returns>True indicates selection is set; otherwise false.</returns>
        public override bool IsSelectionUsed()
        {
            // Style commands always work from the selection set, which GetSelectedStyleOwners
            // reads.
            return true;
        }

        /// <summary>
        /// The field is never assigned here, so every read rebuilds the list from the selection;
        /// loops that index this property repeat that work on each access.
        /// </summary>
        /// <summary>
        /// The active document as an illustration (null for other documents).
        /// </summary>
        public IllustrationDocument IllustrationDocument
        {
            get { return Application.ActiveDocument as IllustrationDocument; }
        }

        /// <summary>
        /// Owners derived from the selection, in selection order and without repeats among directly
        /// found owners (see GetSelectedStyleOwners).
        /// </summary>
        public List<IStyleOwner> SelectedStyleOwners
        {
            get
            {
                if (null == mStyleOwners)
                {
                    return GetSelectedStyleOwners();
                }
                else
                {
                    return mStyleOwners;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true as soon as any owner's handle differs from the first one's; an empty or
        /// single-element list gives false. The handles are interface-typed, so != compares
        /// references: two distinct handle objects count as different even if they describe the
        /// same style.
        /// </summary>
        protected bool HasDifferentStyle(List<IStyleOwner> owners)
        {
            if (0 == owners.Count)
            {
                return false;
            }

            IStyleOwner first = owners[0];
            for (int i = 1; i < owners.Count; ++i)
            {
                if (first.GetStyleHandle() != owners[i].GetStyleHandle())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the style handle to act on: an IStyleHandle passed as the execute context wins;
        /// otherwise the handle of the first selected owner, which may itself be null. Returns null
        /// when there is no usable context and no owner.
        /// </summary>
        protected IStyleHandle GetExecuteContext()
        {
            IStyleHandle styleHandle = null;
            if (null != ExecuteContext)
            {
                styleHandle = ExecuteContext as IStyleHandle;
                if (null != styleHandle)
                {
                    return styleHandle;
                }
            }

            // Reads the selection directly rather than through SelectedStyleOwners, so the owner
            // list is rebuilt here.
            List<IStyleOwner> owners = GetSelectedStyleOwners();
            if (null != owners && owners.Count > 0)
            {
                return owners.First().GetStyleHandle();
            }

            return null;
        }

        /// <summary>
        /// Same rule as the overload taking a list, but over SelectedStyleOwners; fewer than two
        /// owners can never differ.
        /// </summary>
        protected bool HasDifferentStyle()
        {
            if (SelectedStyleOwners.Count < 2)
            {
                return false;
            }

            bool different = false;
            IStyleOwner firstOwner = SelectedStyleOwners[0];
            for (int i = 1; i < SelectedStyleOwners.Count; ++i)
            {
                IStyleOwner o = SelectedStyleOwners[i];
                if (firstOwner.GetStyleHandle() != o.GetStyleHandle())
                {
                    different = true;
                    break;
                }
            }

            return different;
        }
        #endregion

        #region Data Members
        private List<IStyleOwner> mStyleOwners;
        #endregion

        /// <summary>
        /// Finds trail annotations in the active model whose target matches a selected component
        /// instance. ModelDocument.ActiveModelSheet must be a ModelSheet3D: otherwise the cast
        /// yields null and reading Model throws. This runs even when no components were selected.
        /// </summary>
        private List<IStyleOwner> CollectRelatedAnnotations(List<PathedObject> selectedComponents)
        {
            ComponentDefinition model = (ModelDocument.ActiveModelSheet as ModelSheet3D).Model.ComponentDefinition;
            Annotations allAnnotations = model.Annotations;

            // Only TrailAnnotation objects are searched; a model without trails returns an empty
            // list before any per-component matching.
            var enuAnnotations = allAnnotations.OfType<TrailAnnotation>();

            List<TrailAnnotation> allTrails = enuAnnotations.ToList<TrailAnnotation>();
            if (null == allTrails || allTrails.Count == 0)
            {
                return new List<IStyleOwner>();
            }

            List<IStyleOwner> relatedAnnotations = new List<IStyleOwner>();
            //search for the annotations point the selected components
            foreach (PathedObject comp in selectedComponents)
            {
                // Each selected path is converted into the active sheet's context before matching.
                // A trail matches only when both its target instance and its target path equal the
                // converted selection.
                PathedObject pathObj = comp.ConvertToType<PathedObject, object, object>(Application.ActiveDocument.ActiveSheet);
                var enu2 = from ie in allTrails
                           where ie.TargetComponentInstance == pathObj.Object &&
                             ie.PathTargetComponentInstance == pathObj
                           select ie;

                List<TrailAnnotation> results = enu2.ToList<TrailAnnotation>();
                relatedAnnotations.AddRange(results);
            }

            return relatedAnnotations;
        }

        /// <summary>
        /// Sorts each selected entry into one of three cases: a style owner taken as is, a
        /// component instance kept for the trail lookup, or a sub-object resolved to a dimension or
        /// leader callout. The trail annotations found for the kept components are appended at the
        /// end.
        /// </summary>
        private List<IStyleOwner> GetSelectedStyleOwners()
        {
            List<IStyleOwner> owners = new List<IStyleOwner>();
            IllustrationDocument doc = ModelDocument as IllustrationDocument;
            // Documents other than illustrations have no style owners, so they yield an empty
            // list.
            if (null == doc)
            {
                return new List<IStyleOwner>();
            }

            List<PathedObject> selectedComponents = new List<PathedObject>();

            // The foreach casts every selection entry to TypedPathedObject<object, object>; an
            // entry of another type throws InvalidCastException.
            foreach (TypedPathedObject<object, object> obj in ModelDocument.SelectionSet)
            {
                IStyleOwner owner = obj.Object as IStyleOwner;
                if (null != owner)
                {
                    if (!owners.Contains(owner))
                    {
                        owners.Add(owner);
                    }
                }
                else if (obj.Object is ComponentInstance)
                {
                    selectedComponents.Add(obj);
                }
                else
                {
                    PathedObject po = new PathedObject(obj);
                    // If PopToLast succeeds for AnnotativeDimension, the object now at po is used
                    // as the owner. Otherwise the object at po is tried as a Leader, whose Callout
                    // stands in as the owner.
                    if (po.PopToLast(typeof(AnnotativeDimension), true))
                    {
                        IStyleOwner ao = po.Object as IStyleOwner;
                        if (null != ao && !owners.Contains(ao))
                        {
                            owners.Add(ao);
                        }
                    }
                    else
                    {
                        Leader ld = po.Object as Leader;
                        if (null != ld && !owners.Contains(ld.Callout))
                        {
                            owners.Add(ld.Callout);
                        }
                    }
                }
            }

            // selectedComponents is never null here, so the trail lookup, and its ModelSheet3D
            // requirement, runs on every call. Trails are appended without the Contains check used
            // above, so a trail that is also selected directly can appear twice.
            if (null != selectedComponents)
            {
                owners.AddRange(CollectRelatedAnnotations(selectedComponents));
            }

            return owners;
        }
    }

    public class CommandUpdateStyle : CommandForStyle
    {
        public CommandUpdateStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandUpdateStyle;
        }

        #region Properties
        public override string UniqueIdentifier //EXCLUDE
        {
            get
            {
                return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandUpdateStyle;
            }
        }

        /// <summary>
        /// True when at least one selected owner has a style handle, a writable style and an
        /// override, which is the same test OnExecute uses to skip owners.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (null == ModelDocument ||
                    null == ModelDocument.SelectionSet ||
                    ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                foreach (IStyleOwner owner in SelectedStyleOwners)
                {
                    IStyleHandle styleHandle = owner.GetStyleHandle();
                    if (null != styleHandle && !styleHandle.Style.ReadOnly && owner.HasOverride())
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        #region Methods

        protected override void OnExecute()
        {
            if (null == ModelDocument ||
                null == ModelDocument.SelectionSet ||
                ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            IllustrationDocument doc = ModelDocument as IllustrationDocument;
            if (null == doc)
            {
                return;
            }

            // Busy cursor, suspended drawing and the outer transaction open here and are closed in
            // reverse order after the loop.
            AnimatedBusyCursor cursor = new AnimatedBusyCursor();
            cursor.Start();

            doc.DrawSuspend();
            IllustrationDocument model = ModelDocument as IllustrationDocument;
            model.BeginTransaction(this, true);

            // Owners are handled in selection order. If two owners share one handle, both update
            // the same style in turn, and the later owner's flattened style is what remains.
            foreach (IStyleOwner owner in SelectedStyleOwners)
            {
                IStyleHandle styleHandle = owner.GetStyleHandle();
                if (null == styleHandle || styleHandle.Style.ReadOnly || !owner.HasOverride())
                {
                    continue;
                }

                // The per-owner transaction starts before the style changes and is committed after
                // the snapshot refresh, so both happen inside it.
                TransactionForUpdateStyle trans = new TransactionForUpdateStyle(Application.TransactionManager, model, styleHandle);
                Application.TransactionManager.StartTransaction(model, trans);

                // A null flattened style leaves the style untouched, but the transaction is still
                // committed.
                Style styleFlattened = owner.GenerateFlattenedStyle();
                if (null != styleFlattened)
                {
                    styleHandle.UpdateStyle(styleFlattened);

                    //update the snapshots
                    UpdateSnapshots(owner);
                }

                trans.Commit();
            }

            model.EndTransaction();
            model.SelectionSet.Clear();
            doc.DrawResume(true);
            cursor.Stop();
        }

        /// <summary>
        /// Only owners that are Annotations have snapshots to refresh; other owners are ignored.
        /// </summary>
        private void UpdateSnapshots(IStyleOwner styleOwner)
        {
            Annotation ato = styleOwner as Annotation;
            if (null != ato)
            {
                AnnotationUtility.UpdateSnapshotsForAnnotation(ato);
            }
        }
        #endregion
    }

    public class CommandSaveAsNewStyle : CommandForStyle
    {
        #region Constructors
        public CommandSaveAsNewStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandSaveAsNewStyle;
        }
        #endregion

        #region Properties

        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandStyleSaveAsNew;
            }
        }

        /// <summary>
        /// Enabled only for exactly one selected owner that has a handle and an override; with zero
        /// owners the loop never runs and the result is false.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (null == ModelDocument ||
                    null == ModelDocument.SelectionSet ||
                    ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                List<IStyleOwner> owners = this.SelectedStyleOwners;
                if (owners.Count > 1)
                {
                    // Applying to multiple objects is not supported
                    return false;
                }

                foreach (IStyleOwner owner in owners)
                {
                    IStyleHandle styleHandle = owner.GetStyleHandle();
                    if (null != styleHandle && owner.HasOverride())
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        #region Methods
        protected override void OnExecute()
        {
            if (null == ModelDocument ||
                null == ModelDocument.SelectionSet ||
                ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            List<IStyleOwner> owners = this.SelectedStyleOwners;
            if (owners.Count > 1)
            {
                // Applying to multiple objects is not supported
                return;
            }

            IllustrationDocument doc = Application.ActiveDocument as IllustrationDocument;
            if (null == doc)
            {
                return;
            }

            // Relies on exactly one owner being present, as Enabled requires.
            IStyleOwner ownerAcd = owners[0];

            if (null == ownerAcd || !ownerAcd.HasOverride())
            {
                return;
            }

            IStyleHandle hanldeAcd = ownerAcd.GetStyleHandle();

            IStyleHandle handleNew = null;
            IStyleAsset activeStyleAsset = doc.GetActiveStyleAsset();

            // The existing handle is cloned into the active style asset. An owner with no handle
            // instead gets a clone of the style manager's default handle for its runtime type.
            if (null != hanldeAcd)
            {
                handleNew = hanldeAcd.Clone(activeStyleAsset);
            }
            else
            {
                IStyleHandle handleAcd = doc.StyleManager.GetDefaultStyleHandle(ownerAcd.GetType());
                handleNew = handleAcd.Clone(doc.GetActiveStyleAsset());
            }
            // Pre-fills a name that the style manager reports as available; the dialog may replace
            // it.
            handleNew.DisplayName = doc.StyleManager.GetAvailableCustomName(handleNew);

            DlgRenameCustomStyle dlg = new DlgRenameCustomStyle(handleNew, doc);
            dlg.Text = Properties.Resources.CommandSaveAsNewStyle;

            // Cancelling clears the selection and returns before any transaction, so no style is
            // added and the owner keeps its style.
            if (DialogResult.OK != dlg.ShowDialog(Application.MDIParent.Window))
            {
                doc.SelectionSet.Clear();
                return;
            }
            handleNew.DisplayName = dlg.DisplayName;

            // The flattened style is written into the new handle before the add-style transaction
            // starts. Only the owner's reassignment and the handle's registration happen inside
            // that transaction.
            doc.BeginTransaction(UserName, true);

            Style style = ownerAcd.GenerateFlattenedStyle();
            handleNew.UpdateStyle(style);

            // A TransactionForSaveAsNewStyle, held through its TransactionForAddStyle base type.
            TransactionForAddStyle trans = new TransactionForSaveAsNewStyle(Application.TransactionManager, doc, ownerAcd, handleNew);
            Application.TransactionManager.StartTransaction(doc, trans);

            ownerAcd.SetStyleHandle(handleNew);
            doc.StyleManager.AddStyleHandle(handleNew);

            trans.Commit();
            doc.EndTransaction();
            doc.SelectionSet.Clear();
        }
        #endregion
    }
}
