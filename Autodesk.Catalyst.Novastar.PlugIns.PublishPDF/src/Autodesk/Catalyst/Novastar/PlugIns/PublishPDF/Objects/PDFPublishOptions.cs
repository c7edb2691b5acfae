/*
 * Holds the PDF-specific publish settings on top of the base PublishOptions, as plain get/set
 * properties with no validation. CommandPublishPDF creates one per run, passes it to the publish
 * dialog and sets FileName from the save dialog. PDFPublisher.OnPublish then copies the values
 * onto the translator's export options. DisplayFileInViewer is also read back after publishing to
 * decide whether to open the result, and the publisher may clear it.
 */
using System;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects
{
    internal class PDFPublishOptions : PublishOptions
    {
        private string mFileName = string.Empty;        //The Filename of output file.
        private string mTemplateFilename = string.Empty;           
        private bool mPublishHQAAImage = false;
        private bool mTransparentBackground = false;
        /// <summary>
        /// Not initialised, so it starts as Publish2D, the first enum member.
        /// </summary>
        private PublishType mPublishType;
        private bool mScaleAnnotations = false;

        /// <summary>
        /// The only setting that defaults to true; the publisher sets it to false when an export
        /// fails or a 3D document is empty.
        /// </summary>
        private bool mDisplayFileInViewer = true;
        private string mTitle = string.Empty;
        private string mDescription = string.Empty;

        public string FileName
        {
            get
            {
                return mFileName;
            }
            set 
            {
                mFileName = value;
            }
        }
        public string TemplateFilename
        {
            get
            {
                return mTemplateFilename;
            }
            set 
            { 
                 mTemplateFilename = value;
            }
        }
        public bool DisplayFileInViewer
        {
            get
            {
                return mDisplayFileInViewer;
            }
            set
            {
                mDisplayFileInViewer = value;
            }
        }
        public bool PublishHQAAImage
        {
            get
            {
                return mPublishHQAAImage;
            }
            set 
            { 
                mPublishHQAAImage = value; 
            }
        }
        public bool TransparentBackground
        {
            get 
            { 
                return mTransparentBackground; 
            }
            set 
            {
                mTransparentBackground = value; 
            }
        }
        public bool ScaleAnnotations
        {
            get { return mScaleAnnotations; }
            set { mScaleAnnotations = value; }
        }

        public PublishType Type
        {
            get { return mPublishType; }
            set { mPublishType = value; }
        }

        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }
    }
}
