using System.Security;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A set of Selection objects.
    /// </summary>
    public abstract class SelectionSet : PathedObjectSet
    {

        /// <summary>
        /// The adorners of the selected objects.
        /// </summary>
        protected Dictionary<TypedPathedObject, Adorner> mAdorners;
        /// <summary>
        /// The document the selection set belongs to.
        /// </summary>
        protected Document mDocument;
        /// <summary>
        /// Whether the ribbon context pages are updated from the selection.
        /// </summary>
        public static bool selectionBasedRibbonContextPageUpdate = true;

        /// <summary>
        /// mCanRemove is created in the constructor and has no other use in this base class.
        /// </summary>
        private Application mApplication;
        private Gate mCanRemove;

        /// <summary>
        /// Gets the unique identifier of the selection set.
        /// </summary>
        public abstract string UniqueIdentifier { get; }

        /// <summary>
        /// Constructs a selection set.
        /// </summary>
        /// <param name="application">The application</param>
        /// <param name="document">The document</param>
        public SelectionSet(Application application, Document document)
        {
            // The adorner dictionary is created empty here so derived sets can add entries without
            // null checks.
            mApplication = application;
            mDocument = document;
            mCanRemove = new Gate();
            mAdorners = new Dictionary<TypedPathedObject, Adorner>();
        }

        /// <summary>
        /// Adds a selection to the set.
        /// </summary>
        /// <param name="selection">The selection to add</param>
        public virtual void Add(Selection selection)
        {
        }

        /// <summary>
        /// An object that joins the set is adorned as the selection events answer for it (its
        /// handles); the adorner is in the document's adorners while the object stays in the set.
        /// </summary>
        public override bool Add(PathedObject item)
        {
            if (!base.Add(item))
                return false;
            SelectionEventQueryAdornerContext context = new SelectionEventQueryAdornerContext(mApplication, this, item);
            mApplication.EventManager.SelectionEvents.FireQuerySelectionAdorner(context);
            if (context.Adorner != null)
            {
                mAdorners[new TypedPathedObject<object, object>(item)] = context.Adorner;
                mDocument.Adorners.Add(context.Adorner);
            }
            return true;
        }

        public override bool Remove(PathedObject item)
        {
            if (!base.Remove(item))
                return false;
            Adorner adorner;
            TypedPathedObject key = new TypedPathedObject<object, object>(item);
            if (mAdorners.TryGetValue(key, out adorner))
            {
                mAdorners.Remove(key);
                mDocument.Adorners.Remove(adorner);
            }
            return true;
        }

        public override void Clear()
        {
            foreach (Adorner adorner in mAdorners.Values)
                mDocument.Adorners.Remove(adorner);
            mAdorners.Clear();
            base.Clear();
        }

        /// <summary>
        /// Gets whether this selection will highlight other members of the selection when selected.
        /// </summary>
        public virtual bool HighlightSelections
        {
            // The base set never highlights, and the setter ignores values; derived sets override
            // both to change this.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets the application.
        /// </summary>
        public Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// The types of the objects selected, each once.
        /// </summary>
        public Set<System.Type> Types
        {
            get
            {
                Set<System.Type> types = new Set<System.Type>();
                foreach (PathedObject selected in this)
                {
                    if (selected != null && selected.Object != null && !types.Contains(selected.Object.GetType()))
                    {
                        types.Add(selected.Object.GetType());
                    }
                }
                return types;
            }
        }
    }
}
