/*
 * Places numbered balloon callouts on model components for the parts-list tables the user has
 * selected, then offers to hide the table rows that got no balloon. OnExecute records the selected
 * tables in mSelectedTables, adds a path to each table's assembly to the selection set, and hands
 * over to the base command. The base command calls back into FilterComponent and
 * AfterCreateCallouts. FilterComponent keeps one candidate component per visible table row and
 * records the rows left uncovered in mNotBalloonedComponents or mNotBalloonedInstances.
 * AfterCreateCallouts styles the callouts, sets their associated property, and uses those two
 * dictionaries to ask whether the uncovered rows should be hidden.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Display.Imaging;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Shapes.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using Resources = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources;
    using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;

    /// <summary>
    /// Automatic callout annotations to parts list
    /// </summary>
    internal class CommandAutoBalloon : CommandAutoAnnotate
    {
        /// <summary>
        /// Tables taken from the selection in OnExecute. FilterComponent and
        /// FindVisibleViewRowForComponent read this list, so it must be filled before the base
        /// command starts filtering.
        /// </summary>
        private List<TableAnnotation> mSelectedTables = new List<TableAnnotation>();

        /// <summary>
        /// Maps each selected table to the definitions of its uncovered rows, recording one
        /// definition per row, so the summed count equals the number of uncovered rows. It is
        /// rebuilt in FilterComponent and read in AfterCreateCallouts.
        /// </summary>
        private Dictionary<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentDefinition>> mNotBalloonedComponents = new Dictionary<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentDefinition>>();
        /// <summary>
        /// Same as mNotBalloonedComponents, but for rows that reference only component instances. A
        /// row lands here only when it has no referenced definitions, so no row is recorded in both
        /// dictionaries.
        /// </summary>
        private Dictionary<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentInstance>> mNotBalloonedInstances = new Dictionary<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentInstance>>();


        public CommandAutoBalloon(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            // The display name comes from the square auto-balloon resource, even though
            // SetShapeType later gives each callout a circle shape.
            base.UserName = Resources.AutoBalloonSquareUserName;
        }

        #region Overriden Command members

        /// <summary>
        /// Gets the unique identifier for a command instance.
        /// </summary>
        /// <value>The unique identifier.</value>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandAutoBalloon; }
        }

        /// <summary> Gets a value indicating whether Repeatable. </summary>
        /// <value> true if repeatable, false if not. </value>
        public override bool Repeatable
        {
            get
            {
                // Repeatable is false when the command runs with another Command as its execute
                // context, and true in every other case.
                if (this.ExecuteContext is Command)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion


        #region Overrides of CommandAutoAnnotate

        protected override Evaluators.LayoutAlgorithm LayoutAlgorithm
        {
            get
            {
                // A new square-layout evaluator is built on every read and bound to the current
                // ModelDocument, so no layout state carries over from one read to the next.
                return new SquareLayoutAlgorithms(base.ModelDocument, SquareLayoutIndentify.Square);
            }
        }

        /// <summary>
        /// Determines whether the command is enabled for the current
        /// document and other state.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if command is enabled and <c>false</c>
        /// if it is disabled.
        /// </returns>
        public override bool Enabled
        {
            // The command is enabled only when it is not suspended, a model document with a
            // non-empty selection exists, and at least one selected item is a TableAnnotation.
            // Other selected objects neither enable nor block it.
            get
            {
                if (this.Suspended)
                {
                    return false;
                }

                if (this.ModelDocument == null ||
                    this.ModelDocument.SelectionSet == null ||
                    this.ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                foreach (PathedObject po in this.ModelDocument.SelectionSet)
                {
                    if (po.Object is TableAnnotation)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        protected override void OnExecute()
        {
            // The result is null only when the selection is empty or missing. When nothing in the
            // selection is a table, the result is an empty list and the loop below does nothing
            // before base.OnExecute runs.
            List<TableAnnotation> selectedTableAnnotation = GetSelectedTableAnnotation();

            if (selectedTableAnnotation == null)
            {
                return;
            }

            // The list is reset so that tables from a previous run are not used by FilterComponent
            // or FindVisibleViewRowForComponent in this run.
            mSelectedTables.Clear();
            mSelectedTables.AddRange(selectedTableAnnotation);

            foreach (TableAnnotation tableAnnotation in selectedTableAnnotation)
            {
                Catalyst.Components.Model.Objects.ComponentDefinition componentDef = tableAnnotation.TableView.AssociatedAssemblyDefinition;
                // This returns null when the assembly is not a direct child of the root model, as
                // for a table of the whole model (of every model inserted): the path then ends at
                // the root model's instance.
                Catalyst.Components.Model.Objects.ComponentInstance topAssemblyComponentInstance = GetTopAssemblyComponentInstance(componentDef);
                // The path runs from the scene's top node through the root model down to the
                // assembly instance, so the selection entry carries full context rather than a
                // bare instance.
                PathedObject assembly = BuildPathedObject(base.ModelDocument, topAssemblyComponentInstance);
                if (topAssemblyComponentInstance == null)
                    assembly.PopToLast(typeof(Catalyst.Components.Model.Objects.ComponentInstance), true);
                // Each table's assembly is added to the current selection, next to the tables
                // themselves, before the base command processes it.
                base.ModelDocument.SelectionSet.Add(assembly);
            }

            // The base implementation runs only after mSelectedTables is filled and the assembly
            // paths are selected, because the overrides it calls back into depend on both.
            base.OnExecute();
        }

        /// <summary>
        /// Narrows the base-filtered candidates to those that match a visible row of a selected
        /// table, keeping at most one candidate per row. It also records which non-header rows are
        /// left without a candidate. For example, two instances of the same bolt both map to the
        /// bolt's row, so only the first one encountered keeps its entry and gets a balloon.
        /// </summary>
        protected override Dictionary<PathedObject, Neighborhoods> FilterComponent(Dictionary<PathedObject, Neighborhoods> componentToNeighborhoodsPairs)
        {
            Dictionary<PathedObject, Neighborhoods> validComponentToNeighborhoodsPairs = new Dictionary<PathedObject, Neighborhoods>();
            List<ViewRow> visibledViewRows = new List<ViewRow>();

            // The base filter runs first, and only its survivors are checked against the tables.
            Dictionary<PathedObject, Neighborhoods> filteredPairs = base.FilterComponent(componentToNeighborhoodsPairs);
            foreach (KeyValuePair<PathedObject, Neighborhoods> pair in filteredPairs)
            {
                // The key is copied because PopToLast changes the path in place, and the original
                // key must stay intact for the dictionary below.
                PathedObject tmpPathedComponent = new PathedObject(pair.Key);
                // The copy is trimmed to end at a component definition, which is the form
                // FindVisibleViewRowForComponent expects.
                tmpPathedComponent.PopToLast(typeof(Catalyst.Components.Model.Objects.ComponentDefinition), true);
                ViewRow row = FindVisibleViewRowForComponent(tmpPathedComponent);
                // The visibledViewRows list enforces one callout per table row. A candidate whose
                // row already has one is dropped, and so is a candidate with no matching visible
                // row.
                if (row != null && !visibledViewRows.Contains(row))
                {
                    visibledViewRows.Add(row);
                    validComponentToNeighborhoodsPairs.Add(pair.Key, pair.Value);
                }
            }

            // calcuate not ballooned components
            mNotBalloonedComponents.Clear();
            // Both dictionaries are cleared here on every filtering pass, so AfterCreateCallouts
            // sees only this run's results.
            mNotBalloonedInstances.Clear();

            foreach (TableAnnotation table in mSelectedTables)
            {
                // Rows are taken in the table's sorted visible order, so each table's uncovered
                // list follows the order in which rows appear in the table.
                List<CanvasRow> canvasRows = table.SortedVisibleCanvasRows(true);
                foreach (CanvasRow curRow in canvasRows)
                {
                    // Header rows reference no parts, so they can never count as uncovered.
                    if (curRow.ViewRow.RowType == ViewRow.ViewRowType.Header)
                    {
                        continue;
                    }
                    List<Catalyst.Components.Model.Objects.ComponentDefinition> compDefs = curRow.ViewRow.DataRow.GetReferencedComponentDefinitions();
                    List<Catalyst.Components.Model.Objects.ComponentInstance> compInstances = curRow.ViewRow.DataRow.GetReferencedComponentInstances();
                    // A row counts as covered when any referenced definition has child instances,
                    // meaning it is an assembly row, or when that definition is the object of a
                    // kept candidate. Otherwise the row is recorded as uncovered.
                    bool isFind = false;
                    if (compDefs.Count > 0)
                    {
                        foreach (Catalyst.Components.Model.Objects.ComponentDefinition compDef in compDefs)
                        {
                            // An assembly definition with child instances counts as covered
                            // without a search, so assembly rows are never offered for hiding.
                            if (compDef.ReferencedComponentInstances.Count > 0)
                            {
                                isFind = true;
                                continue;
                            }
                            // Only the key's final object is compared, and only when it is a
                            // ComponentDefinition. Keys ending in another type never match.
                            foreach (KeyValuePair<PathedObject, Neighborhoods> pair in validComponentToNeighborhoodsPairs)
                            {
                                Catalyst.Components.Model.Objects.ComponentDefinition def = pair.Key.Object as Catalyst.Components.Model.Objects.ComponentDefinition;
                                if (def == compDef)
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                        if (!isFind)
                        {
                            if (!mNotBalloonedComponents.ContainsKey(table))
                            {
                                mNotBalloonedComponents.Add(table, new List<Catalyst.Components.Model.Objects.ComponentDefinition>());
                            }
                            List<Catalyst.Components.Model.Objects.ComponentDefinition> comps = mNotBalloonedComponents[table];
                            // Only the row's first definition is stored. It stands for the whole
                            // row, and AfterCreateCallouts later maps it back to a row through
                            // GetViewRowByComponentDefinition.
                            comps.Add(compDefs[0]);
                        }
                    }
                    else if (compInstances.Count > 0)
                    {
                        // Instance-only rows use the same rule as definition rows, applied to each
                        // instance's Child definition.
                        foreach (Catalyst.Components.Model.Objects.ComponentInstance compInst in compInstances)
                        {
                            Catalyst.Components.Model.Objects.ComponentDefinition compDef = compInst.Child;
                            if (compDef.ReferencedComponentInstances.Count > 0)
                            {
                                isFind = true;
                                continue;
                            }
                            foreach (KeyValuePair<PathedObject, Neighborhoods> pair in validComponentToNeighborhoodsPairs)
                            {
                                Catalyst.Components.Model.Objects.ComponentDefinition def = pair.Key.Object as Catalyst.Components.Model.Objects.ComponentDefinition;
                                if (def == compDef)
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                        if (!isFind)
                        {
                            if (!mNotBalloonedInstances.ContainsKey(table))
                            {
                                mNotBalloonedInstances.Add(table, new List<Catalyst.Components.Model.Objects.ComponentInstance>());
                            }
                            List<Catalyst.Components.Model.Objects.ComponentInstance> compInsts = mNotBalloonedInstances[table];
                            // The row's first instance stands for the row, and
                            // GetViewRowByComponentInstance later maps it back to the table row.
                            compInsts.Add(compInstances[0]);
                        }
                    }
                }
            }

            return validComponentToNeighborhoodsPairs;
        }

        /// <summary>
        /// Finishes each new callout: circle shape, then the "Item" association where a property
        /// set offers it, then a property choice for the whole batch when needed. After that it
        /// asks the user whether to hide the rows FilterComponent found uncovered.
        /// </summary>
        protected override void AfterCreateCallouts(IEnumerable<Callout> callouts)
        {
            foreach (Callout callout in callouts)
            {
                SetShapeType(callout);
                SetAssociateProperty(callout);
            }

            // This runs after every callout has been through SetAssociateProperty, because it
            // checks whether the associated property each callout now has can be resolved.
            SetCustomAssociatePropertyIfNeed(callouts);

            // check not validate components and prompt user determine
            if ((mNotBalloonedComponents != null && mNotBalloonedComponents.Count > 0) ||
                (mNotBalloonedComponents != null && mNotBalloonedInstances.Count > 0))
            {
                // The resource string is a format pattern whose placeholder receives the count of
                // uncovered rows.
                string taskDialogInstruction = Resources.RemoveObscuredComponentsFromPartsListInstruction;

                // When both dictionaries have entries, the definition count is shown and only
                // definition rows are hidden. Instance rows are counted and hidden only when no
                // definition row is uncovered.
                if (mNotBalloonedComponents != null && mNotBalloonedComponents.Count > 0)
                {
                    // Each dictionary entry holds one item per uncovered row. For example, 2 rows
                    // in one table and 3 in another give a count of 5.
                    int count = mNotBalloonedComponents.Sum(pair => pair.Value.Count());
                    taskDialogInstruction = string.Format(taskDialogInstruction, count);
                }
                else
                {
                    int count = mNotBalloonedInstances.Sum(pair => pair.Value.Count());
                    taskDialogInstruction = string.Format(taskDialogInstruction, count);
                }

                // The dialog defaults to Yes and is shown modally over the application's main MDI
                // window, which is its owner.
                TaskDialog taskDialog = new TaskDialog("Prompt remove obscured parts");
                taskDialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                taskDialog.DefaultButton = (int)TaskDialogResult.Yes;
                taskDialog.MainInstruction = taskDialogInstruction;
                taskDialog.CustomMainIcon = SystemIcons.Question;
                taskDialog.WindowTitle = Resources.CommandCreateTableAnnotationText;
                taskDialog.PositionRelativeToWindow = true;

                IntPtr mainWnd = this.Application.MDIParent.Window.Handle;
                TaskDialogResult result = (TaskDialogResult)taskDialog.Show(mainWnd);

                // Rows change only when the user answers Yes. Any other result leaves every table
                // untouched, and the callouts stay as created.
                if (TaskDialogResult.Yes == result)
                {
                    if (mNotBalloonedComponents != null && mNotBalloonedComponents.Count > 0)
                    {
                        foreach (KeyValuePair<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentDefinition>> pair in mNotBalloonedComponents)
                        {
                            TableAnnotation annotation = pair.Key;
                            // Uncovered definitions are turned back into table rows, and
                            // definitions that no longer match a visible row are skipped.
                            List<ViewRow> invalidViewRows = new List<ViewRow>();
                            foreach (Catalyst.Components.Model.Objects.ComponentDefinition def in pair.Value)
                            {
                                ViewRow row = GetViewRowByComponentDefinition(annotation, def);
                                if (row != null)
                                {
                                    invalidViewRows.Add(row);
                                }
                            }

                            // The new visible set is the table's current visible row IDs minus the
                            // uncovered ones. For example, visible keys {1, 2, 3, 5} with rows 2
                            // and 5 uncovered give SetRowsVisibility([1, 3]).
                            List<int> tmpVisibilityIndex = new List<int>();
                            tmpVisibilityIndex.AddRange(annotation.RowsVisibilityIndex.Keys);
                            foreach (ViewRow row in invalidViewRows)
                            {
                                if (tmpVisibilityIndex.Contains(row.RowID))
                                {
                                    tmpVisibilityIndex.Remove(row.RowID);
                                }
                            }
                            // The whole visible set is passed in at once, so rows that were
                            // already hidden stay hidden.
                            annotation.SetRowsVisibility(tmpVisibilityIndex);
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<TableAnnotation, List<Catalyst.Components.Model.Objects.ComponentInstance>> pair in mNotBalloonedInstances)
                        {
                            TableAnnotation annotation = pair.Key;
                            // Follows the same steps as the definition branch, but looks rows up
                            // by instance identity.
                            List<ViewRow> invalidViewRows = new List<ViewRow>();
                            foreach (Catalyst.Components.Model.Objects.ComponentInstance inst in pair.Value)
                            {
                                ViewRow row = GetViewRowByComponentInstance(annotation, inst);
                                if (row != null)
                                {
                                    invalidViewRows.Add(row);
                                }
                            }

                            List<int> tmpVisibilityIndex = new List<int>();
                            tmpVisibilityIndex.AddRange(annotation.RowsVisibilityIndex.Keys);
                            foreach (ViewRow row in invalidViewRows)
                            {
                                if (tmpVisibilityIndex.Contains(row.RowID))
                                {
                                    tmpVisibilityIndex.Remove(row.RowID);
                                }
                            }
                            annotation.SetRowsVisibility(tmpVisibilityIndex);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Use a circle shape for the callout.
        /// </summary>
        /// <param name="callout"></param>
        private void SetShapeType(Callout callout)
        {
            // Every callout gets the circle shape, whatever value the shape had before.
            callout.ShapeGuid = BaseShapes.Circle.gUniqueIdentifier;
        }

        /// <summary>
        /// Associate the callout with the item property when it is available.
        /// </summary>
        /// <param name="callout"></param>
        private void SetAssociateProperty(Callout callout)
        {
            // The first property set that contains an "Item" key decides the association. When no
            // set has one, AssociateProperty keeps its current value, and
            // SetCustomAssociatePropertyIfNeed may then prompt for a choice.
            List<PropertySet> propertySets = callout.GetAssociatePropertySets();
            foreach (PropertySet propSet in propertySets)
            {
                if (propSet.Properties.ContainsKey("Item"))
                {
                    callout.AssociateProperty = "Item";
                    return;
                }
            }
        }

        /// <summary>
        /// Find the top assembly
        /// </summary>
        /// <returns></returns>
        private Catalyst.Components.Model.Objects.ComponentInstance GetTopAssemblyComponentInstance(Catalyst.Components.Model.Objects.ComponentDefinition componentDef)
        {
            // Searches only the direct children of the root model on the active 3D sheet. The
            // result is null when there is no 3D sheet, no model, no root definition, or no direct
            // child instance whose Child equals componentDef. The first matching instance wins.
            ModelDocument doc = base.ModelDocument;
            ModelSheet3D modelSheet3D = doc.ActiveModelSheet as ModelSheet3D;

            if (modelSheet3D == null || modelSheet3D.Model == null)
            {
                return null;
            }

            Catalyst.Components.Model.Objects.ModelBlock rootModel = modelSheet3D.Model;
            Catalyst.Components.Model.Objects.ComponentDefinition topDefine = rootModel.ComponentDefinition;

            if (topDefine == null)
            {
                return null;
            }

            // Matching uses Equals on the child definition, so the first instance of that
            // definition found among the root's instances is returned.
            foreach (Catalyst.Components.Model.Objects.ComponentInstance comp in rootModel.ComponentDefinition.ReferencedComponentInstances)
            {
                if (comp.Child.Equals(componentDef))
                {
                    return comp;
                }
            }

            return null;
        }

        private List<TableAnnotation> GetSelectedTableAnnotation()
        {
            // Null is returned only for an empty selection. A selection that holds no tables gives
            // an empty list, and callers treat the two cases differently.
            if (base.ModelDocument.SelectionSet == null || base.ModelDocument.SelectionSet.Count == 0)
            {
                return null;
            }

            // Table annotations are kept in selection order, and every other kind of selected
            // object is ignored.
            List<TableAnnotation> result = new List<TableAnnotation>();

            foreach (PathedObject po in base.ModelDocument.SelectionSet)
            {
                if (po.Object is TableAnnotation)
                {
                    result.Add(po.Object as TableAnnotation);
                }
            }

            return result;
        }

        /// <summary>
        /// Build pathed object for component instance based on document
        /// </summary>
        /// <param name="modelDocument"></param>
        /// <param name="componentInstance"></param>
        /// <returns></returns>
        private static PathedObject BuildPathedObject(ModelDocument modelDocument, Catalyst.Components.Model.Objects.ComponentInstance componentInstance)
        {
            // The path built here runs: scene top node, 3D sheet, root model instance, root
            // definition, that definition's instance collection, and finally the target instance.
            List<Object> paths = new List<object>();

            ModelDocument doc = modelDocument;
            ModelSheet3D modelSheet3D = doc.ActiveModelSheet as ModelSheet3D;

            // Without a 3D sheet or a root model instance, the path falls back to the bare
            // instance, with no scene context.
            if (doc == null || modelSheet3D == null || modelSheet3D.Model.ComponentInstance == null)
            {
                return new PathedObject(componentInstance);
            }

            paths.Add(modelSheet3D.Scene.TopNode);
            paths.Add(modelSheet3D);
            paths.Add(modelSheet3D.Model.ComponentInstance);
            paths.Add(modelSheet3D.Model.ComponentInstance.Child);
            paths.Add(modelSheet3D.Model.ComponentInstance.Child.ReferencedComponentInstances);
            // The target instance is appended even when it is null. OnExecute then trims such a
            // path back so it ends at the root model instance.
            paths.Add(componentInstance);

            return new PathedObject(paths.ToArray());
        }       

        /// <summary>
        /// Returns the first visible row of the table that references componentDef, either directly
        /// or as the Child of a referenced instance. Null inputs, or no matching row, give null.
        /// </summary>
        private ViewRow GetViewRowByComponentDefinition(TableAnnotation tableAnnotation, Catalyst.Components.Model.Objects.ComponentDefinition componentDef)
        {
            if (tableAnnotation != null && componentDef != null)
            {
                ViewRow row = null;
                // RowsVisibilityIndex keys are used as row IDs for TableView.GetRow, so only
                // currently visible rows are searched.
                foreach (KeyValuePair<int, int> pair in tableAnnotation.RowsVisibilityIndex)
                {
                    ViewRow tmpRow = tableAnnotation.TableView.GetRow(pair.Key, true);
                    if (tmpRow != null && tmpRow.DataRow != null)
                    {
                        List<Catalyst.Components.Model.Objects.ComponentDefinition> defs = tmpRow.DataRow.GetReferencedComponentDefinitions();
                        if (defs != null && defs.Count > 0)
                        {
                            if (defs.Exists(definition => definition == componentDef))
                            {
                                row = tmpRow;
                                break;
                            }
                        }
                        // The instance check runs only when the row's definitions did not already
                        // match. It catches rows that list only instances of the definition.
                        List<Catalyst.Components.Model.Objects.ComponentInstance> insts = tmpRow.DataRow.GetReferencedComponentInstances();
                        if (insts != null && insts.Count > 0)
                        {
                            if (insts.Exists(instance => instance.Child == componentDef))
                            {
                                row = tmpRow;
                                break;
                            }
                        }
                    }
                }
                return row;
            }
            return null;
        }

        /// <summary>
        /// Returns the first visible row whose referenced instances include componentInst, compared
        /// by reference. Null inputs, or no matching row, give null.
        /// </summary>
        private ViewRow GetViewRowByComponentInstance(TableAnnotation tableAnnotation, Catalyst.Components.Model.Objects.ComponentInstance componentInst)
        {
            if (tableAnnotation != null && componentInst != null)
            {
                ViewRow row = null;
                // Instance rows are looked up by instance identity, so a different instance of the
                // same definition does not match.
                foreach (KeyValuePair<int, int> pair in tableAnnotation.RowsVisibilityIndex)
                {
                    ViewRow tmpRow = tableAnnotation.TableView.GetRow(pair.Key, true);
                    if (tmpRow != null && tmpRow.DataRow != null)
                    {
                        List<Catalyst.Components.Model.Objects.ComponentInstance> insts = tmpRow.DataRow.GetReferencedComponentInstances();
                        if (insts != null && insts.Count > 0)
                        {
                            if (insts.Exists(instance => instance == componentInst))
                            {
                                row = tmpRow;
                                break;
                            }
                        }
                    }
                }
                return row;
            }
            return null;
        }

        /// <summary>
        /// Get referenced components for a given table annotation
        /// </summary>
        /// <param name="tableAnnotation"></param>
        /// <returns></returns>
        private List<Catalyst.Components.Model.Objects.ComponentDefinition> GetReferencedComponentsByTableAnnotation(TableAnnotation tableAnnotation)
        {
            // A null table gives null rather than an empty list.
            if (tableAnnotation == null)
            {
                return null;
            }

            List<Catalyst.Components.Model.Objects.ComponentDefinition> list = new List<Catalyst.Components.Model.Objects.ComponentDefinition>();
            // For each visible row, the row's definitions are collected. When a row has none, the
            // Child definitions of its instances are collected instead. Duplicates are kept, and
            // the result follows the row order of RowsVisibilityIndex.
            foreach (KeyValuePair<int, int> pair in tableAnnotation.RowsVisibilityIndex)
            {
                ViewRow row = tableAnnotation.TableView.GetRow(pair.Key, true);
                if (row != null && row.DataRow != null)
                {
                    List<Catalyst.Components.Model.Objects.ComponentDefinition> defs = row.DataRow.GetReferencedComponentDefinitions();
                    if (defs != null && defs.Count > 0)
                    {
                        list.AddRange(defs);
                    }
                    else
                    {

                        // if component definitions empty, then get it from instance
                        List<Catalyst.Components.Model.Objects.ComponentInstance> insts = row.DataRow.GetReferencedComponentInstances();
                        if (insts != null && insts.Count > 0)
                        {
                            // Instance-only rows contribute one definition per instance, so two
                            // instances of the same part add that definition twice.
                            list.AddRange(insts.Select(instance => instance.Child));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Set associate property for callout if callout is used tablerow for associate property option.
        /// Please pop up associate property dialog for user to select.
        /// </summary>
        /// <param name="calloutList"></param>
        private void SetCustomAssociatePropertyIfNeed(IEnumerable<Callout> calloutList)
        {
            // An empty list passes the All check below, because All is true for an empty sequence,
            // so the method returns there. Aggregate further down therefore never runs on an empty
            // sequence, where it would throw.
            if (calloutList == null)
            {
                return;
            }

            // if all callouts do not enable associate property then return
            if (calloutList.All(callout => !callout.EnableAssociateProperty))
            {
                return;
            }

            // If any callout's current AssociateProperty is found in one of its own property sets,
            // the method returns without a dialog. Despite its name, the dialogNeed flag set here
            // ends the method, and the dialog is shown only when no callout can resolve its
            // property.
            bool dialogNeed = false;
            foreach (Callout callout in calloutList)
            {
                bool inAssociatePropertySet = false;
                List<PropertySet> associatePropertySet = callout.GetAssociatePropertySets();
                foreach (PropertySet propSet in associatePropertySet)
                {
                    // This check depends on SetAssociateProperty having already run. Callouts that
                    // got "Item" usually pass it, so the dialog appears only when none of them
                    // did.
                    if (propSet.Properties.ContainsKey(callout.AssociateProperty))
                    {
                        inAssociatePropertySet = true;
                        break;
                    }
                }
                if (inAssociatePropertySet)
                {
                    dialogNeed = true;
                    break;
                }
            }

            if (dialogNeed)
            {
                return;
            }

            // One property collection is built per callout, and the dialog then offers only the
            // properties that every callout shares.
            IEnumerable<IEnumerable<KeyValuePair<string, Property>>> itemPropertySets = 
                calloutList.Select(callout => GetCalloutIntersectProperties(callout));
            PropertyComparer comparer = new PropertyComparer();
            // Pairwise Intersect with PropertyComparer keeps only the entries present in all
            // collections. For example, {A, B, C}, {B, C} and {C, D} leave {C}.
            IEnumerable<KeyValuePair<string, Property>> properties = itemPropertySets.Aggregate((a, b) => a.Intersect(b, comparer));
            PropertyOrderCompare orderComparer = new PropertyOrderCompare();
            List<Property> tmpProperties = properties.Select(pair => pair.Value).ToList();
            // The choices are sorted with PropertyOrderCompare before they are shown to the user.
            tmpProperties.Sort(orderComparer);
            SelectAssociatePropertyDialog dialog = new SelectAssociatePropertyDialog(tmpProperties.AsEnumerable());
            // Cancelling the dialog, or confirming with nothing selected, leaves every callout's
            // association as it was.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.SelectedProperty == null)
                {
                    return;
                }

                // The chosen key is applied to every callout in the batch, not only to those that
                // could not resolve their property.
                foreach (Callout callout in calloutList)
                {
                    callout.AssociateProperty = dialog.SelectedProperty.Key;
                }
            }
        }

        /// <summary>
        /// Find a valid view row for a given pathed component definition.
        /// Return value may be view row from assembly table but not the component's row.
        /// </summary>
        /// <param name="pathedComponent"></param>
        /// <returns>
        /// Return null if not found valid view row.
        /// </returns>
        private ViewRow FindVisibleViewRowForComponent(PathedObject pathedComponent)
        {
            // Checks the tables in selection order and their visible rows in RowsVisibilityIndex
            // order, and returns the first row whose full ancestry matches the path. A table row
            // for a parent assembly can therefore be returned instead of the component's own row.
            foreach (TableAnnotation tableAnnotation in mSelectedTables)
            {
                foreach (KeyValuePair<int, int> pair in tableAnnotation.RowsVisibilityIndex)
                {
                    ViewRow viewRow = tableAnnotation.TableView.GetRow(pair.Key, true);

                    if (viewRow.DataRow == null)
                    {
                        continue;
                    }

                    // Definition rows are matched against a fresh copy of the path, because
                    // IsMatchedReferencedComponent pops elements off the path it is given while it
                    // walks up.
                    if (viewRow.DataRow.GetReferencedComponentDefinitions().Count > 0)
                    {
                        // need to create anoter pathed object because we will use the pop method to change the value.
                        PathedObject tmpPathedComponent = new PathedObject(pathedComponent);
                        if (IsMatchedReferencedComponent(tmpPathedComponent, viewRow))
                        {
                            return viewRow;
                        }
                    }

                    if (viewRow.DataRow.GetReferencedComponentInstances().Count > 0)
                    {
                        // need to create anoter pathed object because we will use the pop method to change the value.
                        PathedObject tmpPathedComponent = new PathedObject(pathedComponent);
                        // Instance rows need the path to end at a component instance, so the copy
                        // is trimmed back to the last instance before matching.
                        tmpPathedComponent.PopToLast(typeof(Catalyst.Components.Model.Objects.ComponentInstance), true);
                        if (IsMatchedReferencedInstance(tmpPathedComponent, viewRow))
                        {
                            return viewRow;
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Succeeds when the path's last definition is referenced by viewRow, and each parent row
        /// in turn references the next definition up the path, until a row with no parent is
        /// reached. For example, a path ending Root &gt; A &gt; instance &gt; B matches row B under
        /// row A when row A is the root row. The method trims pathedComponent while it checks.
        /// </summary>
        private bool IsMatchedReferencedComponent(PathedObject pathedComponent, ViewRow viewRow)
        {
            if (null == pathedComponent || viewRow == null)
            {
                return false;
            }

            Catalyst.Components.Model.Objects.ComponentDefinition componentDef = pathedComponent.Object as Catalyst.Components.Model.Objects.ComponentDefinition;
            List<Catalyst.Components.Model.Objects.ComponentDefinition> defs = viewRow.DataRow.GetReferencedComponentDefinitions();
            // Definitions are compared by reference. A miss at any level rejects the whole chain,
            // even when the leaf matched.
            if (defs.Exists(definition => definition == componentDef))
            {
                // is root row ! 
                if (viewRow.Parent == null)
                {
                    return true;
                }

                // Dropping the current definition and then trimming back to the previous one moves
                // the path up one assembly level, in step with viewRow.Parent.
                pathedComponent.Pop();
                pathedComponent.PopToLast(typeof(Catalyst.Components.Model.Objects.ComponentDefinition), true);
                return IsMatchedReferencedComponent(pathedComponent, viewRow.Parent);
            }
            return false;
        }

        /// <summary>
        /// The instance counterpart of IsMatchedReferencedComponent. Each row level must reference
        /// the instance at the matching level of the path, compared by reference, up to a row with
        /// no parent.
        /// </summary>
        private bool IsMatchedReferencedInstance(PathedObject pathedComponent, ViewRow viewRow)
        {
            if ((null == pathedComponent) || (viewRow == null))
            {
                return false;
            }

            Catalyst.Components.Model.Objects.ComponentInstance componentInst = pathedComponent.Object as Catalyst.Components.Model.Objects.ComponentInstance;
            List<Catalyst.Components.Model.Objects.ComponentInstance> insts = viewRow.DataRow.GetReferencedComponentInstances();
            if (insts.Exists(instance => instance == componentInst))
            {
                // is root row ! 
                if (viewRow.Parent == null)
                {
                    return true;
                }

                // Removes the current instance and trims back to the enclosing instance, so that
                // instance is compared with the parent row on the next call.
                pathedComponent.Pop();
                pathedComponent.PopToLast(typeof(Catalyst.Components.Model.Objects.ComponentInstance), true);
                return IsMatchedReferencedInstance(pathedComponent, viewRow.Parent);
            }
            return false;
        }

        #endregion
    }
}
