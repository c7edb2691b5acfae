/*
 * Publishes an illustration to PDF and reads the output back as text with regular expressions,
 * without any PDF library. The constructor names the storyboard, its two snapshots and the
 * transition between them, so every template tag has distinct text to fill. Publish builds the
 * publisher's options by reflection and writes to a temporary file. The Template overloads either
 * point to an installed template or write a minimal one-page PDF with one FreeText annotation per
 * tag. Objects and Pages then split the output into numbered objects and per-page texts, image
 * sizes and leftover annotations. Each test compares those against the storyboard, the parts added
 * by AddParts, or a dialog captured while publishing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Tests.Publish;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using PDFGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn.Globals;

namespace Tests.PublishPDF
{
    /// <summary>
    /// The PDF publisher (Novastar.PlugIns.PublishPDF) and the PDF translator (Novastar.PlugIns.PDF) as the program runs them, on an
    /// illustration with a storyboard of snapshots: a 2D PDF from a template by its tags, a 3D PDF of
    /// the model through the U3D translator, and the empty document that has no 3D PDF; the PDF is
    /// read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishPDFTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;
        readonly CommandPublish mCommand;
        readonly StoryboardSequenceEntry mStoryboard;

        public PublishPDFTests(PublishProgram program)
        {
            mProgram = program;
            mProgram.NewIllustration();
            mStoryboard = mProgram.Storyboard(0, 5);
            mStoryboard.Storyboard.Name = "Assembly";
            // The parentheses must be escaped in a PDF literal string; Pages removes those
            // escapes, so the text reads back exactly as set here.
            mStoryboard.Storyboard.Description = "Put (it) together";
            SnapshotSequenceEntry[] snapshots = mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
            snapshots[0].Snapshot.Description = "First";
            snapshots[1].Snapshot.Description = "Second";
            Between().Transition.Description = "Turn";
            mCommand = (CommandPublish)mProgram.Application.CommandManager.Commands[PDFGlobals.CommandPublishPDF];
        }

        /// <summary>
        /// The transition from the first snapshot to the second (each snapshot is followed by one).
        /// </summary>
        TransitionSequenceEntry Between()
        {
            // Depends on the sequence order snapshot, transition, snapshot: index 1 is the
            // transition between the two snapshots.
            return (TransitionSequenceEntry)mStoryboard.Storyboard.Sequence.ElementAt(1);
        }

        /// <summary>
        /// Two bolts and a plate with a triangle, at the top of the model.
        /// </summary>
        void AddParts()
        {
            IllustrationDocument illustration = (IllustrationDocument)mProgram.Application.ActiveDocument;
            ComponentDefinition plate = Tests.Publish.PublishProgram.CreatePlate(illustration);
            ComponentDefinition bolt = illustration.CreateComponentDefinition();
            bolt.Name = "Bolt";
            ComponentInstances top = illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances;
            // The same bolt definition is added twice, which the parts list counts as "2 Bolt",
            // while the plate is placed 5 units along x.
            top.Add(bolt);
            top.Add(plate, new Matrix3d(new Vector3d(5, 0, 0)));
            top.Add(bolt);
        }

        /// <summary>
        /// Publishes as the publish dialog's choices give it, with the options of the publisher.
        /// </summary>
        string Publish(string type, string template)
        {
            string file = TemporaryFile.AcquireByExtension(".pdf");
            // The options type is looked up by name in the publisher's assembly and built with its
            // non-public constructor allowed (the true argument).
            PublishOptions options = (PublishOptions)Activator.CreateInstance(mCommand.Publisher.GetType().Assembly.GetType("Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects.PDFPublishOptions"), true);
            // Sets a property by name; a name the options type lacks makes GetProperty return null
            // and the call throw.
            Action<string, object> set = (name, value) => options.GetType().GetProperty(name).SetValue(options, value);
            set("FileName", file);
            set("TemplateFilename", template);
            set("Type", Enum.Parse(options.GetType().GetProperty("Type").PropertyType, type));
            options.CurrentLanguage = "en-US";
            mCommand.Publisher.DoPublish(options);
            return file;
        }

        static string Template(string kind, string name)
        {
            // Templates are installed before the path is built, so the returned file exists when
            // the publisher opens it.
            PublishProgram.InstallTemplates();
            return Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Templates", "PDF", kind, "en-US", name);
        }

        /// <summary>
        /// A template of one page with a tag in a rectangle of its own for each text.
        /// </summary>
        static string Template(params string[] tags)
        {
            // Object 1 is the catalog, object 2 the page tree and object 3 the one page;
            // annotations are numbered from 4, which Pages relies on by reading the page tree from
            // object 2.
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n");
            pdf.Append("3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Annots [" + string.Join(" ", tags.Select((tag, i) => (i + 4) + " 0 R")) + "] >>\nendobj\n");
            // Each tag gets a 50-point-high box 60 points below the previous one: tag 0 is [72 700
            // 540 750] and tag 1 is [72 640 540 690]; backslashes are doubled because a PDF
            // literal string treats a backslash as an escape.
            for (int i = 0; i < tags.Length; i++)
                pdf.Append((i + 4) + " 0 obj\n<< /Type /Annot /Subtype /FreeText /Rect [72 " + (700 - 60 * i) + " 540 " + (750 - 60 * i) + "] /Contents (" + tags[i].Replace("\\", "\\\\") + ") >>\nendobj\n");
            pdf.Append("trailer\n<< /Root 1 0 R >>\n%%EOF\n");
            string file = TemporaryFile.AcquireByExtension(".pdf");
            // Code page 28591 is ISO-8859-1, which maps each byte to a single character, so the
            // PDF's bytes pass through strings unchanged; the tests read the output back with the
            // same encoding.
            File.WriteAllText(file, pdf.ToString(), Encoding.GetEncoding(28591));
            return file;
        }

        /// <summary>
        /// A page read back: its texts, its images' sizes and its annotations.
        /// </summary>
        class PageRead
        {
            /// <summary>
            /// Texts are the strings shown by the page's content stream, Images are "WxH" sizes,
            /// and Annots are the Contents of any annotations left on the page.
            /// </summary>
            public List<string> Texts = new List<string>();
            public List<string> Images = new List<string>();
            public List<string> Annots = new List<string>();
        }

        static Dictionary<int, string> Objects(string pdf)
        {
            // Only generation-0 objects are matched, lazily up to the first endobj; a duplicate
            // object number makes ToDictionary throw.
            return Regex.Matches(pdf, @"(\d+) 0 obj\n(.*?)endobj", RegexOptions.Singleline).Cast<Match>()
                .ToDictionary(match => int.Parse(match.Groups[1].Value), match => match.Groups[2].Value);
        }

        static List<PageRead> Pages(string pdf)
        {
            Dictionary<int, string> objects = Objects(pdf);
            // Finds the bracketed array after "/key" in a body and resolves each "N 0 R" reference
            // in it to that object's body; a reference to a missing object throws a
            // KeyNotFoundException.
            Func<string, string, IEnumerable<string>> refs = (body, key) => Regex.Matches(Regex.Match(body, "/" + key + @" \[(.*?)\]").Groups[1].Value, @"(\d+) 0 R").Cast<Match>().Select(m => objects[int.Parse(m.Groups[1].Value)]);
            // Pages are read from the Kids of object 2, in order.
            return refs(objects[2], "Kids").Select(page => new PageRead
            {
                Texts = Regex.Matches(objects[int.Parse(Regex.Match(page, @"/Contents (\d+) 0 R").Groups[1].Value)], @"\(((?:\\.|[^\\)])*)\) Tj").Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")).ToList(),
                Images = Regex.Matches(page, @"/Im\d+ (\d+) 0 R").Cast<Match>().Select(m => Regex.Match(objects[int.Parse(m.Groups[1].Value)], @"/Width (\d+) /Height (\d+)")).Select(m => m.Groups[1].Value + "x" + m.Groups[2].Value).ToList(),
                Annots = refs(page, "Annots").Select(annot => Regex.Match(annot, @"/Contents \(((?:\\.|[^\\)])*)\)").Groups[1].Value.Replace("\\\\", "\\")).ToList(),
            }).ToList();
        }

        [Fact]
        public void TheCommandIsUnderTheApplicationMenusPublishItemAndInThePublishSplitButton()
        {
            Application application = mProgram.Application;
            Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById(PDFGlobals.AppMenuItemPublishPDF));
            RibbonControlSplitButton split = (RibbonControlSplitButton)application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[PDFGlobals.PDFPublisher]);
        }

        [Fact]
        public void A2DPDFRepeatsTheTemplatesPagesForEachStoryboardSnapshotAndTransitionWithTheirTagsFilled()
        {
            AddParts();
            // The parts come first so the snapshot pages' parts-list tags have rows to fill.
            List<PageRead> pages = Pages(File.ReadAllText(Publish("Publish2D", Template("2D", "Storyboards.pdf")), Encoding.GetEncoding(28591)));

            // The title page once; the storyboard's; the first snapshot's; the transition's into
            // the second, then the second's: each with its title, then its tags filled, the last first.
            Assert.Equal(new[] { "Storyboards", "Storyboard", "Snapshot", "Transition", "Snapshot" }, pages.Select(page => page.Texts.First()).ToArray());
            // Every tag annotation the publisher recognised has been replaced, so no annotations
            // remain on any page.
            Assert.True(pages.All(page => page.Annots.Count == 0));
            // The storyboard page's tags come back in reverse order after its title: description,
            // name, then number.
            Assert.Equal(new[] { "Put (it) together", "Assembly", mStoryboard.Number }, pages[1].Texts.Skip(1).ToArray());
            SnapshotSequenceEntry[] snapshots = mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
            foreach (int i in new[] { 0, 1 })
            {
                // The snapshot pages are the third and fifth, with the transition's page between
                // them.
                PageRead page = pages[i == 0 ? 2 : 4];
                // After the title come the two parts-list rows and then the snapshot's tags, again
                // last first.
                Assert.Equal(new[] { "2 Bolt", "1 Plate", snapshots[i].Snapshot.Description, snapshots[i].Snapshot.DisplayName, snapshots[i].Number }, page.Texts.Skip(1).ToArray());
                Assert.Equal(new[] { "400x300" }, page.Images);
            }
            Assert.Equal(new[] { "Transition", "Turn" }, pages[3].Texts);
            // The transition image is 200 by 150, half each side of a snapshot's 400 by 300.
            Assert.Equal(new[] { "200x150" }, pages[3].Images);
        }

        [Fact]
        public void AnImageTagsSizesAreFrom1To6000AndATagOfAnotherSizeStaysAsItIs()
        {
            // Sizes are accepted from 1 to 6000 on each side, with spaces, leading zeros and an
            // upper-case X allowed; 0 and 6001 are out of range.
            string template = Template("Snapshot\\Image[1 x 6000]", "Snapshot\\Image[0 x 5]", "Snapshot\\Image[6001 x 5]", "Snapshot\\Image[ 0042X7 ]");
            List<PageRead> pages = Pages(File.ReadAllText(Publish("Publish2D", template), Encoding.GetEncoding(28591)));

            // A template with only snapshot tags gives one page per snapshot, so two pages.
            Assert.Equal(2, pages.Count);
            // The accepted tags become images in reverse order: "[ 0042X7 ]" gives 42x7 first,
            // then 1x6000.
            Assert.All(pages, page => Assert.Equal(new[] { "42x7", "1x6000" }, page.Images));
            // Out-of-range tags are not replaced and stay on the page as annotations with their
            // text unchanged.
            Assert.All(pages, page => Assert.Equal(new[] { "Snapshot\\Image[0 x 5]", "Snapshot\\Image[6001 x 5]" }, page.Annots));
        }

        [Fact]
        public void ATransitionImageOfThePublishAreaIsDrawnAtItsTagsTime()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Document document = mProgram.Application.ActiveDocument;
            // The window size is fixed before the publish area is created, so that area's size is
            // known when the image is compared with it.
            PublishProgram.SizeDocumentWindow(document, new System.Drawing.Size(1000, 800));
            mProgram.Run(PublishGlobals.CommandCreateDefaultPublishArea, document);
            List<double> times = new List<double>();
            // Records the interpolation parameter only at the After timing, once per interpolation
            // the publisher triggers.
            Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemInterpolatedEventHandler interpolated = context =>
            {
                if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After)
                    times.Add(context.InterpolationContext.Parameter);
            };
            Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemEvents traitEvents = (Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemEvents)mProgram.Application.EventManager["Catalyst-Events-TraitSystem"];
            traitEvents.OnTraitLayerInterpolated += interpolated;
            List<PageRead> pages;
            // The handler is removed in finally so it cannot collect parameters in later tests
            // that share the application, even if publishing throws.
            try
            {
                pages = Pages(File.ReadAllText(Publish("Publish2D", Template("Transition\\Image[Publish Area][t=0.75]")), Encoding.GetEncoding(28591)));
            }
            finally
            {
                traitEvents.OnTraitLayerInterpolated -= interpolated;
            }

            Autodesk.Catalyst.Components.Framework.Objects.PublishArea area = mProgram.Sheet.PublishArea;
            // The single page's only image has the publish area's size rather than the window's.
            Assert.Equal(new[] { area.Size.Width + "x" + area.Size.Height }, pages.Single().Images);
            // Exactly one interpolation happened, at the tag's t=0.75.
            Assert.Equal(new[] { 0.75 }, times);
        }

        [Fact]
        public void A3DPDFShowsTheModelWrittenByTheU3DTranslatorWithABookmarkPlayingEachSnapshot()
        {
            AddParts();
            string pdf = File.ReadAllText(Publish("Publish3D", Template("3D", "Model.pdf")), Encoding.GetEncoding(28591));
            Dictionary<int, string> objects = Objects(pdf);

            // The Model tag's place holds the 3D annotation of the U3D data.
            string annot = objects.Values.Single(body => body.Contains("/Subtype /3D "));
            // The annotation takes the rectangle the template's Model tag had.
            Assert.Contains("/Rect [72 200 540 700]", annot);
            string stream = objects[int.Parse(Regex.Match(annot, @"/3DD (\d+) 0 R").Groups[1].Value)];
            Assert.Contains("/Subtype /U3D", stream);
            string u3d = TemporaryFile.AcquireByExtension(".u3d");
            // The stream's raw bytes are recovered through the same single-byte encoding and
            // written out so the U3D reader can parse them.
            File.WriteAllText(u3d, Regex.Match(stream, "stream\n(.*)\nendstream", RegexOptions.Singleline).Groups[1].Value, Encoding.GetEncoding(28591));
            global::U3D.U3DScene scene = global::U3D.U3DScene.Read(u3d);
            // The one model's faces are the plate's triangle, indices 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, scene.Models.Single().Faces);
            Assert.Contains("var Animation = new AnimationController(scene.animations.getByIndex(0));", objects[int.Parse(Regex.Match(stream, @"/OnInstantiate (\d+) 0 R").Groups[1].Value)]);
            // The Model tag's own annotation is gone from the output.
            Assert.DoesNotContain("/Contents (Model)", pdf);

            // A bookmark for each snapshot, playing it; the document's script holds both.
            SnapshotSequenceEntry[] snapshots = mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
            string[] bookmarks = objects.Values.Where(body => body.StartsWith("<< /Title")).ToArray();
            // Each bookmark's title is compared up to its first closing parenthesis, one per
            // snapshot in sequence order.
            Assert.Equal(snapshots.Select(snapshot => "<< /Title (" + snapshot.Snapshot.DisplayName + ")").ToArray(), bookmarks.Select(body => body.Substring(0, body.IndexOf(')') + 1)).ToArray());
            // The second bookmark's script plays snapshot index 1.
            Assert.Contains("animationController.playSnapshot(1);", objects[int.Parse(Regex.Match(bookmarks[1], @"/JS (\d+) 0 R").Groups[1].Value)]);
            string script = objects.Values.Single(body => body.Contains("var animationController = new DocumentAnimationController(this);"));
            Assert.Contains("snapshots[0] = new Snapshot(0, [], [], [], 'First');", script);
            // The second snapshot starts after the first snapshot's duration plus the
            // transition's, printed with the invariant culture so the decimal point matches the
            // script.
            Assert.Contains("snapshots[1] = new Snapshot(" + (snapshots[0].Snapshot.Duration + Between().Transition.Duration).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", [], [], [], 'Second');", script);
        }

        [Fact]
        public void AnEmptyDocumentHasNo3DPDFAndSaysSo()
        {
            string shown = null;
            // The handler catches only the error dialog, records its text and clicks OK; returning
            // false leaves other forms to other handlers.
            PublishProgram.Answer(form =>
            {
                if (!(form is ErrorMessageDialog))
                    return false;
                shown = form.Text;
                PublishProgram.Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            });
            string file = Publish("Publish3D", Template("3D", "Model.pdf"));

            Assert.Equal("The document is empty: there is nothing to publish in 3D.", shown);
            // Either no file was written or it is empty.
            Assert.False(File.Exists(file) && new FileInfo(file).Length > 0);
        }
    }
}
