/*
 * Turns clicks on storyboard sequence entries into changes of the document's storyboard selection
 * set. Select reads the live mouse and keyboard state and sends the click to single, shift (range)
 * or ctrl (toggle) selection. These three share an anchor entry, which single and ctrl selection
 * set and range selection reads. Range selection walks the active storyboard's top-level sequence
 * between two indices and filters entries by type. It adds the last transition of any nested
 * storyboard. Two static helpers sort selected entries by their position in their parent sequence.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    
    internal class SequenceEntrySelectionController
    {
        /// <summary>
        /// Anchor for range selection. SingleSelect and CtrlSelect set it, ShiftSelect and
        /// CtrlSelect read it, and Clear resets it to null.
        /// </summary>
        protected SequenceEntry mShiftStart;

        /// <summary>
        ///  Selects a <paramref name="willSelectedEntry"/> in this Storyboard Editor.
        /// </summary>
        public void Select(SequenceEntry willSelectedEntry)
        {
            // Modifier keys and mouse buttons are read from the global state at the time of the
            // call, not from an event, so they reflect what is held down right now.
            var isShiftKeyDown = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            var isCtrlKeyDown = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;
            var isRightMouseButtonDown = (System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right;

            // The checks run in order of precedence. A right click always replaces the selection,
            // and with Shift and Ctrl both held, Shift wins.
            if ( isRightMouseButtonDown )
            {
                this.SingleSelect (willSelectedEntry);
                return;
            }

            if (isShiftKeyDown) 
            {
                this.ShiftSelect (willSelectedEntry);
                return;
            }

            if (isCtrlKeyDown)
            {
                this.CtrlSelect (willSelectedEntry);
                return;
            }

            this.SingleSelect (willSelectedEntry);
        }

        /// <summary>
        ///  Resets the anchor entry used for range selection.
        /// </summary>
        public void Clear()
        {
            mShiftStart = null;
        }

        /// <summary>
        /// Replaces the whole storyboard selection with the range from fromEntry to toEntry. It
        /// returns without changing anything if the selection set, the active illustration sheet or
        /// its active storyboard entry is missing.
        /// </summary>
        private void Select(SequenceEntry fromEntry, SequenceEntry toEntry)
        {
            var selectionSet = fromEntry.Document.SelectionSets ["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
           
            if ( selectionSet == null )
            {
                return;
            }

            var activeSheet = fromEntry.Document.ActiveSheet as IllustrationSheet;

            if ( activeSheet == null )
            {
                return;
            }

            var activeStoryboardEntry = activeSheet.ActiveStoryboardSequenceEntry;

            if ( activeStoryboardEntry == null )
            {
                return;
            }

            selectionSet.Clear();

            // The collected list runs from fromEntry toward toEntry, and entries are added to the
            // set in that order.
            var collected = CollectEntries(activeStoryboardEntry, fromEntry, toEntry);

            collected.ForEach(
                item =>
                    {
                        this.AddLastToSelection(selectionSet, item);
                    });
        }

        protected virtual void ShiftSelect(SequenceEntry willSelectedEntry)
        {
            var selectionSet = willSelectedEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;

            if ( selectionSet == null )
            {
                return;
            }

            // With no anchor yet, a shift-click acts as a plain click and sets the anchor.
            // Otherwise the anchor is left where it is, so repeated shift-clicks all extend from
            // the same start.
            if (mShiftStart == null)
            {
                this.SingleSelect(willSelectedEntry);
                return;
            }

            this.Select (mShiftStart, willSelectedEntry);
        }

        protected virtual void CtrlSelect(SequenceEntry willSelectedEntry)
        {
            // A direct cast rather than as: a selection set of another type throws
            // InvalidCastException, while null reaches the check below.
            var selectionSet = (StoryboardSelectionSet)willSelectedEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];

            if (selectionSet == null)
            {
                return;
            }

            if (mShiftStart == null)
            {
                this.SingleSelect(willSelectedEntry);
                return;
            }

            // Toggles the entry's membership in the selection set.
            var willSelectedPath = new PathedObject(willSelectedEntry);
            if (selectionSet.Contains(willSelectedPath))
            {
                
                selectionSet.Remove(willSelectedPath);
            }
            else
            {
                selectionSet.Add(willSelectedPath);
            }

            // The anchor moves to the toggled entry even when that entry was just removed from the
            // selection.
            mShiftStart = willSelectedEntry;
        }

        /// <summary>
        /// Clears the selection, selects only this entry and makes it the anchor. Nothing happens
        /// if the document has no storyboard selection set.
        /// </summary>
        protected virtual void SingleSelect(SequenceEntry willSelectedEntry)
        {
            var selectionSet = (StoryboardSelectionSet)willSelectedEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            
            if (selectionSet != null)
            {
                selectionSet.Clear();
                selectionSet.Add(new PathedObject(willSelectedEntry));
                mShiftStart = willSelectedEntry;
            }
        }

        /// <summary>
        /// Follows the chain of last entries down through nested storyboards. Example: if
        /// storyboard A ends with storyboard B, and B ends with transition T, the result is T. It
        /// returns null if a sequence is empty or ends with anything that is neither a transition
        /// nor a storyboard.
        /// </summary>
        private TransitionSequenceEntry GetLastTransitionFromStoryboard(StoryboardSequenceEntry storyboardSequenceEntry)
        {
            var itemStoryboardSequence = storyboardSequenceEntry.Storyboard.Sequence;

            var last = itemStoryboardSequence.Last;
            
            if ( last == null )
            {
                return null;
            }

            if ( last is TransitionSequenceEntry )
            {
                return last as TransitionSequenceEntry;
            }

            var entry = last as StoryboardSequenceEntry;
            
            return entry == null ? null : this.GetLastTransitionFromStoryboard(entry);
        }

        private List<SequenceEntry> CollectEntries(StoryboardSequenceEntry activeStoryboardEntry, SequenceEntry fromEntry, SequenceEntry toEntry)
        {
            var container = new List<SequenceEntry>();

            // Clicking the anchor itself yields just that entry.
            if ( fromEntry == toEntry )
            {
                container.Add(fromEntry);
                return container;
            }

            var isTransitionAllowed = false;
            var isSnapshotAllowed = false;

            Type snapshotSequenceEntryType = typeof(SnapshotSequenceEntry);
            Type storyboardSequenceEntryType = typeof(StoryboardSequenceEntry);
            Type transitionSequenceEntryType = typeof(TransitionSequenceEntry);

            // The endpoint types decide what the range may contain. If either end is a snapshot or
            // storyboard, those types are included. If either end is a transition, transitions are
            // included. Example: transition to transition selects only transitions, taking each
            // nested storyboard's last transition.
            if (snapshotSequenceEntryType.IsAssignableFrom(fromEntry.GetType()) || storyboardSequenceEntryType.IsAssignableFrom(fromEntry.GetType()) || snapshotSequenceEntryType.IsAssignableFrom(toEntry.GetType()) || storyboardSequenceEntryType.IsAssignableFrom(toEntry.GetType()))
            {
                isSnapshotAllowed = true;
            }

            if ( transitionSequenceEntryType.IsAssignableFrom( fromEntry.GetType() ) || transitionSequenceEntryType.IsAssignableFrom(toEntry.GetType()) )
            {
                isTransitionAllowed = true;
            }

            // Both indices are positions in the active storyboard's top-level sequence. A
            // transition nested inside a storyboard takes the index of its top-level ancestor.
            var startIndex = this.GetIndex(activeStoryboardEntry, fromEntry);
            var endIndex = this.GetIndex(activeStoryboardEntry, toEntry);

            var min = Math.Min(startIndex, endIndex);
            var max = Math.Max(startIndex, endIndex);

            // Both ends map to the same top-level index, for example a nested transition and the
            // storyboard that holds it. Both are returned without walking the sequence.
            if (min == max)
            {
                container.Add(fromEntry);
                container.Add(toEntry);
                return container;
            }

            var isGoingForward = endIndex > startIndex;

            // first is the lower-index end and second the higher. Example: startIndex 5 and
            // endIndex 2 give min 2 and max 5, with first = toEntry.
            var first = isGoingForward ? fromEntry : toEntry;
            var second = isGoingForward ? toEntry : fromEntry;

            // The lower endpoint is added as itself, not as the sequence element at min, so a
            // nested transition endpoint stays nested. The element at max, however, is taken from
            // the sequence.
            this.AddSelectedEntry( container, first, isSnapshotAllowed, isTransitionAllowed );
            
            for (int index = min + 1; index <= max; index++ )
            {
                var forwardEntry = activeStoryboardEntry.Storyboard.Sequence.ElementAt(index);
                this.AddSelectedEntry(container, forwardEntry, isSnapshotAllowed, isTransitionAllowed);
            }

            // we are selecting a storyboard and storyboards don't include transitions internally right now.
            if ( isTransitionAllowed && second is StoryboardSequenceEntry && container.Count > 1 && container[container.Count -1 ] is TransitionSequenceEntry )
            {
                container.RemoveAt(container.Count -1);
            }

            // A backward range was collected low to high. Reversing it puts fromEntry's end first.
            if ( !isGoingForward)
            {
                container.Reverse();
            }

            return container;
        }

        /// <summary>
        /// Adds an entry if its type passes the flags, and silently ignores other types. A
        /// storyboard can add itself, its last nested transition, both or neither.
        /// </summary>
        private void AddSelectedEntry(List<SequenceEntry> container, SequenceEntry entry, bool includeSnapshotAndStoryboard, bool includeTransition)
        {
            var storyboard = entry as StoryboardSequenceEntry;

            // if entry is a storyboard, include internals
            if ( storyboard != null)
            {
                if ( includeSnapshotAndStoryboard )
                {
                    container.Add(storyboard);
                }

                if ( includeTransition )
                {
                    var lastTransition = this.GetLastTransitionFromStoryboard(storyboard);

                    if (lastTransition != null)
                    {
                        container.Add(lastTransition);
                    }
                }
                return;
            }

            if ( entry is SnapshotSequenceEntry && includeSnapshotAndStoryboard )
            {
                container.Add(entry);
                return;
            }

            if ( entry is TransitionSequenceEntry && includeTransition)
            {
                container.Add(entry);
            }
        }

        /// <summary>
        /// Any existing match is removed before the entry is added again.
        /// </summary>
        private void AddLastToSelection(SelectionSet selectionSet, SequenceEntry entry)
        {
            var willAddPathedObject = new PathedObject(entry);
            if ( selectionSet.Contains(willAddPathedObject) )
            {
                selectionSet.Remove(willAddPathedObject);
            }
            selectionSet.Add(willAddPathedObject);
        }

        /// <summary>
        /// Returns the index of childEntry's top-level ancestor in ancestorStoryboard's sequence.
        /// Entries that are not transitions are looked up directly.
        /// </summary>
        private int GetIndex(StoryboardSequenceEntry ancestorStoryboard, SequenceEntry childEntry)
        {
            var transitionSequenceEntry = childEntry as TransitionSequenceEntry;
            
            if (transitionSequenceEntry != null)
            {
                if ( transitionSequenceEntry.Parent == ancestorStoryboard )
                {
                    return ancestorStoryboard.Storyboard.Sequence.IndexOf(transitionSequenceEntry);
                }

                var storyboard = transitionSequenceEntry.Parent;

                // Climbs parents until the next parent is the ancestor storyboard or there is
                // none.
                while ( storyboard != null && storyboard.Parent != null && storyboard.Parent != ancestorStoryboard)
                {
                    storyboard = storyboard.Parent;
                }

                // A transition with no parent has no position, so -1 is returned.
                if ( storyboard == null )
                {
                    return -1;
                }

                return ancestorStoryboard.Storyboard.Sequence.IndexOf(storyboard);
            }

            return ancestorStoryboard.Storyboard.Sequence.IndexOf(childEntry);
        }

        /// <summary>
        /// Copies the set into a list and orders it with Compare.
        /// </summary>
        public static List<object> SortStoryboards(Set<object> contents)
        {
            var orderedList = contents.ToList();

            orderedList.Sort(Compare);

            return orderedList;
        }

        /// <summary>
        ///  Sorts a Storyboard selection set based on the order the Thumbnails are showing the storyboards in.
        /// </summary>
        /// <param name="selectionSet"> Set of selected Storyboards object.</param>
        ///  <returns> List of <see cref="PathedObject"/> items of selected Storyboards in UI. </returns>
        /// <example>
        /// <code lang="C#">
        ///  Set of selected Storyboards: 
        ///  S6 -> S3 -> S10
        ///  
        ///  Storyboard UI Order:
        ///  S6 S10 S3
        ///  Sorted set of selected Storyboards: 
        ///  T = { S6 , S3 , S10 }
        ///  </code>
        /// </example>
        public static List<PathedObject> SortStoryboardSelectionSet(StoryboardSelectionSet selectionSet )
        {
            var orderedSelectionSet = new List<Catalyst.Components.Core.Utility.PathedObject>();
            
            // The foreach casts each element to PathedObject, so an element of any other type
            // throws InvalidCastException.
            foreach ( PathedObject pathedObject in selectionSet )
            {
                orderedSelectionSet.Add(pathedObject);
            }

            // The list is ordered by the entries the paths wrap, not by the paths themselves.
            orderedSelectionSet.Sort(CompareStoryboardpathObject);

            return orderedSelectionSet;
        }

        /// <summary>
        /// Orders two entries by their index in a shared parent sequence. The result is 0 when
        /// either object is not a SequenceEntry, a parent or sequence is missing, both are the same
        /// object, or they lie in different sequences.
        /// </summary>
        private static int Compare(object left, object right)
        {
            var leftEntry = left as SequenceEntry;
            var rightEntry = right as SequenceEntry;

            if (leftEntry == null || rightEntry == null)
            {
                return 0;
            }
            
            if (leftEntry.Parent == null || leftEntry.Parent.Storyboard == null || leftEntry.Parent.Storyboard.Sequence == null)
            {
                return 0;
            }
            
            if (rightEntry.Parent == null || rightEntry.Parent.Storyboard == null || rightEntry.Parent.Storyboard.Sequence == null)
            {
                return 0;
            }

            if (left == right)
            {
                return 0;
            }

            var leftSequence = leftEntry.Parent.Storyboard.Sequence;
            var rightSequence = rightEntry.Parent.Storyboard.Sequence;

            if ( leftSequence == rightSequence)
            {
                var leftIndex = leftSequence.IndexOf(leftEntry);
                var rightIndex = rightSequence.IndexOf(rightEntry); 

                // Example: with indices 4 and 1 in the same sequence the result is 1, so the right
                // entry sorts first.
                if (leftIndex > rightIndex)
                {
                    return 1;
                }

                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Compares the objects the two paths wrap.
        /// </summary>
        private static int CompareStoryboardpathObject(PathedObject left, PathedObject right)
        {
            return Compare(left.Object, right.Object);
        }
    }
}
