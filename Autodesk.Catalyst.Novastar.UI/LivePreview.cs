using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.Catalyst.Novastar.UI
{
    public class LivePreviewEventArgs : EventArgs
    {
        public LivePreviewEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>
        /// The item under the pointer in the open list; -1 when the pointer left the list.
        /// </summary>
        public int Index { get; private set; }
    }

    /// <summary>
    /// A combo box that tells which item the pointer is over while its list is open, before one is
    /// chosen, so that the choice can be previewed.
    /// </summary>
    public class LivePreviewComboBox : System.Windows.Controls.ComboBox
    {
        private int mPreviewIndex = -1;

        public event EventHandler<LivePreviewEventArgs> LivePreview;

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (!IsDropDownOpen)
            {
                return;
            }
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is ComboBoxItem))
            {
                element = VisualTreeHelper.GetParent(element);
            }
            int index = element == null ? -1 : ItemContainerGenerator.IndexFromContainer(element);
            if (index != mPreviewIndex)
            {
                mPreviewIndex = index;
                if (LivePreview != null)
                {
                    LivePreview(this, new LivePreviewEventArgs(index));
                }
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            mPreviewIndex = -1;
            base.OnDropDownClosed(e);
        }
    }
}
