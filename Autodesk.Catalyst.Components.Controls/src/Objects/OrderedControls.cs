using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// Controls listed by their Order, which may still change after they were added; controls
    /// of equal Order keep the order they were added in. A control is held once.
    /// </summary>
    public abstract class OrderedControls<T> : IEnumerable<T> where T : Control, IOrderedControl
    {
        private List<T> mControls = new List<T>();

        private List<T> Sorted
        {
            get { return mControls.OrderBy(control => control.Order).ToList(); }
        }

        public int Count
        {
            get { return mControls.Count; }
        }

        public T this[int index]
        {
            get { return Sorted[index]; }
        }

        /// <summary>
        /// The first control with this identifier, or null.
        /// </summary>
        public T this[string uniqueIdentifier]
        {
            get { return Sorted.Find(control => control.UniqueIdentifier == uniqueIdentifier); }
        }

        /// <summary>
        /// Adds the control unless it is held already.
        /// </summary>
        public void Add(T control)
        {
            if (!mControls.Contains(control))
            {
                mControls.Add(control);
                OnAdded(Sorted.IndexOf(control), control);
            }
        }

        public bool Remove(T control)
        {
            if (!mControls.Remove(control))
            {
                return false;
            }
            OnRemoved(control);
            return true;
        }

        public bool Contains(T control)
        {
            return mControls.Contains(control);
        }

        public void Clear()
        {
            foreach (T control in mControls.ToArray())
            {
                Remove(control);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Sorted.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Called after a control was added; index is its place by Order.
        /// </summary>
        protected virtual void OnAdded(int index, T control)
        {
        }

        /// <summary>
        /// Called after a control was removed.
        /// </summary>
        protected virtual void OnRemoved(T control)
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

        /// <summary>
        /// The first visible page that is not contextual, by Order, or null.
        /// </summary>
        public RibbonPage HomePage
        {
            get { return this.FirstOrDefault(page => !page.IsContextualPage && page.Visible); }
        }

        /// <summary>
        /// Selects the home page on the ribbon these pages belong to.
        /// </summary>
        public void SetHomePage()
        {
            if (mRibbon != null && HomePage != null)
            {
                mRibbon.SelectPage(HomePage);
            }
        }

        protected override void OnAdded(int index, RibbonPage control)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageAdded(index, control);
            }
        }

        protected override void OnRemoved(RibbonPage control)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageRemoved(control);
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

        protected override void OnAdded(int index, RibbonPageCategory control)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageCategoryAdded(index, control);
            }
        }

        protected override void OnRemoved(RibbonPageCategory control)
        {
            if (mRibbon != null)
            {
                mRibbon.OnPageCategoryRemoved(control);
            }
        }
    }
}
