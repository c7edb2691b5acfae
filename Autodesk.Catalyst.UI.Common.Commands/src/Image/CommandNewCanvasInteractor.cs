/*
 * Adds editing to canvas placement. BeginEditImage sends the image to an external sketch editor,
 * swaps in any bitmap that comes back, refreshes the display, then runs the base edit step.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
   public class CommandNewCanvasInteractor : CommandPlaceCanvasInteractor
   {
      #region Constructors

      public CommandNewCanvasInteractor( Application application, Document document, Command command ) :
         base( application, document, command )
      {
      }

      #endregion

      public override void BeginEditImage()
      {
	      Autodesk.Catalyst.Components.Model.Objects.Image image = Image;
	      // With no image the method returns before the base call, so the base step is skipped
	      // too.
	      if ( image == null )
		      return;
	      System.Drawing.Bitmap bitmap = CommandEditCanvasInAliasSketch.EditImageInAliasSketch( Application, image );
	      // A null bitmap leaves the image unchanged, but the base step still runs.
	      if ( bitmap != null )
	      {
             image.Resource.Image = bitmap;
             var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
             // The Image-flagged request goes to the node's graphics factory so its graphics pick
             // up the new bitmap.
             var request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Image);        
             path.Object.GraphicsFactory.Update(request);
             Application.ActiveDocument.Draw();
	      }
          base.BeginEditImage();
      }
   }

}
