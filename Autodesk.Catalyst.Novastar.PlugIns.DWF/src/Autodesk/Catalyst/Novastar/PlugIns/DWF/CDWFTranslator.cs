/*
 * Connects the host application's translator framework to DWF and DWFX files. It declares support
 * for open, import, export and thumbnail retrieval, passes open and import work to CDWFImporter,
 * passes export work to CDWFExporter, and reads thumbnails directly from the package. OnActivate
 * must run first, because it stores the application that every importer and exporter is built
 * with. Open options are created as CDWFTranslatorOpenOptions, checked against the file system by
 * ReadOpenOptions and filled from a reused dialog by DisplayOpenOptions before Open uses them.
 */
using System.Windows.Forms;
using System.IO;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWF
{
    public class CDWFTranslator : ITranslator, ITranslatorOpen, ITranslatorSave, 
        ITranslatorImport, ITranslatorExport, ITranslatorRetrieveThumbnail 
    {
        #region ITranslator
        public virtual string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWF.UniqueIdentifier; }
        }
        public virtual void OnActivate(IApplication application)
        {
            // The as cast leaves m_application null when the host passes an IApplication that is
            // not an Application, and later importers and exporters receive that null as it is.
            m_application = application as Application;
        }
        public virtual void OnDeactivate() { }
        public virtual TranslatorCapabilities Capabilities
        {
            get
            {
                // Save is absent from these flags, which matches TranslatorForSave returning null,
                // even though Save and its option members are implemented below.
                return
                    TranslatorCapabilities.Open |
                    TranslatorCapabilities.Import |
                    TranslatorCapabilities.Export |
                    TranslatorCapabilities.RetrieveThumbnail;
            }
        }
        public virtual string FileFilterDescription
        {
            get { return "DWF Files (*.dwf;*.dwfx)"; }
        }
        public virtual string FileFilterExtensions
        {
            // Holds the same patterns as the description string, separated by semicolons, so both
            // .dwf and .dwfx files match.
            get { return "*.dwf;*.dwfx"; }
        }
        public virtual ITranslatorOpen TranslatorForOpen
        {
            get { return this; }
        }
        public virtual ITranslatorSave TranslatorForSave
        {
            get { return null; }
        }
        public virtual ITranslatorImport TranslatorForImport
        {
            get { return this; }
        }
        public virtual ITranslatorExport TranslatorForExport
        {
            get { return this; }
        }
        public virtual ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }


        /// <summary>
        /// OptionsDialog creates this lazily and then keeps it for the life of the translator, so
        /// settings left in the dialog by one DisplayOpenOptions call are still there when it is
        /// shown again.
        /// </summary>
        DWFOptionsForm m_optionsDlg;
        public virtual DWFOptionsForm OptionsDialog
        {
            get
            {
                if (null == m_optionsDlg)
                {
                    m_optionsDlg = new DWFOptionsForm();
                }

                return m_optionsDlg;
            }
        }

        #endregion

        #region options dialog related
        public virtual TranslatorOpenOptions CreateOpenOptions()
        {
            return new CDWFTranslatorOpenOptions();
        }
        public virtual void ReadOpenOptions(TranslatorOpenOptions options) 
        {
            if (null != options)
            {
                string filename = options.FileName;
                // For example, a path to an existing file gets Primary and a missing one gets
                // None. A null options object is skipped without an exception.
                if (File.Exists(filename))
                    options.OpenFlags = TranslatorOpenFlags.Primary;
                else
                    options.OpenFlags = TranslatorOpenFlags.None;
            }

            return;
        }

        public virtual void WriteOpenOptions(TranslatorOpenOptions options) 
        {
            return;
        }

        public virtual void DisplayOpenOptions(TranslatorOpenOptions options) 
        {
            // Options of the base type, such as ones not made by CreateOpenOptions, are ignored,
            // because the dialog values fit only the DWF-specific properties.
            if (options is CDWFTranslatorOpenOptions)
            {
                CDWFTranslatorOpenOptions dwfOptions = options as CDWFTranslatorOpenOptions;
                DWFOptionsForm dlg = OptionsDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;

                // Only an OK result copies the three dialog values, so cancelling leaves the
                // options exactly as they were.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    dwfOptions.IsImportViews = dlg.IsImportViews;
                    dwfOptions.IsImportAnimations = dlg.IsImportAnimations;
                    dwfOptions.ImportStructuredBOMView = dlg.IsImportStructuredBOMView;
                }
            }

            return;
        }
        #endregion options dialog related

        #region ***************** Open ******************/

        public virtual TranslatorOpenResults Open(TranslatorOpenOptions options) 
        {
            TranslatorOpenResults results = new TranslatorOpenResults(false);
            CDWFImporter importer = null;
            
            // The importer writes into results as it runs, and it is disposed when the block ends,
            // after the failure cleanup below.
            using (importer = new CDWFImporter(m_application, options, results))
            {
                importer.Import();
                // On failure, every Document the importer already added is closed and the list is
                // emptied, so the caller gets a failed result with no half-loaded documents left
                // open. Entries that are not Document instances are removed from the list without
                // being closed.
                if (!results.Succeeded)
                {
                    foreach (IDocument document in results.Documents)
                    {
                        Document doc = document as Document;
                        if (null != doc)
                            doc.Close();
                    }
                    results.Documents.Clear();
                }
            }

            return results;
        }

        #endregion ***************** Open ******************/

        #region ***************** Save ******************/

        public virtual TranslatorSaveOptions CreateSaveOptions()
        {
            return new TranslatorSaveOptions();
        }
        public virtual void ReadSaveOptions(TranslatorSaveOptions options)
        {
            return;
        }
        public virtual void WriteSaveOptions(TranslatorSaveOptions options)
        {
            return;
        }
        public virtual void DisplaySaveOptions(TranslatorSaveOptions options)
        {
            return;
        }

        public virtual TranslatorSaveResults Save(TranslatorSaveOptions options) 
        {
            TranslatorSaveResults results = new TranslatorSaveResults(false);

            // Unlike in Export, the Boolean from exporter.Export is not read here, so the returned
            // results keep the value passed to their constructor.
            using (CDWFExporter exporter = new CDWFExporter(m_application, options))
            {
                exporter.Export();
            }

            return results;
        }

        #endregion ***************** Save ******************/

        #region ***************** Import ******************/

        public virtual TranslatorImportOptions CreateImportOptions()
        {
            return new TranslatorImportOptions();
        }
        public virtual void ReadImportOptions(TranslatorImportOptions options)
        {
            return;
        }
        public virtual void WriteImportOptions(TranslatorImportOptions options)
        {
            return;
        }
        public virtual void DisplayImportOptions(TranslatorImportOptions options)
        {
            return;
        }

        public virtual TranslatorImportResults Import(TranslatorImportOptions options)
        {
            TranslatorImportResults results = new TranslatorImportResults(false);
            CDWFImporter importer = null;

            // Unlike Open, this closes no documents when the import fails, and whatever the
            // importer placed in results is returned unchanged.
            using (importer = new CDWFImporter(m_application, options, results))
            {
                importer.Import();
            }

            return results;
        }
        #endregion ***************** Import ******************/

        #region ***************** Export ******************/
        public virtual TranslatorExportOptions CreateExportOptions()
        {
            return new CDWFTranslatorExportOptions();
        }
        public virtual void ReadExportOptions(TranslatorExportOptions options)
        {
            return;
        }
        public virtual void WriteExportOptions(TranslatorExportOptions options) 
        {
            return;
        }
        public virtual void DisplayExportOptions(TranslatorExportOptions options)
        {
            return;
        }
        public virtual TranslatorExportResults Export(TranslatorExportOptions options)
        {
            TranslatorExportResults results = new TranslatorExportResults(false);
            CDWFExporter exporter = null;
            
            using (exporter = new CDWFExporter(m_application, options))
            {
                // Succeeded copies the exporter's own Boolean, so a false from Export reaches the
                // caller as a failed result.
                bool ret = exporter.Export();
                results.Succeeded = ret;
            }

            return results;
        }

        #endregion ***************** Export ******************/

        #region ***************** Thumbnail ******************/

        /// <summary>
        /// The first view picture the package holds; null when it holds none or is no package.
        /// </summary>
        public virtual System.Drawing.Image RetrieveThumbnail(string fullPathName)
        {
            try
            {
                // Sections are walked in package order, and the nested loops stop at the first
                // resource with the thumbnail role in any section, so later thumbnails are never
                // read.
                foreach (DWFToolkit.DWFSection section in new DWFToolkit.DWFPackageReader(fullPathName).GetSections())
                {
                    foreach (DWFToolkit.DWFResource resource in section.FindResourcesByRole(DWFToolkit.DWFResource.RoleThumbnail))
                    {
                        // The resource content is decoded as base64 text, and the bytes go through
                        // a MemoryStream into Image.FromStream, which detects the image format
                        // itself.
                        return System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(resource.Content)));
                    }
                }
            }
            catch (DWFToolkit.DWFException)
            {
            }
            // Reached when no section has a thumbnail resource or the toolkit throws a
            // DWFException. Other exceptions, such as a FormatException from the base64 decoding
            // or an ArgumentException from image loading, are not caught and propagate.
            return null;
        }

        #endregion ***************** Thumbnail ******************/

        /// <summary>
        /// Set only by OnActivate and passed to every CDWFImporter and CDWFExporter this class
        /// creates.
        /// </summary>
        Application m_application;
   }
}
