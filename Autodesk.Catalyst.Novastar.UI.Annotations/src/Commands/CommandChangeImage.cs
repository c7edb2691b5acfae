/*
 * Lets the user pick an image file and puts it into the raster annotation the command was invoked
 * on. OnExecute loads the file into an in-memory bitmap and calls ChangeImageForRaster. Inside a
 * transaction, that method moves the annotation's reference from the asset keyed by the old
 * image's hash to one keyed by the new image's hash and sets the texture. It then refreshes
 * snapshots and regenerates the annotation's graphics through UpdateGraphics. Being public and
 * static, ChangeImageForRaster can also be called directly with a document and raster, without the
 * dialog.
 */
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.Transactions;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Util;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Image = System.Drawing.Image;
using System;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandChangeImage : CommandForModel
    {
        /// <summary>
        /// Seven localized labels, in the order of placeholders {0} to {6} in Filter.
        /// </summary>
        public static readonly string[] FilterFilenames =
            new[]
                {
                    Resources.FilterAllPictures,
                    Resources.FilterPng,
                    Resources.FilterBitmap,
                    Resources.FilterGif,
                    Resources.FilterJpeg,
                    Resources.FilterTif,
                    Resources.FilterAll
                };

        /// <summary>
        /// The string array is passed as the format argument array, so each label heads its pattern
        /// group. Groups are separated by | as file dialog filter syntax requires, and the first
        /// group covers all supported picture types.
        /// </summary>
        public static readonly string Filter = String.Format(
            "{0}(*.png;*.bmp;*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.tif;*.tiff)|*.png;*.bmp;*.gif;*.JPG;*.JPEG;*.JPE;*.JFIF;*.tif;*.tiff|{1}(*.png)|*.png|{2}(*.bmp)|*.bmp|{3}(*.gif)|*.gif|{4}(*.jpg;*.jpeg;*.jpe;*.jfif)|*.JPG;*.JPEG;*.JPE;*.JFIF|{5}(*.tif;*.tiff)|*.tif;*.tiff|{6}(*.*)|*.*",
            FilterFilenames);

        public CommandChangeImage(Application application) : base(application)
        {
            UserName = Resources.CommandChangeImageUserName;
        }

        public IllustrationDocument IllustrationDocument
        {
            get { return ModelDocument as IllustrationDocument; }
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandChangeImage; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        protected override void OnExecute()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = Resources.OpenTitle,
                RestoreDirectory = true,
                Filter = Filter
            };

            if (DialogResult.OK == openFileDialog.ShowDialog())
            {
                var file = openFileDialog.FileName;

                Bitmap newImage = null;
                try
                {
                    // Image.FromFile keeps the file locked while the image lives, so the pixels
                    // are copied into a new Bitmap and the original is disposed. The cast yields
                    // null for images that are not bitmaps.
                    using (var bitmap = Image.FromFile(file) as Bitmap)
                    {
                        if (bitmap != null)
                            newImage = new Bitmap(bitmap);
                    }
                }
                catch
                {
                }

                // Any load failure, from an unreadable file to a non-bitmap image, ends here with
                // newImage null and an error dialog instead of an exception.
                if (newImage == null)
                {
                    StaticUtils.ShowFileErrorDialog();
                }
                else
                {
                    // The file name without extension becomes the asset name; for example,
                    // C:\pics\logo.png gives logo.
                    var imageName = Path.GetFileNameWithoutExtension(file);
                    this.IllustrationDocument.DrawSuspend();
                    // Only a raster annotation passed as execute context is changed; otherwise the
                    // document is just redrawn.
                    var raster = ExecuteContext as IRasterAnnotation;
                    if (null != raster)
                        ChangeImageForRaster(IllustrationDocument, raster, newImage, base.UserName, imageName);

                    this.IllustrationDocument.Draw();
                    this.IllustrationDocument.DrawResume(true);
                }
            }
        }

        /// <summary>
        /// Wraps the node in a pathed object and asks its graphics factory to rebuild according to
        /// flags.
        /// </summary>
        static void UpdateGraphics(IDisplayNode dispalynode, UpdateFlags flags)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> typedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(dispalynode);
            DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
            new DisplayNodeGraphicsFactoryUpdateRequest(typedDisplayNode, flags);
            typedDisplayNode.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);
        }

        public static void ChangeImageForRaster(IllustrationDocument doc, IRasterAnnotation raster, Bitmap bitmap, string transactionName, string imageName,
            byte[] imageData = null, ImageDataType imageDataSaveType = ImageDataType.PngArray)
        {
            // The transaction starts before any event or asset change, so everything up to Commit
            // is recorded in it.
            var tmgr = doc.Application.TransactionManager;
            var transaction = new TransactionForImageChange(tmgr, raster) { UserName = transactionName };
            tmgr.StartTransaction(doc, transaction);

            Snapshot snapshot = null;
            // Scope-edit begin and end events fire only when the active sheet's active trait layer
            // is a Snapshot; both carry the same raster and snapshot.
            if (doc.ActiveSheet != null  && doc.ActiveSheet.TraitSystem != null)
                snapshot = doc.ActiveSheet.TraitSystem.ActiveTraitLayer as Snapshot;
            ScopeEditEventContext scopeEditEventContext = null;
            if (snapshot != null)
            {
                scopeEditEventContext = new ScopeEditEventContext(doc, raster, snapshot, false, EventContextTiming.Begin);
                var scopeEditEvents = doc.Application.EventManager.ScopeEditEvents;
                scopeEditEvents.FireScopeEditEventBegin(scopeEditEventContext);
            }
            // Both hashes are taken before any change: the old one from the raster's current
            // texture, the new one from the supplied bitmap.
            string orgHash = ImageAsset.GetHash(raster.GetTexture());
            string newHash = ImageAsset.GetHash(bitmap);
            // Factory handed to the keyed-asset lookup for an asset under the new hash, with its
            // name first validated against the document.
            Func<ImageAsset> imageAssetCreate = () =>
                new ImageAsset(doc,
                new Texture(doc._StorageProvider, bitmap),
                ImageAsset.ValidateName(doc, imageName), "");

            // The old reference is released before the new one is taken, and both are tied to this
            // annotation.
            doc.DecrementKeyedAsset<ImageAsset>(orgHash, raster.Annotation);
            var imageAsset = doc.IncrementKeyedAsset<ImageAsset>(newHash, imageAssetCreate, raster.Annotation);
            // Optional edit data and its save type, a PNG array by default, are stored on the
            // asset's image document.
            imageAsset.ImageDocument.ImageEditData = imageData;
            imageAsset.ImageDocument.SaveType = imageDataSaveType;
            raster.SetImage(imageAsset.Texture);
            if (scopeEditEventContext != null)
            {
                var endContext = new ScopeEditEventContext(doc, raster, snapshot, false, EventContextTiming.End);
                var scopeEditEvents = doc.Application.EventManager.ScopeEditEvents;
                scopeEditEvents.FireScopeEditEventEnd(endContext);
            }
            transaction.Commit();

            // The snapshot refresh and graphics regeneration run after Commit, outside the
            // transaction.
            AnnotationUtility.UpdateSnapshotsForAnnotation(raster.Annotation);
            UpdateGraphics(raster.Annotation, UpdateFlags.GeometryChanged);

        }
    }
}
