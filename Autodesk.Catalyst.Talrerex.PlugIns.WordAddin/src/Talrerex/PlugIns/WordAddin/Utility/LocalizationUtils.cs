using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Properties;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility
{
    public class LocalizationUtils
    {
        /// <summary>
        /// The add-in's text of that name in the current language.
        /// </summary>
        public static string GetLocalizedString(string name)
        {
            return Resources.ResourceManager.GetString(name, Resources.Culture);
        }
    }
}
