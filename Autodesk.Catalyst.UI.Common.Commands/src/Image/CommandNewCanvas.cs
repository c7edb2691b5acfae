/*
 * Creates a blank white canvas image in the active 3D model sheet and hands it to an interactor
 * for placement. OnExecute shows a wait cursor and builds a bitmap a quarter of the default
 * window's size. It then stores the bitmap as a document resource, adds a hidden image for it to
 * the sheet's component definition, redraws, restores the cursor and starts the interactor.
 * Enabled requires an active document, a 3D model sheet with a component definition, and a
 * particular registry key.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Microsoft.Win32;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
   public class CommandNewCanvas : Command
   {
      #region Constructors

      public CommandNewCanvas(
         Application application ) :
         base( application )
      {
      }

      #endregion
	   #region Methods
	   protected Bitmap NewEmptyBitmap()
	   {
		   // Integer division by four, so an 800 by 600 window gives a 200 by 150 bitmap.
		   int iWidth = ( Application.ActiveDocument.DefaultWindow.Size.Width / 4 );
		   int iHeight = ( Application.ActiveDocument.DefaultWindow.Size.Height / 4 );
		   Bitmap BitmapCanvas = new Bitmap( iWidth, iHeight );
			// Sets each pixel to opaque white one at a time, so the canvas starts fully white
			// instead of the transparent pixels a new Bitmap holds.
			for ( int x = 0; x < BitmapCanvas.Width; x++ )
			{
				for ( int y = 0; y < BitmapCanvas.Height; y++ )
				{
					System.Drawing.Color color = new System.Drawing.Color();
					color = System.Drawing.Color.FromArgb( 255, 255, 255, 255 );

					BitmapCanvas.SetPixel( x, y, color );
				}
			}
			return BitmapCanvas;
	   }
	   #endregion

		#region Member Functions (the good stuffs)
      public override bool IsExclusive()
      {
         return base.IsExclusive();
      }

      #endregion	  

      #region Member Variables
      /// <summary>
      /// Holds the interactor of the latest execution; each OnExecute replaces it.
      /// </summary>
      protected CommandNewCanvasInteractor mInteractor;
      #endregion

      #region Properties
      public override string UniqueIdentifier
      {
         get { return Names.Commands.CommandNewCanvas; }
      }
      #endregion

      #region Event Handlers
      protected override void OnExecute()
      {
         // Keeps the current cursor so it can be put back on the MDI child once the image exists.
         Cursor cur = Cursor.Current;
         //Set the cursor to the start of the hour glass...
         Application.ActiveDocument.DefaultWindow.MDIChild.Cursor = Cursors.WaitCursor;

         mInteractor = new CommandNewCanvasInteractor( Application, Application.ActiveDocument, this );

		 // now, create a new Canvas image...
		 // first create a bitmap object and start
		 Bitmap BitmapCanvas = NewEmptyBitmap();

		 ModelDocument modelDoc = Application.ActiveDocument as ModelDocument;
		 ModelSheet3D sheet = modelDoc.ActiveSheet as ModelSheet3D;
		 ComponentDefinition defn = sheet.Model.ComponentDefinition;

		 // add the image to the document's resource collection
		 ResourceImage resourceImage = modelDoc.Resources.AddImage( BitmapCanvas );

		 // create a model object for the image
		 mInteractor.Image = defn.Images.Add( resourceImage );
		 // The new image is added hidden, and the document is redrawn before the interactor
		 // begins.
		 mInteractor.Image.Visible = false;

         Application.ActiveDocument.Draw();

         Application.ActiveDocument.DefaultWindow.MDIChild.Cursor = cur;

		 // Begin runs last, after the interactor's Image has been set.
		 mInteractor.Begin();
      }

		public override bool Enabled
		{
			get
			{
				Document doc = Application.ActiveDocument;
				if ( null == doc )
					return false;

				ModelSheet3D modelSheet3D = doc.ActiveSheet as ModelSheet3D;
				if ( null == modelSheet3D )
					return false;

				ComponentDefinition compDef = modelSheet3D.Model.ComponentDefinition;
				if ( null == compDef )
					return false;

				// Only whether this key exists under HKEY_LOCAL_MACHINE matters; none of its
				// values are read.
				RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Autodesk\SketchBookDesigner" );

				if ( null == registryKey )
					return false;
				return true;
			}
		}

		#endregion

	}

}
