/*
 * Publishes an illustration's scene to SVG and reads the written file back to check its elements.
 * The constructor opens a new illustration for each test and looks up the vector publish command.
 * Publish fills in a temporary file name, calls the command's publisher directly, then loads and
 * deletes the file. Only the dialog test runs the command itself and answers its dialogs. The last
 * test writes a text element through the SVG file classes alone, without the publisher.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.UI;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Button = System.Windows.Forms.Button;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using VectorGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Globals;

namespace Tests.PublishVector
{
    /// <summary>
    /// The vector publisher (Novastar.PlugIns.PublishVector) as the program runs it, through the SVG translator (Novastar.PlugIns.SVG), on an
    /// illustration whose scene holds lines: the SVG file read back, written through the options
    /// or through the command's dialogs.
    /// </summary>
    [Collection("Framework")]
    public class PublishVectorTests : IClassFixture<Tests.Publish.PublishProgram>, System.IDisposable
    {
        /// <summary>
        /// Every element query needs this namespace, because the written elements are matched by
        /// their qualified names.
        /// </summary>
        static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        readonly Tests.Publish.PublishProgram mProgram;
        readonly CommandPublish mCommand;

        public PublishVectorTests(Tests.Publish.PublishProgram program)
        {
            // The fixture is shared by all the tests in the class, but xUnit builds a new instance
            // of this class for each test, so every test gets a fresh illustration.
            mProgram = program;
            mProgram.NewIllustration();
            // Publish uses this command's Publisher, and the dialog test calls Execute on it, so
            // both go through the same registered command.
            mCommand = (CommandPublish)mProgram.Application.CommandManager.Commands[VectorGlobals.CommandPublishVector];
        }

        public void Dispose()
        {
            // Sets the non-public static field mSingletonInstance to null through reflection, so
            // an instance left by one test is not carried into the next.
            typeof(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager.ScopeEditManager)
                .GetField("mSingletonInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void TheSceneIsWrittenAsVectorsByTheOptions()
        {
            Application application = mProgram.Application;
            // The publisher must be reachable from both the application menu and the publish split
            // button on the model home ribbon page; both lookups throw or fail if it is not
            // registered.
            Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById(VectorGlobals.AppMenuItemPublishVector));
            RibbonControlSplitButton split = (RibbonControlSplitButton)application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[VectorGlobals.VectorPublisher]);

            // A closed outline and two separate edges in the scene, about the view's target.
            IllustrationDocument illustration = (IllustrationDocument)application.ActiveDocument;
            Scene scene = mProgram.Sheet.Scene;
            Point3d target = scene.View.Target;
            // The coordinates are built around the view's target, so the shapes fall inside what
            // the view shows.
            float x = (float)target.x, y = (float)target.y, z = (float)target.z;
            // Three corners, three floats each: (x-1, y-1), (x+1, y-1) and (x, y+1), all at depth
            // z.
            float[] outline = { x - 1, y - 1, z, x + 1, y - 1, z, x, y + 1, z };
            // A strip through indices 0, 1, 2 and back to 0 closes on itself, and the test expects
            // it written as one polygon.
            scene.TopNode.AddNode(new Instance(new Lines(scene._StorageProvider, LineFormat.Strip, 3, outline, new[] { 0, 1, 2, 0 })));
            // Index pairs (0,1) and (1,2) make two unjoined segments, which the test expects as
            // two line elements.
            scene.TopNode.AddNode(new Instance(new Lines(scene._StorageProvider, LineFormat.Segments, 2, outline, new[] { 0, 1, 1, 2 })));

            // With SaveWithVectorMode set to false the illustration's flag must stay false, which
            // shows the option is written onto the document.
            XElement main = Publish(new VectorPublishOptions { SaveWithVectorMode = false }).Descendants(Svg + "g").Single(group => (string)group.Attribute("id") == "main");
            Assert.False(illustration.SaveWithVectorMode);

            // The outline is a polygon of its three corners, each where the view shows it.
            Point2d[] corners = { scene.View.WorldToWindow(new Point3d(x - 1, y - 1, z)), scene.View.WorldToWindow(new Point3d(x + 1, y - 1, z)), scene.View.WorldToWindow(new Point3d(x, y + 1, z)) };
            // Joins "x, y" into "x,y", splits on spaces, then splits each pair on the comma. For
            // example, "10.5, 20 30,40" gives (10.5, 20) and (30, 40). Invariant culture keeps the
            // decimal point from depending on the machine's locale.
            Point2d[] polygon = ((string)main.Element(Svg + "polygon").Attribute("points")).Replace(", ", ",").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(point => point.Split(',')).Select(xy => new Point2d(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))).ToArray();
            Assert.Equal(3, polygon.Length);
            for (int i = 0; i < 3; i++)
            {
                // The points are compared to 2 decimal places, so rounding in the written numbers
                // does not fail the test.
                Assert.Equal(corners[i].x, polygon[i].x, 2);
                Assert.Equal(corners[i].y, polygon[i].y, 2);
            }
            Assert.Equal(2, main.Elements(Svg + "line").Count());

            // Default options set the illustration's flag back to true, which shows that true is
            // the default.
            Publish(new VectorPublishOptions());
            Assert.True(illustration.SaveWithVectorMode);
        }

        [Fact]
        public void TheCommandWritesTheSVGChosenThroughItsDialogs()
        {
            Scene scene = mProgram.Sheet.Scene;
            Point3d target = scene.View.Target;
            float x = (float)target.x, y = (float)target.y, z = (float)target.z;
            scene.TopNode.AddNode(new Instance(new Lines(scene._StorageProvider, LineFormat.Segments, 2, new[] { x - 1, y, z, x + 1, y, z }, new[] { 0, 1 })));
            // The path has no extension, because the test expects the command to add ".svg".
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));

            // The user accepts the options, the vector panel among them, and names the file
            // without its extension.
            VectorOptionPanel panel = null;
            // The handler answers only the common publish dialog and returns false for any other
            // form. It keeps the vector panel it found and clicks OK.
            Tests.Publish.PublishProgram.Answer(form =>
            {
                if (!(form is CommonPublishDialog))
                    return false;
                panel = Tests.Publish.PublishProgram.Within(form).OfType<VectorOptionPanel>().Single();
                Tests.Publish.PublishProgram.Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            });
            Tests.CommonCommands.RunningProgram.AnswerFileDialog(file);
            mCommand.Execute();

            // A null panel would mean the dialog never opened, or opened without the vector
            // options.
            Assert.NotNull(panel);
            XDocument svg = XDocument.Load(file + ".svg");
            File.Delete(file + ".svg");
            // The single segment added above must come out as exactly one line in the main group.
            Assert.Single(svg.Descendants(Svg + "g").Single(group => (string)group.Attribute("id") == "main").Elements(Svg + "line"));
        }

        [Fact]
        public void ACalloutsTextIsWrittenInItsTextElement()
        {
            Scene scene = mProgram.Sheet.Scene;
            ComponentDefinition model = ((ModelSheet3D)mProgram.Sheet).Model.ComponentDefinition;
            Callout callout = new Callout(model, scene.View.Target, scene.View.Target + new Vector3d(1, 1, 0));
            model.Annotations.Add(callout);

            // The callout is added only to the model's annotations, not to the scene, yet its
            // ManualText must appear as the only text element.
            Assert.Equal(callout.ManualText, Publish(new VectorPublishOptions()).Descendants(Svg + "text").Single().Value);
        }

        [Fact]
        public void ATextWithItsOwnTextIsWrittenWithItsStyle()
        {
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".svg");
            // An empty rectangle is enough here, because the test checks only the text element and
            // its style attribute.
            Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects.SVGFile svgFile = new Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects.SVGFile(file, System.Drawing.Rectangle.Empty);
            svgFile.SaveElement(new Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects.SVGText(svgFile) { Text = "Bolt", Font = "Arial", FontSize = 12 });
            // The file is read back only after Close, so everything written is in it when it is
            // loaded.
            svgFile.Close();

            XElement text = XDocument.Load(file).Descendants(Svg + "text").Single();
            File.Delete(file);
            Assert.Equal("Bolt", text.Value);
            Assert.NotNull(text.Attribute("style"));
        }

        XDocument Publish(VectorPublishOptions options)
        {
            // Each call writes to a new GUID-named file in the temp folder, so calls and tests
            // never read each other's output.
            options.FileName = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".svg");
            // Calls the publisher without the command, so no dialog is shown and the options are
            // used as given.
            mCommand.Publisher.DoPublish(options);
            XDocument svg = XDocument.Load(options.FileName);
            File.Delete(options.FileName);
            return svg;
        }
    }
}
