/*
 * Prints a picture of the active document's model window. The command attaches a PrintPage handler
 * to the single static PrintDocument held by PrintManager, shows the standard print dialog and, on
 * OK, prints. During printing, PrintManager.OnPrint renders the model window to a square bitmap
 * sized to the page margins and draws it centred on the page. The handler is detached once the
 * dialog and any print call have returned, so the shared document does not keep handlers from
 * earlier runs.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Framework;
namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    internal class CommandPrint : Command
    {
        public CommandPrint(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandPrint; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        /// <summary>
        /// Each run adds its PrintPage handler to the shared static PrintDocument and removes it once
        /// done, so a print draws the window once.
        /// </summary>
        protected override void OnExecute()
        {
                       //create printing manager.
            var printMgr = new  PrintManager(Application);
            //set new printpage call back.
            PrintPageEventHandler onPrint = new PrintPageEventHandler(printMgr.OnPrint);
            // Subscribing must come before Print, because the PrintDocument raises PrintPage from
            // inside Print and calls OnPrint for each page. OnPrint never sets HasMorePages, so
            // exactly one page is printed.
            PrintManager.PrintDocument.PrintPage += onPrint;
            
            var printDialog = new PrintDialog
                                  {
                                      Document = PrintManager.PrintDocument,
                                  };

            // Cancelling the dialog skips printing but still reaches the unsubscribe below.
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    PrintManager.PrintDocument.Print();
                }
                catch (Exception ex)
                {
                    // An exception from printing is shown in an error box instead of propagating,
                    // so the unsubscribe below still runs.
                    MessageBox.Show(ex.Message, Resources.PrintingError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            PrintManager.PrintDocument.PrintPage -= onPrint;

        }

        public override bool Enabled
        {
            // Printing needs an active document, because OnPrint reads its DefaultWindow.
            get { return (null != Application.ActiveDocument); }
        }
    }

    /// <summary>
    /// Keeps the application so OnPrint can find the active document when the print system calls
    /// back.
    /// </summary>
    class PrintManager
    {

        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        public PrintManager(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            mApplication = application;
        }

        /// <summary>
        /// One PrintDocument is shared by every PrintManager and every CommandPrint run, so each
        /// run attaches to and detaches from the same object.
        /// </summary>
        public static PrintDocument PrintDocument
        {
            get { return mPrintDocument; }
            set { mPrintDocument = value; }
        }

        #region events

        /// <summary>
        /// this method is called to provide the idividual pages that will print.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        public void OnPrint(object sender, PrintPageEventArgs ev)
        {
            //capture window image of current active model document.
            //do not  maintain transparency when we are capturing the drawing.
            var modelWindow =  mApplication.ActiveDocument.DefaultWindow as  ModelWindow;

            // Only a ModelWindow is captured; for any other window type the page is left blank.
            if (modelWindow != null)
            {
                int maxHeightWidth, windowHeight, windowWidth, windowY, windowX;
                Bitmap captureImg;

                windowWidth = ev.MarginBounds.Width;
                windowHeight = ev.MarginBounds.Height;

                // The side of the square is the smaller margin dimension, so the image fits inside
                // the printable area.
                maxHeightWidth = windowWidth > windowHeight ? windowHeight : windowWidth;

                // Centring the square: with margins 650 wide and 900 high, the side is 650, so Y
                // is Top + 125 and X is Left + 0.
                windowY = ((windowHeight - maxHeightWidth) / 2) + ev.MarginBounds.Top;
                windowX = ((windowWidth - maxHeightWidth) / 2) + ev.MarginBounds.Left;

                // Renders the view off screen as a bitmap of the square's size, with the
                // background applied.
                captureImg = modelWindow.DrawImage(maxHeightWidth, maxHeightWidth, DrawImageFlags.ApplyBackground);

                // The bitmap is drawn with its top-left corner at the centred position.
                ev.Graphics.DrawImage(captureImg, new Point(windowX, windowY));
            }
        }


        #endregion

        #region Member Variables
        private static PrintDocument mPrintDocument = new PrintDocument();

        #endregion
    }
}
