/*
 * Tests the image-edit and sandwich commands on a fresh illustration for each test. The edit test
 * writes a machine registry install location that points at the test assembly's folder, then
 * resets the command's remembered look-up so it finds that location. Dispose removes the key,
 * resets the look-up again, and clears a storyboard editor singleton through reflection, so
 * nothing carries over to later tests in the shared collection. Image creates every annotation
 * through a committed create transaction and adds it to the selection set, which is what both
 * commands act on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects;
using Microsoft.Win32;
using Xunit;
using SketchBookGlobals = Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin.Globals;

namespace Tests.SketchBook
{
    /// <summary>
    /// The SketchBook plug-in (Novastar.PlugIns.SketchBook) as the program runs it: an image annotation edited in the
    /// SketchBook Pro stand-in program (installed for the test where the command looks for it) and
    /// brought back, and a sandwich image made of two image annotations.
    /// </summary>
    [Collection("Framework")]
    public class SketchBookTests : IClassFixture<Tests.Publish.PublishProgram>, IDisposable
    {
        const string InstallKey = @"Software\Wow6432Node\Autodesk\SketchBookPro";
        readonly Tests.Publish.PublishProgram mProgram;
        readonly IllustrationDocument mDocument;

        public SketchBookTests(Tests.Publish.PublishProgram program)
        {
            mProgram = program;
            mDocument = mProgram.NewIllustration();
        }

        public void Dispose()
        {
            // Passing false makes the delete silent when the key is absent, as it is after the
            // sandwich test.
            Registry.LocalMachine.DeleteSubKeyTree(InstallKey, false);
            ForgetInstallation();
            // The scope edit manager's static singleton is set to null through reflection, so the
            // next test gets a fresh one.
            typeof(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager.ScopeEditManager)
                .GetField("mSingletonInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// The command looks the program up once a process: the next look-up finds what is installed now.
        /// </summary>
        static void ForgetInstallation()
        {
            Type command = typeof(SandwichAsset).Assembly.GetType("Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands.CommandEditImageInSbp");
            // The command's private static sb_pro_state is set back to 0 by reflection, so its
            // next look-up reads the registry again.
            command.GetField("sb_pro_state", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        }

        /// <summary>
        /// Creates a width by height image annotation in one colour at the given point in the
        /// sheet's model, registers its creation as a committed transaction, and selects it.
        /// </summary>
        ImageLabel Image(Color color, int width, int height, Point3d position)
        {
            // The bitmap is filled with a single colour, so a check of any one pixel inside it
            // tells which image it came from.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.Clear(color);
            ComponentDefinition definition = ((ModelSheet3D)mProgram.Sheet).Model.ComponentDefinition;
            ImageLabel image = new ImageLabel(definition, position, new Texture(mDocument._StorageProvider, bitmap));
            definition.Annotations.Add(image);
            TransactionManager manager = mProgram.Application.TransactionManager;
            TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, definition.Annotations, image);
            manager.StartTransaction(mDocument, transaction);
            transaction.Commit();
            // The annotation is selected through its built path, because the edit and sandwich
            // commands work on the selection.
            mDocument.SelectionSet.Add(AnnotationUtility.BuildPathedObject(image));
            return image;
        }

        [Fact]
        public void AnImageEditedInSketchBookComesBackAsItsSavedPicture()
        {
            // CodeBase is a URI, so it is turned into a local path before being written as the
            // install location.
            string folder = Path.GetDirectoryName(new Uri(typeof(SandwichAsset).Assembly.CodeBase).LocalPath);
            using (RegistryKey location = Registry.LocalMachine.CreateSubKey(InstallKey + @"\1.0\InstallLocation"))
                location.SetValue(null, folder);
            ForgetInstallation();
            ImageLabel image = Image(Color.Red, 8, 4, new Point3d(1, 2, 0));

            mProgram.Run(SketchBookGlobals.CommandEditImageInSbp);

            // The edited image's asset is found by the hash of the annotation's texture, so it is
            // looked up after the edit.
            ImageAsset asset = mDocument.GetKeyedDocumentAsset<ImageAsset>(ImageAsset.GetHash(image.GetTexture()));
            Assert.Equal(ImageDataType.SketchBookPro, asset.ImageDocument.SaveType);
            // The picture the program saved is kept as its edit data, a TIFF.
            Assert.Equal((byte)'I', asset.ImageDocument.ImageEditData[0]);
            // The picture comes back at its original 8x4 size. Pixel (3, 2) lies inside it and is
            // still red.
            Assert.Equal(new Size(8, 4), image.GetTexture().Bitmap.Size);
            Assert.Equal(Color.Red.ToArgb(), image.GetTexture().Bitmap.GetPixel(3, 2).ToArgb());
        }

        [Fact]
        public void TwoSelectedImagesMakeASandwichOfTheOverlayOverTheUnderlay()
        {
            // The blue 4x2 image is at (1, 1) and the green 6x6 image is at (5, 5). The blue one
            // is made and selected first.
            Image(Color.Blue, 4, 2, new Point3d(1, 1, 0));
            Image(Color.Green, 6, 6, new Point3d(5, 5, 0));

            mProgram.Run(SketchBookGlobals.CommandCreateSandwich);

            SandwichImage sandwich = ((ModelSheet3D)mProgram.Sheet).Model.ComponentDefinition.Annotations.OfType<SandwichImage>().Single();
            // The sandwich takes the blue image's position.
            Assert.Equal(new Point3d(1, 1, 0), sandwich.Position);
            Bitmap picture = sandwich.GetTexture().Bitmap;
            // The sandwich is as large as the larger image, 6x6. Pixel (3, 1) falls inside the
            // blue image's two rows, so it is blue. Pixel (3, 4) lies below them, so the green
            // image shows there.
            Assert.Equal(new Size(6, 6), picture.Size);
            Assert.Equal(Color.Blue.ToArgb(), picture.GetPixel(3, 1).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), picture.GetPixel(3, 4).ToArgb());
            // Exactly one sandwich instance refers to its asset.
            Assert.Equal(1, sandwich.Asset.InstanceCount);
        }
    }
}
