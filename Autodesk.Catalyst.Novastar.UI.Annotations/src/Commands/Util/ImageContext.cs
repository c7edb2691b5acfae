/*
 * Plain holder that groups an image asset with a name, a description and a bitmap, with no
 * behavior of its own.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Util
{
    public class  ImageContext 
    {
        public Autodesk.Catalyst.Novastar.Components.Documents.Objects.ImageAsset Asset { get; set; }

        public  string Name { get; set; }

        public string Description { get; set; }

        public System.Drawing.Bitmap TextureBitmap { get; set; }
       
    }
}
