using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Variant of the context that also records each item's projection along its main directions,
    /// so that items can be stacked into layers.
    /// </summary>
    internal class AutoExplodeLayerContext : AutoExplodeContext
    {
        #region New Public Method
        /// <summary>
        /// Gets the groups of prioritized items sorted by coordinate of item position in a specific direction.
        /// Each item in each group has the same priority.
        /// </summary>
        /// <param name="directionID">specific direction</param>
        /// <returns>groups of prioritized items</returns>
        public IList<ICollection<AutoExplodeItem>> GetItemsSortedByPosition(int directionID)
        {
            // Throws if the direction has no entry.
            var items = ExplodeItemsAlongDirections[directionID];

            PriorityQueue<double, AutoExplodeItem> priority = new PriorityQueue<double, AutoExplodeItem>(new InverseOrder<double>());
            foreach (var item in items)
            {
                // Rounding to 5 decimals puts near-equal projections on one layer, for example
                // 12.3456789 and 12.345681 both become 12.34568. It must match the rounding in
                // BuildCandidateDirections.
                var tmpPriority = Math.Round(item.MainDirectionsWithItemPriority[directionID], 5);
                if (item.Visible)
                    priority.Enqueue(tmpPriority, item);
            }

            List<ICollection<AutoExplodeItem>> sortedItems = new List<ICollection<AutoExplodeItem>>();
            while(!priority.IsEmpty)
            {
                // All items of one priority group come out together and form one layer.
                var iteratedItems = priority.PeekOneGroup();

                List<AutoExplodeItem> currentItems = new List<AutoExplodeItem>();
                foreach (var item in iteratedItems)
                {
                    currentItems.Add(item);

                    // Every member of the layer shares this one list instance, which holds the
                    // whole layer once the loop ends.
                    item.ItemsOnTheSameLayer = currentItems;
                }

                sortedItems.Add(currentItems);

                priority.DequeueOneGroup();
            }

            // Gives an empty list, not null, when no visible item lies along the direction.
            return sortedItems;
        }
        #endregion

        #region Attributes
        // Axis-Item-PrioritySortedDictionary
        private Dictionary<int, SortedDictionary<double, Set<AutoExplodeItem>>> mDirectionsWithItemPriority = new Dictionary<int, SortedDictionary<double, Set<AutoExplodeItem>>>();
        #endregion
        #region Construct & Destruct Method
        /// <summary>
        /// The base constructor calls the BuildCandidateDirections override, so
        /// mDirectionsWithItemPriority must stay a field initializer. Field initializers run before
        /// the base constructor.
        /// </summary>
        public AutoExplodeLayerContext(IList<PathedObject> targetObject)
            : base(targetObject)
        {
        }
        #region God method
        protected override void BuildCandidateDirections()
        {
            if (AutoExplodeItems == null || AutoExplodeItems.Count == 0)
            {
                return;
            }

            foreach (KeyValuePair<PathedObject, AutoExplodeItem> keyValuePair in AutoExplodeItems)
            {
                AutoExplodeItem item = keyValuePair.Value;

                // A gear may have two directions which are duplicated in its axes(two circular edges) since its vertical direction has been duplicated from bottom circle to top circle.
                // Therefore, it may have conflict directions. For example, a cup may have a short but wide one which may cover all other items. In this case it would usually be the first one to explode.
                Dictionary<Vector3d, double> directionPairs = null;
                IList<Vector3d> optionalDirections = null;
                // This overload pairs each main direction with the item's projection along it.
                item.GetAllCandidateDirections(out directionPairs, out optionalDirections);

                foreach (var directionPair in directionPairs)
                {
                    var dir = directionPair.Key;
                    var priorityBase = directionPair.Value; // projection of the item along this direction

                    int directionID = this[dir];

                    if (directionID == -1)
                    {
                        Directions.Add(dir);
                        directionID = Directions.Count() - 1;
                    }

                    SortedDictionary<double, Set<AutoExplodeItem>> prioritizedItems = null;
                    if (!mDirectionsWithItemPriority.TryGetValue(directionID, out prioritizedItems))
                    {
                        prioritizedItems = new SortedDictionary<double, Set<AutoExplodeItem>>(new InverseOrder<double>());
                        mDirectionsWithItemPriority.Add(directionID, prioritizedItems);

                    }

                    // Items whose projections match after rounding share one set in the
                    // per-direction sorted dictionary.
                    double roundedPriority = Math.Round(priorityBase, 5);
                    Set<AutoExplodeItem> prioritizedAutoExplodeItems = null;
                    if (!prioritizedItems.TryGetValue(roundedPriority, out prioritizedAutoExplodeItems))
                    {
                        prioritizedAutoExplodeItems = new Set<AutoExplodeItem>();
                        prioritizedItems.Add(roundedPriority, prioritizedAutoExplodeItems);
                    }

                    prioritizedAutoExplodeItems.Add(item);

                    if (!ExplodeItemsAlongDirections.ContainsKey(directionID))
                        ExplodeItemsAlongDirections.Add(directionID, new Set<AutoExplodeItem>());

                    ExplodeItemsAlongDirections[directionID].Add(item);

                    item.MainDirections.Add(directionID);
                    // The unrounded projection is stored; GetItemsSortedByPosition rounds it again
                    // when sorting.
                    item.MainDirectionsWithItemPriority.Add(directionID, priorityBase);
                }

                // Preprocesses secondary directions.
                foreach (var direction in optionalDirections)
                {
                    int directionID = this[direction];

                    if (directionID == -1)
                    {
                        Directions.Add(direction);
                        directionID = Directions.Count() - 1;
                    }

                    // A direction that is already a main direction of the item is not added again
                    // as optional.
                    if (!item.MainDirections.Contains(directionID))
                        item.OptionalDirections.Add(directionID);
                }

                if (!RemainingItems.Contains(item))
                    RemainingItems.Add(item);
            }
        }
        #endregion
        #endregion
    }

}
