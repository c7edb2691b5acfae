/*
 * Publishes the active document to the mobile format. OnPublish maps the mobile publish options
 * onto the mobile translator's export options and exports. It then copies the triangle and vertex
 * counts the export reports back into the publish options, and writes them with the title and
 * description into a meta.xml beside the temporary file. Last, the translator's export service
 * packs the temporary file, the thumbnail and meta.xml into the package file. Only
 * MobilePublishOptions are handled, and meta.xml exists only while packing.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Novastar.Components.Documents;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects
{
    /// <summary>
    /// Publisher for the mobile target: the scene through the mobile translator, packed as an .ipm.
    /// </summary>
    public class MobilePublisher : Publisher
    {
        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        int mCurrent = 0;

        // + ctor
        public MobilePublisher(Application application) :
            base(application)
        {
        }

        #region Implementation of Product Specific Overrides

        /// <summary>
        /// Publisher unique identifier
        /// </summary>
        public override string UniqueIdentifier { get { return Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Globals.MobilePublisher; } }
        
        #endregion

        /// <summary>
        /// Writes the mobile scene through the mobile translator to the options' temporary file, its
        /// size counted into the options, and packs it with its thumbnail and description into the
        /// .ipm: the local file, else one beside the scene. A failed export throws.
        /// </summary>
        protected override void OnPublish(PublishOptions options)
        {
            // Options of another type give no export and no error, so the caller sees a publish
            // that did nothing.
            MobilePublishOptions mobileOptions = options as MobilePublishOptions;
            if (mobileOptions == null)
            {
                return;
            }
            Translator translator = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.Mobile.UniqueIdentifier];
            CMobileTranslatorExportOptions exportOptions = (CMobileTranslatorExportOptions)translator.CreateExportOptions();
            exportOptions.Document = ActiveDocument;
            // Current snapshot maps to Snapshot and current storyboard to Storyboard. Every other
            // content type falls back to the whole Document.
            exportOptions.PublishObject = mobileOptions.PublishContent == ContentType.CurrentSnapshot ? PublishContent.Snapshot
                : mobileOptions.PublishContent == ContentType.CurrentStoryboard ? PublishContent.Storyboard : PublishContent.Document;
            exportOptions.TemporaryFile = mobileOptions.TemporaryFile;
            exportOptions.ThumbnailFile = mobileOptions.ThumbnailLocation;
            exportOptions.Title = mobileOptions.Title;
            exportOptions.Description = mobileOptions.Description;
            exportOptions.SaveLocal = mobileOptions.SaveLocal;
            exportOptions.LocalFile = mobileOptions.LocalFile;
            if (!translator.Export(exportOptions).Succeeded)
            {
                throw new InvalidOperationException(PlugIn.Resources.GetString("MobilePublisherType"));
            }
            // Read only after a successful export, since the translator fills these counts while
            // exporting; the meta data below takes them from the publish options.
            mobileOptions.NumberOfTriangles = exportOptions.NumberOfTriangles;
            mobileOptions.AbsoluteNumberOfTriangles = exportOptions.AbsoluteNumberOfTriangles;
            mobileOptions.SizeRawVertexData = exportOptions.SizeRawVertexData;

            // The meta file goes in the temporary file's folder, and that same folder is handed to
            // CreateIPM.
            string folder = Path.GetDirectoryName(mobileOptions.TemporaryFile);
            string meta = Path.Combine(folder, "meta.xml");
            // A null title or description is written as an empty attribute, because XAttribute
            // does not accept a null value.
            new XElement("IPM", new XElement("MetaData",
                new XAttribute("Title", mobileOptions.Title ?? string.Empty),
                new XAttribute("Description", mobileOptions.Description ?? string.Empty),
                new XAttribute("NumProtoTriangles", mobileOptions.AbsoluteNumberOfTriangles),
                new XAttribute("NumDrawTriangles", mobileOptions.NumberOfTriangles),
                new XAttribute("SizeRawVertexData", mobileOptions.SizeRawVertexData))).Save(meta);
            // With no local file chosen, the package goes beside the temporary file under its
            // name, so a temporary file scene.tmp gives scene.ipm. The path is stored back into
            // the options, so the caller can read where the package went.
            if (string.IsNullOrEmpty(mobileOptions.LocalFile))
            {
                mobileOptions.LocalFile = Path.ChangeExtension(mobileOptions.TemporaryFile, ".ipm");
            }
            try
            {
                ((IFireflyService)translator.ITranslator.TranslatorForExport).CreateIPM(folder, mobileOptions.LocalFile, mobileOptions.TemporaryFile, mobileOptions.ThumbnailLocation, meta);
            }
            finally
            {
                // Runs whether packing succeeds or throws, so no meta.xml is left behind.
                File.Delete(meta);
            }
        }
    }
}
