using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Annotations.Selections
{
    /// <summary>
    /// This class tracks a set of objects that can be part of a selection.
    /// </summary>
    public class LeaderSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Create instance of LeaderSelectionMode
        /// </summary>
        public LeaderSelectionMode()
            : base()
        {
        }

        /// <summary>
        /// test if a pathentry can be selected
        /// </summary>
        /// <param name="pathEntry">A pathEntry could be on any level</param>
        /// <returns>True if a pathEntry can be selected.</returns>
        public override bool IsAllowed(object pathEntry)
        {
            Leader l = pathEntry as Leader;
            if (null != l)
            {
                if (null != l.Callout)
                {
                    // A lone leader cannot be picked on its own, which keeps a one-leader callout
                    // from ever being split into a leader pick.
                    if (l.Callout.Leaders.Count == 1)
                    {
                        return false;
                    }
                }
            }
            // Any object that is not a Leader is refused.
            return null != l;
        }

        /// <summary>
        /// Gets list of supported types
        /// </summary>
        /// <param name="contextSelFilter">The selection filter of the current context.</param>
        /// <returns>A list holding the leader type.</returns>
        public override List<System.Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<System.Type>() { typeof(Leader) };
        }

        /// <summary>
        /// Static singleton for this mode.
        /// </summary>
        public static LeaderSelectionMode Instance = new LeaderSelectionMode();

        #region PostProcessSelections implementation

        /// <summary>
        /// Complete a selection with implied objects.
        /// </summary>
        /// <param name="selections">The current selection set</param>
        /// <returns>A possibly altered selection set.</returns>
        public override List<Autodesk.Catalyst.Components.Framework.Objects.Selection> PostProcessSelections(List<Autodesk.Catalyst.Components.Framework.Objects.Selection> selections)
        {
            // Null or empty input is returned as is, not replaced by a new list.
            if (null == selections || selections.Count == 0)
            {
                return selections;
            }

            Dictionary<Core.Utility.PathedObject, List<Autodesk.Catalyst.Components.Framework.Objects.Selection>> calloutPivotsLeaders = new Dictionary<Core.Utility.PathedObject, List<Autodesk.Catalyst.Components.Framework.Objects.Selection>>();
            List<Autodesk.Catalyst.Components.Framework.Objects.Selection> revisedSelections = new List<Autodesk.Catalyst.Components.Framework.Objects.Selection>();

            Dictionary<Core.Utility.PathedObject, Autodesk.Catalyst.Components.Framework.Objects.Selection> transientSel = new Dictionary<Core.Utility.PathedObject, Autodesk.Catalyst.Components.Framework.Objects.Selection>();

            foreach (Autodesk.Catalyst.Components.Framework.Objects.Selection current in selections)
            {
                // prune the selections we are interested in
                if (!IsAllowed(current.PathedObject.Object))
                {
                    // Anything other than a pickable leader passes through unchanged and ahead of
                    // the grouped leaders.
                    revisedSelections.Add(current);
                    continue;
                }
                // Duplicate picks of the same leader are dropped here, so they cannot inflate the
                // count compared against the callout's leader total.
                if (transientSel.ContainsKey(current.PathedObject))
                {
                    continue;
                }
                transientSel.Add(current.PathedObject, current);

                // collect the leaders by their callout.
                Core.Utility.PathedObject po = new Core.Utility.PathedObject(current.PathedObject);
                // A copy is popped so the grouping key points at the owning callout while the
                // selection keeps its leader path.
                po.PopToLast(typeof(Callout), true);

                List<Autodesk.Catalyst.Components.Framework.Objects.Selection> item = null;
                if (!calloutPivotsLeaders.ContainsKey(po))
                {
                    item = new List<Autodesk.Catalyst.Components.Framework.Objects.Selection>();
                    calloutPivotsLeaders.Add(po, item);
                }
                else
                {
                    item = calloutPivotsLeaders[po];
                }
                item.Add(current);
            }

            foreach (KeyValuePair<Core.Utility.PathedObject, List<Autodesk.Catalyst.Components.Framework.Objects.Selection>> current in calloutPivotsLeaders)
            {
                // The key may not resolve to a callout when the path holds none; such groups keep
                // their leaders.
                Callout c = current.Key.Object as Callout;
                // Only a full set collapses: if every leader of the callout was picked, one
                // selection stands for the callout; e.g. 3 of 3 leaders picked gives one callout
                // entry, 2 of 3 keeps both leaders.
                if (null != c && c.Leaders.Count == current.Value.Count && current.Value.Count > 0)
                {
                    // we know they are in order, so just take the first one.
                    Autodesk.Catalyst.Components.Framework.Objects.Selection toAdd = current.Value[0];
                    // This mutates the pathed object of the first selection in place, so the
                    // caller's list now holds it trimmed to the callout.
                    toAdd.PathedObject.PopToLast(typeof(Callout), true);
                    revisedSelections.Add(toAdd);
                }
                else
                {
                    foreach (Autodesk.Catalyst.Components.Framework.Objects.Selection add in current.Value)
                    {
                        revisedSelections.Add(add);
                    }
                }
            }
            return revisedSelections;
        }
        #endregion
    }
}
