/*
 * Wraps an application and an illustration document, and turns one named block of a file into a 2D
 * view asset. Translate2DGeometry asks the given translator for the block's view data. Only when
 * that data is a ViewDataModel does it build a View2DAsset, bound to the document under a key made
 * from the file path and block name. It then points the model back at that asset. The sheet and
 * component definition properties are read from the document's active sheet on every access, so
 * they follow whichever sheet is active at the time.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    public class OperationsFor2D
    {
        public OperationsFor2D(Application application, IllustrationDocument topDoc)
        {
            PublisherApp = application;
            PublisherDoc = topDoc;
        }

        public Application PublisherApp { get; private set; }
        public IllustrationDocument PublisherDoc { get; private set; }

        /// <summary>
        /// Uses an as cast, so this gives null rather than throwing when the active sheet is not an
        /// IllustrationSheet.
        /// </summary>
        public IllustrationSheet PublisherSheet
        {
            get
            {
                return PublisherDoc.ActiveSheet as IllustrationSheet;
            }
        }

        /// <summary>
        /// Throws NullReferenceException when PublisherSheet is null, because Model is then read
        /// from a null sheet.
        /// </summary>
        public ComponentDefinition ComponentDef
        {
            get { return PublisherSheet.Model.ComponentDefinition; }
        }
        #region Assets Event
        private void AssetEvents_OnBlockAssetInserted(AssetsEventContext context)
        {
            var timing = context.Timing;
        }
        #endregion

        /// <summary>
        /// Returns null when the translator yields anything other than a ViewDataModel, null
        /// included, so callers must check the result.
        /// </summary>
        public View2DAsset Translate2DGeometry(Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorExtension translator, string filePath, string blockName)
        {
            var currentAsset = (View2DAsset)null;

            var translatordata = translator.TranslateView(filePath, blockName);
            if (translatordata is ViewDataModel)
            {
                var linkName = ViewBlockData.BuildKeyString(filePath, blockName);
            
                var viewDataModel = translatordata as ViewDataModel;
                currentAsset = new View2DAsset(PublisherDoc, viewDataModel, linkName, filePath);
                // Links the model to its new asset so that the data and the asset refer to each
                // other.
                viewDataModel.Parent = currentAsset;            
            }
            
            return currentAsset;
        }        
    }
}
