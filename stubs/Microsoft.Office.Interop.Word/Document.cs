// Stand-in for Word (the host of the Word add-in, Talrerex.PlugIns.WordAddin) as its interop shows it: an application with its
// open documents; a document holds its content controls and custom XML parts; the active document is
// the one added last. Nothing is drawn, saved or printed.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        readonly Documents mDocuments;

        public Application()
        {
            mDocuments = new Documents(this);
        }

        public Documents Documents
        {
            get { return mDocuments; }
        }

        public Document ActiveDocument
        {
            get { return mDocuments.Count == 0 ? null : mDocuments[mDocuments.Count]; }
        }
    }

    public class Documents : IEnumerable
    {
        readonly Application mApplication;
        readonly List<Document> mDocuments = new List<Document>();

        internal Documents(Application application)
        {
            mApplication = application;
        }

        public int Count
        {
            get { return mDocuments.Count; }
        }

        /// <summary>
        /// 1-based, as Word's collections are.
        /// </summary>
        public Document this[int index]
        {
            get { return mDocuments[index - 1]; }
        }

        /// <summary>
        /// A new empty document, which becomes the active one; the template and kind are not read.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document document = new Document(mApplication);
            mDocuments.Add(document);
            return document;
        }

        public IEnumerator GetEnumerator()
        {
            return mDocuments.GetEnumerator();
        }
    }

    public class Document
    {
        readonly Application mApplication;
        readonly ContentControls mContentControls = new ContentControls();
        readonly Microsoft.Office.Core.CustomXMLParts mCustomXMLParts = new Microsoft.Office.Core.CustomXMLParts();

        internal Document(Application application)
        {
            mApplication = application;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public ContentControls ContentControls
        {
            get { return mContentControls; }
        }

        public Microsoft.Office.Core.CustomXMLParts CustomXMLParts
        {
            get { return mCustomXMLParts; }
        }
    }

    public enum WdContentControlType
    {
        wdContentControlRichText = 0,
    }

    public class ContentControls : IEnumerable
    {
        readonly List<ContentControl> mControls = new List<ContentControl>();

        public int Count
        {
            get { return mControls.Count; }
        }

        public ContentControl this[object index]
        {
            get { return mControls[(int)index - 1]; }
        }

        /// <summary>
        /// A new empty control at the end of the document; the range to wrap is not read.
        /// </summary>
        public ContentControl Add(WdContentControlType Type, ref object Range)
        {
            ContentControl control = new ContentControl();
            mControls.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return mControls.GetEnumerator();
        }
    }

    public class ContentControl
    {
        readonly Range mRange = new Range(false);

        public string Tag { get; set; }

        public Range Range
        {
            get { return mRange; }
        }
    }
}
