using System;
using System.Runtime.InteropServices;
using pdftron.PDF;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects
{
    /// <summary>
    /// A tag of a template page: an annotation whose text names what the publish writes in its
    /// rectangle. The tag keeps its own copy of the rectangle until it is disposed.
    /// </summary>
    public abstract unsafe class CustomTag : IDisposable
    {
        private Page* mPage;
        private Rect* mRect;
        private Annot* mAnnot;
        private readonly string mTagText;

        protected CustomTag(Page* page, string tagText, Rect* rect, Annot* annot)
        {
            mPage = page;
            mTagText = tagText;
            mAnnot = annot;
            mRect = (Rect*)Marshal.AllocHGlobal(sizeof(Rect));
            *mRect = *rect;
        }

        ~CustomTag()
        {
            Dispose(false);
        }

        public Page* PDFPage
        {
            get { return mPage; }
        }

        public string TagText
        {
            get { return mTagText; }
        }

        public Rect* PDFRect
        {
            get { return mRect; }
        }

        public Annot* PDFAnnot
        {
            get { return mAnnot; }
        }

        /// <summary>
        /// Reads the tag's parameters (an image's size, a transition's time) from its text.
        /// </summary>
        public abstract void ParseTagText(System.Globalization.CultureInfo currentLanguage);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (mRect != null)
            {
                Marshal.FreeHGlobal((IntPtr)mRect);
                mRect = null;
            }
        }
    }

    /// <summary>
    /// A page of the template with its tags, and what it is repeated for: once per document,
    /// storyboard, snapshot or transition.
    /// </summary>
    public unsafe class TemplatePage
    {
        public enum PageKind
        {
            Document,
            Storyboard,
            Snapshot,
            Transition
        }

        private readonly Page* mPage;
        private readonly System.Collections.Generic.List<CustomTag> mTags = new System.Collections.Generic.List<CustomTag>();

        public TemplatePage(Page* page)
        {
            mPage = page;
        }

        public Page* PDFPage
        {
            get { return mPage; }
        }

        public System.Collections.Generic.List<CustomTag> Tags
        {
            get { return mTags; }
        }

        /// <summary>
        /// A page with a transition tag is repeated per transition, else one with a snapshot or parts
        /// list tag per snapshot, else one with a storyboard tag per storyboard.
        /// </summary>
        public PageKind Kind
        {
            get
            {
                if (mTags.Exists(tag => tag.TagText.StartsWith("Transition\\")))
                    return PageKind.Transition;
                if (mTags.Exists(tag => tag.TagText.StartsWith("Snapshot\\") || tag.TagText == "PartsList"))
                    return PageKind.Snapshot;
                if (mTags.Exists(tag => tag.TagText.StartsWith("Storyboard\\")))
                    return PageKind.Storyboard;
                return PageKind.Document;
            }
        }
    }
}
