/*
 * Publishes an illustration to a .docx document and reads the file back with the Open XML SDK to
 * check it. The constructor builds the shared state every test starts from: an assembly with one
 * nested part, a parts list set to publish off the canvas, and a storyboard of two snapshots with
 * a transition between them. The test drives the publisher directly through its options, without a
 * dialog, using the template installed in the global settings folder. It then matches the
 * document's content controls, embedded images and custom XML part against the snapshots,
 * transition and parts list the constructor kept. Two static helpers read a content control's tag
 * and an embedded image's pixel width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Tests.Publish;
using Xunit;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using A = DocumentFormat.OpenXml.Drawing;
using AnnotationsGlobals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using WordGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Globals;

namespace Tests.PublishOffice
{
    /// <summary>
    /// The Word publisher (Novastar.PlugIns.PublishWord) as the program runs it, on an illustration of a part with a parts
    /// list published off the canvas and a storyboard of two snapshots, from the template installed
    /// in the global settings folder: the document read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishWordTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;
        readonly StoryboardSequenceEntry mStoryboard;
        readonly TableAnnotation mPartsList;

        public PublishWordTests(PublishProgram program)
        {
            mProgram = program;
            Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument document = mProgram.NewIllustration();
            // Adds an instance to the model's root definition; the next line gives that instance a
            // child of a fresh component definition, so the parts list has a part to list.
            ComponentInstance top = ((ModelSheet3D)document.ActiveModelSheet).Model.ComponentDefinition.ReferencedComponentInstances.Add();
            top.Child.ReferencedComponentInstances.Add(document.CreateComponentDefinition());
            // The command works on the active document, and Single() below fails if it created no
            // table annotation or more than one.
            mProgram.Run(AnnotationsGlobals.CommandCreatePartsListForRibbon);
            mPartsList = document.GetTopLevelComponentDefinition().Annotations.OfType<TableAnnotation>().Single();
            // Publishing off the canvas is what puts the parts list into each snapshot section as
            // a table, which the loop below checks.
            mPartsList.PublishOffCanvas = true;
            // The entry kept here holds the storyboard whose snapshots and transition the
            // assertions index into.
            mStoryboard = mProgram.Storyboard(0, 5);
        }

        [Fact]
        public void TheDocumentHasTheSectionsImagesByTheScaleRulePartsListsAndBackendData()
        {
            // The command is under the application menu's Publish item and in the publish split button.
            Assert.NotNull(mProgram.Application.ApplicationMenu.GetApplicationMenuItemById(WordGlobals.AppMenuItemPublishWord));
            RibbonControlSplitButton split = (RibbonControlSplitButton)mProgram.Application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[WordGlobals.WordPublisher]);
            // Installs the templates before the template path below is used, since that path
            // points into the global settings folder.
            PublishProgram.InstallTemplates();
            // Acquire gives a bare temporary name; the publisher writes to that name with ".docx"
            // appended.
            string filename = TemporaryFile.Acquire() + ".docx";
            // The first transition gets a known description so the transition section's text can
            // be matched exactly.
            Transition transition = mStoryboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().First().Transition;
            transition.Description = "Turn to the side";
            // The publisher is reached through the registered command and called directly, which
            // skips the command's dialogs.
            CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[WordGlobals.CommandPublishWord];

            command.Publisher.DoPublish(new WordPublishOptions
            {
                FileName = filename,
                TemplateFileName = Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Templates", "Word", "en-US", "Storyboards.docx"),
                CurrentLanguage = "en-US",
            });

            // Snapshots are taken in sequence order, the same order as the published snapshot
            // sections.
            Snapshot[] snapshots = mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().Select(entry => entry.Snapshot).ToArray();
            using (WordprocessingDocument document = WordprocessingDocument.Open(filename, false))
            {
                MainDocumentPart main = document.MainDocumentPart;
                // Only top-level block content controls count as sections; the picture controls
                // inside them are SdtRun elements and are not counted here.
                List<SdtBlock> sections = main.Document.Body.Elements<SdtBlock>().ToList();
                // The template's sections are gone; a copy of each is filled in the storyboard's order.
                Assert.Equal(new[] { "Storyboard", "Snapshot", "Transition", "Snapshot" }, sections.Select(Tag));
                // Each section is flattened to its trimmed, non-empty text runs joined by "|"; for
                // example a storyboard numbered "1" and named "Assembly" gives "1|Assembly".
                string[] texts = sections.Select(section => string.Join("|", section.Descendants<Text>().Select(text => text.Text.Trim()).Where(text => text.Length > 0))).ToArray();
                Assert.Equal(mStoryboard.Number + "|" + mStoryboard.Storyboard.Name, texts[0]);
                Assert.StartsWith(mStoryboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().First().Number + "|" + snapshots[0].DisplayName, texts[1]);
                // The second piece of the second snapshot's text is taken because its number comes
                // first.
                Assert.StartsWith(snapshots[1].DisplayName, texts[3].Split('|')[1]);
                Assert.Equal(transition.Description, texts[2]);

                // The scale rule: the window's width over the image's gives the dpi, which the
                // snapshot image's tag records with its size.
                int dpi = (int)Math.Round(72d / ((double)mProgram.Application.ActiveDocument.DefaultWindow.Size.Width / 640));
                foreach (SdtBlock snapshot in new[] { sections[1], sections[3] })
                {
                    // Inside a snapshot section, the only run-level control holding a Drawing is
                    // the picture placeholder.
                    SdtRun picture = snapshot.Descendants<SdtRun>().Single(run => run.Descendants<Drawing>().Any());
                    // The tag carries the image size, 640 by 480, and the computed dpi; the N
                    // fields are expected unchanged.
                    Assert.Equal(";N;640;480;" + dpi + ";N;N", Tag(picture));
                    Assert.Equal(640, ImageWidth(main, picture));
                    // The parts list as a table: its header row names the columns.
                    Table table = snapshot.Descendants<Table>().Single();
                    Assert.Equal(mPartsList.SortedVisibleCanvasColumns().Select(column => column.DisplayName),
                        table.Elements<TableRow>().First().Elements<TableCell>().Select(cell => cell.InnerText));
                }
                // The transition image is 320 pixels wide, half the width of a snapshot image.
                Assert.Equal(320, ImageWidth(main, sections[2]));

                // The backend data names the snapshots and the parts list.
                XElement backend = XElement.Load(main.CustomXmlParts.Single().GetStream());
                Assert.Equal("InventorPublisherBackendData", backend.Name.LocalName);
                // The uniqueId elements must follow the snapshots' sequence order, not just
                // contain the same IDs.
                Assert.Equal(snapshots.Select(snapshot => snapshot.UniqueID.ToString()), backend.Element("Snapshots").Elements("Snapshot").Select(snapshot => (string)snapshot.Element("uniqueId")));
                Assert.Equal(mPartsList.UniqueID.ToString(), (string)backend.Element("TableAnnotations").Element("TableAnnotation").Element("uniqueId"));
            }
        }

        /// <summary>
        /// Returns the Tag value from the control's own SdtProperties; a control without properties
        /// or without a tag throws a NullReferenceException.
        /// </summary>
        static string Tag(DocumentFormat.OpenXml.OpenXmlElement contentControl)
        {
            return contentControl.GetFirstChild<SdtProperties>().GetFirstChild<Tag>().Val;
        }

        /// <summary>
        /// Resolves the single Blip under the holder through its Embed relationship id to the image
        /// part and decodes it to read its pixel width; zero Blips or more than one make Single()
        /// throw.
        /// </summary>
        static int ImageWidth(MainDocumentPart main, DocumentFormat.OpenXml.OpenXmlElement holder)
        {
            string id = holder.Descendants<A.Blip>().Single().Embed;
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(main.GetPartById(id).GetStream()))
            {
                return image.Width;
            }
        }
    }
}
