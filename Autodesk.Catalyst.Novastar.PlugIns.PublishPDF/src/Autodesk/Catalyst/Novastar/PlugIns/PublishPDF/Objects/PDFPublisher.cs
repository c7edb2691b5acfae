/*
 * Turns a PDFPublishOptions into export options for the application's PDF translator and runs the
 * export on the active document. The base Publisher's DoPublish calls OnPublish, which maps the
 * content and 2D/3D choices onto the translator's own enums. It shows a progress bar and status
 * text during the export and restores both in a finally block. The command learns about a failed
 * or refused export only because the options object's DisplayFileInViewer is cleared.
 */
using System;

using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using System.Globalization;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects
{
    internal class PDFPublisher : Publisher
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application"></param>
        public PDFPublisher(Application application)
            : base(application)
        {
             
        }

        /// <summary>
        /// Returns null when no document is open, rather than throwing.
        /// </summary>
        public Sheet ActiveSheet
        {
            get
            {
                if (ActiveDocument == null)
                {
                    return null;
                }
                return ActiveDocument.ActiveSheet;
            }
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.PDFPublisher;
            }
        }

        /// <summary>
        /// This function is called by base.DoPublish to excute real publish action.
        /// </summary>
        /// <param name="options">All parameters from first dialog box of publish PDF.</param>
        protected override void OnPublish(PublishOptions options)
        {
            // Options of any other type are ignored without error.
            PDFPublishOptions pdfOptions = options as PDFPublishOptions;

            if (pdfOptions == null)
            {
                return;
            }

            // The translator is looked up in the application's translator collection by the PDF
            // identifier.
            Translator tanslator = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.PDF.UniqueIdentifier];
            
            CPDFTranslatorExportOptions pdfExportOptions = tanslator.CreateExportOptions() as CPDFTranslatorExportOptions;
            pdfExportOptions.Application = Application;
            pdfExportOptions.Document = ActiveDocument;
            // An unrecognised content type or publish type returns before anything is exported,
            // leaving the status bar and progress bar untouched.
            switch (pdfOptions.PublishContent)
            {
                case ContentType.CurrentDocument:
                    pdfExportOptions.PublishObject = PublishContent.Document;
                    break;
                case ContentType.CurrentStoryboard:
                    pdfExportOptions.PublishObject = PublishContent.Storyboard;
                    break;
                case ContentType.CurrentSnapshot:
                    pdfExportOptions.PublishObject = PublishContent.Snapshot;
                    break;
                default:
                    return;
            }
            string filename = pdfOptions.TemplateFilename;
            pdfExportOptions.TemplateFilename = filename;
            pdfExportOptions.FileName = pdfOptions.FileName;

            switch (pdfOptions.Type)
            { 
                case PublishType.Publish2D:
                    pdfExportOptions.PDFPublishType = Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator.PublishType.TwoD;
                    break;
                case PublishType.Publish3D:
                    pdfExportOptions.PDFPublishType = Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator.PublishType.ThreeD;
                    break;
                default:
                    return;
            }
            pdfExportOptions.Title = pdfOptions.Title;
            pdfExportOptions.Description = pdfOptions.Description;

            pdfExportOptions.TransparentImages = pdfOptions.TransparentBackground;

            pdfExportOptions.EnableAntiAliasing = pdfOptions.PublishHQAAImage;
            pdfExportOptions.DisplayFileInViewer = pdfOptions.DisplayFileInViewer;
            // CurrentLanguage from the base options is used as a culture name; the CultureInfo
            // constructor throws if it is not valid, before the progress bar is shown.
            pdfExportOptions.CurrentCulture = new CultureInfo(pdfOptions.CurrentLanguage);

            // Saved before the status text changes so the finally block can put it back.
            string orginalStatusBarText = Application.StatusBarText;
            Application.StatusBarText = Resources.PublishDWFProcessStatusBarText + pdfExportOptions.FileName;

            // Shown before the try, so the finally block hides it again in every case, including
            // the empty-document return and exceptions from Export.
            PlugIn.PlugIn.Application.ControlManager.ProgressBar.Visible = true;

            TranslatorExportResults results;
            try
            {
                //There is no content when we do 3D publish with a empty document.
                if (pdfOptions.Type == PublishType.Publish3D && IsEmptyDocument())
                {
                    string text = Resources.ErrEmptyDocument;
                    string caption = Resources.ErrEmptyDocument;
                    
                    pdfOptions.DisplayFileInViewer = false;

                    ErrorMessageDialog dlg = new ErrorMessageDialog(text, caption);

                    dlg.ShowDialog(Application);
                    return;
                }


                 results = tanslator.Export(pdfExportOptions);
                // A failed export only clears DisplayFileInViewer; the results are not reported in
                // any other way.
                if(!results.Succeeded)
                {
                    pdfOptions.DisplayFileInViewer = false;
                }
            }
            finally
            {
                PlugIn.PlugIn.Application.ControlManager.ProgressBar.Visible = false;
                Application.StatusBarText = orginalStatusBarText;
            }

        }

        /// <summary>
        /// Detect whether the active document is empty. if there is no content, return true;
        /// </summary>
        /// <returns></returns>
        private bool IsEmptyDocument()
        {
            // A sheet that is not a 3D model sheet counts as empty, so a 3D publish from such a
            // sheet is refused too; otherwise a referenced-instance count of zero means empty.
            ModelSheet3D sheet = Application.ActiveDocument.ActiveSheet as ModelSheet3D;
            if (sheet == null)
            {
                return true;
            }
            ComponentDefinition definition = sheet.Model.ComponentDefinition;

            ComponentInstances instances = definition.ReferencedComponentInstances;
            int count = instances.Count;

            return (count <= 0);
        }
    }//End class

    /// <summary>
    /// Chosen in the publish options and mapped to the translator's TwoD and ThreeD values in
    /// OnPublish; its name clashes with the translator's enum, hence the fully qualified names
    /// there.
    /// </summary>
    public enum PublishType
    {
        Publish2D,
        Publish3D,
    }
}
