/*
 * Adapts a WPF DragEventArgs to the framework's DragAndDropArgs. Effect flags are cast between the
 * WPF and Windows Forms DragDropEffects enums by their numeric value, and the dragged data is
 * wrapped only when first asked for.
 */
using System.Windows;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class WPFDragAndDropArgs : DragAndDropArgs
    {
        public WPFDragAndDropArgs(object context, DragEventArgs args)
            : base(context)
        {
            mArgs = args;
        }

        public override System.Windows.Forms.DragDropEffects AllowedEffects
        {
            get { return (System.Windows.Forms.DragDropEffects) mArgs.AllowedEffects; }
        }

        public override System.Windows.Forms.DragDropEffects Effects { 
            get
                {
                    return (System.Windows.Forms.DragDropEffects)mArgs.Effects; 
                }
            set
                {
                    // Writes the effect back into the WPF event arguments, so the drag operation
                    // sees the handler's choice.
                    mArgs.Effects = (DragDropEffects) value; 
                }
            }

        public override DataObject DataObject
        {
            get { 
                // The wrapper is built on first read from the WPF data and cached, so later reads
                // return the same object.
                if(mDataObjectInterface == null)
                    mDataObjectInterface = DataObject.GetDataObject(mArgs.Data);
                return mDataObjectInterface; 
            }
        }

        private DataObject mDataObjectInterface = null;
        private DragEventArgs mArgs;

    }


}
