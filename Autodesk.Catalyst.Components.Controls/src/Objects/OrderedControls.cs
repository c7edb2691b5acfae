using System.Collections.ObjectModel;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// Controls kept sorted by their Order: an added control goes after every control whose
    /// Order is not greater, so controls of equal Order keep the order they were added in.
    /// </summary>
    public abstract class OrderedControls<T> : Collection<T> where T : Control, IOrderedControl
    {
        /// <summary>
        /// The first control with this identifier, or null.
        /// </summary>
        public T this[string uniqueIdentifier]
        {
            get
            {
                foreach (T control in this)
                {
                    if (control.UniqueIdentifier == uniqueIdentifier)
                    {
                        return control;
                    }
                }
                return null;
            }
        }

        protected override void InsertItem(int index, T item)
        {
            index = 0;
            while (index < Count && this[index].Order <= item.Order)
            {
                index++;
            }
            base.InsertItem(index, item);
            OnInserted(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            OnRemoved(item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        /// <summary>
        /// Called after a control was added at the given index.
        /// </summary>
        protected virtual void OnInserted(int index, T item)
        {
        }

        /// <summary>
        /// Called after a control was removed.
        /// </summary>
        protected virtual void OnRemoved(T item)
        {
        }
    }

    public class RibbonPages : OrderedControls<RibbonPage>
    {
        private Ribbon mRibbon;

        public RibbonPages()
        {
        }

        /// <summary>
        /// The pages of a ribbon: the ribbon's support gets every page added or removed.
        /// </summary>
        internal RibbonPages(Ribbon ribbon)
        {
            mRibbon = ribbon;
        }

        protected override void OnInserted(int index, RibbonPage item)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageAdded(index, item);
            }
        }

        protected override void OnRemoved(RibbonPage item)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageRemoved(item);
            }
        }
    }

    public class RibbonPageGroups : OrderedControls<RibbonPageGroup>
    {
    }

    public class RibbonPageCategories : OrderedControls<RibbonPageCategory>
    {
        private Ribbon mRibbon;

        public RibbonPageCategories()
        {
        }

        /// <summary>
        /// The categories shown by a ribbon: the ribbon's support gets every category added or
        /// removed.
        /// </summary>
        internal RibbonPageCategories(Ribbon ribbon)
        {
            mRibbon = ribbon;
        }

        protected override void OnInserted(int index, RibbonPageCategory item)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageCategoryAdded(index, item);
            }
        }

        protected override void OnRemoved(RibbonPageCategory item)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageCategoryRemoved(item);
            }
        }
    }
}
