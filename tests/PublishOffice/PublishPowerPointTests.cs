/*
 * Publishes a presentation from a template and reads it back with the Open XML SDK. The first test
 * hooks the window's image drawing event and the trait system's interpolation event for the length
 * of the publish. These record the width and DPI of each image and the parameter of each
 * transition image, and the test then checks the slides, their texts and their pictures.
 * PublishWithAStoryboardSlideOf copies the installed template, appends a slide made of the given
 * runs and publishes from that copy. The other two tests use it to check how a Storyboard\Name
 * placeholder is filled. A backslash marks a placeholder, and none may remain in the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using DocumentFormat.OpenXml.Packaging;
using Tests.Publish;
using Xunit;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using A = DocumentFormat.OpenXml.Drawing;
using PowerPointGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn.Globals;

namespace Tests.PublishOffice
{
    /// <summary>
    /// The PowerPoint publisher (Novastar.PlugIns.PublishPowerPoint) as the program runs it, on an illustration with a storyboard of
    /// two snapshots, from the template installed in the global settings folder: the presentation
    /// read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishPowerPointTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;
        readonly StoryboardSequenceEntry mStoryboard;

        public PublishPowerPointTests(PublishProgram program)
        {
            mProgram = program;
            mProgram.NewIllustration();
            // Keeps the storyboard entry that Storyboard returns, so the tests can read its name,
            // snapshots and transition.
            mStoryboard = mProgram.Storyboard(0, 5);
        }

        [Fact]
        public void TheTemplateSlidesAreClonedFilledWithImagesByTheZoomAndEasingRulesAndRemoved()
        {
            // The command is under the application menu's Publish item and in the publish split button.
            Assert.NotNull(mProgram.Application.ApplicationMenu.GetApplicationMenuItemById(PowerPointGlobals.AppMenuItemPublishPowerPoint));
            RibbonControlSplitButton split = (RibbonControlSplitButton)mProgram.Application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[PowerPointGlobals.PowerPointPublisher]);
            PublishProgram.InstallTemplates();
            string filename = TemporaryFile.Acquire() + ".pptx";
            // The first transition gets an accelerating easing and a description, so that the
            // transition slide's image and text can be traced back to them.
            Transition transition = mStoryboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().First().Transition;
            transition.Acceleration = TransitionAcceleration.ExpoToOne;
            transition.Description = "Turn to the side";
            List<Tuple<int, int>> draws = new List<Tuple<int, int>>();
            DrawImageEventContextHandler drawn = context =>
            {
                if (context.Timing == EventContextTiming.Before)
                {
                    // Records the width and DPI of each draw at its Before timing only, in drawing
                    // order; the asserts below read this order as snapshot, transition, snapshot.
                    draws.Add(Tuple.Create(context.DrawSize.Width, context.DPI));
                }
            };
            List<double> parameters = new List<double>();
            TraitSystemInterpolatedEventHandler interpolated = context =>
            {
                if (context.Timing == EventContextTiming.Before)
                {
                    // Records the parameter of each interpolation; exactly one value, for the
                    // single transition image, is expected.
                    parameters.Add(context.InterpolationContext.Parameter);
                }
            };
            ModelWindowEvents events = (ModelWindowEvents)mProgram.Application.EventManager["Catalyst-Events-ModelWindow"];
            TraitSystemEvents traitEvents = (TraitSystemEvents)mProgram.Application.EventManager["Catalyst-Events-TraitSystem"];
            events.OnDrawImage += drawn;
            traitEvents.OnTraitLayerInterpolated += interpolated;
            CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[PowerPointGlobals.CommandPublishPowerPoint];
            try
            {
                command.Publisher.DoPublish(new PowerPointPublishOptions
                {
                    Filename = filename,
                    TemplateFilename = Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Templates", "PowerPoint", "en-US", "Storyboards.pptx"),
                    CurrentLanguage = "en-US",
                });
            }
            finally
            {
                // Both handlers are removed in finally because the fixture's program outlives this
                // test.
                events.OnDrawImage -= drawn;
                traitEvents.OnTraitLayerInterpolated -= interpolated;
            }

            // The zoom rule: the window's width over the image's gives the dpi, 72 at zoom 1.
            int windowWidth = mProgram.Application.ActiveDocument.DefaultWindow.Size.Width;
            Assert.Equal(new[] { 640, 320, 640 }, draws.Select(draw => draw.Item1));
            // For example, with a window 1280 wide, 72 / (1280 / 640) = 36 dpi for the snapshot
            // images and 72 / (1280 / 320) = 18 dpi for the transition image. The 72d and 640d
            // literals keep the division in double until Math.Round.
            Assert.Equal((int)Math.Round(72d / (windowWidth / 640d)), draws[0].Item2);
            Assert.Equal((int)Math.Round(72d / (windowWidth / 320d)), draws[1].Item2);
            // The easing rule: the transition image at t = 0.5 of an accelerating transition is
            // drawn a quarter of the way from the first snapshot to the second.
            Assert.Equal(new[] { 0.25 }, parameters);

            using (PresentationDocument presentation = PresentationDocument.Open(filename, false))
            {
                List<SlidePart> slides = presentation.PresentationPart.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>()
                    .Select(id => (SlidePart)presentation.PresentationPart.GetPartById(id.RelationshipId)).ToList();
                // The slide list and the slide parts both count three, so the template's own
                // slides are removed after the clones are filled, and no unlisted part is left
                // behind.
                Assert.Equal(3, slides.Count);
                Assert.Equal(3, presentation.PresentationPart.SlideParts.Count());
                Func<SlidePart, string[]> texts = slide => slide.Slide.Descendants<A.Text>().Select(text => text.Text).ToArray();
                Snapshot[] snapshots = mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().Select(entry => entry.Snapshot).ToArray();
                Assert.Contains(mStoryboard.Storyboard.Name, texts(slides[0]));
                Assert.Contains(snapshots[0].DisplayName, texts(slides[0]));
                Assert.Contains(snapshots[1].DisplayName, texts(slides[2]));
                Assert.Contains(transition.Description, texts(slides[1]));
                // No text may keep a backslash, so every placeholder from the template has been
                // replaced.
                Assert.DoesNotContain(slides.SelectMany(texts), text => text.Contains("\\"));
                int[] widths = { 640, 320, 640 };
                for (int i = 0; i < 3; i++)
                {
                    ImagePart image = slides[i].ImageParts.Single();
                    string id = slides[i].GetIdOfPart(image);
                    // The picture's blip must refer, by relationship id, to the slide's single
                    // image part, and that image's width must match its draw above: 640, 320 and
                    // 640.
                    Assert.Equal(id, slides[i].Slide.Descendants<A.Blip>().Single().Embed.Value);
                    using (System.Drawing.Image bitmap = System.Drawing.Image.FromStream(image.GetStream()))
                    {
                        Assert.Equal(widths[i], bitmap.Width);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the document with the en-US template, to which a storyboard slide is added
        /// whose one paragraph holds the given runs; returns the file written.
        /// </summary>
        string PublishWithAStoryboardSlideOf(string runs)
        {
            PublishProgram.InstallTemplates();
            string template = TemporaryFile.Acquire() + ".pptx";
            // The installed template is copied, so the edits below never touch the file the other
            // tests publish from.
            File.Copy(Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Templates", "PowerPoint", "en-US", "Storyboards.pptx"), template);
            using (PresentationDocument document = PresentationDocument.Open(template, true))
            {
                PresentationPart part = document.PresentationPart;
                SlidePart storyboardSlide = part.AddNewPart<SlidePart>();
                using (StreamWriter writer = new StreamWriter(storyboardSlide.GetStream(FileMode.Create)))
                {
                    // The slide is written as raw PresentationML: one shape whose text body holds
                    // one paragraph of the given runs. The runs are inserted as they are, so they
                    // must already be valid DrawingML.
                    writer.Write("<p:sld xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"><p:cSld><p:spTree>" +
                        "<p:sp><p:txBody><a:p>" + runs + "</a:p></p:txBody></p:sp></p:spTree></p:cSld></p:sld>");
                }
                // A slide part needs a slide layout, so the layout of the template's first slide
                // is reused.
                storyboardSlide.AddPart(part.SlideParts.First().SlideLayoutPart);
                // Adding the part alone does not show the slide; its id and relationship id must
                // be appended to the presentation's slide list, which puts it last. Disposing the
                // document opened for editing saves these changes before the publish reads the
                // copy.
                part.Presentation.SlideIdList.Append(new DocumentFormat.OpenXml.Presentation.SlideId { Id = 300, RelationshipId = part.GetIdOfPart(storyboardSlide) });
            }
            string filename = TemporaryFile.Acquire() + ".pptx";
            CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[PowerPointGlobals.CommandPublishPowerPoint];
            // Publishes from the edited copy to a new file, whose name is returned.
            command.Publisher.DoPublish(new PowerPointPublishOptions { Filename = filename, TemplateFilename = template, CurrentLanguage = "en-US" });
            return filename;
        }

        [Fact]
        public void AStoryboardSlideOfTheTemplateIsFilledForEachStoryboardNotTakenForTheSnapshotSlide()
        {
            string filename = PublishWithAStoryboardSlideOf("<a:r><a:t>Storyboard\\Name</a:t></a:r>");

            using (PresentationDocument presentation = PresentationDocument.Open(filename, false))
            {
                string[][] texts = presentation.PresentationPart.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>()
                    .Select(id => ((SlidePart)presentation.PresentationPart.GetPartById(id.RelationshipId)).Slide.Descendants<A.Text>().Select(text => text.Text).ToArray()).ToArray();
                // Expects four slides: the added storyboard slide filled for the one storyboard,
                // plus the three snapshot and transition slides of the first test. Although it was
                // appended last, the added slide is never used for a snapshot.
                Assert.Equal(4, texts.Length);
                // The storyboard slide comes first, and its only text is the name that replaced
                // Storyboard\Name.
                Assert.Equal(new[] { mStoryboard.Storyboard.Name }, texts[0]);
                Assert.DoesNotContain(texts.SelectMany(text => text), text => text.Contains("\\"));
            }
        }

        [Fact]
        public void APlaceholderSplitAcrossRunsIsFilledInItsFirstRunAndTheRunsAreKept()
        {
            // The paragraph's runs stay: a bare text in their place is no run text.
            // The placeholder in two runs, the first bold, as an edited template may keep it.
            string filename = PublishWithAStoryboardSlideOf("<a:r><a:rPr b=\"1\" /><a:t>Storyboard\\</a:t></a:r><a:r><a:t>Name</a:t></a:r>");

            using (PresentationDocument presentation = PresentationDocument.Open(filename, false))
            {
                DocumentFormat.OpenXml.Presentation.SlideId first = presentation.PresentationPart.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>().First();
                A.Paragraph paragraph = ((SlidePart)presentation.PresentationPart.GetPartById(first.RelationshipId)).Slide.Descendants<A.Paragraph>().Single();
                // The bold first run receives the whole name, and the second run is emptied rather
                // than removed. The paragraph therefore keeps both runs, and the first run keeps
                // its bold.
                Assert.Equal(new[] { mStoryboard.Storyboard.Name, "" }, paragraph.Elements<A.Run>().Select(run => run.Text.Text));
                Assert.True(paragraph.Elements<A.Run>().First().RunProperties.Bold.Value);
            }
        }
    }
}
