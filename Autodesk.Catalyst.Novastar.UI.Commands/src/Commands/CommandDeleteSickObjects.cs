/*
 * Deletes annotations and dimensions that report themselves sick, inside one multi-transaction so
 * that a single undo restores them all. OnExecute holds the delete loop and asks the virtual
 * GetProcessObjects which objects to examine. The base class takes the current selection, while
 * CommandDeleteSickDetailViews and CommandDeleteSickDimensions scan the active component of an
 * illustration document. Drawing is suspended for the whole loop and resumed once at the end.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Deletes the invalid annotations and dimensions among the selected objects, in one undoable
    /// step; the objects given by GetProcessObjects in the variants below.
    /// </summary>
    public class CommandDeleteSickObjects : CommandForModel
    {
        public CommandDeleteSickObjects(Application application) : base(application) { }

        public override bool IsExclusive() { return false; }
        public override bool IsSelectionUsed() { return true; }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSickObjects; }
        }

        protected override void OnExecute()
        {
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument == null)
            {
                return;
            }
            // DrawSuspend and DrawResume(true) bracket the loop, so the view is redrawn once after
            // all deletions rather than per object.
            modelDocument.DrawSuspend();
            TransactionManager transactionManager = Application.TransactionManager;
            // The multi-transaction is opened before the loop and ended after it even when nothing
            // is sick. Every deletion therefore lands in one undo unit named after the command.
            transactionManager.StartMultiTransaction(modelDocument, UserName, null, false);
            // A null list, which the variants return when there is no active component, is treated
            // as empty.
            foreach (object obj in GetProcessObjects() ?? new List<object>())
            {
                ISickObject sick = obj as ISickObject;
                // Objects that are not ISickObject, or are currently valid, are passed over. A
                // sick object that is neither a dimension nor an annotation is also left alone by
                // the branches below.
                if (sick == null || !sick.IsSick)
                {
                    continue;
                }
                // The selection is cleared before each deletion, so no deleted object stays
                // selected.
                modelDocument.SelectionSet.Clear();
                AnnotativeDimension dimension = obj as AnnotativeDimension;
                Annotation annotation = obj as Annotation;
                // The dimension test comes first, so an object that is both an AnnotativeDimension
                // and an Annotation takes the dimension path.
                if (dimension != null)
                {
                    TransactionForDeleteDimension transaction = new TransactionForDeleteDimension(transactionManager, dimension.Parent, dimension);
                    // For dimensions, the transaction is built from the parent and the dimension.
                    // The storage state is set to Deleted before the transaction is started, which
                    // is the reverse of the annotation branch below.
                    dimension._StorageChangeState(StorageObjectStates.Deleted);
                    transactionManager.StartTransaction(modelDocument, transaction);
                    transaction.Commit();
                }
                else if (annotation != null)
                {
                    // Annotations are removed from their owner's Annotations collection between
                    // starting and committing the transaction built for that collection.
                    Autodesk.Catalyst.Components.Model.Objects.Annotations annotations = annotation.Owner.Annotations;
                    TransactionForDeleteAnnotation transaction = new TransactionForDeleteAnnotation(transactionManager, annotations, annotation);
                    transactionManager.StartTransaction(modelDocument, transaction);
                    annotations.Remove(annotation);
                    transaction.Commit();
                }
            }
            transactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel._End);
            modelDocument.DrawResume(true);
        }

        protected virtual List<object> GetProcessObjects()
        {
            // The base list holds every selected object unfiltered; the IsSick test in OnExecute
            // does the filtering.
            List<object> allSelected = new List<object>();
            foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject selected in ModelDocument.SelectionSet)
            {
                allSelected.Add(selected.Object);
            }
            return allSelected;
        }
    }

    /// <summary>
    /// Deletes the invalid detail views of the active component.
    /// </summary>
    public class CommandDeleteSickDetailViews : CommandDeleteSickObjects
    {
        public CommandDeleteSickDetailViews(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSickDetailViews; }
        }

        protected override List<object> GetProcessObjects()
        {
            IllustrationDocument illustration = Application.ActiveDocument as IllustrationDocument;
            // Only the definition of the active component instance is scanned. A null Child gives
            // null, which OnExecute treats as nothing to delete.
            ComponentDefinition component = illustration.ActiveComponentInstance.Child;
            if (component == null)
            {
                return null;
            }
            List<object> sick = new List<object>();
            foreach (Annotation annotation in component.Annotations)
            {
                DetailView detailView = annotation as DetailView;
                // Only DetailView annotations are gathered, so other sick annotations on the
                // component are kept.
                if (detailView != null && detailView.IsSick)
                {
                    sick.Add(detailView);
                }
            }
            return sick;
        }
    }

    /// <summary>
    /// Deletes the invalid dimensions of the active component.
    /// </summary>
    public class CommandDeleteSickDimensions : CommandDeleteSickObjects
    {
        public CommandDeleteSickDimensions(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSickDimensions; }
        }

        protected override List<object> GetProcessObjects()
        {
            IllustrationDocument illustration = Application.ActiveDocument as IllustrationDocument;
            ComponentDefinition component = illustration.ActiveComponentInstance.Child;
            if (component == null)
            {
                return null;
            }
            List<object> sick = new List<object>();
            // Every sick dimension of the component is listed. Whether each one is then deleted
            // depends on the type tests in OnExecute.
            foreach (Autodesk.Catalyst.Components.Model.Objects.Dimension dimension in component.Dimensions)
            {
                if (dimension.IsSick)
                {
                    sick.Add(dimension);
                }
            }
            return sick;
        }
    }
}
