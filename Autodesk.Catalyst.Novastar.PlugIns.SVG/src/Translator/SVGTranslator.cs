using System;

using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Properties;
using InventorOnlyModule;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Translator
{
    /// <summary>
    /// SVG translator for exporting to SVG format
    /// </summary>
    public class SVGTranslator : ITranslator, ITranslatorExport
    {
        /// <summary>
        /// Called by the driver when the plugin module dll just loaded,
        /// plugin should init the PlugIn state here
        /// </summary>
        /// <param name="application"></param>
        public void OnActivate(IApplication application)
        {
            // Stays null if the host application is not this Application type, and Export passes
            // it to SVGExporter as it is.
            mApplication = application as Application;

            // Start the geometry library.
            SVGSupportUtil.StartupASM();
        }

        /// <summary>
        /// Called by the driver when the plugin is ready to unload,
        /// cleanup the plugin state here.
        /// </summary>
        public void OnDeactivate()
        {
            // Shut down the geometry library.
            SVGSupportUtil.ShutdownASM();
        }

        /// <summary>
        /// Provides option flags to specify the caller of what we can do
        /// </summary>
        public TranslatorCapabilities Capabilities
        {
            // Only export is advertised, which matches the null returned for open, save, import
            // and update.
            get { return TranslatorCapabilities.CanExport; }
        }

        /// <summary>
        /// GUID based identifier of this plugin,
        /// the string representation of GUID should be CAPITAL.
        /// </summary>
        public string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.SVG.UniqueIdentifier; }
        }

        /// <summary>
        /// The display string of supported file type,
        /// it is displayed in a combo box of file save/open dialog
        /// </summary>
        public string FileFilterDescription
        {
            // The extension hint is appended directly to the resource text with no separator added
            // here.
            get { return String.Concat(Resources.TranslatorFilter, "(*.SVG)"); }
        }

        /// <summary>
        /// Specifides the supported file type by this plugin,
        /// the return value is used to filter the file based on the file extension
        /// </summary>
        public string FileFilterExtensions
        {
            get { return "*.SVG"; }
        }

        /// <summary>
        /// Returns the object which implement ITranslatorOpen interface.
        /// If we don't support this flag, return null.
        /// </summary>
        public ITranslatorOpen TranslatorForOpen
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the object which implement ITranslatorSave interface.
        /// If we don't support this flag, return null.
        /// </summary>
        public ITranslatorSave TranslatorForSave
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the object which implement ITranslatorImport interface.
        /// If we don't support this flag, return null.
        /// </summary>
        public ITranslatorImport TranslatorForImport
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the object which implement ITranslatorExport interface.
        /// If we don't support this flag, return null.
        /// </summary>
        public ITranslatorExport TranslatorForExport
        {
            // This class is its own export handler, which matches the CanExport capability.
            get { return this; }
        }

        /// <summary>
        /// Returns the object which implement ITranslatorUpdate interface.
        /// If we don't support this flag, return null.
        /// </summary>
        public ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }

        /// <summary>
        /// Create export option object which implement the TranslatorExportOptions interface
        /// </summary>
        public TranslatorExportOptions CreateExportOptions()
        {
            // Each call returns fresh options; the read, write and display methods below leave
            // them unchanged.
            return new SVGTranslatorExportOptions();
        }

        /// <summary>
        /// Read the various options specific to translator from permanent storage.
        /// Just read our options, our globle option manager will read common options.
        /// </summary>
        public void ReadExportOptions(TranslatorExportOptions options)
        {
        }

        /// <summary>
        /// Save the specific options into persistent storage.
        /// Just save our options, our globle option manager will save common options.
        /// </summary>
        public void WriteExportOptions(TranslatorExportOptions options)
        {
        }

        /// <summary>
        ///  Display Option Dialog
        /// </summary>
        public void DisplayExportOptions(TranslatorExportOptions options)
        {
        }

        /// <summary>
        /// Export the sketch toward SVG
        /// </summary>
        public TranslatorExportResults Export(TranslatorExportOptions options)
        {
            // Set initial status
            TranslatorExportResults v_Results = new TranslatorExportResults(false);

            SVGExporter v_exporter = new SVGExporter(mApplication, options);

            // Only the boolean outcome is reported; the results carry no detail about a failure.
            bool v_Status = v_exporter.Export();

            v_Results.Succeeded = v_Status;
            return v_Results;
        }

        private Application mApplication;
    }
}
