/*
 * Keeps the pathed objects of a document that are highlighted as sick, each paired with the
 * highlight adorner shown for it in the document's adorner collection. Add puts the adorner into
 * the document and Remove takes it out again, so this list and the document's adorners stay in
 * step.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// The objects of a document drawn highlighted because they are sick: an annotation or
    /// dimension whose target is gone. Each has a highlight adorner while it is in the set.
    /// </summary>
    public class SickObjectHighlightSet
    {
        private Application mApplication;
        private Document mDocument;
        /// <summary>
        /// Entries are matched by Equals on the key with a linear scan; Add keeps at most one entry
        /// per object.
        /// </summary>
        private List<KeyValuePair<PathedObject, HighlightAdorner>> mAdorners = new List<KeyValuePair<PathedObject, HighlightAdorner>>();

        public SickObjectHighlightSet(Application application, Document document)
        {
            mApplication = application;
            mDocument = document;
        }

        public int Count
        {
            get { return mAdorners.Count; }
        }

        public bool Contains(PathedObject pathedObject)
        {
            return mAdorners.Any(entry => entry.Key.Equals(pathedObject));
        }

        public void Add(PathedObject pathedObject)
        {
            if (pathedObject == null || Contains(pathedObject))
                return;
            // The adorner and the key each get their own PathedObject built from the argument, so
            // neither is the caller's instance.
            HighlightAdorner adorner = new HighlightAdorner(new PathedObject(pathedObject), HighlightAdornerStyles.Highlight);
            mAdorners.Add(new KeyValuePair<PathedObject, HighlightAdorner>(new PathedObject(pathedObject), adorner));
            mDocument.Adorners.Add(adorner);
        }

        public void Remove(PathedObject pathedObject)
        {
            if (pathedObject == null)
                return;
            // ToList gathers the matches first, because removing from mAdorners while enumerating
            // it would throw.
            foreach (KeyValuePair<PathedObject, HighlightAdorner> entry in mAdorners.Where(entry => entry.Key.Equals(pathedObject)).ToList())
            {
                mDocument.Adorners.Remove(entry.Value);
                mAdorners.Remove(entry);
            }
        }
    }
}
