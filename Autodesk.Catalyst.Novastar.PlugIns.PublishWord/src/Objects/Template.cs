/*
 * Abstract base for templates that keeps the XML content-control node passed at construction and
 * exposes it read-only, while subclasses implement ReadTags to find annotation tags using a given
 * culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    abstract public class Template
    {
        #region datamembers

        /// <summary>
        /// Assigned only by the constructor and never replaced, with no null check, so
        /// ContentControl returns exactly what was passed in.
        /// </summary>
        private XmlNode mContentControl;
        private List<ImageTag> mTags = new List<ImageTag>();
        #endregion
        public Template(XmlNode contentControl)
        {
            mContentControl = contentControl;
        }

        #region properties
        public XmlNode ContentControl
        {
            get { return mContentControl; }
        }
        #endregion

        /// <summary>
        /// Read the word document to find all the annotation tags that exist
        /// </summary>
        public abstract void ReadTags(CultureInfo currentLanguage);
    }
}
