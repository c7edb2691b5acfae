/*
 * Turns storyboard clicks on actions into selections in the document's storyboard selection set,
 * and mirrors each change into the active document's selection set for actions that allow
 * cross-selection. Select reads the live keyboard and mouse state to choose single, Ctrl-toggle or
 * Shift-range selection. mShiftStart is the shared anchor: single and Ctrl selection move it, and
 * Shift selection extends a range from it. OnSelected and OnUnSelected do the mirroring, and the
 * two static builders produce the paths both sets hold.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Action = Autodesk.Catalyst.Components.Interfaces.Actions.Action;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    /// <summary>
    /// 当通过Storyboard选中一个Action时（可能通过范围来选择）：
    ///   更新StoryboardSelectionSet, 更新ApplicationInstance.ActiveDocument.SelectionSet.
    /// </summary>
    class ActionSelectionController
    {
        /// <summary>
        /// Anchor for Shift ranges, holding a path of entry and action. It is null until the first
        /// single or Ctrl selection, and again after Clear.
        /// </summary>
        PathedObject mShiftStart;
        bool mActive = false;
        /// <summary>
        /// Raised only while OnSelected or OnUnSelected change the active document's selection set,
        /// and lowered straight after.
        /// </summary>
        public bool Active
        {
            get { return mActive; }
            set { mActive = value; }
        }

        /// <summary>
        /// Priority is right button, then Shift, then Ctrl, then a plain single select. A
        /// right-click with Shift held is therefore still a single select.
        /// </summary>
        public void Select(SnapshotSequenceEntry snapshotEntry, Action action)
        {
            bool isShiftDown = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            bool isControlDown = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;
            bool isRightDown = (System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right;
            if (isRightDown) { SingleSelect(snapshotEntry, action); return; }
            if (isShiftDown) { ShiftSelect(snapshotEntry, action); return; }
            if (isControlDown) { CtrlSelect(snapshotEntry, action); return; }
            SingleSelect(snapshotEntry, action);
        }
        /// <summary>
        /// Drops the anchor, so the next Shift or Ctrl click falls back to a single select.
        /// </summary>
        public void Clear()
        {
            mShiftStart = null;
        }

        #region Private Members

        /// <summary>
        /// Both arguments are paths in the shape BuildPathedObjectForAction builds, with the entry
        /// as First and the action as Object.
        /// </summary>
        void SelectRange(PathedObject fromPathedObject, PathedObject toPathedObject)
        {
            // 寻找range包括之间的的SnapshotSequenceEntry
            var fromSnapshotEntry = fromPathedObject.First as SnapshotSequenceEntry;
            var toSnapshotEntry = toPathedObject.First as SnapshotSequenceEntry;
            var fromAction = fromPathedObject.Object as Action;
            var toAction = toPathedObject.Object as Action;

            var targetSelectionSet = fromSnapshotEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            // If any piece is missing, the method returns and leaves both selection sets
            // unchanged.
            if (targetSelectionSet == null || fromSnapshotEntry == null || toSnapshotEntry == null || fromAction == null || toAction == null)
            {
                return;
            }

            // 因为SelectedEntity使用的是TypedPathObject，和Path有关，所以这儿直接Clear就行了。
            foreach (PathedObject pathedObject in targetSelectionSet)
            {
                // Each action is unselected before the clear so its mirrored owner leaves the
                // document selection as well.
                if (pathedObject.Object is Action)
                {
                    OnUnSelected(pathedObject.Object as Action);
                }
            }
            targetSelectionSet.Clear();
            // Entries are walked forward through NextSnapshotEntry, so from must be the earlier
            // entry. The action is swapped with its entry to keep each pair together.
            if (toSnapshotEntry.AheadOf(fromSnapshotEntry)) // to before from,swap
            {
                var tmp = fromSnapshotEntry;
                fromSnapshotEntry = toSnapshotEntry;
                toSnapshotEntry = tmp;
                var tmpAction=fromAction;
                fromAction =toAction;
                toAction=tmpAction;
            }

            // With different entries, the range is fromAction and every action after it in the
            // first entry, all actions of the entries between, then the last entry's actions up to
            // and including toAction. For example, first entry [a,b,c] with fromAction b and last
            // entry [d,e] with toAction d select b, c, d.
            if (fromSnapshotEntry != toSnapshotEntry)
            {
                bool bFlag = false;

                // Select Actions in fromSnapshotEntry
                foreach (var action in fromSnapshotEntry.Actions)
                {
                    if (action.Equals(fromAction))
                    {
                        bFlag = true;
                    }
                    if (bFlag)
                    {
                        PathedObject resultPathedObject = BuildPathedObjectForAction(fromSnapshotEntry, action);
                        targetSelectionSet.Add(resultPathedObject);
                        OnSelected(action);
                    }
                }

                // Select Actions in between fromSnapshotEntry & toSnapshotEntry
                for (SnapshotSequenceEntry iter = fromSnapshotEntry.NextSnapshotEntry; iter != toSnapshotEntry; iter = iter.NextSnapshotEntry)
                {
                    foreach (var action in iter.Actions)
                    {

                        PathedObject resultPathedObject = BuildPathedObjectForAction(iter, action);
                        targetSelectionSet.Add(resultPathedObject);
                        OnSelected(action);
                    }
                }

                // Select Actions in toSnapshotEntry
                foreach (var action in toSnapshotEntry.Actions)
                {
                    PathedObject resultPathedObject = BuildPathedObjectForAction(toSnapshotEntry, action);
                    targetSelectionSet.Add(resultPathedObject);
                    OnSelected(action);
                    if (action.Equals(toAction))
                    { break; }
                }
            }
            else
            {
                // In the same entry, clicking the anchor action again selects just that action.
                if (fromAction.Equals(toAction))
                {
                    var resultPathedObject = BuildPathedObjectForAction(toSnapshotEntry, toAction);
                    targetSelectionSet.Add(resultPathedObject);
                    OnSelected(toAction);
                    return;
                }
                bool bFlag = false;
                bool bEnd = false;

                // Select Actions between fromAction & toAction
                foreach (var action in toSnapshotEntry.Actions)
                {
                    // The first match of either endpoint turns selecting on. The second match
                    // selects itself and stops, so the order of the two endpoints does not matter.
                    // For example, [a,b,c,d] with from c and to b: b switches selecting on, c ends
                    // the loop, and the result is b and c.
                    if (action.Equals(fromAction) || action.Equals(toAction))
                    {
                        bFlag = !bFlag;
                        if (bFlag == false)
                        {
                            bFlag = true;
                            bEnd = true;
                        }
                    }
                    if (bFlag)
                    {
                        PathedObject resultPathedObject = BuildPathedObjectForAction(toSnapshotEntry, action);
                        targetSelectionSet.Add(resultPathedObject);
                        OnSelected(action);
                    }
                    if (bEnd) { break; }
                }
            }
        }

        /// <summary>
        /// The range replaces the storyboard selection but leaves mShiftStart in place, so repeated
        /// Shift-clicks all extend from the same anchor.
        /// </summary>
        void ShiftSelect(SnapshotSequenceEntry snapshotEntry, Action action)
        {
            var selectionSet = (StoryboardSelectionSet)snapshotEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (selectionSet != null)
            {
                if (mShiftStart == null)
                {
                    SingleSelect(snapshotEntry, action);
                    return;
                }
                else
                {
                    PathedObject clickedEntry = BuildPathedObjectForAction(snapshotEntry, action);
                    SelectRange(mShiftStart, clickedEntry);
                }
            }
        }
        /// <summary>
        /// Toggles the clicked action in or out of the current selection and then moves the anchor
        /// to it.
        /// </summary>
        void CtrlSelect(SnapshotSequenceEntry snapshotEntry, Action action)
        {
            var selectionSet = (StoryboardSelectionSet)snapshotEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (selectionSet != null)
            {
                if (mShiftStart == null)
                {
                    SingleSelect(snapshotEntry, action);
                    return;
                }

                PathedObject clickedEntry = BuildPathedObjectForAction(snapshotEntry, action);
                if (selectionSet.Contains(clickedEntry))
                {
                    bool leftMouse = (System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left;
                    // Removal happens only when the left button is not held at that moment.
                    if (!leftMouse)
                    {
                        selectionSet.Remove(clickedEntry);
                        OnUnSelected(action);
                    }
                }
                else
                {
                    selectionSet.Add(clickedEntry);
                    OnSelected(action);
                }
                mShiftStart = clickedEntry;
            }
        }

        /// <summary>
        /// Clicking an action that is already selected changes nothing, which keeps the
        /// multi-selection and the anchor. Otherwise both the document selection and the storyboard
        /// selection are replaced by this one action.
        /// </summary>
        void SingleSelect(SnapshotSequenceEntry snapshotEntry, Action action)
        {
            var selectionSet = (StoryboardSelectionSet)snapshotEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (selectionSet != null)
            {
                PathedObject clickedEntry = BuildPathedObjectForAction(snapshotEntry, action);
                if (selectionSet.Contains(clickedEntry))
                {
                    return;
                }
                Application.ApplicationInstance.ActiveDocument.SelectionSet.Clear();
                selectionSet.Clear();
                selectionSet.Add(clickedEntry);
                OnSelected(action);
                mShiftStart = clickedEntry;
            }
        }

        /// <summary>
        /// Only actions owned by a ComponentInstance with CrossSelectionEnabled are mirrored. The
        /// owner's scene path is added once, even if several of its actions are selected.
        /// </summary>
        void OnSelected(Action action)
        {
            var ownerInstance = action.Owner as ComponentInstance;
            if (ownerInstance != null && Application.ApplicationInstance.ActiveDocument != null && action.CrossSelectionEnabled)
            {
                PathedObject po = BuildPathedObjectForComponentInstance(ownerInstance);
                if (po != null && !Application.ApplicationInstance.ActiveDocument.SelectionSet.Contains(po))
                {
                    this.Active = true;
                    Application.ApplicationInstance.ActiveDocument.SelectionSet.Add(po);
                    this.Active = false;
                }
            }
        }

        /// <summary>
        /// Reverse of OnSelected. It removes the owner's path only if the path is present.
        /// </summary>
        void OnUnSelected(Action action)
        {
            var ownerInstance = action.Owner as ComponentInstance;
            if (ownerInstance != null && Application.ApplicationInstance.ActiveDocument != null && action.CrossSelectionEnabled)
            {
                PathedObject po = BuildPathedObjectForComponentInstance(ownerInstance);
                if (po != null && Application.ApplicationInstance.ActiveDocument.SelectionSet.Contains(po))
                {
                    this.Active = true;
                    Application.ApplicationInstance.ActiveDocument.SelectionSet.Remove(po);
                    this.Active = false;
                }
            }
        }
        #endregion

        #region Public Static Method
        /// <summary>
        /// The two-element path of entry then action is the key used for every Contains, Add and
        /// Remove on the storyboard set.
        /// </summary>
        public static PathedObject BuildPathedObjectForAction(SnapshotSequenceEntry snapshotEntry, Action action)
        {
            return new PathedObject(new List<object>() { snapshotEntry, action }.ToArray());
        }

        /// <summary>
        /// Returns null when the instance's GraphicsCache is not a Node, the node has no tree
        /// nodes, or the last tree node has an empty path. Callers skip mirroring in those cases.
        /// </summary>
        public static PathedObject BuildPathedObjectForComponentInstance(ComponentInstance instance)
        {
            PathedObject pathedObj = null;
            var node = instance.GraphicsCache as Node;
            if (node != null && node.TreeNodes.Last != null)
            {
                var tn = node.TreeNodes.Last.Value;
                if (tn != null && tn.NodePath != null && tn.NodePath.Count > 0)
                {
                    // Reverse
                    var nodePath = tn.NodePath.ToArray();
                    // The node path is reversed before it goes to CreatePathForModel.
                    System.Array.Reverse(nodePath);
                    pathedObj = PathedObjectUtility.CreatePathForModel(nodePath);
                }
            }
            return pathedObj;
        }
        #endregion
    }
}
