/*
 * Changes the pictures shown by image annotations in two ways. CommandImagesReplace copies the
 * bitmap of an ImageContext, given as the execute context, into each selected raster annotation
 * through CommandChangeImage.ChangeImageForRaster. CommandAssetRedefine asks the user for a
 * picture file and loads it into a bitmap. Redefine then builds a new ImageAsset from that bitmap
 * and moves every user of the old asset to it inside one transaction. The new asset's hash is
 * exposed as FinalHash for the caller to read after execution.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Util;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Image = System.Drawing.Image;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Gives the selected images and image callouts the picture of the image gallery given as the
    /// execute context (an ImageContext), each as one undo step.
    /// </summary>
    public class CommandImagesReplace : CommandForModel
    {
        public CommandImagesReplace(Application application)
            : base(application)
        {
            UserName = Resources.CommandChangeImageUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandImagesReplace; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            // Off outside an illustration document, or when no selected object is a raster
            // annotation; the selection is scanned again on each query.
            get { return base.Enabled && ModelDocument is IllustrationDocument && SelectedRasters().Count > 0; }
        }

        protected override void OnExecute()
        {
            ImageContext context = ExecuteContext as ImageContext;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (context == null || context.TextureBitmap == null || document == null)
            {
                return;
            }
            // Drawing is suspended once around the whole loop, so several rasters are redrawn
            // together.
            document.DrawSuspend();
            foreach (IRasterAnnotation raster in SelectedRasters())
            {
                // Each raster gets its own copy of the gallery bitmap, so no two annotations share
                // one Bitmap object with each other or with the gallery; the context's Name is
                // passed along with it.
                CommandChangeImage.ChangeImageForRaster(document, raster, new Bitmap(context.TextureBitmap), UserName, context.Name);
            }
            document.DrawResume(true);
        }

        private List<IRasterAnnotation> SelectedRasters()
        {
            List<IRasterAnnotation> rasters = new List<IRasterAnnotation>();
            if (ModelDocument != null && ModelDocument.SelectionSet != null)
            {
                // Only objects that are raster annotations themselves count; leaders are not
                // followed to their callouts here.
                foreach (TypedPathedObject<object, object> selected in ModelDocument.SelectionSet)
                {
                    IRasterAnnotation raster = selected.Object as IRasterAnnotation;
                    if (raster != null)
                    {
                        rasters.Add(raster);
                    }
                }
            }
            return rasters;
        }
    }

    /// <summary>
    /// Gives an image of the gallery (the Asset of the ImageContext given) a new picture chosen
    /// from a file: every annotation that shows it shows the new one. FinalHash is the key of the
    /// picture afterwards.
    /// </summary>
    public class CommandAssetRedefine : CommandForModel
    {
        public CommandAssetRedefine(Application application)
            : base(application)
        {
            UserName = Resources.CommandChangeImageUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandAssetRedefine; }
        }

        public override bool Enabled
        {
            get { return base.Enabled && ModelDocument is IllustrationDocument; }
        }

        /// <summary>
        /// The key of the redefined picture, or null when nothing changed.
        /// </summary>
        public string FinalHash { get; private set; }

        protected override void OnExecute()
        {
            // Reset first, so every early return below leaves FinalHash null, meaning nothing
            // changed.
            FinalHash = null;
            ImageContext context = ExecuteContext as ImageContext;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (context == null || context.Asset == null || document == null)
            {
                return;
            }
            // Cancelling the dialog returns without showing the error dialog.
            OpenFileDialog dialog = new OpenFileDialog { Title = Resources.OpenTitle, RestoreDirectory = true, Filter = CommandChangeImage.Filter };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            Bitmap bitmap = null;
            try
            {
                // Image.FromFile keeps the file open until the image is disposed, so the picture
                // is copied into a new Bitmap and the loaded one is disposed at once. A file that
                // loads as an image other than a Bitmap gives null from the cast and ends at the
                // error dialog.
                using (Bitmap loaded = Image.FromFile(dialog.FileName) as Bitmap)
                {
                    if (loaded != null)
                    {
                        bitmap = new Bitmap(loaded);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (System.ArgumentException)
            {
            }
            // Still null when loading threw an IOException or ArgumentException, or when the file
            // was not a bitmap.
            if (bitmap == null)
            {
                StaticUtils.ShowFileErrorDialog();
                return;
            }
            // The name comes from the file name without folder or extension, e.g. gear.png gives
            // gear, and is then passed through ImageAsset.ValidateName.
            FinalHash = Redefine(document, context.Asset, bitmap, Path.GetFileNameWithoutExtension(dialog.FileName));
        }

        /// <summary>
        /// Moves every user of the asset to a new asset of the picture, as one undo step; returns
        /// the new key.
        /// </summary>
        internal string Redefine(IllustrationDocument document, ImageAsset asset, Bitmap bitmap, string name)
        {
            // The new asset is built before the transaction opens and keeps the old asset's
            // description.
            ImageAsset newAsset = new ImageAsset(document, new Texture(document._StorageProvider, bitmap), ImageAsset.ValidateName(document, name), asset.Description);
            document.BeginTransaction(this, true);
            document.DrawSuspend();
            // Runs inside the transaction with drawing suspended, so all annotations switch in one
            // undo step and one redraw.
            StaticUtils.BroadCastTextureChange(document, asset, newAsset);
            document.DrawResume(true);
            document.EndTransaction();
            // Hashed from the new asset's texture; this value becomes FinalHash.
            return ImageAsset.GetHash(newAsset.Texture);
        }
    }
}
