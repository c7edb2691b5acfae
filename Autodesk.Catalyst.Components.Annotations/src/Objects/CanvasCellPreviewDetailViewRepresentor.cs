/*
 * Holds the per-table picture settings, and a parts-list cell that shows its row's component as a
 * bitmap. The cell keeps the bitmap in a trait that it owns through its own trait dictionary. To
 * refresh, it asks the row's view row for a thumbnail, scales it to fit the cell box and, when a
 * graphics cache is attached, asks the preview graphics factory to redraw the texture. A static
 * flag is raised for all cells while a thumbnail is drawn. Cell, row, size and image trait are
 * stored, but position and graphics cache are not, so a loaded cell starts at the origin with no
 * cache.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.PartsList;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Components.Annotations.Traits.CanvasCellPreviewDetailViewRepresentorTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The settings of the pictures of a visual parts list: their size, and the view they are
    /// drawn from.
    /// </summary>
    public class TableAnnotationThumbnailProperties : StorageObject, Autodesk.Catalyst.Components.Interfaces.PartsList.IThumbnailProperties
    {
        /// <summary>
        /// Default side length for both width and height, set by the constructor; the screen units,
        /// view type, background and rendering style keep their defaults.
        /// </summary>
        public const int DEFAULT_SIZE = 64;

        public TableAnnotationThumbnailProperties(IStorageProvider provider)
            : base(provider)
        {
            Width = DEFAULT_SIZE;
            Height = DEFAULT_SIZE;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public ScreenUnit WidthScreenUnit { get; set; }

        public ScreenUnit HeightScreenUnit { get; set; }

        public ViewType ViewType { get; set; }

        public IBackground Background { get; set; }

        public object RenderingStyleHandle { get; set; }

        public TableAnnotationThumbnailProperties Clone()
        {
            // The copy uses the same provider and holds the same Background and
            // RenderingStyleHandle references, not new objects.
            return new TableAnnotationThumbnailProperties(_StorageProvider)
            {
                Width = Width, Height = Height, WidthScreenUnit = WidthScreenUnit, HeightScreenUnit = HeightScreenUnit,
                ViewType = ViewType, Background = Background, RenderingStyleHandle = RenderingStyleHandle
            };
        }

        public override bool Equals(object obj)
        {
            // Equality covers only width, height and view type, so settings that differ only in
            // screen units, background or rendering style compare equal; null or any other type
            // compares unequal.
            var other = obj as TableAnnotationThumbnailProperties;
            return other != null && Width == other.Width && Height == other.Height && ViewType == other.ViewType;
        }

        public override int GetHashCode()
        {
            // Mixes the same three fields as Equals, so equal settings hash alike; for example, 64
            // by 64 with a view type whose value is 0 gives 64 ^ 16384 = 16448.
            return Width ^ (Height << 8) ^ ((int)ViewType << 16);
        }
    }

    /// <summary>
    /// A cell of a visual parts list that shows a picture of the component of its row, the size
    /// of the thumbnail settings. The picture is kept in a trait, so that each snapshot can show
    /// its own.
    /// </summary>
    public class CanvasCellPreviewDetailViewRepresentor : StorageObjectIdentified, ICanvasCellRepresentor, IDisplayNode, ITraitOwner
    {
        /// <summary>
        /// True while a picture is being drawn, so that the model does not react to the views it
        /// changes meanwhile.
        /// </summary>
        public static bool IsUpdatingPreviewImage { get; private set; }

        /// <summary>
        /// Handles, not direct references; Cell and the row are read from their targets each time
        /// they are used.
        /// </summary>
        private StorageObjectHandle<CanvasCell> mCell;
        private StorageObjectHandle<CanvasRow> mRow;
        /// <summary>
        /// The box the picture is fitted into; changing it through Size does not rescale the
        /// current picture until the next UpdatePreviewImage that fits.
        /// </summary>
        private Size mSize;
        private Point2d mPosition = Point2d.kOrigin;
        private TraitDictionary mTraits;
        /// <summary>
        /// Holds the bitmap that is shown; PreviewImage and CellValue both read and write through
        /// it.
        /// </summary>
        private CanvasCellPreviewDetailViewRepresentorImageTrait mImageTrait;
        /// <summary>
        /// Set through GraphicsCache; while it is null, UpdatePreviewImage changes the picture
        /// without asking for a redraw.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public CanvasCellPreviewDetailViewRepresentor(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public CanvasCellPreviewDetailViewRepresentor(CanvasCell cell, CanvasRow row, Size thumbnailSize)
            : base(cell._StorageProvider)
        {
            mCell = cell;
            mRow = row;
            mSize = thumbnailSize;
            mTraits = new TraitDictionary(this);
            mImageTrait = new CanvasCellPreviewDetailViewRepresentorImageTrait(this, null);
        }

        public CanvasCell Cell
        {
            get { return mCell.Target; }
        }

        public ModelDocument ModelDocument
        {
            // Goes from the cell to its table annotation to that table's document, so the cell
            // handle must still have a live target.
            get { return Cell.TableAnnotation.Document; }
        }

        /// <summary>
        /// The picture shown; null until it is drawn.
        /// </summary>
        public Bitmap PreviewImage
        {
            get { return mImageTrait == null ? null : mImageTrait.ActiveValue; }
        }

        /// <summary>
        /// Draws the picture again from the component of the row, or fits the one there is to the
        /// cell, and redraws the cell.
        /// </summary>
        public void UpdatePreviewImage(bool rebuildImage, bool fitToCell, bool updateGraphics)
        {
            Bitmap image = PreviewImage;
            // A missing picture is always rebuilt, even when rebuildImage is false.
            if (rebuildImage || image == null)
            {
                // The static flag is shared by every representor and is cleared in finally, so it
                // goes back to false even if GetThumbnail throws.
                IsUpdatingPreviewImage = true;
                try
                {
                    image = mRow.Target.ViewRow.GetThumbnail();
                }
                finally
                {
                    IsUpdatingPreviewImage = false;
                }
            }
            // A freshly rebuilt picture is always scaled; an existing picture is rescaled only
            // when fitToCell asks for it.
            if (image != null && (fitToCell || rebuildImage))
            {
                // The ratio passed is width over height, for example 2.0 for a 200 by 100
                // thumbnail, and mSize is the box it must fit.
                Size size = AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)image.Width / image.Height, mSize);
                // Each side is kept at one pixel or more, so the Bitmap constructor never gets a
                // zero size.
                image = new Bitmap(image, new Size(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height)));
            }
            // Stored even when it is unchanged or null, so a thumbnail that comes back null leaves
            // the cell with no picture.
            mImageTrait.ActiveValue = image;
            if (updateGraphics && mGraphicsCache != null)
            {
                // Only the texture is flagged for update here.
                var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Texture));
            }
        }

        #region ICanvasCellRepresentor

        IDisplayNode ICanvasCellRepresentor.DisplayNode
        {
            get { return this; }
        }

        public Point2d Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public Size Size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        object ICanvasCellRepresentor.CellValue
        {
            get { return PreviewImage; }
            // Anything that is not a Bitmap clears the picture, because the as cast gives null.
            set { mImageTrait.ActiveValue = value as Bitmap; }
        }

        void ICanvasCellRepresentor.UpdatePixelScaling()
        {
        }

        void ICanvasCellRepresentor.UpdateStyle(TableAnnotation ta)
        {
        }

        void ICanvasCellRepresentor.Update()
        {
            // Always rebuilds from the row and refreshes the texture; rebuilding already scales
            // the picture, so passing false for fitting changes nothing here.
            UpdatePreviewImage(true, false, true);
        }

        void ICanvasCellRepresentor.UpdateWithRemovedInstance(ComponentInstance removedInstance)
        {
        }

        ICanvasCellRepresentor ICanvasCellRepresentor.Clone(CanvasCell newcell)
        {
            // The clone refers to the new cell but keeps the same row and box size.
            var clone = new CanvasCellPreviewDetailViewRepresentor(newcell, mRow.Target, mSize);
            // Gives the clone the picture shown now, so it has one before it draws its own.
            clone.mImageTrait.Value = PreviewImage;
            return clone;
        }

        Size ICanvasCellRepresentor.MiniSize
        {
            // The picture's size from the table's thumbnail settings, not the cell's (mSize).
            get { return new Size(Cell.TableAnnotation.ThumbnailProperties.Width, Cell.TableAnnotation.ThumbnailProperties.Height); }
        }

        #endregion

        #region IDisplayNode

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache == null ? null : mGraphicsCache.Target; }
            set
            {
                // A null value drops the handle; the same target keeps the existing handle, and
                // only a different target makes a new one.
                if (value == null)
                    mGraphicsCache = null;
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
            }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every representor uses the single shared preview graphics factory.
            get { return PreviewImageGraphicsFactory.Instance; }
        }

        #endregion

        #region ITraitOwner

        public TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        public TraitDictionary Traits
        {
            get
            {
                // Built on the first read when missing, as after activation from storage, and then
                // filled with the loaded image trait if there is one.
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    if (mImageTrait != null)
                        mTraits.Add(mImageTrait);
                }
                return mTraits;
            }
        }

        public void OnTraitChanged(TraitChangedContext context)
        {
        }

        #endregion

        public override void Save(IStorageContext context)
        {
            // The base state goes in its own named section, and Load must open the same name in
            // the same order.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Cell", mCell);
            context.CurrentStream.SaveHandle("Row", mRow);
            context.CurrentStream.SaveSize("Size", mSize);
            context.CurrentStream.SaveTrait("Image", mImageTrait);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            // Fields are read back in the order and under the keys that Save wrote them; position
            // and graphics cache are not among them.
            context.CurrentStream.LoadHandle("Cell", out mCell);
            context.CurrentStream.LoadHandle("Row", out mRow);
            context.CurrentStream.LoadSize("Size", out mSize);
            context.CurrentStream.LoadTrait("Image", out mImageTrait);
        }
    }
}
