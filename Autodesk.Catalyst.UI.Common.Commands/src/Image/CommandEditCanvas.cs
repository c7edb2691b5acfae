/*
 * Lets the user re-edit, reload or calibrate an image placed in the active document.
 * EditCanvasTransaction holds an old and a new snapshot of one image property (location, bitmap or
 * opacity). Undo and Redo reapply the matching snapshot, ask the image's graphics factory to
 * refresh, and redraw the document. CommandUpdateCanvas loads a bitmap from disk, starts that
 * transaction, orients the bitmap to the current view, swaps it in and commits. CommandEditCanvas
 * and CommandCanvasCalibrate hand the selected image to an interactor; all three commands act only
 * on the first selected object, return quietly unless it is an image, and report Enabled as false.
 */
using System;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.UI.Common.Commands.Image;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using Image = Autodesk.Catalyst.Components.Model.Objects.Image;

    /// <summary>
    /// Undo and Redo apply only the property named by their snapshot's Flags and ignore the other
    /// fields, so a bitmap change can carry a null location and zero opacity.
    /// </summary>
    public class EditCanvasTransaction : Transaction
    {
        #region Inner Class 'ImageProperties'

        /// <summary>
        /// Read-only snapshot of one property value; Flags selects which of Bitmap, Location or
        /// Opacity is meaningful.
        /// </summary>
        public class ImageProperties
        {
            public ImageProperties(ImageFlags flags, System.Drawing.Bitmap bitmap, BoundedPlane boundedPlane, float fOpacity)
            {
                mFlags = flags;
                mBitmap = bitmap;
                mLocation = boundedPlane;
                mOpacity = fOpacity;
            }

            public ImageFlags Flags
            {
                get { return mFlags; }
            }

            public System.Drawing.Bitmap Bitmap
            {
                get { return mBitmap; }
            }

            public BoundedPlane Location
            {
                get { return mLocation; }
            }

            public float Opacity
            {
                get { return mOpacity; }
            }

            private ImageFlags mFlags;
            private System.Drawing.Bitmap mBitmap;
            private BoundedPlane mLocation;
            private float mOpacity;
        }

        #endregion

        private Image mImage;
        /// <summary>
        /// Snapshot that Undo writes back to the image.
        /// </summary>
        private ImageProperties mOldProperties;
        /// <summary>
        /// Snapshot that Redo writes back to the image.
        /// </summary>
        private ImageProperties mNewProperties;

        /// <summary>
        /// Only stores the snapshots and does not touch the image. The caller makes the first
        /// change itself, as CommandUpdateCanvas does, and Redo repeats it later.
        /// </summary>
        public EditCanvasTransaction(TransactionManager txnMgr, Document doc, Image image,
            ImageProperties oldProperties, ImageProperties newProperties) : base(txnMgr, doc)
        {
            mImage = image;
            mOldProperties = oldProperties;
            mNewProperties = newProperties;
        }

        #region Transaction Methods

        public override void Undo()
        {
            // Starting at None means a Flags value outside the three cases still sends an update
            // request, with None, and still redraws.
            UpdateFlags uFlags = UpdateFlags.None;
            switch (mOldProperties.Flags)
            {
                // A new location moves geometry, so Geometry is requested; bitmap and opacity
                // changes only alter appearance.
                case ImageFlags.Location:
                    {
                        mImage.Location = mOldProperties.Location;
                        uFlags = UpdateFlags.Geometry;
                    }
                    break;
                case ImageFlags.Bitmap:
                    {
                        mImage.Resource.Image = mOldProperties.Bitmap;
                        uFlags = UpdateFlags.Appearance;
                    }
                    break;
                case ImageFlags.Opacity:
                    {
                        mImage.Opacity = (float)mOldProperties.Opacity;
                        uFlags = UpdateFlags.Appearance;
                    }
                    break;
                default:
                    break;
            }

            // Wraps the image as a display node so its graphics factory can rebuild its graphics
            // for the chosen flags before the document is drawn.
            TypedPathedObject<IDisplayNode, IDisplayNode> NodeImg = new TypedPathedObject<IDisplayNode, IDisplayNode>(mImage);
            DisplayNodeGraphicsFactoryUpdateRequest dispNodeUpdateReq = new DisplayNodeGraphicsFactoryUpdateRequest(NodeImg, uFlags);
            NodeImg.Object.GraphicsFactory.Update(dispNodeUpdateReq);

            mImage.Document.Draw();
        }

        /// <summary>
        /// Discarding reverts exactly as a normal undo does.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Mirror of Undo that applies the new snapshot instead of the old one.
        /// </summary>
        public override void Redo()
        {
            UpdateFlags uFlags = UpdateFlags.None;
            switch (mNewProperties.Flags)
            {
                case ImageFlags.Location:
                    {
                        mImage.Location = mNewProperties.Location;
                        uFlags = UpdateFlags.Geometry;
                    }
                    break;
                case ImageFlags.Bitmap:
                    {
                        mImage.Resource.Image = mNewProperties.Bitmap;
                        uFlags = UpdateFlags.Appearance;
                    }
                    break;
                case ImageFlags.Opacity:
                    {
                        mImage.Opacity = (float)mNewProperties.Opacity;
                        uFlags = UpdateFlags.Appearance;
                    }
                    break;
                default:
                    break;
            }

            TypedPathedObject<IDisplayNode, IDisplayNode> NodeImg = new TypedPathedObject<IDisplayNode, IDisplayNode>(mImage);
            DisplayNodeGraphicsFactoryUpdateRequest dispNodeUpdateReq = new DisplayNodeGraphicsFactoryUpdateRequest(NodeImg, uFlags);
            NodeImg.Object.GraphicsFactory.Update(dispNodeUpdateReq);

            mImage.Document.Draw();
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Reported as a fixed 100, whatever size the stored bitmaps are.
        /// </summary>
        public override uint Size
        {
            get { return 100; }
        }

        #endregion
    }

    /// <summary>
    /// Starts interactive editing of a selected image. Its location before the edit is kept and
    /// exposed through OldLocation.
    /// </summary>
    public class CommandEditCanvas : Command
    {
        public CommandEditCanvas(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application) { }

        public BoundedPlane OldLocation
        {
            get { return mOldBoundedPlane; }
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEditCanvas; }
        }

        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        protected override void OnExecute()
        {
            // An empty selection ends the command; only the first selected object is ever
            // examined.
            if (Application.ActiveDocument.SelectionSet.Count <= 0)
                return;

            Image activeImage = Application.ActiveDocument.SelectionSet[0].Object as Image;
            if (activeImage == null)
                return;

            // Saved before the interactor starts, so the pre-edit placement is still available
            // once editing moves the image.
            mOldBoundedPlane = activeImage.Location;

            // State and image are set before Begin, and BeginEditImage is called only after Begin.
            mInteractor = new CommandPlaceCanvasInteractor(Application, Application.ActiveDocument, this);
            mInteractor.State = CommandPlaceCanvasInteractor.CommandState.EditImage;
            mInteractor.Image = activeImage;
            mInteractor.Begin();
            mInteractor.BeginEditImage();

            // The selection is cleared only after the interactor has taken the image.
            Application.ActiveDocument.SelectionSet.Clear();
        }

        /// <summary>
        /// Always reports false, whatever the selection holds.
        /// </summary>
        public override Boolean Enabled
        {
            get { return false; }
        }

        protected CommandPlaceCanvasInteractor mInteractor;
        protected Autodesk.Catalyst.Components.Core.Math.BoundedPlane mOldBoundedPlane;
    }

    /// <summary>
    /// Reloads a selected image's bitmap from its source file, or from a file the user picks, as
    /// one undoable bitmap change.
    /// </summary>
    public class CommandUpdateCanvas : CommandPlaceCanvas
    {
        public CommandUpdateCanvas(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUpdateCanvas; }
        }

        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        protected override void OnExecute()
        {
            if (Application.ActiveDocument.SelectionSet.Count <= 0)
                return;

            Image activeImage = Application.ActiveDocument.SelectionSet[0].Object as Image;
            if (activeImage == null)
                return;

            // Cleared at this point, so the selection is gone even if a later check returns early.
            Application.ActiveDocument.SelectionSet.Clear();

            // update image
            string strFileName = activeImage.Resource.Filename;
            // When the stored file exists, it is reloaded with no dialog. Otherwise the dialog is
            // shown; if the user cancels, this keeps the missing name, the check below fails and
            // nothing changes.
            string strSelectedFileName = strFileName;
            if (string.IsNullOrEmpty(strFileName) || false == System.IO.File.Exists(strFileName))
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.RestoreDirectory = true;
                dlg.Filter = mDlgFILTER;
                if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
                    strSelectedFileName = dlg.FileName;
            }

            if (string.IsNullOrEmpty(strSelectedFileName) || false == System.IO.File.Exists(strSelectedFileName))
                return;

            // The cast yields null when the file decodes to an image that is not a Bitmap, such as
            // a metafile; the command then stops before any transaction starts.
            System.Drawing.Bitmap newBitmap = System.Drawing.Image.FromFile(strSelectedFileName) as System.Drawing.Bitmap;
            if (newBitmap == null)
                return;

            // Both snapshots carry the Bitmap flag, so the null location and zero opacity are
            // never read.
            EditCanvasTransaction.ImageProperties properties1 
                = new EditCanvasTransaction.ImageProperties(
                ImageFlags.Bitmap, activeImage.Resource.Image, null, 0);
            EditCanvasTransaction.ImageProperties properties2 
                = new EditCanvasTransaction.ImageProperties(
                ImageFlags.Bitmap, newBitmap, null, 0);

            EditCanvasTransaction editCanvasTxn =
                    new EditCanvasTransaction(Application.TransactionManager,
                                                  activeImage.Document,
                                                  activeImage,
                                                  properties1,
                                                  properties2); 

            // Started before the bitmap is altered and committed only at the end. Every early
            // return above happens before a transaction exists.
            Application.TransactionManager.StartTransaction(activeImage.Document, editCanvasTxn);

            // flip image by product of vector V and camera direction
            Vector3d vecRefV = Vector3d.kAxisY;
            // These starting values are discarded, because the out parameters below must be
            // assigned by the call.
            Vector3d vecRefU = Vector3d.kAxisX;
            Utility.GetImageRightAndUpDirection(activeImage.Location, activeImage.Document, out vecRefU, out vecRefV);

            // Rotate180FlipX equals a vertical flip. If the second test also fires, the added
            // horizontal flip makes the net result a 180° rotation. If only the second fires, the
            // net result is a mirror.
            if (vecRefV.isEqualTo(activeImage.Location.directionV, Tol.defaultTol))
                newBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

            if (false == vecRefU.isEqualTo(activeImage.Location.directionU, Tol.defaultTol))
                newBitmap.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);

            // apply new bitmap
            activeImage.Resource.Image = newBitmap;

            // update
            TypedPathedObject<IDisplayNode, IDisplayNode> NodeImg = new TypedPathedObject<IDisplayNode, IDisplayNode>(activeImage);
            // Appearance only, because the image's location is unchanged.
            DisplayNodeGraphicsFactoryUpdateRequest dispNodeUpdateReq = new DisplayNodeGraphicsFactoryUpdateRequest(NodeImg, UpdateFlags.Appearance);
            NodeImg.Object.GraphicsFactory.Update(dispNodeUpdateReq);
            
            Application.ActiveDocument.Draw();

            // commit
            editCanvasTxn.Commit();
        }

        public override Boolean Enabled
        {
            // Always reports false, like the other commands here.
            get { return false; }
        }
    }

    /// <summary>
    /// Hands the first selected image to a calibration interactor.
    /// </summary>
    public class CommandCanvasCalibrate : Command
    {
        /// <summary>
        /// Created anew on each execution; the previous interactor reference is overwritten.
        /// </summary>
        protected CommandCanvasCalibrateInteractor mIteractor;

        public CommandCanvasCalibrate(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCanvasCalibrate; }
        }

        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        protected override void OnExecute()
        {
            if (Application.ActiveDocument.SelectionSet.Count <= 0)
                return;

            Image activeImage = Application.ActiveDocument.SelectionSet[0].Object as Image;
            if (activeImage == null)
                return;

            // The image goes to the interactor's constructor, unlike CommandEditCanvas, which sets
            // it as a property.
            mIteractor = new CommandCanvasCalibrateInteractor(Application, Application.ActiveDocument, this, activeImage);

            mIteractor.Begin();

            // The selection is cleared after Begin has run.
            Application.ActiveDocument.SelectionSet.Clear();
        }

        public override Boolean Enabled
        {
            // Always reports false, whatever the selection holds.
            get { return false; }
        }
    }
}
