/*
 * Presents PDF as a translator that offers only explicit export: saving always reports failure,
 * and export hands the work to a 2D or 3D exporter chosen by the publish type in the options. The
 * application captured in OnActivate is passed to that exporter, so activation has to come before
 * Export. The options given to Export are expected to be the kind CreateExportOptions makes, since
 * the publish type is read through that type.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

using Autodesk.Catalyst.Novastar.PlugIns.PDF.Common;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF
{
    public class CPDFTranslator :
        ITranslator, ITranslatorSave, ITranslatorExport
    {
        /// <summary>
        /// Null until OnActivate runs, and also null if the application passed there is not an
        /// Application.
        /// </summary>
        private Application m_application = null;

        public CPDFTranslator()
        {
        }

        #region ITranslator Members

        public virtual string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.PDF.UniqueIdentifier; }
        }

        public virtual void OnActivate(IApplication application)
        {
            // Kept for Export, which gives it to whichever exporter it builds.
            m_application = application as Application;
        }

        public virtual void OnDeactivate()
        {
        }

        public virtual string FileFilterDescription
        {
            get { return "PDF (*.pdf)"; }
        }

        public virtual string FileFilterExtensions
        {
            get { return "*.pdf"; }
        }

        public virtual TranslatorCapabilities Capabilities
        {
            get
            {
                // Only explicit export is advertised, which matches Save reporting failure and the
                // save option methods doing nothing.
                return TranslatorCapabilities.CanExportExplicit;
            }
        }

        public virtual ITranslatorOpen TranslatorForOpen
        {
            get { return (ITranslatorOpen)this; }
        }

        public virtual ITranslatorSave TranslatorForSave
        {
            get { return null; }
        }

        public virtual ITranslatorImport TranslatorForImport
        {
            get { return (ITranslatorImport)this; }
        }

        public virtual ITranslatorExport TranslatorForExport
        {
            get { return this; }
        }

        public virtual ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }

        #endregion

        #region ITranslatorSave Members

        public virtual TranslatorSaveOptions CreateSaveOptions()
        {
            return new TranslatorSaveOptions();
        }

        public virtual void ReadSaveOptions(TranslatorSaveOptions options)
        {
        }

        public virtual void WriteSaveOptions(TranslatorSaveOptions options)
        {
        }

        public virtual void DisplaySaveOptions(TranslatorSaveOptions options)
        {
        }

        public virtual TranslatorSaveResults Save(TranslatorSaveOptions options)
        {
            // Results start as failed and are returned unchanged, so a save through this
            // translator never succeeds.
            TranslatorSaveResults results = new TranslatorSaveResults(false);
            return results;
        }

        #endregion

        #region ITranslatorExport Members

        public virtual TranslatorExportOptions CreateExportOptions()
        {
            // Export reads the publish type through this options type, so callers should pass
            // Export the options created here.
            return new Translator.CPDFTranslatorExportOptions();
        }

        public virtual void ReadExportOptions(TranslatorExportOptions options)
        {
        }

        public virtual void WriteExportOptions(TranslatorExportOptions options)
        {

        }

        public virtual void DisplayExportOptions(TranslatorExportOptions options)
        {

        }

        public virtual TranslatorExportResults Export(TranslatorExportOptions options)
        {
            TranslatorExportResults results = new TranslatorExportResults(false);
            CPDFExporter exporter = null;

            switch ((options as Translator.CPDFTranslatorExportOptions).PDFPublishType)
            {
                // Any publish type other than Publish3DPDF falls through to the 2D exporter.
                default:
                case Translator.PublishType.Publish2DPDF:
                    exporter = new PDF2DExporter(m_application, options);
                    break;

                case Translator.PublishType.Publish3DPDF:
                    exporter = new C3DPDFExporter(m_application, options);
                    break;
            }

            // The results start as failed, and only the exporter's return value sets whether the
            // export succeeded.
            results.Succeeded = exporter.Export();
            return results;
        }

        #endregion
    }

}
