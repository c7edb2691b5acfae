using System.Text.RegularExpressions;

using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Common
{
    public partial class TemplateUtility
    {
        /// <summary>
        /// Returns true if the given filename is a valid 2D page template.
        /// </summary>
        public static bool Valid2DTemplate(string filename, System.Globalization.CultureInfo currentLanguage)
        {
            return ValidTemplate(filename, true, currentLanguage);
        }

        /// <summary>
        /// Returns true if the given filename is a valid 3D page template
        /// </summary>
        public static bool Valid3DTemplate(string filename)
        {
            // A 3D template accepts only the Model tag, so no culture is needed.
            return ValidTemplate(filename, false, null);
        }

        /// <summary>
        /// Returns true if the given tag is a valid 2D page tag.
        /// </summary>
        public static bool IsValid2DTag(string tagStr, System.Globalization.CultureInfo currentLanguage)
        {
            Regex xmlPattern = new Regex(Statics.SnapshotImagePattern);
            // The comparisons are case-sensitive, so tags must match these names exactly. Snapshot
            // images are matched by pattern rather than by name.
            return string.Compare(tagStr, "Storyboard\\Name") == 0 ||
                string.Compare(tagStr, "Storyboard\\Number") == 0 ||
                string.Compare(tagStr, "Storyboard\\Description") == 0 ||
                string.Compare(tagStr, "Snapshot\\Name") == 0 ||
                string.Compare(tagStr, "Snapshot\\Number") == 0 ||
                string.Compare(tagStr, "Snapshot\\Description") == 0 ||
                string.Compare(tagStr, "Transition\\Description") == 0 ||
                string.Compare(tagStr, "PartsList") == 0 ||
                xmlPattern.IsMatch(tagStr) ||
                IsValidTransitionImageTag(tagStr, currentLanguage);
        }

        /// <summary>
        /// Returns true if the given tag is a valid 3D page tag
        /// </summary>
        public static bool IsValid3DTag(string tagStr)
        {
            return string.Compare(tagStr, "Model") == 0;
        }

        /// <summary>
        /// Returns true if the given tag is a valid 2D transition image tag.
        /// i.e. has a transition time between 0 (inclusive) and 1 (inclusive).
        /// </summary>
        public static bool IsValidTransitionImageTag(string tagStr, System.Globalization.CultureInfo currentLanguage)
        {
            Regex xmlPattern = new Regex(Statics.TransitionImagePattern);
            if (xmlPattern.IsMatch(tagStr))
            {
                // The match is taken again to reach the named "time" group, which the pattern must
                // define.
                var match = xmlPattern.Match(tagStr);
                var transitionTime = 0.0;
                // A null culture falls back to the current localization culture. The 3D path
                // passes null here.
                if (currentLanguage == null)
                    currentLanguage = LocalizationUtils.CurrentCulture;
                // The time is read with the given culture's number format, so the decimal
                // separator follows that language.
                double.TryParse(match.Groups["time"].Value, System.Globalization.NumberStyles.Number, currentLanguage.NumberFormat, out transitionTime);
                // Both ends are inclusive, so times of exactly 0 and exactly 1 are accepted.
                return !(transitionTime < 0) && !(1 < transitionTime);
            }
            return false;
        }
    }
}
