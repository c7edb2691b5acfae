/*
 * Pull strategy that spreads the explode objects along the context direction according to where
 * their base points lie along it. Build makes one item per object and UpdateItems turns those
 * positions into params from 0 to 1, merging nearly equal positions into groups. Explode redoes
 * the params when TryReverseDirection returns true, then calls DoExplode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
    class PullAutoSeparateStrategy : PullStrategy
    {
        public PullAutoSeparateStrategy(ExplodeContext context): base(context)
        {
        }

        public override void Explode()
        {
            if (TryReverseDirection())
            {
                UpdateItems();
            }
            DoExplode();
        }

        public override void Build()
        {
            DraggingComponents.Clear();
            List<PathedObject> pathedObjects = GetExplodeObjects(Context.TargetObjects);
            foreach (PathedObject po in pathedObjects)
            {
                DraggingComponents.Add(new ManualExplodeItem(po, 0.0));
            }
            UpdateItems();
        }
        private void UpdateItems()
        {
            // Line through the origin along the unit direction, so each param is a comparable
            // position along the direction.
            Line3d line = new Line3d(Point3d.kOrigin, Context.Direction.normal());
            foreach (ManualExplodeItem item in DraggingComponents)
            {
                item.UpdateParam(line);
            }
            DraggingComponents.Sort(SortParameters);
            if (SeparateToGroup(DraggingComponents))
            {
                return;
            }
            double last = DraggingComponents.Last().Param;
            double first = DraggingComponents.First().Param;
            // If all items sit at practically one spot, the base Build is used instead. Otherwise
            // params are rescaled using the first and last after the sort, e.g. 2, 5, 8 become 0,
            // 0.5, 1.
            if (last - first < 0.0001)
            {
                base.Build();
            }
            else
            {
                last = last - first;
                last = 1.0 / last;
                foreach (ManualExplodeItem item in DraggingComponents)
                {
                    item.Param = (item.Param - first) * last;
                }
            }
        }
        private bool SeparateToGroup(List<ManualExplodeItem> parameters)
        {
            parameters.Sort(SortParameters);
            double last = DraggingComponents.Last().Param;
            double first = DraggingComponents.First().Param;
            if (last - first < 0.0001)
            {
                return false;
            }
            // An item joins the current group when its param lies within 0.1% of the full range of
            // that group's first param.
            double threshold = (last - first) * 0.001;

            Dictionary<ManualExplodeItem, int> newParameters = new Dictionary<ManualExplodeItem, int>();
            double last_param = double.MinValue;
            int index = 0;
            foreach (ManualExplodeItem item in parameters)
            {
                if (Math.Abs(last_param - item.Param) > threshold)
                {
                    index++;
                    last_param = item.Param;
                }
                newParameters[item] = index;
            }
            if (index <= 1)
            {
                return false;
            }
            // Groups are evenly spaced: group k gets (k-1)/(groups-1). E.g. params 0, 0.0005, 3,
            // 10 give a threshold of 0.01, form groups 1, 1, 2, 3 and become 0, 0, 0.5, 1.
            threshold = 1.0 / (index - 1);

            foreach (KeyValuePair<ManualExplodeItem, int> kvp in newParameters)
            {
                kvp.Key.Param = (kvp.Value - 1) * threshold;
            }
            return true;
        }
    }

     
}
