/*
 * Turns a set of assembly components into an ordered disassembly sequence, in which each step
 * pairs a world direction with the items moved along it. The abstract base holds the shared state:
 * the explode context, the growing sequence and the set of items found blocked. It also supplies
 * the occlusion test, the one-item explode step, progress reporting and two fallbacks for a pass
 * that removes nothing. Each subclass loops in Build until at most one item remains, sweeping
 * directions in the context's priority order and exploding whatever CanTakeItemOut allows. When a
 * sweep stalls, it tries optional directions and then forces the least occluded items out. Both
 * subclasses finish by giving the last step a zero direction and handing the sequence to a
 * DistanceCalculator for spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Subclass constructors set AutoExplodeContext, OcclusionManager and BlockingThreshold before
    /// Build runs, because the occlusion and explode helpers here read all three.
    /// </summary>
    public abstract class ExplodeAllStrategy : VisibilityBasedStrategy
    {
        protected ExplodeAllStrategy()
        {
        }

        /// <summary>
        /// The indexer on this context maps a direction ID to its world vector. ExplodeItem removes
        /// items from it, so RemainingItemsCount falls as the build proceeds.
        /// </summary>
        internal AutoExplodeContext AutoExplodeContext
        {
            get
            {
                return this.mAutoExplodeContext;
            }

            set
            {
                this.mAutoExplodeContext = value;
            }
        }

        /// <summary>
        /// ExplodeItem adds one entry here per call, in removal order. Build rewrites or appends
        /// the final entry with the zero vector before gap arrangement.
        /// </summary>
        protected IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> DisassemblySequence
        {
            get
            {
                return this.mDisassemblySequence;
            }
        }

        /// <summary>
        /// Holds items that failed a removal check in some pass. ExplodeItem drops an item from
        /// this set once it is removed, so the forced-explode fallback only ranks items still in
        /// place.
        /// </summary>
        protected Set<AutoExplodeItem> BlockedItems
        {
            get
            {
                return this.mBlockedItems;
            }
        }

        /// <summary>
        /// An item is removable along a direction only if its own blocked flag for that direction
        /// is clear and a fresh occlusion analysis finds it unoccluded. The flag is checked first,
        /// so the analysis is skipped for items already marked.
        /// </summary>
        protected bool CanTakeItemOut(AutoExplodeItem targetItem, int directionID)
        {
            if (targetItem.IsBlocked(directionID))
            {
                return false;
            }

            return !this.AnalyzeOcclusion(targetItem, directionID);
        }

        /// <summary>
        /// Returns true when the target is occluded along the direction. Portions from scene nodes
        /// are folded into per-item sums, ignoring nodes that map to no item or to the target
        /// itself. The sums are recorded on the target even when the result is false. With the
        /// serial threshold 0.4, portions 0.25 and 0.2 from two other items total 0.45 and count as
        /// occluded. A total of 0.3 is occluded only if some priority node maps to another item.
        /// </summary>
        private bool AnalyzeOcclusion(AutoExplodeItem targetItem, int directionID)
        {
            var overallOcclusions = new Dictionary<TreeNode, double>();
            var priorityOcclusions = new Set<TreeNode>();
            this.OcclusionManager.AnalyzeOcclusion(targetItem, this.mAutoExplodeContext[directionID], overallOcclusions, priorityOcclusions);

            var occlusions = new Dictionary<AutoExplodeItem, double>();
            double totalPortion = 0;
            foreach (KeyValuePair<TreeNode, double> pair in overallOcclusions)
            {
                // Several nodes can resolve to the same enclosing item, so their portions are
                // accumulated rather than overwritten.
                AutoExplodeItem item = this.GetItemFromTreeNode(pair.Key);
                if (item == null || item == targetItem)
                {
                    continue;
                }

                if (occlusions.ContainsKey(item))
                {
                    occlusions[item] += pair.Value;
                }
                else
                {
                    occlusions.Add(item, pair.Value);
                }

                totalPortion += pair.Value;
            }

            targetItem.RecordOcclusions(directionID, occlusions);
            // With no other item in the way, the target is free regardless of any priority hits.
            if (occlusions.Count == 0)
            {
                return false; // Not really occluded
            }
            
            if (totalPortion >= this.BlockingThreshold)
            {
                return true; // Occluded
            }

            // Below the threshold, a single priority occluder that belongs to another item is
            // enough to block.
            bool occluded = false;
            foreach (TreeNode node in priorityOcclusions)
            {
                AutoExplodeItem item = this.GetItemFromTreeNode(node);
                if (item != null && item != targetItem)
                {
                    occluded = true;
                    break;
                }
            }

            return occluded;
        }

        /// <summary>
        /// Each removal becomes its own one-item step. Removing the item from the context lowers
        /// RemainingAutoExplodeItemCount, which the Build loops compare to detect a stalled pass.
        /// </summary>
        protected void ExplodeItem(AutoExplodeItem item, Vector3d explodeDirection)
        {
            IList<AutoExplodeItem> newVector = new List<AutoExplodeItem>();
            newVector.Add(item);
            this.mDisassemblySequence.Add(new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(explodeDirection, newVector));

            this.mAutoExplodeContext.RemoveItem(item);
            item.Explode(explodeDirection);
            this.mBlockedItems.Remove(item);
        }

        /// <summary>
        /// Explodes at most one item: the first one in collection order that has an optional
        /// direction along which CanTakeItemOut succeeds, trying that item's directions in list
        /// order. Returns false for a null or empty collection, or when no pairing works, so
        /// callers fall back to forcing.
        /// </summary>
        protected bool TryItemsWithOptionalDirections(ICollection<AutoExplodeItem> itemsWithOptionalDirections)
        {
            if (itemsWithOptionalDirections == null || itemsWithOptionalDirections.Count == 0)
            {
                return false;
            }

            foreach (AutoExplodeItem item in itemsWithOptionalDirections)
            {
                IList<int> directions = item.OptionalDirections;
                foreach (int direction in directions)
                {
                    if (this.CanTakeItemOut(item, direction))
                    {
                        this.ExplodeItem(item, this.mAutoExplodeContext[direction]);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Last-resort step for when nothing could be removed. It collects those blocked items,
        /// other than ones whose SerialInParent equals the given ID, whose recorded occlusion is
        /// smallest, grouped by direction. It then orders the direction groups through a queue
        /// keyed by each group's item count and explodes every visible item of every group along
        /// its direction. Unlike the optional-direction fallback, this can remove several items in
        /// one call.
        /// </summary>
        protected void ForceAnExplodeItemOut(int firstObjectID)
        {
            // direction -> least occluded items
            Dictionary<int, IList<AutoExplodeItem>> candidateItem = null;
            this.GetLeastOccludedItem(this.mBlockedItems, firstObjectID, out candidateItem);

            PriorityQueue<int, KeyValuePair<int, IList<AutoExplodeItem>>> candidateDirectionQueue = new PriorityQueue<int, KeyValuePair<int, IList<AutoExplodeItem>>>(new InverseOrder<int>());
            foreach (KeyValuePair<int, IList<AutoExplodeItem>> pair in candidateItem)
            {
                candidateDirectionQueue.Enqueue(pair.Value.Count, new KeyValuePair<int, IList<AutoExplodeItem>>(pair.Key, pair.Value));
            }

            var candidateDirections = candidateDirectionQueue.ConvertToMultiSortedList();

            foreach (var item in candidateDirections)
            {
                foreach (var itemValue in item.Value)
                {
                    // Invisible items stay in place even when they are among the least occluded.
                    if (itemValue.Visible)
                    {
                        this.ExplodeItem(itemValue, this.mAutoExplodeContext[item.Key]);
                    }
                }
            }
        }

        protected int RemainingAutoExplodeItemCount()
        {
            return this.mAutoExplodeContext.RemainingItemsCount;
        }

        /// <summary>
        /// Maps progress to 0–100 from the number of items remaining, counting the final stationary
        /// item as done. With 5 items and 3 remaining, 100 * (1 - 2/4) = 50. One remaining gives
        /// 100, and 0 remaining gives 125, which is clamped to 100. Returns the callback's answer,
        /// which the serial Build treats as a request to cancel when it is false.
        /// </summary>
        protected bool ReportProgress(ReportProgressCallback callback)
        {
            int remainingItems = RemainingAutoExplodeItemCount();

            // just report once if there are no item or just only one item to deal with
            if (this.mAutoExplodeContext.AutoExplodeItems.Count <= 1)
            {
                // This early path ignores the callback's return value and always continues. It
                // also keeps the formula below from dividing by Count - 1 = 0 when there is a
                // single item.
                callback(100);
                return true;
            }

            int percentage = (int)(100.0 * (1.0 - (((remainingItems - 1) * 1.0) / (this.mAutoExplodeContext.AutoExplodeItems.Count - 1))));

            if (percentage < 0)
            {
                percentage = 0;
            }
            else if (percentage > 100)
            {
                percentage = 100;
            }

            return callback(percentage);
        }

        /// <summary>
        /// Only the layer-based Build calls this, after the sequence has been arranged. Any helper
        /// that reads the context must not run afterwards.
        /// </summary>
        protected void Clear()
        {
            this.mAutoExplodeContext = null;
        }

        /// <summary>
        /// Finds the smallest overall occluded portion in the candidates' blocked tables and
        /// returns every direction–item pair that reaches it within 0.0001, grouped by direction.
        /// Clean entries are compared directly in a first pass. Dirty entries are deferred, and in
        /// a second pass only those whose cached portion does not exceed the minimum so far are
        /// re-analyzed and compared by their refreshed portion. Example: clean entries A on
        /// direction 1 at 0.3, B on direction 2 at 0.3 and C on direction 1 at 0.5 give {1: [A], 2:
        /// [B]} before any dirty entries are considered.
        /// </summary>
        private void GetLeastOccludedItem(ICollection<AutoExplodeItem> candidateItems, int firstObjectID, out Dictionary<int, IList<AutoExplodeItem>> leastOccludedItems)
        {
            leastOccludedItems = null;
            // Starts at 2.0, so the first clean entry with a smaller portion creates the result
            // dictionary; until then the dictionary is null.
            double leastPortion = 2.0;
            Dictionary<KeyValuePair<int, AutoExplodeItem>, double> cachedHit = new Dictionary<KeyValuePair<int, AutoExplodeItem>, double>();

            foreach (AutoExplodeItem explodeItem in candidateItems)
            {
                // The item with the given serial is never a forcing candidate.
                if (explodeItem.SerialInParent == firstObjectID)
                {
                    continue;
                }

                foreach (KeyValuePair<int, BlockedTableEntry> pair in explodeItem.BlockedTable)
                {
                    int directionID = pair.Key;
                    BlockedTableEntry occlude = pair.Value;
                    double totalOccludedPortion = occlude.OverallPortion;

                    if (occlude.IsDirty)
                    {
                        // A dirty entry is held back for the second pass with its current portion,
                        // which serves only as a filter there.
                        cachedHit.Add(new KeyValuePair<int, AutoExplodeItem>(directionID, explodeItem), totalOccludedPortion);
                        continue;
                    }

                    // A tie within 0.0001 joins the current minimum under its own direction.
                    if (Math.Abs(leastPortion - totalOccludedPortion) < 0.0001)
                    {
                        IList<AutoExplodeItem> itemsOfDirection = null;
                        if (!leastOccludedItems.TryGetValue(directionID, out itemsOfDirection))
                        {
                            itemsOfDirection = new List<AutoExplodeItem>();
                            leastOccludedItems.Add(directionID, itemsOfDirection);
                        }

                        itemsOfDirection.Add(explodeItem);
                    }
                    else if (leastPortion > totalOccludedPortion)
                    {
                        // A strictly smaller portion discards all earlier groups and starts over
                        // with this single pair.
                        leastPortion = totalOccludedPortion;
                        leastOccludedItems = new Dictionary<int, IList<AutoExplodeItem>>();

                        IList<AutoExplodeItem> newItemList = new List<AutoExplodeItem>();
                        newItemList.Add(explodeItem);
                        leastOccludedItems.Add(directionID, newItemList);
                    }
                }
            }

            foreach (KeyValuePair<KeyValuePair<int, AutoExplodeItem>, double> entry in cachedHit)
            {
                var selectedItem = entry.Key.Value;
                int selectedDirection = entry.Key.Key;
                double occludedPortion = entry.Value;

                // Entries whose cached portion already exceeds the current minimum skip the
                // re-analysis.
                if (occludedPortion > leastPortion)
                {
                    continue;
                }

                // Re-running the analysis records fresh occlusions on the item. The refreshed
                // portion is then read back from its blocked table and defaults to 0 when no entry
                // exists for the direction.
                this.AnalyzeOcclusion(selectedItem, selectedDirection);
                occludedPortion = 0.0;
                BlockedTableEntry occludedTable = null;
                if (selectedItem.BlockedTable.TryGetValue(selectedDirection, out occludedTable) && occludedTable != null)
                {
                    occludedPortion = occludedTable.OverallPortion;
                }

                if (Math.Abs(leastPortion - occludedPortion) < 0.0001)
                {
                    IList<AutoExplodeItem> itemsOfDirection = null;
                    if (!leastOccludedItems.TryGetValue(selectedDirection, out itemsOfDirection))
                    {
                        itemsOfDirection = new List<AutoExplodeItem>();
                        leastOccludedItems.Add(selectedDirection, itemsOfDirection);
                    }

                    itemsOfDirection.Add(selectedItem);
                }
                else if (leastPortion > occludedPortion)
                {
                    leastPortion = occludedPortion;
                    leastOccludedItems = new Dictionary<int, IList<AutoExplodeItem>>();
                    IList<AutoExplodeItem> newItemList = new List<AutoExplodeItem>();
                    newItemList.Add(selectedItem);
                    leastOccludedItems.Add(selectedDirection, newItemList);
                }
            }
        }

        /// <summary>
        /// Maps a scene node to its auto-explode item by walking up the node's path. It first trims
        /// the path to the deepest component instance. While that path is not a key of the
        /// context's items, it pops one level and trims again. It returns null once the trimmed
        /// path no longer ends in a component instance.
        /// </summary>
        private AutoExplodeItem GetItemFromTreeNode(TreeNode treeNode)
        {
            PathedObject pathedObject = ExplodeUtility.CreatePathedObjectFromNode(treeNode);
            pathedObject.PopToLast(typeof(ComponentInstance), true);
            while (!this.AutoExplodeContext.AutoExplodeItems.ContainsKey(pathedObject))
            {
                pathedObject.Pop();
                pathedObject.PopToLast(typeof(ComponentInstance), true);

                if (!(pathedObject.Object is ComponentInstance))
                {
                    return null;
                }
            }

            return this.AutoExplodeContext.AutoExplodeItems[pathedObject];
        }

        // output block
        private IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> mDisassemblySequence = new List<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>>();
        private Set<AutoExplodeItem> mBlockedItems = new Set<AutoExplodeItem>();
        /// <summary>
        /// Assigned by the subclass constructors and set to null by Clear.
        /// </summary>
        private AutoExplodeContext mAutoExplodeContext;
    }

    /// <summary>
    /// Removes items one at a time in each direction's priority order and keeps the item whose
    /// serial is the context's current smallest as the base. A summed occlusion portion of 0.4
    /// marks an item as blocked.
    /// </summary>
    public class ExplodeAllSerialBasedStrategy : ExplodeAllStrategy
    {
        public ExplodeAllSerialBasedStrategy(IList<PathedObject> pathedObjects, Application application)
        {
            this.AutoExplodeContext = new AutoExplodeContext(pathedObjects);
            this.OcclusionManager = new OcclusionManager(application);
            this.BlockingThreshold = 0.4;
        }

        /// <summary>
        /// Returns an empty sequence if the context is already exploded, and null when the progress
        /// callback asks to stop. Each outer pass sweeps the prioritized directions. Every
        /// successful removal makes the for-increment land on the same direction again once the
        /// current item lists are done, so a direction is drained before the sweep moves on.
        /// </summary>
        internal override IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> Build(ReportProgressCallback callback)
        {
            if (this.AutoExplodeContext.AlreadyExploded)
            {
                return new List<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>>();
            }

            // report any ways for pour the animation
            callback(0);
            // The loop stops with one item left because the last item is not moved; it appears as
            // a final zero-direction step.
            while (this.RemainingAutoExplodeItemCount() > 1)
            {
                var priorityDirections = this.AutoExplodeContext.PrioritizedCandidateDirections;

                // check if there's some item explode
                var itemCountBeforeExplodeAlongDirection = this.RemainingAutoExplodeItemCount();
                var currentSmallestID = this.AutoExplodeContext.CurrentSmallestID;
                // Set once the base item has been found removable in this pass, so later items
                // with that serial skip the occlusion check for the rest of the pass.
                bool firstItemInSerial = false;
                for (int directionIterator = 0; directionIterator < priorityDirections.Count; ++directionIterator)
                {
                    int directionID = priorityDirections[directionIterator];
                    if (!this.AutoExplodeContext.HasItemsAlongDirection(directionID))
                    {
                        continue;
                    }

                    var prioritizedItemsList = this.AutoExplodeContext.GetPrioritizedItems(directionID);

                    var cachedDirecitonIterator = directionIterator;
                    {
                        var directionValue = this.AutoExplodeContext[directionID];

                        foreach (ICollection<AutoExplodeItem> sameLayerItems in prioritizedItemsList)
                        {
                            foreach (AutoExplodeItem item in sameLayerItems)
                            {
                                if (item.SerialInParent == currentSmallestID && firstItemInSerial)
                                {
                                    continue;
                                }

                                if (this.CanTakeItemOut(item, directionID))
                                {
                                    // The base item is never exploded here, even when it is free;
                                    // it is only flagged.
                                    if (item.SerialInParent == currentSmallestID)
                                    {
                                        firstItemInSerial = true;
                                        continue;
                                    }

                                    // After the removal, progress is reported and the iterator is
                                    // set one below the cached index, so this direction is
                                    // revisited.
                                    this.ExplodeItem(item, directionValue);

                                    if (!this.ReportProgress(callback))
                                    {
                                        return null;
                                    }

                                    //current direction loop
                                    directionIterator = cachedDirecitonIterator - 1;
                                }
                                else
                                {
                                    // Blocked items feed the forced-explode fallback, which ranks
                                    // them by the occlusions recorded during these checks.
                                    this.BlockedItems.Add(item);
                                }
                            }
                        }
                    }
                }

                // If the whole sweep removed nothing, one optional-direction removal is tried
                // first, and the least occluded items are forced out only if that fails. Progress
                // is then reported, which may also cancel the build.
                if (itemCountBeforeExplodeAlongDirection == this.RemainingAutoExplodeItemCount())
                {
                    // no item explode, so raise a forced explode if necessary
                    if (!this.TryItemsWithOptionalDirections(this.AutoExplodeContext.ItemsWithOptionalDirections.ConvertToMultiSortedList()))
                    {
                        this.ForceAnExplodeItemOut(currentSmallestID);
                    }

                    if (!this.ReportProgress(callback))
                    {
                        return null;
                    }

                    // then repeat the above actions
                }
            }

            // If forcing removed the final item, the last recorded step is rewritten to the zero
            // vector so that item stays in place. With one item left, that item is appended as its
            // own zero-vector step.
            if (this.RemainingAutoExplodeItemCount() == 0)
            {
                if (this.DisassemblySequence.Count > 0)
                {
                    ICollection<AutoExplodeItem> lastCollection = this.DisassemblySequence.Last().Value;
                    this.DisassemblySequence[this.DisassemblySequence.Count - 1] =
                        new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(Vector3d.kZeroVec, lastCollection);
                }
            }
            else if (this.RemainingAutoExplodeItemCount() == 1)
            {
                ICollection<AutoExplodeItem> lastCollection = new List<AutoExplodeItem>();
                lastCollection.Add(this.AutoExplodeContext.RemainingItems.First());
                this.DisassemblySequence.Add(new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(Vector3d.kZeroVec, lastCollection));
            }

            // The calculator is built from every item of the context and turns the step order into
            // the sequence that is returned.
            DistanceCalculator gapCalculator = new DistanceCalculator(this.AutoExplodeContext.AutoExplodeItems.Values.ToList());
            IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> final = gapCalculator.ArrangeDistanceGap(this.DisassemblySequence);
            return final;
        }
    }

    /// <summary>
    /// Removes items layer by layer along each direction. Its much lower blocking threshold of 0.03
    /// means a small summed occlusion already blocks, and it tries to clear an item's blockers
    /// before giving up on it.
    /// </summary>
    public class ExplodeAllLayerBasedStrategy : ExplodeAllStrategy
    {
        public ExplodeAllLayerBasedStrategy(IList<PathedObject> pathedObjects, Application application)
        {
            this.AutoExplodeContext = new AutoExplodeLayerContext(pathedObjects);
            this.OcclusionManager = new OcclusionManager(application);
            this.BlockingThreshold = 0.03;
        }

        /// <summary>
        /// Unlike the serial variant, this has no already-exploded check, ignores every value the
        /// callback returns so it cannot be cancelled, and clears the context before returning. For
        /// each direction it first tests the head of each prioritized collection, then walks layers
        /// sorted by position, stopping at the first layer where nothing could be removed.
        /// </summary>
        internal override IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> Build(ReportProgressCallback callback)
        {
            // report any ways for pour the animation
            callback(0);

            while (this.RemainingAutoExplodeItemCount() > 1)
            {
                var priorityDirections = this.AutoExplodeContext.PrioritizedCandidateDirections;

                // check if there's some item explode
                var itemCountBeforeExplodeAlongDirection = this.RemainingAutoExplodeItemCount();
                var currentSmallestID = this.AutoExplodeContext.CurrentSmallestID;
                for (int directionIterator = 0; directionIterator < priorityDirections.Count; ++directionIterator)
                {
                    int directionID = priorityDirections[directionIterator];
                    if (!this.AutoExplodeContext.HasItemsAlongDirection(directionID))
                    {
                        continue;
                    }

                    var prioritizedItemsList = this.AutoExplodeContext.GetPrioritizedItems(directionID);

                    var cachedDirecitonIterator = directionIterator;
                    {
                        var directionValue = this.AutoExplodeContext[directionID];

                        // only the first item of each sorted collection is judged here
                        foreach (ICollection<AutoExplodeItem> sortedItems in prioritizedItemsList)
                        {
                            // A blocked head ends the scan of the remaining collections for this
                            // direction. A head that is the base item is passed over and the scan
                            // goes on.
                            AutoExplodeItem firstItemInCollection = sortedItems.First();
                            if (firstItemInCollection.SerialInParent != currentSmallestID)
                            {
                                if (this.CanTakeItemOut(firstItemInCollection, directionID))
                                {
                                    // A successful removal resets the iterator, so the direction
                                    // is revisited after this pass over it.
                                    this.ExplodeItem(firstItemInCollection, directionValue);
                                    this.ReportProgress(callback);

                                    //current direction loop
                                    directionIterator = cachedDirecitonIterator - 1;
                                }
                                else
                                {
                                    this.BlockedItems.Add(firstItemInCollection);
                                    break;
                                }
                            }
                        }

                        // The layer walk runs only if items remain along the direction after the
                        // head checks.
                        if (this.AutoExplodeContext.HasItemsAlongDirection(directionID))
                        {
                            var itemsSortedByPosition = this.Context.GetItemsSortedByPosition(directionID);
                            foreach (ICollection<AutoExplodeItem> sameLayerItems in itemsSortedByPosition)
                            {
                                bool itemsInSameLayerExploded = false;

                                // some bounding item in the same layer can not be removed,
                                // then there are no furture explode operations for this layer
                                foreach (AutoExplodeItem item in sameLayerItems)
                                {
                                    // The base item is never exploded. A layer holding only that
                                    // item counts as exploded, so the walk can proceed to deeper
                                    // layers.
                                    if (item.SerialInParent == currentSmallestID)
                                    {
                                        if (sameLayerItems.Count == 1)
                                        {
                                            itemsInSameLayerExploded = true;
                                        }

                                        continue;
                                    }

                                    // Hidden items are neither exploded nor added to the blocked
                                    // set.
                                    if (!item.Visible)
                                    {
                                        continue;
                                    }

                                    if (this.CanTakeItemOut(item, directionID))
                                    {
                                        this.ExplodeItem(item, directionValue);
                                        this.ReportProgress(callback);

                                        //current direction loop
                                        directionIterator = cachedDirecitonIterator - 1;
                                        itemsInSameLayerExploded = true;
                                    }
                                    else
                                    {
                                        // Tries to free the item by exploding its recorded
                                        // blockers for this direction. The attempt is abandoned if
                                        // any blocker is the base, is not listed as explodable
                                        // along this direction, or cannot itself be removed. The
                                        // loop still visits every remaining blocker, so removable
                                        // ones later in the list are exploded even after that.
                                        bool shouldQuit = false;
                                        for (int blockingIndex = 0; blockingIndex < item.BlockedTable[directionID].BlockingItems.Count; ++blockingIndex)
                                        {
                                            // BlockingItems is read by position, and the key of
                                            // each entry is the blocking item.
                                            AutoExplodeItem blockingItem = item.BlockedTable[directionID].BlockingItems.ElementAt(blockingIndex).Key;

                                            if (blockingItem.SerialInParent == currentSmallestID)
                                            {
                                                shouldQuit = true;
                                            }
                                            else if (!this.AutoExplodeContext.ExplodeItemsAlongDirections[directionID].Contains(blockingItem))
                                            {
                                                shouldQuit = true;
                                            }
                                            else
                                            {
                                                if (this.CanTakeItemOut(blockingItem, directionID))
                                                {
                                                    // The blocker's layer siblings are captured before
                                                    // it is exploded. Each visible sibling that is
                                                    // removable along the same direction is exploded
                                                    // with it.
                                                    var parentCollection = blockingItem.ItemsOnTheSameLayer;
                                                    this.ExplodeItem(blockingItem, directionValue);
                                                    foreach (var brothers in parentCollection)
                                                    {
                                                        if (brothers == blockingItem)
                                                        {
                                                            continue;
                                                        }

                                                        if (brothers.Visible && this.CanTakeItemOut(brothers, directionID))
                                                        {
                                                            this.ExplodeItem(brothers, directionValue);
                                                        }
                                                    }

                                                    continue;
                                                }
                                                else
                                                {
                                                    //a blocking item can not be explode
                                                    shouldQuit = true;
                                                }
                                            }
                                        }

                                        // The item is checked again because removing its blockers
                                        // can change its occlusion.
                                        if (!shouldQuit && this.CanTakeItemOut(item, directionID))
                                        {
                                            this.ExplodeItem(item, directionValue);
                                            itemsInSameLayerExploded = true;
                                        }
                                        else
                                        {
                                            this.BlockedItems.Add(item);
                                        }
                                    }
                                }

                                // A layer with no removal stops the walk over deeper layers for
                                // this direction.
                                if (!itemsInSameLayerExploded)
                                {
                                    // some of birothers in same layer can not explode
                                    break;
                                }
                                else
                                {
                                    continue; // something in this layer explode, move on to the next layer
                                }
                            }
                        }
                    }
                }

                // Same stalled-pass fallback as the serial strategy, except that optional
                // directions are drawn from the blocked items.
                if (itemCountBeforeExplodeAlongDirection == this.RemainingAutoExplodeItemCount())
                {
                    // no item explode, so raise a forced explode if necessary
                    if (!this.TryItemsWithOptionalDirections())
                    {
                        this.ForceAnExplodeItemOut(currentSmallestID);
                    }

                    this.ReportProgress(callback);

                    // then repeat the above actions
                }
            }

            // report the final item, this should directly pased to the animation controller tail
            if (this.RemainingAutoExplodeItemCount() == 0)
            {
                if (this.DisassemblySequence.Count > 0)
                {
                    ICollection<AutoExplodeItem> lastCollection = this.DisassemblySequence.Last().Value;
                    this.DisassemblySequence[this.DisassemblySequence.Count - 1] =
                        new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(Vector3d.kZeroVec, lastCollection);
                }
            }
            else if (this.RemainingAutoExplodeItemCount() == 1)
            {
                ICollection<AutoExplodeItem> lastCollection = new List<AutoExplodeItem>();
                lastCollection.Add(this.AutoExplodeContext.RemainingItems.First());
                this.DisassemblySequence.Add(new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(Vector3d.kZeroVec, lastCollection));
            }

            DistanceCalculator gapCalculator = new DistanceCalculator(this.AutoExplodeContext.AutoExplodeItems.Values.ToList());
            IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> final = gapCalculator.ArrangeDistanceGap(this.DisassemblySequence);
            // The context is released only after the calculator has been built from its items.
            this.Clear();
            return final;
        }

        /// <summary>
        /// Queues the blocked items that have optional directions, keyed by SerialInParent and
        /// compared through InverseOrder. It then hands their sorted list to the base helper, which
        /// explodes at most one of them.
        /// </summary>
        private bool TryItemsWithOptionalDirections()
        {
            PriorityQueue<int, AutoExplodeItem> candidate = new PriorityQueue<int, AutoExplodeItem>(new InverseOrder<int>());

            foreach (AutoExplodeItem item in this.BlockedItems)
            {
                if (item.OptionalDirections.Count() > 0)
                {
                    candidate.Enqueue(item.SerialInParent, item);
                }
            }

            var itemsWithOptionalDirections = candidate.ConvertToMultiSortedList();

            return this.TryItemsWithOptionalDirections(itemsWithOptionalDirections);
        }

        /// <summary>
        /// The layer walk in Build needs the layer context; the as-cast gives null if the context
        /// set through the base is of another type.
        /// </summary>
        private AutoExplodeLayerContext Context
        {
            get
            {
                return this.AutoExplodeContext as AutoExplodeLayerContext;
            }
        }
    }
}
