using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects
{
    /// <summary>
    /// The web-specific options: the folder the web package is written to.
    /// </summary>
    public class WebPublishOptions : PublishOptions
    {
        public string OutputDirectory { get; set; }
    }

    /// <summary>
    /// Publisher for the web target: the scene and its page through the web translator, into the
    /// options' folder.
    /// </summary>
    public class WebPublisher : Publisher
    {
        public WebPublisher(Application application) :
            base(application)
        {
        }

        public override string UniqueIdentifier { get { return Globals.WebPublisher; } }

        /// <summary>
        /// A failed export throws.
        /// </summary>
        protected override void OnPublish(PublishOptions options)
        {
            WebPublishOptions webOptions = options as WebPublishOptions;
            if (webOptions == null)
            {
                return;
            }
            Translator translator = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.WebO3D.UniqueIdentifier];
            CWebO3DTranslatorExportOptions exportOptions = (CWebO3DTranslatorExportOptions)translator.CreateExportOptions();
            exportOptions.Document = ActiveDocument;
            exportOptions.PublishObject = webOptions.PublishContent == ContentType.CurrentSnapshot ? PublishContent.Snapshot
                : webOptions.PublishContent == ContentType.CurrentStoryboard ? PublishContent.Storyboard : PublishContent.Document;
            exportOptions.OutputDirectory = webOptions.OutputDirectory;
            if (!translator.Export(exportOptions).Succeeded)
            {
                throw new InvalidOperationException(PlugIn.Resources.GetString("WebPublisherType"));
            }
        }
    }
}
