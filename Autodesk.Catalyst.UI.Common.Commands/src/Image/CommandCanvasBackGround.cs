/*
 * Flips the transparency of pure-white pixels in the first selected image and records the change
 * as an undoable edit. OnExecute copies the image's bitmap, turns opaque white pixels fully
 * transparent and fully transparent white pixels opaque, and stores the old and new bitmaps in an
 * EditCanvasTransaction. The transaction starts before the copy replaces the image resource. It is
 * committed only after the display node has been asked to rebuild its render pass and the document
 * has been redrawn.
 */
using System;
using System.Linq;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using Image = Autodesk.Catalyst.Components.Model.Objects.Image;

    public class CommandCanvasBackGround : Command
    {
        public CommandCanvasBackGround(Application application)
            : base(application)
        {

        }
        public override string UniqueIdentifier
        {
            get
            {
                return CommandNames.CommandCanvasBackGround;

            }
        }
        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }
        /// <summary>
        /// Always reports false, whatever the selection holds.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return false;
            }

        }
        protected override void OnExecute()
        {
            if (0 == Application.ActiveDocument.SelectionSet.Count)
            {
                return;
            }
            // Only the first selected object is examined; anything that is not an Image ends the
            // command with no change.
            Image image = Application.ActiveDocument.SelectionSet[0].Object as Image;
            if (null == image)
            {
                return;
            }
            Application.ActiveDocument.SelectionSet.Clear();
            // Works on a new Bitmap built from the resource, so the original bitmap is left as the
            // transaction's before state.
            Bitmap bm = new Bitmap(image.Resource.Image);
            for (int i = 0; i < bm.Width; i++)
            {
                for (int j = 0; j < bm.Height; j++)
                {
                    Color pixel = bm.GetPixel(i, j);
                    // Only pure white (255,255,255) is touched: alpha 255 becomes 0 and alpha 0
                    // becomes 255, so running the command twice restores the image; a white pixel
                    // with alpha 128 and every non-white pixel keep their values.
                    if (255 == pixel.R && 255 == pixel.G && 255 == pixel.B)
                    {
                        if (255 == pixel.A)
                        {
                            pixel = Color.FromArgb(0, pixel);
                        }
                        else if (0 == pixel.A)
                        {
                            pixel = Color.FromArgb(255, pixel);
                        }
                    }
                    // Every pixel is written back, changed or not.
                    bm.SetPixel(i, j, pixel);
                }
            }

            // Only the Bitmap flag is set, so the location and opacity arguments are left null and
            // zero.
            EditCanvasTransaction.ImageProperties before = new EditCanvasTransaction.ImageProperties(ImageFlags.Bitmap, image.Resource.Image, null, 0);

            EditCanvasTransaction.ImageProperties after = new EditCanvasTransaction.ImageProperties(ImageFlags.Bitmap, bm, null, 0);

            EditCanvasTransaction editTransaction = new EditCanvasTransaction(Application.TransactionManager,
                image.Document, image, before, after);
            Application.TransactionManager.StartTransaction(image.Document, editTransaction);
            image.Resource.Image = bm;
            //update the image
            TypedPathedObject<IDisplayNode, IDisplayNode> typedprefObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
            DisplayNodeGraphicsFactoryUpdateRequest req = new DisplayNodeGraphicsFactoryUpdateRequest(typedprefObj, UpdateFlags.UpdateRenderPass);

            typedprefObj.Object.GraphicsFactory.Update(req);
            Application.ActiveDocument.Draw();
            editTransaction.Commit();
        }
    }
}
