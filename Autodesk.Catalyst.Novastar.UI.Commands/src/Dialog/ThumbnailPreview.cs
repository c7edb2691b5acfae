using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
    /// <summary>
    /// This class can display a thumbnail image of a document file.
    /// The thumbnail image is set into PreivewImage object (Image type) by an external preview image provider,
    /// or can be extracted directly from a compound document file.
    /// </summary> 
    public class ThumbnailPreview : Label
    {
        /// <summary>
        /// When this is non-null it takes priority over reading the file. Setting FileName resets
        /// it to null.
        /// </summary>
        Image mPreviewImage;
        string mFileName = String.Empty;
        string mPreviewNotAvailableString = Resources.PreviewNotAvailable;

        /// <summary>
        /// Create this thumbnail image preview control
        /// </summary>
        public ThumbnailPreview ()
        {
            // Shows a label with a fixed single-line border.
            BorderStyle = BorderStyle.FixedSingle;
        }
     
        /// <summary>
        /// Override Paint Event Handler. 
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint (PaintEventArgs e)
         {
            // No file information available
            if (String.IsNullOrEmpty(mFileName))
               DrawThumbnailNotAvailable(e);
            
            // Get image directly from the preview image provider
            else if (mPreviewImage != null)
                DrawThumbnailImage(e);

            // Get image from a compound file
            else
                DrawCompondDocumentThumbnail(e, this.mFileName);
         }

        /// <summary>
        /// Name of the file whose thumbnail is shown
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set
            {
                // Setting the same name again keeps any image that is already cached, so the
                // compound file is not read a second time.
                if (mFileName == value)
                    return;
                mFileName = value;
                // Clears the image for the previous file, so the next paint reads the new file.
                this.PreviewImage = null;
            }
        }

        /// <summary>
        /// Image which is set directly from preview server, it may be NULL in process
        /// </summary>
        public Image PreviewImage
        {
            get { return mPreviewImage; }
            set { this.mPreviewImage = value; }
        }

        /// <summary>
        /// Caches the extracted image in PreviewImage, so later paints draw it without reopening
        /// the file.
        /// </summary>
        private void DrawCompondDocumentThumbnail (PaintEventArgs e, string fileName)
        {
            Image reviewImage = this.RetrieveThumbnailFromCompoundDoc(mFileName); 
            if (reviewImage != null)
            {
                this.PreviewImage = reviewImage;
                mFileName = fileName;
                DrawThumbnailImage(e);
            }
            else 
                DrawThumbnailNotAvailable(e);
        }

     
        /// <summary>
        /// The text is centred around x = 90, half of the 180-pixel preview width. Its vertical
        /// position is moved up by half the measured text height, so the text sits centred at y =
        /// 90.
        /// </summary>
        private void DrawThumbnailNotAvailable (PaintEventArgs e)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            Size sf = TextRenderer.MeasureText(mPreviewNotAvailableString, System.Drawing.SystemFonts.DefaultFont);
            Graphics g = e.Graphics;
            g.DrawString(mPreviewNotAvailableString, System.Drawing.SystemFonts.DefaultFont, new SolidBrush(System.Drawing.SystemColors.ControlText), 90, 90 - sf.Height / 2, stringFormat);
        }

        private void DrawThumbnailImage(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The whole source image is scaled into a fixed 180x180 area, whatever the control's
            // actual size. Non-square images are stretched.
            g.DrawImage(mPreviewImage, new Rectangle(0, 0, 180, 180),
                new Rectangle(0, 0, mPreviewImage.Width, mPreviewImage.Height),
             GraphicsUnit.Pixel);
        }
     
        [DllImport("ole32.dll")]
        private static extern int PropVariantClear(ref PropVariant pvar);

        /// <summary>
        /// Returns null on any failure, whether the file is not a storage file, the property is
        /// missing, the data has the wrong type, or an exception is thrown.
        /// </summary>
        private System.Drawing.Image RetrieveThumbnailFromCompoundDoc(string fileName)
        {
            System.Drawing.Image reviewImage = null;
            IPropertySetStorage preiewImageProperties = null;
            IPropertyStorage previewImageProperty = null;
            PropVariant[] variants = new PropVariant[1];
            System.Runtime.InteropServices.ComTypes.IStream ThumbnailStream = null;
            try
            {
                // Check if it is a storage File
                if (OLE32.StgIsStorageFile(fileName) != 0)
                    return null;
            
                // Open Storage File
                IStorage fileToPreview;
                // Opening in exclusive share mode fails if another process has the file open, and
                // then no thumbnail is shown.
                if (OLE32.StgOpenStorage( fileName, null,
                    STGM.DIRECT_SWMR | STGM.READ | STGM.SHARE_EXCLUSIVE,
                        IntPtr.Zero, 0, out fileToPreview) != 0)
                    return null;
            
                preiewImageProperties = fileToPreview as IPropertySetStorage;
                if (preiewImageProperties == null)
                    return null;

                int propertyIdToRead =  0;
                // First tries a property set with this format ID. If it cannot be opened, the code
                // falls back to the second format ID below.
                System.Guid propertyGuid = new Guid("3D38DE39-0588-4c14-BB37-18F4D5DD31C7"); ;
                int errorCode = -1;
                try
                {
                    // Read access, shared exclusively
                    errorCode = preiewImageProperties.Open(ref propertyGuid,
                     16, ref previewImageProperty);
                }
                catch (Exception)
                { }

                // The Open call above may throw or leave the result non-zero. Either way, the code
                // moves on to the fallback set.
                if (errorCode != 0 || previewImageProperty == null)
                {
                    propertyGuid = new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9");
                    if (preiewImageProperties.Open(ref propertyGuid,
                        16, ref previewImageProperty) != 0)
                      return null;

                    // Property ID 17 is read from whichever set was opened.
                    propertyIdToRead = 17;
                }
                else
                   propertyIdToRead = 17;
                   
                PropSpec[] props = new PropSpec[1];
                // Property is addressed by its id
                props[0].ulKind = 1;
                props[0].Name_Or_ID = (IntPtr)propertyIdToRead;

                if (previewImageProperty.ReadMultiple(1, props, variants) != 0)
                    return null;

                // Clipboard data (VT_CF)
                if (variants[0].variantType != 71)
                    return null; 

                CLIPDATA clipData = new CLIPDATA();
                object obj = Marshal.PtrToStructure(variants[0].pointerValue, clipData.GetType());
                if (obj == null ||  obj.GetType() != typeof(CLIPDATA))
                    return null;
                
                clipData = (CLIPDATA)obj;
                // Read the image file after strip off first 16 bytes
                // The stream is created over clipData.pClipData, with the second argument set to
                // false.
                if (OLE32.CreateStreamOnHGlobal(clipData.pClipData, false, out ThumbnailStream) != 0)
                    return null;

                IntPtr noUse = new System.IntPtr();
                Byte[] imageInSteam = new Byte[clipData.cbSize];
                ThumbnailStream.Read(imageInSteam, (int)clipData.cbSize, noUse);
                Byte clipDataTypeBytes = 12;
                Byte clipDataNameBytes = 4;
                // The first 16 bytes (12 + 4) of the clipboard data are dropped before decoding.
                // If cbSize is less than 16, the array size is negative and an exception is
                // thrown, which the outer catch turns into a null result.
                Byte[] imagePicItem = new Byte[clipData.cbSize - clipDataTypeBytes - clipDataNameBytes];
                Array.Copy(imageInSteam, clipDataTypeBytes, imagePicItem, 0, (clipData.cbSize - clipDataTypeBytes - clipDataNameBytes));
                MemoryStream pickStream = new MemoryStream(imagePicItem);
                // The image is copied into a bitmap that does not depend on the MemoryStream, so
                // the stream can then be closed.
                using (System.Drawing.Image streamImage = System.Drawing.Image.FromStream(pickStream))
                    reviewImage = new Bitmap(streamImage);
                pickStream.Close();
            }
            // Ignore all exceptions to make sure it returns null
            catch (Exception e)
            {
                    Debug.WriteLine(e.Message);
            }
            finally
            {
                // The COM objects obtained above and the property value, once read, are released
                // here.
                if (ThumbnailStream != null)
                    Marshal.ReleaseComObject(ThumbnailStream);
                if (variants[0].variantType != 0)
                    PropVariantClear(ref variants[0]);
                if (previewImageProperty != null)
                    Marshal.ReleaseComObject(previewImageProperty);
                if (preiewImageProperties != null)
                    Marshal.ReleaseComObject(preiewImageProperties);
            }
            return reviewImage; 
        }
    }
}
