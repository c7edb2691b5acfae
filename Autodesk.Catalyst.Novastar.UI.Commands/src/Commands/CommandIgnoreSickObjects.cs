/*
 * Marks "sick" objects as ignored, giving each object its own transaction and grouping them all
 * inside one multi-transaction while model drawing is suspended. OnExecute does the work and calls
 * the virtual GetProcessObjects to decide which objects to handle. The base class takes the
 * objects from the active illustration's selection set. The two subclasses instead collect the
 * sick detail views or the sick dimensions of the active component. Objects that do not implement
 * ISickObject are passed over.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandIgnoreSickObjects : CommandForModel
    {

        public CommandIgnoreSickObjects(Application application) : base(application) { }

        /// <summary>
        /// The command is not exclusive, and it reports that it uses the selection, which the base
        /// GetProcessObjects reads.
        /// </summary>
        public override bool IsExclusive() { return false; }
        public override bool IsSelectionUsed() { return true; }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandIgnoreSickObjects; }
        }

        protected override void OnExecute()
        {
            // Nothing happens unless the active document is a ModelDocument; in that case no
            // transaction is opened and drawing is not suspended.
            ModelDocument modelDocument = Application.ActiveDocument as ModelDocument;
            if (modelDocument != null)
            {
                // Paired with DrawResume(true) at the end of this block, so every per-object
                // change below happens while drawing is suspended.
                modelDocument.DrawSuspend();

                // Every per-object transaction started in the loop falls between this call and
                // EndMultiTransaction. If GetProcessObjects returns null, the ?? turns it into an
                // empty list, so an empty multi-transaction is still opened and closed.
                Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument,
                    UserName, null, false);

                // Ignore sick objects
                foreach (object obj in GetProcessObjects() ?? new List<object>())
                {
                    // Entries that are not ISickObject, such as an ordinary selected part, are
                    // skipped without error.
                    ISickObject sick = obj as ISickObject;
                    if (sick != null)
                    {
                        // A new transaction is built for each sick object; it is started against
                        // the model document and then committed at once, so it must be started
                        // before Commit.
                        TransactionForIgnoreSickObject ignoreSick = new TransactionForIgnoreSickObject
                            (Application.TransactionManager, sick, Application.ActiveDocument);

                        Application.TransactionManager.StartTransaction(modelDocument, ignoreSick);
                        ignoreSick.Commit();
                    }
                }
                // Closes the multi-transaction opened above at the _End unit level.
                Application.TransactionManager.EndMultiTransaction(null, Autodesk.Catalyst.Components.Framework.Objects.TransactionManager.TransactingUnitLevel._End);

                modelDocument.DrawResume(true);
            }
        }

        /// <summary>
        /// Returns the underlying Object of each selection-set entry, in selection order. It reads
        /// the same ActiveDocument that OnExecute checked, cast here to IllustrationDocument.
        /// </summary>
        protected virtual List<object> GetProcessObjects()
        {
            // Get selected objects
            IllustrationDocument illustration = Application.ActiveDocument as IllustrationDocument;
            List<object> allSelected = new List<object>();
            foreach (Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<object, object> selected in illustration.SelectionSet)
            {
                allSelected.Add(selected.Object);
            }

            return allSelected;
        }
    }


    /// <summary>
    /// Same execution path as the base class, but it processes only the sick detail views of the
    /// active component instead of the selection.
    /// </summary>
    public class CommandIgnoreSickDetailViews : CommandIgnoreSickObjects
    {
        public CommandIgnoreSickDetailViews(Application application) : base(application) { }
        public override string UniqueIdentifier
        {
            get { return Globals.CommandIgnoreSickDetailViews; }
        }

        protected override List<object> GetProcessObjects()
        {
            // Get sick detail views of the active component
            IllustrationDocument illustration = Application.ActiveDocument as IllustrationDocument;
            ComponentDefinition component = illustration.ActiveComponentInstance.Child;

            // With no Child component this returns null, and OnExecute then treats it as an empty
            // list.
            if (component == null)
            {
                return null;
            }

            List<object> allSelected = new List<object>();
            // Only annotations that are DetailViews with IsSick set are kept. For example, a note,
            // a healthy detail view and a sick detail view produce a list of one.
            foreach (Annotation anno in component.Annotations)
            {
                DetailView dv = anno as DetailView;
                if (dv != null && dv.IsSick)
                {
                    allSelected.Add(dv);
                }
            }

            return allSelected;
        }
    }




    /// <summary>
    /// Same path as the base class, but it processes only the sick dimensions of the active
    /// component.
    /// </summary>
    public class CommandIgnoreSickDimensions : CommandIgnoreSickObjects
    {
        public CommandIgnoreSickDimensions(Application application) : base(application) { }
        public override string UniqueIdentifier
        {
            get { return Globals.CommandIgnoreSickDimensions; }
        }

        protected override List<object> GetProcessObjects()
        {
            // Get sick dimensions of the active component
            IllustrationDocument illustration = Application.ActiveDocument as IllustrationDocument;
            ComponentDefinition component = illustration.ActiveComponentInstance.Child;

            if (component == null)
            {
                return null;
            }

            List<object> allSelected = new List<object>();
            foreach (Autodesk.Catalyst.Components.Model.Objects.Dimension dim in component.Dimensions)
            {
                Autodesk.Catalyst.Components.Model.Objects.Dimension aDim = dim;
                // Null entries and dimensions that are not sick are left out of the list.
                if (aDim != null && aDim.IsSick)
                {
                    allSelected.Add(aDim);
                }
            }

            return allSelected;
        }
    }


}
