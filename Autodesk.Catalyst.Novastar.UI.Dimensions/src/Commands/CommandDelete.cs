/*
 * Deletes dimensions that are either passed in by the caller or found in the document selection.
 * OnExecute builds a set of pathed objects with GetExecuteContext and returns when it is empty.
 * Otherwise it hands the set to DimensionUtility.DeleteDimensions while drawing is suspended.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    internal class CommandDelete : CommandEditDimensionBase
    {
        public CommandDelete(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier { get { return Globals.CommandDelete; } }
        public override bool IsSelectionUsed() { return true; }
        /// <summary>
        /// Enabled as soon as any selected object resolves to an annotative dimension.
        /// </summary>
        public override bool Enabled { get { return this.IsDimensionSelected; } }

        protected override void OnExecute()
        {
            var objectsToDelete = this.GetExecuteContext();

            if (objectsToDelete == null || objectsToDelete.Count == 0)
            {
                return;
            }

            // Drawing is suspended for the whole deletion and resumed once afterwards.
            ModelDocument.DrawSuspend();

            DimensionUtility.DeleteDimensions(objectsToDelete);

            ModelDocument.DrawResume(true);
        }

        private TypedPathedObjectSet<object> GetExecuteContext()
        {
            var context = new TypedPathedObjectSet<object>();

            if (base.ExecuteContext != null)
            {
                // A caller-supplied context takes precedence over the selection; if it is not a
                // list of AnnotativeDimension, the returned set is empty and nothing is deleted.
                var dimensions = base.ExecuteContext as List<AnnotativeDimension>;
                if (dimensions != null)
                {
                    foreach (var dimension in dimensions)
                    {
                        // Each dimension passed in gets a path built for it, because the deletion
                        // works on pathed objects.
                        var pathedObject = DimensionUtility.BuildPathedObject(dimension);
                        context.Add(pathedObject);
                    }
                }
            }
            else
            {
                // The foreach casts each selection entry to TypedPathedObject<object, object>, so
                // an entry of another type throws.
                foreach (TypedPathedObject<object, object> selectedObject in this.ModelDocument.SelectionSet)
                {
                    // Is this dimension?
                    var poppedObject = new PathedObject(selectedObject);
                    if (poppedObject.PopToLast(typeof(AnnotativeDimension), true))
                    {
                        // The original selected entry is added, not the popped copy, which serves
                        // only for the type test.
                        context.Add(selectedObject);
                    }
                }
            }

            return context;
        }
    }
}
