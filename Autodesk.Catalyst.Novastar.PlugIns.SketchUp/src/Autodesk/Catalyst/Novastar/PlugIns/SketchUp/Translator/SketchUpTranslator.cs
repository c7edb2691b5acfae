/*
 * Registers SketchUp (.skp) files with the application's translator framework and opens them by
 * handing the options and a fresh results object to SketchUpImporter. OnActivate must run before
 * Open, since it stores the application the importer writes into. Only opening does work: the
 * option hooks are empty, the save, import, export and update translator properties return null,
 * and Import creates its result with false without reading anything.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Novastar.PlugIns.SketchUp.Common;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchUp.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchUp.Translator
{
    public class SketchUpTranslator
        : ITranslator, ITranslatorOpen, ITranslatorImport
    {
        private Application mApplication = null;

        public SketchUpTranslator()
        {
        }

        public void OnActivate(IApplication application)
        {
            // The as-cast leaves mApplication null when the host passes an IApplication that is
            // not an Application.
            mApplication = ((application) as Application);
        }

        public void OnDeactivate()
        {
        }

        public TranslatorCapabilities Capabilities
        {
            get
            {
                return TranslatorCapabilities.TranslatorOpen
                    | TranslatorCapabilities.TranslatorImport;
            }
        }

        public string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Components.Interfaces.Names.Translators.SketchUp.UniqueIdentifier;
            }
        }

        public string FileFilterDescription
        {
            get
            {
                // The localized resource string with the extension pattern appended, matching
                // FileFilterExtensions.
                return Resources.TranslatorFilter + " (*.skp)";
            }
        }

        public string FileFilterExtensions
        {
            get
            {
                return "*.skp";
            }
        }

        public ITranslatorOpen TranslatorForOpen
        {
            get
            {
                // This object acts as its own open translator.
                return this;
            }
        }

        public ITranslatorSave TranslatorForSave
        {
            get
            {
                return null;
            }
        }

        public ITranslatorImport TranslatorForImport
        {
            get
            {
                return null;
            }
        }

        public ITranslatorExport TranslatorForExport
        {
            get
            {
                return null;
            }
        }

        public ITranslatorUpdate TranslatorForUpdate
        {
            get
            {
                return null;
            }
        }

        public TranslatorOpenOptions CreateOpenOptions()
        {
            return new TranslatorOpenOptions();
        }

        public void ReadOpenOptions(TranslatorOpenOptions options)
        {

        }

        public void WriteOpenOptions(TranslatorOpenOptions options)
        {
        }

        public void DisplayOpenOptions(TranslatorOpenOptions options)
        {
        }

        public TranslatorImportOptions CreateImportOptions()
        {
            return new TranslatorImportOptions();
        }

        public void ReadImportOptions(TranslatorImportOptions options)
        {
        }

        public void WriteImportOptions(TranslatorImportOptions options)
        {
        }

        public void DisplayImportOptions(TranslatorImportOptions options)
        {
        }

        public TranslatorImportResults Import(TranslatorImportOptions options)
        {
            // The options are ignored and the result is created with false.
            TranslatorImportResults results = new TranslatorImportResults(false);
            return results;
        }

        public TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            // The result starts as false and Succeeded is set from the importer's return value;
            // the same results object is also passed to the importer, which hands it to its
            // translation context.
            TranslatorOpenResults results = new TranslatorOpenResults(false);
            SketchUpImporter importer = new SketchUpImporter(mApplication, options, results);
            results.Succeeded = importer.Import();
            return results;
        }
    }
}
