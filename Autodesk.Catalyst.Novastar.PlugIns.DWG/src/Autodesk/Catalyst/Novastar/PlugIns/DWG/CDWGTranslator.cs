using System;
using System.IO;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using RealDWG;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// Opens a drawing through the DWG library: its model space, or one of its layouts (views), as
    /// components, with its blocks kept as shared definitions or laid out in place; and reads one
    /// view of it as the 2D view data that the 2D view plug-in shows.
    /// </summary>
    public class CDWGTranslator : ITranslator, ITranslatorOpen, ITranslatorExtension
    {
        private Application mApplication;

        #region ITranslator

        public void OnActivate(IApplication application)
        {
            mApplication = application as Application;
        }

        public void OnDeactivate()
        {
        }

        public string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier; }
        }

        public TranslatorCapabilities Capabilities
        {
            get { return TranslatorCapabilities.FileOpen2D | TranslatorCapabilities.FileOpen3D; }
        }

        public string FileFilterDescription
        {
            get { return "DWG Files (*.dwg)"; }
        }

        public string FileFilterExtensions
        {
            get { return "*.dwg"; }
        }

        public ITranslatorOpen TranslatorForOpen
        {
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

        #region ITranslatorOpen

        public TranslatorOpenOptions CreateOpenOptions()
        {
            return new CDWGTranslatorOpenOptions();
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

        /// <summary>
        /// Reads the view named by the options (the model space when none is named) into a new
        /// illustration, or, opened hidden, into the active one's asset.
        /// </summary>
        public TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            TranslatorOpenResults results = new TranslatorOpenResults(false);
            CDWGTranslatorOpenOptions dwgOptions = options as CDWGTranslatorOpenOptions ?? new CDWGTranslatorOpenOptions();
            TranslatorContext context = new TranslatorContext(mApplication, options, results);
            try
            {
                DwgDatabase database = DwgDatabase.Read(options.FileName);
                DwgBlock block = CDwgImporter.FindViewBlock(database, options.ViewName);
                if (block == null)
                {
                    context.ReportNoGeometryError();
                    return results;
                }

                context.BeginTranslation();
                CDwgImporter importer = new CDwgImporter(context, database, dwgOptions.UseBlocks);
                bool imported = importer.Import(block, context.GetCurrentComponentDefinition());
                // The drawing and the time it was written then, against which its file status is checked.
                ModelSpaceInformation information = new ModelSpaceInformation(context.GetCurrentComponentDefinition()._StorageProvider);
                information.FullFileName = options.FileName;
                information.SourceFileLastModifyTimeUtc = File.GetLastWriteTimeUtc(options.FileName).ToFileTimeUtc();
                context.GetCurrentComponentDefinition().ProviderInformation = information;
                if (!imported)
                {
                    context.ReportNoGeometryError();
                }
                context.EndTranslation();
                context.GetEmbedDoc().ProcessOverrides();
                results.Succeeded = imported;
            }
            catch (Exception ex)
            {
                OutcomeManager.Instance.AddExceptioin(ex);
            }
            finally
            {
                context.Dispose();
            }
            return results;
        }

        #endregion

        #region ITranslatorExtension

        public object CustomTranslation(CustomTranslationArguments args)
        {
            return null;
        }

        /// <summary>
        /// The 2D view data of the named view (a layout or a block) of the drawing, kept by the
        /// active document; null when the drawing has no such view.
        /// </summary>
        public object TranslateView(string file, string viewName)
        {
            Document document = mApplication.ActiveDocument;
            DwgDatabase database = DwgDatabase.Read(file);
            return CDwgImporter.ReadView(document._StorageProvider, database, file, viewName);
        }

        /// <summary>
        /// For an import of views, the names of the drawing's views, each then opened in turn;
        /// otherwise null, and the drawing is opened once.
        /// </summary>
        public object CustomProcessingOfOptions(TranslatorOpenOptions options)
        {
            CDWGTranslatorOpenOptions dwgOptions = options as CDWGTranslatorOpenOptions;
            if (dwgOptions == null || !dwgOptions.IsImportViews)
            {
                return null;
            }
            try
            {
                return DwgDatabase.Read(options.FileName).Layouts.Select(layout => layout.Name).ToArray();
            }
            catch (Exception ex)
            {
                OutcomeManager.Instance.AddExceptioin(ex);
                return null;
            }
        }

        #endregion
    }
}
