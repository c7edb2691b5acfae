/*
 * Creates a sandwich image from two selected image labels. The command is enabled only with
 * exactly two selected; the first in selection order is the overlay and the second the underlay.
 * It finds or creates a composite asset keyed by both images' hashes, then adds a new sandwich
 * image to the overlay's owner in one undoable transaction. The two source images stay in place.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands
{
    /// <summary>
    /// Makes a composite asset of the two selected images, the first the overlay and the second
    /// the underlay, and places a sandwich image of it where the overlay image is.
    /// </summary>
    class CommandCreateSandwich : CommandForModel
    {
        public CommandCreateSandwich(Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandOverlayUnderlayText;
        }

        public override string UniqueIdentifier
        {
            get { return Plugin.Globals.CommandCreateSandwich; }
        }

        public override bool Enabled
        {
            get { return base.Enabled && ModelDocument is IllustrationDocument && SelectedImages().Count == 2; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Collects only the image labels in the selection, in the selection set's order. Other
        /// selected objects are skipped, and an absent document or selection gives an empty list.
        /// </summary>
        private List<ImageLabel> SelectedImages()
        {
            List<ImageLabel> images = new List<ImageLabel>();
            if (ModelDocument != null && ModelDocument.SelectionSet != null)
            {
                foreach (TypedPathedObject<object, object> selected in ModelDocument.SelectionSet)
                {
                    ImageLabel image = selected.Object as ImageLabel;
                    if (image != null)
                        images.Add(image);
                }
            }
            return images;
        }

        protected override void OnExecute()
        {
            // Rechecked here, so the cast and the two index reads below always find an
            // illustration document and exactly two images.
            if (!Enabled)
                return;

            IllustrationDocument document = (IllustrationDocument)ModelDocument;
            List<ImageLabel> images = SelectedImages();
            ImageLabel overlay = images[0];
            ImageLabel underlay = images[1];
            // The key joins the overlay's hash to the underlay's. The same pair in the same order
            // reuses one asset, while swapping their order gives a different key and a new asset.
            string key = ImageAsset.GetHash(overlay.GetTexture()) + ImageAsset.GetHash(underlay.GetTexture());
            // The factory runs only when no asset is stored under the key. Its name passes through
            // ImageAsset.ValidateName first.
            SandwichAsset asset = document.GetOrCreateKeyedDocumentAsset(key,
                () => new SandwichAsset(document, ImageAsset.ValidateName(document, Properties.Resources.OverlayUnderlayDefaultName),
                    Properties.Resources.CommandOverlayUnderlayDescription, key, overlay.GetTexture().Bitmap, underlay.GetTexture().Bitmap), null);

            // The sandwich takes the overlay's owner and position, so it lands over the overlay
            // image.
            SandwichImage sandwich = new SandwichImage(overlay.Owner, overlay.Position, asset);
            TransactionManager manager = Application.TransactionManager;
            overlay.Owner.Annotations.Add(sandwich);
            TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, overlay.Owner.Annotations, sandwich);
            transaction.UserName = UserName;
            manager.StartTransaction(document, transaction);
            transaction.Commit();

            // Only the new sandwich is selected afterwards, which leaves the command disabled
            // until two images are selected again.
            document.SelectionSet.Clear();
            document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(sandwich));
            document.Draw();
        }
    }
}
