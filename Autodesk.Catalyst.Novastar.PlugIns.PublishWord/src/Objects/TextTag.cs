/*
 * Wraps one Word content-control XML node and reads its tag text from the first attribute of the
 * node's w:sdtPr/w:tag child. Text stays null when that child or its attributes are missing, and
 * callers can overwrite it later.
 */
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    public class TextTag
    {
        #region Member Variables

        XmlNode mContentControl;

        string mText;

        #endregion

        #region Constructors

        public TextTag(XmlNode contentControl)
        {
            mContentControl = contentControl;
            XmlNamespaceManager xmlnm = new XmlNamespaceManager(contentControl.OwnerDocument.NameTable);
            xmlnm.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

            XmlNode nodeTag = contentControl.SelectSingleNode("./w:sdtPr/w:tag", xmlnm);
            // Attributes[0] is taken by position, not by attribute name, so the first attribute on
            // w:tag supplies the text.
            if (nodeTag != null && nodeTag.Attributes.Count > 0)
            {
                mText = nodeTag.Attributes[0].Value;
            }
        }

        #endregion

        #region Properties

        public XmlNode ContentControl { get { return mContentControl; } }

        public string Text { get { return mText; } set { mText = value; } }

        #endregion
    }
}
