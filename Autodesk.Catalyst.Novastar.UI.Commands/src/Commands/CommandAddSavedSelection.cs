/*
 * Stores the current selection as a new named saved selection in the active document. Enabled
 * requires both the base rule and EnabledCore. EnabledCore needs an open document and sheet, a
 * non-empty selection, and no model interactor that is creating. It also needs no detail view in
 * any selected path, and at least one item whose path converts to a PathedStorageObject on the
 * active sheet. On execute, the selection is filtered and converted, a default name is built from
 * the names already in the set, and the Add runs inside a transaction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandAddSavedSelection : Command
    {
        /// <summary>
        /// Base name read from resources once, when the class is first used, and handed to the name
        /// generator together with the existing names.
        /// </summary>
        private static readonly string DEFAULT_NAME = Resources.SavedSelectionDefaultName;

        public CommandAddSavedSelection(Application application)
			: base( application )
		{
            UserName = Resources.CreateSavedSelectionCommandUserName;
		}

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandAddSavedSelection; }
        }

        public override bool Enabled
        {
            // EnabledCore is recomputed on every read and may walk the whole selection twice.
            get { return base.Enabled && EnabledCore; }
        }

        protected override void OnExecute()
        {
            // The list can come back empty even when Enabled was true, because collection accepts
            // fewer object types than EnabledCore checks. An empty list leaves the document
            // untouched and opens no transaction.
            List<PathedStorageObject> components = CollectPathedStorageObjects();
            if (components.Count > 0)
            {
                Document document = Application.ActiveDocument;
                SavedSelection newSavedSelection = new SavedSelection(document, components);
                newSavedSelection.DisplayName = GetSavedSelectionDefaultName(document.SavedSelectionSet);
                TransactionManager transMan = Application.TransactionManager;
                // The transaction receives the set and the new selection and is started. The Add
                // then runs while it is open, and Commit closes it.
                TransactionForCreateSavedSelection transaction = new TransactionForCreateSavedSelection(transMan, document.SavedSelectionSet, newSavedSelection);
                transaction.UserName = UserName;
                transMan.StartTransaction(document, transaction);
                Application.ActiveDocument.SavedSelectionSet.Add(newSavedSelection);
                transaction.Commit();
            }
        }

        private bool EnabledCore
        {
            get
            {
                if (Application.ActiveDocument == null || Application.ActiveDocument.ActiveSheet == null)
                {
                    return false;
                }

                // Bail if there is nothing selected.
                if (Application.ActiveDocument.SelectionSet == null || Application.ActiveDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                // If active command is currently creating geometry, then bail
                if (Application.ActiveDocument.Interactors != null && Application.ActiveDocument.Interactors.ActiveInteractor != null)
                {
                    CommandForModelInteractor modelInteractor = Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;
                    if (modelInteractor != null && modelInteractor.IsCreating)
                    {
                        return false;
                    }
                }

                // Any detail view, or anything inside one, anywhere in the selection disables the
                // whole command.
                foreach (TypedPathedObject<object, object> pathedObject in Application.ActiveDocument.SelectionSet)
                {
                    if (pathedObject.Object is DetailView)
                    {
                        // disallow dimensions and annotations which are in detail views
                        return false;
                    }

                    {
                        PathedObject po = new PathedObject(pathedObject);
                        // Nested case: the command is also disabled when PopToLast, asked for
                        // DetailView on a PathedObject built from the item, returns true.
                        if (po.PopToLast(typeof(DetailView)))
                        {
                            return false;
                        }
                    }
                }
                // This second pass is reached only when no item touched a detail view. The first
                // item that passes both checks below enables the command.
                foreach (TypedPathedObject<object, object> pathedObject in Application.ActiveDocument.SelectionSet)
                {
                    bool allComponents = false;

                    // Nodes before the first IStorageObjectIdentified node are ignored, but once
                    // one is seen, every later node must also be one. Example: a path [a, S1, S2]
                    // passes, [S1, a, S2] fails at a, and a path with no identified node fails.
                    foreach (object node in pathedObject)
                    {
                        if (node is IStorageObjectIdentified)
                        {
                            allComponents = true;
                        }

                        if (allComponents && !(node is IStorageObjectIdentified))
                        {
                            allComponents = false;
                            break;
                        }
                    }
                    if (allComponents)
                    {
                        // PathedStorageObject can only take something with a PathedObject's worth of objects not a PathedTransformationObject.
                        // Reconstitute a PathedObject from the pieces of this.
                        PathedStorageObject testPath = PathedStorageObject.FromPathedObject(Application.ActiveDocument.ActiveSheet, pathedObject);
                        if (testPath != null)
                        {
                            return true;
                        }
                    }
                }
                // Reached when no item qualified, including when every qualifying path failed
                // conversion.
                return false;
            }
        }

        #region CollectObjects
        /// <summary>
        /// Keeps only component instances, model annotations and annotative dimensions, in
        /// selection order. Annotations whose IsSelectable is false are skipped. Items whose
        /// conversion against the active sheet returns null are dropped, so the list may be shorter
        /// than the selection, or empty.
        /// </summary>
        private List<PathedStorageObject> CollectPathedStorageObjects()
        {
            List<PathedStorageObject> value = new List<PathedStorageObject>();

            foreach (TypedPathedObject<object, object> pathedObject in Application.ActiveDocument.SelectionSet)
            {
                if (pathedObject.Object is ComponentInstance || pathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.Annotation || pathedObject.Object is AnnotativeDimension)
                {
                    if ((pathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.Annotation))
                    {
                        Autodesk.Catalyst.Components.Model.Objects.Annotation annotation = pathedObject.Object as Autodesk.Catalyst.Components.Model.Objects.Annotation;
                        if (!annotation.IsSelectable)
                        {
                            continue;
                        }
                    }
                    PathedStorageObject storageObject = PathedStorageObject.FromPathedObject(Application.ActiveDocument.ActiveSheet, pathedObject);
                    if (storageObject != null)
                    {
                        value.Add(storageObject);
                    }
                }
            }
            return value;
        }

        private string GetSavedSelectionDefaultName(SavedSelectionSet savedSelectionSet)
        {
            // With no set there is nothing to compare against, so the name is an empty string.
            if (savedSelectionSet == null)
            {
                return string.Empty;
            }

            List<string> existingNames = CollectExistingNames(savedSelectionSet);
            // The generator receives every current display name, the resource base name and the
            // argument 1. This runs before the new selection joins the set, so its own name is not
            // among existingNames.
            return DefaultNameGenerator.GetDefaultName(existingNames, DEFAULT_NAME, 1);
        }

        private static List<string> CollectExistingNames(SavedSelectionSet savedSelectionSet)
        {
            List<string> result = new List<string>();
            if (savedSelectionSet == null)
            {
                return result;
            }

            foreach (SavedSelection savedSelection in savedSelectionSet)
            {
                result.Add(savedSelection.DisplayName);
            }

            return result;
        }
        #endregion
    }
}
