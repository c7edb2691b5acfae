/*
 * Raises the asset events of one illustration document and defines the context each event hands to
 * its handlers. Code that changes the document's assets calls a Fire method, which passes the
 * context it is given to every handler subscribed to the matching event. Each context class hands
 * the document's Application, the sender, the timing and the document itself to EventContext, and
 * adds only the asset data of its own event.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Events
{
    /// <summary>
    /// The asset events of one illustration document: assets added, removed, updated or imported,
    /// and the model of a document asset placed in the illustration.
    /// </summary>
    public class AssetEvents
    {
        /// <summary>
        /// Set once by the constructor; the Document property only reads it.
        /// </summary>
        private IllustrationDocument mDocument;

        public AssetEvents(IllustrationDocument document)
        {
            mDocument = document;
        }

        public IllustrationDocument Document
        {
            get { return mDocument; }
        }

        public event AssetEventHandler OnAssetAdded;
        public event AssetEventHandler OnAssetRemoved;
        public event AssetEventHandler OnAssetUpdated;
        public event AssetsEventHandler OnImportedAssets;
        public event DocumentAssetInstanceEventHandler OnDocumentAssetInstanceInserted;

        /// <summary>
        /// With no subscriber the call does nothing. Handlers run synchronously, in the order they
        /// subscribed; one that throws stops those after it, and the exception reaches the caller
        /// of the Fire method. The other Fire methods behave the same way.
        /// </summary>
        public void FireAssetAdded(AssetEventContext context)
        {
            if (OnAssetAdded != null)
                OnAssetAdded(context);
        }

        public void FireAssetRemoved(AssetEventContext context)
        {
            if (OnAssetRemoved != null)
                OnAssetRemoved(context);
        }

        public void FireAssetUpdated(AssetEventContext context)
        {
            if (OnAssetUpdated != null)
                OnAssetUpdated(context);
        }

        public void FireImportedAssets(AssetsEventContext context)
        {
            if (OnImportedAssets != null)
                OnImportedAssets(context);
        }

        public void FireDocumentAssetInstanceInserted(DocumentAssetInstanceEventContext context)
        {
            if (OnDocumentAssetInstanceInserted != null)
                OnDocumentAssetInstanceInserted(context);
        }
    }

    /// <summary>
    /// One asset added, removed or updated.
    /// </summary>
    public class AssetEventContext : EventContext
    {
        private Asset mAsset;

        /// <summary>
        /// document must not be null, since its Application is read for the base call before the
        /// body runs; timing is handed to EventContext unchanged.
        /// </summary>
        public AssetEventContext(IllustrationDocument document, object sender, Asset asset, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mAsset = asset;
        }

        public Asset Asset
        {
            get { return mAsset; }
        }
    }

    /// <summary>
    /// Assets of a document changed together, as when a document's assets are imported.
    /// </summary>
    public class AssetsEventContext : EventContext
    {
        /// <summary>
        /// Carries no list of assets: handlers get only the document, the sender and the timing,
        /// and must read the assets from the document themselves.
        /// </summary>
        public AssetsEventContext(IllustrationDocument document, object sender, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
        }
    }

    /// <summary>
    /// The model of a document asset placed as an instance: before, the instance is null.
    /// </summary>
    public class DocumentAssetInstanceEventContext : EventContext
    {
        private ComponentDefinition mComponentDefinition;
        private ComponentInstance mComponentInstance;
        private DocumentAsset mDocumentAsset;

        /// <summary>
        /// The three asset values are stored as given, nulls included; only document is read here,
        /// so a null document throws.
        /// </summary>
        public DocumentAssetInstanceEventContext(IllustrationDocument document, object sender, ComponentDefinition componentDefinition,
            ComponentInstance componentInstance, DocumentAsset documentAsset, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mComponentDefinition = componentDefinition;
            mComponentInstance = componentInstance;
            mDocumentAsset = documentAsset;
        }

        public ComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        public ComponentInstance ComponentInstance
        {
            get { return mComponentInstance; }
        }

        public DocumentAsset DocumentAsset
        {
            get { return mDocumentAsset; }
        }
    }
}
