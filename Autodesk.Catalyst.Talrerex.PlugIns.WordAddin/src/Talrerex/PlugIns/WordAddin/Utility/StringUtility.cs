using System;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility
{
    /// <summary>
    /// The tag of a parts-list content control: "PartsList|name index|publish area", the publish
    /// area being the index of the table annotation in the document's backend data.
    /// </summary>
    public class StringUtility
    {
        public const string PartsListTitle = "PartsList";
        private const char mSeparator = '|';

        public static bool ParserPartsListTagString(string tag, out string fieldTitleString, out int fieldNameIndex, out int fieldPublishArea)
        {
            fieldTitleString = string.Empty;
            fieldNameIndex = 0;
            fieldPublishArea = -1;
            if (null == tag)
                return false;

            string[] fields = tag.Split(mSeparator);
            if (fields.Length != 3 || fields[0] != PartsListTitle)
                return false;
            if (!Int32.TryParse(fields[1], out fieldNameIndex) || !Int32.TryParse(fields[2], out fieldPublishArea))
                return false;

            fieldTitleString = fields[0];
            return true;
        }

        public static string AssemblingPartsListTagString(Objects.Snapshot snapshot, int publishArea)
        {
            return PartsListTitle + mSeparator + 0 + mSeparator + publishArea;
        }
    }
}
