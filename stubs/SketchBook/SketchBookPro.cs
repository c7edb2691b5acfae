// Stand-in for the SketchBook Pro painting program (a host program that is not rebuilt): started on a
// picture file, as Novastar.PlugIns.SketchBook's edit command starts it, it opens the picture and, as a user who works on it
// for a while, saves it back in its own format (TIFF) unpainted after a second and ends a second later.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace SketchBookPro
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !File.Exists(args[0]))
                return 1;
            Bitmap picture;
            using (Bitmap read = new Bitmap(args[0]))
                picture = new Bitmap(read);
            Thread.Sleep(1500);
            picture.Save(args[0], ImageFormat.Tiff);
            Thread.Sleep(1500);
            return 0;
        }
    }
}
