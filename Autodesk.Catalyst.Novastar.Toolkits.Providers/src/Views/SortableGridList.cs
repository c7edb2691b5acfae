/*
 * Turns a BindingList into one that data-bound controls can sort, by reporting sorting support and
 * overriding the core sort hooks. ApplySortCore stores the chosen property and direction, sorts
 * the underlying List<T> in place with Compare, then raises a Reset change so bound views reload
 * every row. Compare orders items by the property's values, puts nulls first, and reverses the
 * result for descending order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class SortableGridList<T>
        : BindingList<T> where T : class
    {
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        private bool mIsSorted = false;

        protected override bool IsSortedCore
        {
            get { return mIsSorted; }
        }

        private ListSortDirection mSortDirection = ListSortDirection.Ascending;

        protected override ListSortDirection SortDirectionCore
        {
            get { return mSortDirection; }
        }

        private PropertyDescriptor mSortProperty;

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return mSortProperty; }
        }

        /// <summary>
        /// Clears only the stored property and direction; the current item order is kept.
        /// </summary>
        protected override void RemoveSortCore()
        {
            mSortDirection = ListSortDirection.Ascending;
            mSortProperty = null;
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            mSortProperty = prop;
            mSortDirection = direction;

            // Items is a List<T> when the list was built with the default constructor. For any
            // other IList the cast gives null, and the method returns without sorting or raising
            // an event, with the property and direction already stored.
            List<T> tempList = Items as List<T>;

            if (null == tempList) return;
            
            tempList.Sort(Compare);
            mIsSorted = true;
            // Reset with index -1 tells listeners that the whole list changed, not a single item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        int Compare(T lhs, T rhs)
        {
            // For values 3 and 5 the comparison is negative; descending negates it, so 5 sorts
            // before 3.
            int result = OnComparison(lhs, rhs);
            if (mSortDirection == ListSortDirection.Descending)
                result = -result;
            return result;
        }

        int OnComparison(T lhs, T rhs)
        {
            // mSortProperty is set by ApplySortCore before sorting starts. A null item is treated
            // as having a null value.
            object lhsValue = lhs == null ? null : mSortProperty.GetValue(lhs);
            object rhsValue = rhs == null ? null : mSortProperty.GetValue(rhs);
            if (lhsValue == null)
            {
                return (rhsValue == null) ? 0 : -1; //nulls are equal
            }
            else if (rhsValue == null)
            {
                return 1; //first has value, second doesn't
            }
            // Both values come from the same property, so lhsValue's CompareTo receives a value of
            // its own property type.
            if (lhsValue is IComparable)
            {
                return ((IComparable)lhsValue).CompareTo(rhsValue);
            }
            if (lhsValue.Equals(rhsValue))
            {
                return 0; //both are the same
            }
            // Values that are neither comparable nor equal are ordered by their ToString text,
            // using culture-sensitive string comparison.
            return lhsValue.ToString().CompareTo(rhsValue.ToString());
        }
    }
}
