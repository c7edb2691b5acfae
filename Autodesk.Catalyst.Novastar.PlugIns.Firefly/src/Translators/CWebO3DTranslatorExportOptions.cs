/*
 * Holds the settings for a web publish: what content to publish, defaulting to the active
 * document, and an output directory, alongside title, company and description fields. Dispose runs
 * the empty ReleaseNativeResources and suppresses finalization.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using System;

    public class CWebO3DTranslatorExportOptions : TranslatorExportOptions, IDisposable
    {
        private string mTitle;
        private string mCompany;
        private string mDescription;
        private string mOutputDirectory;
        private PublishContent mPublishContent;

        public CWebO3DTranslatorExportOptions()
        {
            this.mPublishContent = PublishContent.ActiveDocument;
        }

        private void ReleaseNativeResources()
        {
        }

        public PublishContent PublishObject
        {
            get
            {
                return this.mPublishContent;
            }
            set { this.mPublishContent = value; }
        }

        /// <summary>
        /// Stored as given; the setter does not check that the path exists or is non-null.
        /// </summary>
        public string OutputDirectory
        {
            get { return this.mOutputDirectory; }
            set { this.mOutputDirectory = value; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        /// <summary>
        /// Sealed, so subclasses can change cleanup only by overriding Dispose(bool).
        /// </summary>
        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
