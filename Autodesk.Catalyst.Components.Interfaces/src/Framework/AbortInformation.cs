/*
 * Holds four mutable values that describe an abort: a ProgressAbortType, a title, a text and a
 * flag. The main constructor sets all four together, and each value can then be read or replaced
 * through its own property.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    public class AbortInformation
    {
        /// <summary>
        /// No argument is checked, so a null title or text is stored as given in place of the
        /// empty-string defaults.
        /// </summary>
        public AbortInformation(ProgressAbortType type, string title, string text, bool brokenOnException)
        {
            mAbortType = type;
            mTitle = title;
            mAbortText = text;
            mBrokenOnException = brokenOnException;
        }

        /// <summary>
        /// BrokenOnException defaults to false.
        /// </summary>
        public AbortInformation(ProgressAbortType type, string title, string text):
            this(type, title, text, false)
        {
        }

        /// <summary>
        /// The setters let any value change after construction, and nothing keeps the four values
        /// consistent with one another.
        /// </summary>
        public ProgressAbortType AbortType
        {
            get { return mAbortType; }
            set { mAbortType = value; }
        }

        public string AbortTitle
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public string AbortText
        {
            get { return mAbortText; }
            set { mAbortText = value; }
        }

        public bool BrokenOnException
        {
            get { return mBrokenOnException; }
            set { mBrokenOnException = value; }
        }

        /// <summary>
        /// These defaults are always replaced by the constructors, since both assign every field.
        /// </summary>
        private ProgressAbortType mAbortType = ProgressAbortType.Unknown;
        private string mTitle = string.Empty;
        private string mAbortText = string.Empty;
        private bool mBrokenOnException = false;
    }

}
