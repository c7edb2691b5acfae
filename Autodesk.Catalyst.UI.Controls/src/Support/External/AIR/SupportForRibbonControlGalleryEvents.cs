using System;
using System.Windows.Input;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// Keeps the selected item of a logical gallery in step with the item chosen on its ribbon
    /// gallery.
    /// </summary>
    internal class SupportForRibbonControlGalleryEvents
    {
        private static SupportForRibbonControlGalleryEvents sInstance = new SupportForRibbonControlGalleryEvents();

        internal static SupportForRibbonControlGalleryEvents Instance
        {
            get { return sInstance; }
        }

        internal void Advise(RibbonGallery actualGallery)
        {
            actualGallery.CurrentChanged += actualGallery_CurrentChanged;
        }

        internal void Unadvise(RibbonGallery actualGallery)
        {
            actualGallery.CurrentChanged -= actualGallery_CurrentChanged;
        }

        private void actualGallery_CurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            RibbonGallery actualGallery = sender as RibbonGallery;
            RibbonItem newItem = e.NewValue as RibbonItem;
            if (actualGallery == null || newItem == null)
            {
                return;
            }

            RibbonControlGallery logicalGallery = actualGallery.Tag as RibbonControlGallery;
            RibbonControlGalleryItem logicalItem = newItem.Tag as RibbonControlGalleryItem;
            if (logicalGallery != null && logicalItem != null)
            {
                logicalGallery.SelectedItem = logicalItem;
            }
        }
    }

    /// <summary>
    /// The command of a ribbon gallery: a click on an item commits it to the handler of the
    /// logical gallery.
    /// </summary>
    internal class SupportForRibbonControlGalleryCommand : ICommand
    {
        private RibbonControlGallery mLogicalGallery;

        internal SupportForRibbonControlGalleryCommand(RibbonControlGallery logicalGallery)
        {
            mLogicalGallery = logicalGallery;
        }

        /// <summary>
        /// Accepts the logical item or a ribbon item whose Tag is one.
        /// </summary>
        private RibbonControlGalleryItem GetLogicalItemFromParameter(object parameter)
        {
            RibbonControlGalleryItem logicalItem = parameter as RibbonControlGalleryItem;
            if (logicalItem == null)
            {
                RibbonItem actualItem = parameter as RibbonItem;
                if (actualItem != null)
                {
                    logicalItem = actualItem.Tag as RibbonControlGalleryItem;
                }
            }
            return logicalItem;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return mLogicalGallery.Enabled;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            RibbonControlGalleryItem logicalItem = GetLogicalItemFromParameter(parameter);
            IRibbonControlGalleryHandler handler = mLogicalGallery.Handler;
            if (logicalItem == null || handler == null)
            {
                return;
            }

            // The item is previewed first, so the handler commits this item even when the mouse
            // never rested on it.
            handler.OnPreview(logicalItem);
            handler.OnPreviewCommit();
        }

        #endregion
    }
}
