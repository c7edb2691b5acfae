using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Objects
{
    /// <summary>
    /// Counter class to generate the instance key of the annotations.
    /// </summary>
    public static class CopyInstanceCounter
    {
        /// <summary>
        /// Reset the counter starting the annotations copy.
        /// </summary>
        public static void StartCounting()
        {

            // Every known document restarts at 1; entries stay in the map and are reset, not
            // removed.
            foreach(KeyValuePair<Document, Counter> pair in mDocuments)
            {
                pair.Value.Count = 1;
            }

            // Clearing the set makes the next copy list count as a new copy task until its
            // annotations are added.
            mAnnotations.Clear();
        }

        /// <summary>
        /// Adds the annotation to the instance counter.
        /// </summary>
        /// <param name="annotation">The annotation responsible for the copy.</param>
        public static void AddAnnotation(Annotation annotation)
        {
            mAnnotations.Add(annotation);
        }

        /// <summary>
        /// Gets counter for the given document.
        /// </summary>
        private static int GetCount(Document document)
        {
            if (document == null)
                return 1;
            if (!mDocuments.ContainsKey(document))
                mDocuments.Add(document, new Counter());
            // Post-increment returns the current value and then advances it, so a fresh document
            // yields 1, then 2, then 3.
            return mDocuments[document].Count++;
        }

        /// <summary>
        /// Gets the new count value to be used on a copied annotation.
        /// </summary>
        public static int GetCountIncrement(Document document, List<Annotation> copyList)
        {
            // With no copy list the default 1 is used and no counter advances.
            if (copyList == null)
                return 1;

            //verify if it is a new copy task
            bool copy = true;
            // The counter advances only when the copy list and the recorded annotations hold the
            // same members, checked both ways; any difference returns 1.
            foreach (Annotation ann in copyList)
            {
                if (!mAnnotations.Contains(ann))
                {
                    copy = false;
                    break;
                }
            }

            if (copy)
            {
                foreach (Annotation ann in mAnnotations)
                {
                    if (!copyList.Contains(ann))
                    {
                        copy = false;
                        break;
                    }
                }
            }

            if (copy)
            {
                return GetCount(document);
            }
            return 1;
        }

        /// <summary>
        /// Removes the current document instance from the counter.
        /// </summary>
        public static void RemoveDocument(Document document)
        {
            // Removing the entry lets a document that is reopened start its count again at 1.
            if(mDocuments.ContainsKey(document))
            {
                mDocuments.Remove(document);
            }
        }

        internal class Counter
        {
            internal int Count = 1;
        }

        static List<Annotation> mAnnotations = new List<Annotation>();
        static Dictionary<Document, Counter> mDocuments = new Dictionary<Document, Counter>();
    }
}
