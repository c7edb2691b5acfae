using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
    public partial class CWebO3DTranslator
    {
        /// <summary>
        /// The web package of the document, by the web options only.
        /// </summary>
        private static bool ExportWebO3DTranslatorDesign(CFireflyPublish publish, TranslatorExportOptions options)
        {
            CWebO3DTranslatorExportOptions webOptions = options as CWebO3DTranslatorExportOptions;
            return webOptions != null && publish.ExportWebO3D(webOptions);
        }
    }
}
