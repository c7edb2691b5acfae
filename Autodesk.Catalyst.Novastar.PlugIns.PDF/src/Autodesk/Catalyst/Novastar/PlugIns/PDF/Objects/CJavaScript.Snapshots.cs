/*
 * Builds, per snapshot, one line of script that creates a Snapshot object and appends it to the
 * shared static JSSnapshots text. SnapshotIndex is set to the following index for the next call.
 * Names and the description go through Quote, colors through Color, and numbers are formatted with
 * the invariant culture.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    public partial class CJavaScript
    {
        /// <summary>
        /// Adds the snapshot to the document script's init: its start time, the components it hides,
        /// the materials it gives components and its description; the next snapshot gets the next
        /// index.
        /// </summary>
        private static void GenerateSnapshotJS(
            double startTime,
            double endTime,
            int snapshotIndex,
            string description,
            IList<string> listInvisibleModels,
            Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material> dictModelMaterial)
        {
            StringBuilder js = new StringBuilder();
            List<string> invisible = new List<string>();
            // A null list is treated as empty and gives [].
            foreach (string model in listInvisibleModels ?? new List<string>())
                invisible.Add(Quote(model));
            List<string> materials = new List<string>();
            // Kept parallel to materials: the n-th material belongs to the n-th component name.
            List<string> overridden = new List<string>();
            foreach (KeyValuePair<string, Autodesk.Catalyst.Components.Interfaces.Core.Material> pair in dictModelMaterial ?? new Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material>())
            {
                overridden.Add(Quote(pair.Key));
                materials.Add(string.Format("new Material({0}, {1}, {2}, {3})", Color(pair.Value.AmbientColor), Color(pair.Value.DiffuseColor), Color(pair.Value.EmissiveColor), Color(pair.Value.SpecularColor)));
            }
            // Invariant culture keeps the decimal point a dot; e.g. index 2, start 1.5, one hidden
            // 'a' and no materials give snapshots[2] = new Snapshot(1.5, ['a'], [], [], '');
            js.AppendFormat(CultureInfo.InvariantCulture, "\t\tsnapshots[{0}] = new Snapshot({1}, [{2}], [{3}], [{4}], {5});\n",
                snapshotIndex, startTime, string.Join(", ", invisible), string.Join(", ", materials), string.Join(", ", overridden), Quote(description ?? string.Empty));
            JSSnapshots = JSSnapshots + js.ToString();
            SnapshotIndex = snapshotIndex + 1;
        }

        private static string Quote(string text)
        {
            // Each CRLF, single quote or backslash is handed to Match for its replacement, and the
            // result is wrapped in single quotes.
            return "'" + Regex.Replace(text, "\r\n|['\\\\]", new MatchEvaluator(Match)) + "'";
        }

        private static string Color(Color color)
        {
            // Channels are scaled to 0..1 and written with up to three decimals; e.g. 128 gives
            // 0.502 and 255 gives 1.
            return string.Format(CultureInfo.InvariantCulture, "new Color({0:0.###}, {1:0.###}, {2:0.###})", color.R / 255.0, color.G / 255.0, color.B / 255.0);
        }
    }
}
