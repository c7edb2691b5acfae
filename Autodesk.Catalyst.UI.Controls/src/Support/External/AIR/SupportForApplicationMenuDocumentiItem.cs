using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.IO;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Storage.Binary;
using Autodesk.Catalyst.Components.Storage.Utilities;

using System.IO;

using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// A document entry whose preview, for paths ending in ".ipb", is read from the file itself and
    /// cached in PreviewImage. Other paths use the base behaviour.
    /// </summary>
    internal class ActualApplicationMenuDocumentItem : DocumentItem {

        public override System.Windows.Media.ImageSource PreviewImageOverride {
            get {
                // EndsWith(string) is case-sensitive, so ".IPB" takes the base path.
                if (!FullName.EndsWith(".ipb")) {
                    return base.PreviewImageOverride;
                }

                // Return if preview image cached as base.PreviewImage
                if (base.PreviewImage != null) {
                    return base.PreviewImage;
                }

                // Else, find the preview image and convert to ImageSource
                Bitmap previewImage = GetPreviewImage(FullName);

                BitmapSource imgSource = null;

                if (previewImage != null) {
                    // GetHbitmap creates a GDI bitmap owned by the caller.
                    // CreateBitmapSourceFromHBitmap copies its pixels, so the handle is deleted
                    // straight away; otherwise each preview would hold a GDI handle.
                    IntPtr imageHandle = previewImage.GetHbitmap();

                    imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(imageHandle,
                        IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Gdi32.DeleteObject(imageHandle);
                }

                // Cache there preview image as a base class variable.
                base.PreviewImage = imgSource;

                return imgSource;
            }
        }

        /// <summary>
        /// Gets the thumbnail from a file's header.
        /// </summary>
        /// <param name="strFilePath">The path of the file whose thumbnail should be retrieved.</param>
        /// <param name="previewImage">The bitmap that stores the thumbnail</param>
        /// <returns>true if the thumbnail is retrieved, otherwise, false.</returns>
        private bool GetThumbnailFromHeader(string strFilePath, out System.Drawing.Bitmap previewImage) {

            // previewImage is null on every path that does not produce an image.
            previewImage = null;

            FileInfo fileInfo = new FileInfo(strFilePath);
            if (fileInfo.Exists) {

                HeaderInfo headerInfo = null;
                bool retVal =  HeaderInfoUtil.LoadFileHeaderInfo(strFilePath, out headerInfo, true);

                // Returns true whenever the header reports a thumbnail, even if ThumbnailLarge is
                // null. In that case the caller gets null and does not fall back to the stored
                // previews.
                if (retVal && (headerInfo != null) && headerInfo.HasThumbnail()) {
                    Bitmap thumbnail = headerInfo.ThumbnailLarge;

                    if (thumbnail != null) {
                        // new Bitmap(image, size) stretches to exactly 310 by 310, so the aspect
                        // ratio is not kept.
                        System.Drawing.Size thumbSize = new System.Drawing.Size(310, 310);
                        previewImage = new Bitmap(thumbnail, thumbSize);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the preview image.
        /// </summary>
        /// <param name="strFilePath">The path of the file whose preview image is to be retrieved.</param>
        /// <returns>A Bitmap instance which stores the thumbnail</returns>
        private Bitmap GetPreviewImage(string strFilePath) {
            Bitmap previewImage = null;

            // The header thumbnail is tried first. The stored previews are read only when the
            // header yields nothing.
            if (GetThumbnailFromHeader(strFilePath, out previewImage)) {
                return previewImage;
            }

            FileInfo fileInfo = new FileInfo(strFilePath);
            if (fileInfo.Exists) {
                FileStream fileStream = null;
                StorageProviderDescriptorFile fileProviderDescriptor = new StorageProviderDescriptorFile(strFilePath);
                // Any exception while opening or reading leaves previewImage null, because it is
                // assigned only as the last step.
                try {
                    fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    System.IO.BinaryReader reader = new Components.IO.BinaryReader(fileStream);

                    StorageContext storageContext = new StorageContext(fileProviderDescriptor);
                    StorageProvider storageProvider = new StorageProvider(storageContext, reader);

                    ((IStorageContext)storageContext).Flags = StorageContextFlags.None;

                    // Document is pushed before Preview, and the Previews handle is loaded from
                    // the Preview stream returned here.
                    storageProvider.ActivationContext.StorageProvider.PushStream("Document");
                    IStorageStream docPreviewStream = storageProvider.ActivationContext.StorageProvider.PushStream("Preview");
                    StorageObjectHandle<Autodesk.Catalyst.Components.Framework.Objects.DocumentPreviews> handle = null;
                    docPreviewStream.LoadHandle("Previews", out handle);

                    Bitmap thumbnail = handle.Target.ThumbnailLarge;

                    System.Drawing.Size thumbSize = new System.Drawing.Size(310, 310);
                    previewImage = new Bitmap(thumbnail, thumbSize);


                } catch (Exception) {

                } finally {
                    // The stream is closed in finally on both success and failure, since the
                    // reader and provider are never disposed.
                    if (fileStream != null) {
                        fileStream.Close();
                    }
                }
            }

            return previewImage;
        }
    }

    /// <summary>
    /// Adapter between ApplicationMenuDocuemntItem and the DocumentItem instances in its
    /// UnderlyingControls.
    /// </summary>
    internal class SupportForApplicationMenuDocumentItem : ISupportForApplicationMenuDocumentItem {
        private SupportForRibbon mSupportForRibbon;

        internal SupportForApplicationMenuDocumentItem(SupportForRibbon supportForRibbon) {
            mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon {
            get {
                return mSupportForRibbon;
            }
        }


        #region ISupportForControl

        internal DocumentItem CreateActualFromLogical(ApplicationMenuDocuemntItem logicalAppMenuDocItem) {
            ActualApplicationMenuDocumentItem actualAppMenuDocItem = new ActualApplicationMenuDocumentItem();
            // The item is registered before Update, so the Get/Set methods can find it.
            logicalAppMenuDocItem.UnderlyingControls.Add(actualAppMenuDocItem);

            Update(logicalAppMenuDocItem, actualAppMenuDocItem);

            return actualAppMenuDocItem;
        }

        internal void Update(ApplicationMenuDocuemntItem logicalAppMenuDocItem, ActualApplicationMenuDocumentItem actualAppMenuDocItem) {
            // Updates the values 
            actualAppMenuDocItem.Id = logicalAppMenuDocItem.UniqueIdentifier;
            // Every call overwrites all properties from the logical item, including the images.
            actualAppMenuDocItem.Description = logicalAppMenuDocItem.Description;
            actualAppMenuDocItem.Text = logicalAppMenuDocItem.Text;
            actualAppMenuDocItem.Tag = logicalAppMenuDocItem;


            actualAppMenuDocItem.CurrentlyOpenBy = logicalAppMenuDocItem.CurrentlyOpenBy;
            actualAppMenuDocItem.FileSize = logicalAppMenuDocItem.FileSize;
            actualAppMenuDocItem.FullName = logicalAppMenuDocItem.FullName;
            actualAppMenuDocItem.IsPinned = logicalAppMenuDocItem.IsPinned;
            actualAppMenuDocItem.LastAccessTime = logicalAppMenuDocItem.LastAccessTime;
            actualAppMenuDocItem.LastSavedBy = logicalAppMenuDocItem.LastSavedBy;
            actualAppMenuDocItem.LastWriteTime = logicalAppMenuDocItem.LastWriteTime;
            actualAppMenuDocItem.Version = logicalAppMenuDocItem.Version;
            
            // A non-null preview here stops the ".ipb" override from reading the file.
            actualAppMenuDocItem.PreviewImage = SupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalAppMenuDocItem.PreviewImage);

            actualAppMenuDocItem.Image = SupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalAppMenuDocItem.Image);
            actualAppMenuDocItem.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalAppMenuDocItem.LargeImage);


            // Vault Basic only provides the path. So if the extension is .ipb,
            // the version and the last saver are taken from the file header.
            String strFullPath = actualAppMenuDocItem.FullName;
            // For ".ipb" paths, a successfully loaded header replaces the Version and LastSavedBy
            // copied just above. If loading fails, the copied values stay.
            if (strFullPath != null && strFullPath.EndsWith(".ipb")) {
                
                HeaderInfo info = GetFileHeaderInfo(strFullPath);
                if (info != null) {
                    // Version is filled from the header's ProductName.
                    actualAppMenuDocItem.Version = info.ProductName;
                    actualAppMenuDocItem.LastSavedBy = info.UserName;
                }

            }


            // Attach the command handler
            actualAppMenuDocItem.CommandHandler = new SupportForCommonButtonCommandHandler(logicalAppMenuDocItem.Handler, logicalAppMenuDocItem);
        }

        /// <summary>
        /// Gets the header info by reading a vault file.
        /// </summary>
        /// <param name="strFilePath">The file path.</param>
        /// <returns>The HeaderInfo instance of the work file.</returns>
        private HeaderInfo GetFileHeaderInfo(string strFilePath) {
            HeaderInfo header = null;

            FileInfo fileInfo = new FileInfo(strFilePath);
            if(fileInfo.Exists) {
                // The return value is ignored, and header is null when the file does not exist.
                HeaderInfoUtil.LoadFileHeaderInfo(strFilePath, out header, false);
            }
            
            return header;
        }

        /// <summary>
        /// Gets the state of the enable property of the  <paramref name="control"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        bool ISupportForControl.GetEnabled(IControl control) {
            // Reads only the first DocumentItem found. Returns false when none is present.
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    return actualControl.IsEnabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the state of the enable property of the  <paramref name="control"/> to the given <paramref name="bEnabled"/> value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="bEnabled">if set to <c>true</c> [b enabled].</param>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled) {
            // Setters apply to every DocumentItem owned by the control.
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    actualControl.IsEnabled = bEnabled;
                }
            }
        }
        #endregion

        #region ISupportForControlVisibility
        /// <summary>
        /// Determines whether the specified <paramref name="control"/> is visible.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        ///   <c>true</c> if the specified <paramref name="control"/> is visible; otherwise, <c>false</c>.
        /// </returns>
        public bool GetVisible(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    return actualControl.IsVisible;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the visibility of the specified <paramref name="control"/> to the given value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="bVisibled">if set to <c>true</c> [b visibled].</param>
        public void SetVisible(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, bool bVisibled) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    actualControl.IsVisible = bVisibled;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the text of the <see cref="control"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public String GetText(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    return actualControl.Text;
                }
            }

            // Returns String.Empty, not null, when no DocumentItem is present.
            return String.Empty;
        }

        /// <summary>
        /// Sets the text property of the <see cref="control"/> to the given <see cref="text"/> value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="text">The text.</param>
        public void SetText(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, String text) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    actualControl.Text = text;
                }
            }
        }

        /// <summary>
        /// Sets the icon property of the <paramref name="control"/> to the given <see cref="icon"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="icon">The icon.</param>
        public void SetIcon(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, Icon icon) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                DocumentItem actualControl = underlyingControl as DocumentItem;
                if (actualControl != null) {
                    actualControl.Image = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualControl.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }
    }
}
