// Stand-in for the Office shared library's custom XML parts (Microsoft.Office.Core) that a Word document
// keeps: the parts are plain XML texts held in the document, in the order they were added.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class CustomXMLParts : IEnumerable
    {
        readonly List<CustomXMLPart> mParts = new List<CustomXMLPart>();

        public int Count
        {
            get { return mParts.Count; }
        }

        /// <summary>
        /// A new part holding the XML; the schemas that would validate it are not read.
        /// </summary>
        public CustomXMLPart Add(string XML, object SchemaCollection)
        {
            CustomXMLPart part = new CustomXMLPart(this, XML);
            mParts.Add(part);
            return part;
        }

        internal void Remove(CustomXMLPart part)
        {
            mParts.Remove(part);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<CustomXMLPart>(mParts).GetEnumerator();
        }
    }

    public class CustomXMLPart
    {
        readonly CustomXMLParts mParts;
        readonly string mXml;

        internal CustomXMLPart(CustomXMLParts parts, string xml)
        {
            mParts = parts;
            mXml = xml;
        }

        public string XML
        {
            get { return mXml; }
        }

        public void Delete()
        {
            mParts.Remove(this);
        }
    }
}
