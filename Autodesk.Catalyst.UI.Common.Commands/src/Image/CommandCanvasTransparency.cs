/*
 * Toggles the first selected image between full opacity and 30 percent opacity as one undoable
 * edit. OnExecute picks the new value and writes it to the image, then records the before and
 * after opacities in an EditCanvasTransaction. It then asks the image's display node to update its
 * render pass, redraws the document and commits the transaction.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using Image = Autodesk.Catalyst.Components.Model.Objects.Image;

    public class CommandCanvasTransparency : Command
    {
        public CommandCanvasTransparency(Application application): base(application)
        {
            
        }
        public override string UniqueIdentifier
        {
            get
            {
                return CommandNames.CommandCanvasTransparency;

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
        public override bool Enabled
        {
            get
            {
                // Always reports false, whatever the selection holds.
                return false;
            }

        }
        protected override void OnExecute()
        {
            if (0 == Application.ActiveDocument.SelectionSet.Count)
            {
                return;
            }
            // Only the first selected object is examined; a non-Image selection ends the command
            // with no change.
            Image image = Application.ActiveDocument.SelectionSet[0].Object as Image;
            if (null == image)
            {
                return;
            }
            Application.ActiveDocument.SelectionSet.Clear();
            float fBeforeValue = 0;
            float fAfterValue = 0;
            // Exact comparison with 1.0f: an opacity of exactly 1 drops to 0.3, while any other
            // value, such as 0.5, is set to 1 with its before value recorded as the constant 0.3.
            if (image.Opacity.Equals(1.0f))
            {
                image.Opacity = 0.3f;
                fBeforeValue = 1;
                fAfterValue = 0.3f;
            }
            else
            {
                image.Opacity = 1;
                fBeforeValue = 0.3f;
                fAfterValue = 1;
            }
            // Only the Opacity flag is set, so the bitmap and location arguments stay null.
            EditCanvasTransaction.ImageProperties before = new EditCanvasTransaction.ImageProperties(ImageFlags.Opacity, null, null, fBeforeValue);

            EditCanvasTransaction.ImageProperties after = new EditCanvasTransaction.ImageProperties(ImageFlags.Opacity, null, null, fAfterValue);

            EditCanvasTransaction editTransaction = new EditCanvasTransaction(Application.TransactionManager,
                image.Document, image, before, after);
            // The opacity has already been written at this point; the transaction receives the
            // values only through the before and after properties.
            Application.TransactionManager.StartTransaction(image.Document, editTransaction);
           
            TypedPathedObject<IDisplayNode, IDisplayNode> typedprefObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
            // Requests a render-pass update of the image's display node before the document is
            // redrawn and the transaction committed.
            DisplayNodeGraphicsFactoryUpdateRequest req = new DisplayNodeGraphicsFactoryUpdateRequest(typedprefObj, UpdateFlags.UpdateRenderPass);
                
            typedprefObj.Object.GraphicsFactory.Update(req);
            Application.ActiveDocument.Draw();
            editTransaction.Commit();
        }
    }
}
