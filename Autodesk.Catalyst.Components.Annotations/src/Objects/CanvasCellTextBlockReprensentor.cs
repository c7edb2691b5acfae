/*
 * Shows a table canvas cell as a text block. The representor owns a TextBlock and holds a handle
 * to its CanvasCell, exposing the block as the cell's display node, position, size and message.
 * The cell's value is read from the owning table annotation's table view by row and column, and
 * font styling also comes from that table annotation. Deleting or restoring the representor hides
 * or revives the text block along with it. Save and Load persist the base data, then the block and
 * the cell handle.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    // I want to debug this puppy some stuff..
    [System.Diagnostics.DebuggerDisplay("Message: {mTextBlock.Message }")]
    public class CanvasCellTextBlockReprensentor : StorageObjectIdentified, ICanvasCellRepresentor
    {
        private TextBlock
            mTextBlock
            ;

        /// <summary>
        /// Stored as a handle. Target is dereferenced each time the cell's value is needed.
        /// </summary>
        private StorageObjectHandle<CanvasCell>
            mCell
            ;

        /// <summary>
        /// Creates a new text block in the cell's storage provider and applies the table
        /// annotation's font style to it.
        /// </summary>
        public CanvasCellTextBlockReprensentor(CanvasCell cell, string value)
            : base(cell._StorageProvider)
        {
            mTextBlock = new TextBlock(cell._StorageProvider, value);
            // Need to take the style of the CanvasCell's respective TableAnnotation's MessageStyle and use it..

            cell.TableAnnotation.SetFontStyle(mTextBlock.Text);
            mCell = cell;
        }

        /// <summary>
        /// Wraps an existing text block as it is, with no restyling.
        /// </summary>
        public CanvasCellTextBlockReprensentor(CanvasCell cell, TextBlock textBlock)
            : base(textBlock._StorageProvider)
        {
            mTextBlock = textBlock;
            mCell = cell;
        }

        /// <summary>
        /// Used for activation from storage; the fields are filled by Load.
        /// </summary>
        public CanvasCellTextBlockReprensentor(IRegisteredTypeActivationContext context) : base(context) {}

        public TextBlock TextBlock { get { return mTextBlock; } }

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            // The text block is marked hidden by owner, which _StorageStateChangedFromDeleted
            // reverses by setting it alive again.
            if (mTextBlock != null)
            {
                // Hide it 
                mTextBlock._StorageChangeState(StorageObjectStates.eStorageObjectState_HiddenByOwner);
            }
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            if (mTextBlock != null)
            {
                // BRING IT BACK!
                mTextBlock._StorageChangeState(StorageObjectStates.eStorageObjectState_AliveNormal);
            }
        }

        #region ICanvasCellRepresentor Members

        IDisplayNode ICanvasCellRepresentor.DisplayNode { get { return mTextBlock; } }

        Point2d ICanvasCellRepresentor.Position
        {
            get
            {
                // Copies only x and y into a new 2D point.
                return new Point2d(mTextBlock.Position.x, mTextBlock.Position.y);
            }
            set
            {
                mTextBlock.Position = value;
            }
        }

        System.Drawing.Size ICanvasCellRepresentor.Size
        {
            get
            {
                return mTextBlock.Envelope;
            }
            set
            {
                mTextBlock.Envelope = value;
            }
        }

        object ICanvasCellRepresentor.CellValue
        {
            get
            {
                // The getter asks the table view for the value at this cell's row and column. The
                // setter only changes the displayed message, so a set value is not read back
                // through the getter, and a non-string value becomes a null message.
                CanvasCell thiscell = mCell.Target;
                // These are all internally checked and converted
                return thiscell.TableAnnotation.TableView.GetCellValue(thiscell.RowID, thiscell.ColumnID);
            }
            set
            {
                mTextBlock.Message = value as string;
            }
        }

        void ICanvasCellRepresentor.UpdatePixelScaling()
        {
            // Asks the text block's own graphics factory for a pixel-scaling update.
            var pathToTextBlock = new Catalyst.Components.Core.Utility.TypedPathedObject<IDisplayNode,IDisplayNode>(mTextBlock);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(pathToTextBlock, UpdateFlags.eDisplayFlagPixelScaling);
            pathToTextBlock.Object.GraphicsFactory.Update(request);
        }

        void ICanvasCellRepresentor.UpdateStyle(TableAnnotation ta)
        {
            ta.SetFontStyle(mTextBlock.Text);
        }
        #endregion

        #region ICellRepresentor Members

        public void Update()
        {
            var cell = mCell.Target;
            // Refreshes the displayed message from the table view's current value for this cell.
            mTextBlock.Message = cell.TableAnnotation.TableView.GetCellValue(cell.RowID, cell.ColumnID);
        }

        #endregion

        #region ICellRepresentor Members

        public void UpdateWithRemovedInstance(Catalyst.Components.Model.Objects.ComponentInstance removedInstance)
        {
            // Do nothing!
        }

        public ICanvasCellRepresentor Clone(CanvasCell newcell)
        {
            // The clone gets a brand-new text block with the same message, so it takes the new
            // cell's table font style rather than sharing this block.
            return new CanvasCellTextBlockReprensentor(newcell, this.mTextBlock.Message);
        }

        System.Drawing.Size ICanvasCellRepresentor.MiniSize
        {
            get
            {
                return mTextBlock.Size;
            }
        }

        #endregion

        public override void Save(IStorageContext context)
        {
            // Base data is written inside a named base section, followed by the text block and the
            // cell handle. Load reads them back in the same order.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject<TextBlock>("TextBlock", mTextBlock);
            context.CurrentStream.SaveHandle<CanvasCell>("Cell", mCell);
        }

        public override void Load(IStorageContext context)
        {
            var objectVersion = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Only version 0 reads the text block and cell handle. For any other version they stay
            // unset after the base load.
            switch (objectVersion)
            {
                case 0:
                {
                    context.CurrentStream.LoadStorageObject<TextBlock>("TextBlock", out mTextBlock);
                    context.CurrentStream.LoadHandle<CanvasCell>("Cell", out mCell);
                }
                break;
            }
        }
    }
}
