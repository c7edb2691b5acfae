/*
 * Changes what is selected or can be selected. CommandSelectFilter keeps in mSelectionMode the
 * single mode it last pushed on the application's selection events, and swaps that mode out when
 * another is picked, so its modes never pile up. CommandInvertSelection works on occurrence paths.
 * It converts the selected component instances to occurrences, walks the model tree from the root
 * instance to collect every leaf part, clears the selection, and then selects each part that was
 * not selected before.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// The selection filter: the item picked in the combo box carries the selection mode (its Tag)
    /// that decides what a click picks; it takes the place of the mode picked before.
    /// </summary>
    public class CommandSelectFilter : Command
    {
        /// <summary>
        /// Holds the mode this instance pushed last, or null before the first pick. This is the
        /// mode removed from the selection events on the next change.
        /// </summary>
        private SelectionMode mSelectionMode;

        public CommandSelectFilter(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandSelectFilter; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        protected override void OnExecute()
        {
            RibbonControlComboBox comboBox = ExecuteContext as RibbonControlComboBox;
            // The context may be the combo box, one of its items, or a SelectionMode itself; each
            // fallback applies only when the earlier cast failed.
            RibbonControlComboBoxItem item = comboBox != null ? comboBox.SelectedItem : ExecuteContext as RibbonControlComboBoxItem;
            SelectionMode selectionMode = item != null ? item.Tag as SelectionMode : ExecuteContext as SelectionMode;
            // Picking the mode that is already active returns early, so it is not removed and
            // pushed again.
            if (selectionMode == null || selectionMode == mSelectionMode)
            {
                return;
            }
            var selectionEvents = Application.EventManager.SelectionEvents;
            if (mSelectionMode != null)
            {
                // The previous mode is removed before the new one is pushed, so only one mode from
                // this command is in the selection events.
                selectionEvents.RemoveSelectionMode(mSelectionMode);
            }
            mSelectionMode = selectionMode;
            selectionEvents.PushSelectionMode(selectionMode);
            if (comboBox != null && item != null)
            {
                // The combo box image follows the picked item only when the change came through
                // the combo box.
                comboBox.Image = item.Image;
            }
        }
    }

    /// <summary>
    /// Selects the parts that are not selected, and unselects those that are.
    /// </summary>
    public class CommandInvertSelection : CommandForModel
    {
        public CommandInvertSelection(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandInvertSelection; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        protected override void OnExecute()
        {
            ModelSheet3D sheet = ModelDocument == null ? null : ModelDocument.ActiveModelSheet as ModelSheet3D;
            if (sheet == null || sheet.Model == null)
            {
                return;
            }
            // Only selected component instances enter the comparison. Other selected objects are
            // dropped when the selection is cleared below and are not re-added.
            List<PathedObject> selected = new List<PathedObject>();
            foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
            {
                if (pathedObject.Object is ComponentInstance)
                {
                    selected.Add(ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(pathedObject));
                }
            }
            List<PathedObject> parts = new List<PathedObject>();
            // The walk starts from a path that holds only the model's root instance.
            PathedObject occurrence = new PathedObject();
            occurrence.Push(sheet.Model.ComponentInstance);
            CollectParts(occurrence, parts);

            ModelDocument.SelectionSet.Clear();
            foreach (PathedObject part in parts)
            {
                // The selection is rebuilt from the parts that are not in the old selection. For
                // example, take root R holding subassembly A, which holds parts P1 and P2, plus
                // part P3. With P1 selected, the result selects R/A/P2 and R/P3.
                if (!selected.Exists(path => path == part))
                {
                    ModelDocument.SelectionSet.Add(ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(part));
                }
            }
            // Draw is called once, after the whole selection has been rebuilt.
            ModelDocument.Draw();
        }

        /// <summary>
        /// The occurrence paths of the parts (instances without instances of their own) below the
        /// occurrence.
        /// </summary>
        private static void CollectParts(PathedObject occurrence, List<PathedObject> parts)
        {
            // The cast relies on every path ending in a ComponentInstance, which holds because
            // only instances are ever pushed.
            ComponentDefinition definition = ((ComponentInstance)occurrence.Object).Child;
            if (definition == null || definition.ReferencedComponentInstances.Count == 0)
            {
                // A leaf adds its path only when it lies below the root. A model whose root has no
                // child instances therefore yields no parts, and inverting leaves nothing
                // selected.
                if (occurrence.Length > 1)
                {
                    parts.Add(new PathedObject(occurrence));
                }
                return;
            }
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
            {
                // One path object is pushed and popped around each child, so it always holds the
                // chain from the root to the current instance. Each part is stored as a new
                // PathedObject built from that path, not as the moving path itself.
                occurrence.Push(instance);
                CollectParts(occurrence, parts);
                occurrence.Pop();
            }
        }
    }
}
