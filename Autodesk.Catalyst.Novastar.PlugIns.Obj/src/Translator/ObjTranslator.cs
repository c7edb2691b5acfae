/*
 * Registers an OBJ translator that advertises only the Open capability and hands itself out as the
 * open handler. Open wraps the importer: it passes along the application captured in OnActivate
 * and copies the importer's boolean into Succeeded. The import interface is implemented, but
 * TranslatorForImport returns null and Import returns a failed result without reading anything.
 * All option read, write and display methods are empty.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.PlugIns.Obj.Common;
using Autodesk.Catalyst.Novastar.PlugIns.Obj.Objects;
namespace Autodesk.Catalyst.Novastar.PlugIns.Obj.Translator
{
    internal class ObjTranslator : ITranslator, ITranslatorOpen, ITranslatorImport
    {
        private Application mApplication;

        public ObjTranslator()
        {
        }

        #region ITranslator接口实现
        public void OnActivate(IApplication application)
        {
            // The as-cast stores null if the host is not an Application, and that value is passed
            // unchanged to the importer.
            mApplication = application as Application;
        }

        public void OnDeactivate()
        {

        }

        public TranslatorCapabilities Capabilities
        {
            // Only Open is advertised; TranslatorForExport returns null and no export code exists
            // in this class.
            get { return (TranslatorCapabilities.Open); }
        }

        //得到Translator的ID
        public string UniqueIdentifier
        {
            get
            {
                // The identifier comes from the shared translator names table rather than being
                // defined here.
                return Autodesk.Catalyst.Components.Interfaces.Names.Translators.OBJ.UniqueIdentifier;
            }
        }

        public string FileFilterDescription
        {
            // The filter text is the resource string followed by " (*.obj)", paired with the
            // single extension below.
            get { return Properties.Resources.TranslatorFilter + " (*.obj)"; }
        }

        public string FileFilterExtensions
        {
            get { return "*.obj"; }
        }
        #endregion
        #region ITranslator's Translators
        public ITranslatorOpen TranslatorForOpen
        {
            // Only opening returns a handler, this same instance. Every other kind returns null.
            get { return this; }
        }

        public ITranslatorSave TranslatorForSave
        {
            get { return null; }
        }

        public ITranslatorImport TranslatorForImport
        {
            get { return null; }
        }

        public ITranslatorExport TranslatorForExport
        {
            get { return null; }
        }

        public ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }
        #endregion

        #region ITranslatorOpen接口实现
        public TranslatorOpenOptions CreateOpenOptions()
        {
            // Plain default options are returned. The read, write and display methods leave them
            // untouched, so the translator has no settings of its own.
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

        #endregion
        #region ITranslatorImport接口实现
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
            // The result is built as failed, and no file is read.
            TranslatorImportResults results = new TranslatorImportResults(false);
            return results;
        }
        #endregion

        //Translator 入口
        public TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            // Results start as failed and are overwritten with the importer's return value. The
            // importer catches its own exceptions, so errors show up here as false.
            TranslatorOpenResults results = new TranslatorOpenResults(false);

            //视图Obj文件导入
            ObjImporter imp = new ObjImporter(mApplication, options, results);
            results.Succeeded = imp.Import();

            return results;
        }
    }
}
