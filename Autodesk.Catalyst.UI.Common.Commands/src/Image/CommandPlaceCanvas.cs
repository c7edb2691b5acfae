/*
 * Lets the user choose an image file and adds it to the active document as a hidden image, ready
 * to be placed. The picked file is loaded as a document image resource. If that yields no image,
 * the command stops there. Otherwise a new interactor gets the image created in the active 3D
 * sheet's component definition, the document is redrawn, and the interactor is started. Enabled
 * allows the command only when the active sheet is a 3D sheet with a component definition.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    public class CommandPlaceCanvas : Command
    {
        /////////////////////////////////////////////////////////////////////////
        // Data
        //-------------------------------------------------------------------------      
        protected CommandPlaceCanvasInteractor mInteractor;
        /// <summary>
        /// The open-dialog filter. It is built once in the constructor as description|pattern pairs
        /// joined by '|'.
        /// </summary>
        protected string mDlgFILTER = "";

        /////////////////////////////////////////////////////////////////////////      
        // Constructors & Destructor
        //-------------------------------------------------------------------------   

        /// <summary>
        /// Class constructor
        /// </summary>
        public CommandPlaceCanvas(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            // Six filter entries are produced: all pictures, PNG, BMP, JPEG, TIFF and all files.
            // Each {n} is filled with a label from the resources, and the first entry combines the
            // patterns of the four picture types.
            mDlgFILTER = string.Format("{0}(*.png;*.bmp;*.jpg;*.jpeg;*.jpe;*.jfif;*.tif;*.tiff)|*.png;*.bmp;*.JPG;*.JPEG;*.JPE;*.JFIF;*.tif;*.tiff|{1}(*.png)|*.png|{2}(*.bmp)|*.bmp|{3}(*.jpg;*.jpeg;*.jpe;*.jfif)|*.JPG;*.JPEG;*.JPE;*.JFIF|{4}(*.tif;*.tiff)|*.tif;*.tiff|{5}(*.*)|*.*",
                Properties.Resources.ImageOpenDlg_AllPictures, Properties.Resources.ImageOpenDlg_PNG, Properties.Resources.ImageOpenDlg_BMP, Properties.Resources.ImageOpenDlg_JPG, Properties.Resources.ImageOpenDlg_TIF, Properties.Resources.ImageOpenDlg_AllFiles);
        }

        public override string UniqueIdentifier
        {
            get { return Components.Interfaces.Names.Commands.CommandPlaceCanvas; }
        }

        /// <summary>
        /// Adds nothing to the base behavior.
        /// </summary>
        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }
        
        //---------------------------------------------------------------------
        protected override void OnExecute()
        {
            // open file browser
            OpenFileDialog dlg = new OpenFileDialog();
            // Puts the process's current directory back after the dialog closes.
            dlg.RestoreDirectory = true;
            dlg.Filter = mDlgFILTER;
            // Only an OK result goes on; a cancelled dialog leaves the document untouched.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                // The cursor saved here is put back on the window on both exit paths below: the
                // early return and the normal path before the interactor begins.
                Cursor cursorTemp = Cursor.Current;
                Application.ActiveDocument.DefaultWindow.MDIChild.Cursor = Cursors.WaitCursor;

                //--------------------------
                // Add Image to Document
                ModelDocument modelDoc = Application.ActiveDocument as ModelDocument;

                // Reslove the image resource
                ResourceImage resImage = modelDoc.Resources.AddImage(dlg.FileName);
                // If the file could not be turned into an image, no interactor is created and the
                // component definition is not changed.
                if (resImage.Image == null)
                {
                    Application.ActiveDocument.DefaultWindow.MDIChild.Cursor = cursorTemp;
                    return;
                }

                //-------------------
                // Start Transaction
                mInteractor = new CommandPlaceCanvasInteractor(Application, Application.ActiveDocument, this);

                // Update Component Definition
                ModelSheet3D modelSheet3D = modelDoc.ActiveModelSheet as ModelSheet3D;
                // Here the sheet comes from ActiveModelSheet, while Enabled checks ActiveSheet.
                ComponentDefinition compDef = modelSheet3D.Model.ComponentDefinition;
                // Add creates the image object from the resource and returns it; the interactor
                // keeps that object.
                mInteractor.Image = compDef.Images.Add(resImage);
                // The new image starts hidden; the interactor started below takes over from here.
                mInteractor.Image.Visible = false;

                //-------------------
                // Draw the image
                Application.ActiveDocument.Draw();

                // Activate the interactor
                Application.ActiveDocument.DefaultWindow.MDIChild.Cursor = cursorTemp;
                // Begin runs after the cursor is restored, so the interaction starts with the
                // normal cursor.
                mInteractor.Begin();
            }
        }

        /// <summary>
        /// Each check guards the next member access. No document, an active sheet that is not a 3D
        /// sheet, or a missing component definition each disable the command.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                Document document = Application.ActiveDocument;
                if (document == null)
                    return false;

                ModelSheet3D modelSheet3D = document.ActiveSheet as ModelSheet3D;
                if (modelSheet3D == null)
                    return false;

                ComponentDefinition compDef = modelSheet3D.Model.ComponentDefinition;
                if (compDef == null)
                    return false;

                return true;
            }
        }
    };
}
