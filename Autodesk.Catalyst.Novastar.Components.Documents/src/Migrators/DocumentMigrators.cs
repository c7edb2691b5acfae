using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Migrators
{
    /// <summary>
    /// Older documents kept the shade and edge look of the parts as attributes of their scene
    /// nodes. These are dropped, and the nodes take their look again from the parts' rendering
    /// styles.
    /// </summary>
    public class RenderingStyleMigrator : Migrator
    {
        public static RenderingStyleMigrator Instance = new RenderingStyleMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            IllustrationDocument document = storageObject as IllustrationDocument;
            if (document == null)
                return;
            foreach (ModelSheet sheet in document.Sheets.OfType<ModelSheet>())
            {
                if (sheet.Scene != null && sheet.Scene.TopNode != null)
                    Strip(sheet.Scene.TopNode);
            }
        }

        private static void Strip(Node node)
        {
            ComponentInstance instance = node.UserData as ComponentInstance;
            if (instance != null)
            {
                node.Attributes.Remove(Attribute.AttributeTypes.RenderStyle);
                if (instance.GraphicsFactory != null)
                    instance.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(instance), UpdateFlags.Appearance));
            }
            Group group = node as Group;
            if (group != null)
            {
                foreach (Node child in group.ToList())
                    Strip(child);
            }
        }
    }

    /// <summary>
    /// Older documents kept the id of an inserted document only on the graphics of its model; the
    /// document asset keeps it now, as the id of the inserted document's storage.
    /// </summary>
    public class DocumentAssetMigrator : Migrator
    {
        public static DocumentAssetMigrator Instance = new DocumentAssetMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            IllustrationDocument document = storageObject as IllustrationDocument;
            if (document == null)
                return;
            foreach (DocumentAsset asset in document.Assets.OfType<DocumentAsset>())
            {
                if (string.IsNullOrEmpty(asset.Id) && asset.Asset != null)
                    asset.Id = asset.Asset._StorageProvider.UniqueIdentifier.ToString();
            }
        }
    }

    /// <summary>
    /// Images of older documents are keyed afresh by the hash of their pixels, so that an image
    /// is found by its picture; images with the same picture become one, which keeps the users of
    /// both.
    /// </summary>
    public class ImageAssetMigrator : Migrator
    {
        public static ImageAssetMigrator Instance = new ImageAssetMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            IllustrationDocument document = storageObject as IllustrationDocument;
            if (document == null)
                return;
            Dictionary<string, ImageAsset> byHash = new Dictionary<string, ImageAsset>();
            foreach (ImageAsset image in document.GetKeyAssetArray<ImageAsset>())
            {
                if (image.Texture == null)
                    continue;
                string hash = ImageAsset.GetHash(image.Texture);
                ImageAsset kept;
                if (byHash.TryGetValue(hash, out kept))
                {
                    foreach (StorageObject dependant in image.GetDependants<StorageObject>())
                        kept.AddInstance(dependant);
                    document.Assets.Remove(image);
                    continue;
                }
                image.Key = hash;
                byHash.Add(hash, image);
            }
        }
    }
}
