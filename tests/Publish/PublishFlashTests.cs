/*
 * Runs the web site publisher directly through its command's Publisher, with fixed options, and
 * reads the output folder back. Each test first installs the templates and creates a new temporary
 * folder for the site. The first test expects a video and a preview for each storyboard, named by
 * the storyboard's number, plus their list in sequence order, the page and the copied player
 * files. The second hooks the window's image drawing event to catch the DPI at which each video
 * frame is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Xunit;
using FlashGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.PlugIn.Globals;

namespace Tests.Publish
{
    /// <summary>
    /// The web site publisher (Novastar.PlugIns.PublishFlash) as the program runs it, on an illustration with storyboards of
    /// snapshots, its templates installed in the global settings folder: the site folder read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishFlashTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;

        public PublishFlashTests(PublishProgram program)
        {
            mProgram = program;
            mProgram.NewIllustration();
            mProgram.Storyboard(0, 5);
        }

        [Fact]
        public void TheSiteFolderHasEachStoryboardsVideoAndPreviewTheirListAndThePage()
        {
            PublishProgram.InstallTemplates();
            string folder = TemporaryFile.Acquire();
            Directory.CreateDirectory(folder);
            CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[FlashGlobals.CommandPublishFlash];

            command.Publisher.DoPublish(new FlashPublishOptions
            {
                FolderName = folder, VideoWidth = 380, VideoHeight = 100, VideoQuality = VideoQuality.Low, CurrentLanguage = "en-US"
            });

            // The numbers come from the storyboard entries nested in the sheet's top storyboard,
            // in sequence order. The checks below expect one video and one preview for each
            // number, and the same order in Storyboards.xml.
            string[] numbers = mProgram.Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Select(entry => entry.Number).ToArray();
            Assert.NotEmpty(numbers);
            foreach (string number in numbers)
            {
                // Each video starts with a four-character codec tag, followed by the width and
                // height as 32-bit integers, here the 380 by 100 that was asked for.
                using (BinaryReader reader = new BinaryReader(File.OpenRead(Path.Combine(folder, number + ".f4v"))))
                {
                    Assert.Equal("H264", new string(reader.ReadChars(4)));
                    Assert.Equal(380, reader.ReadInt32());
                    Assert.Equal(100, reader.ReadInt32());
                }
                Assert.True(File.Exists(Path.Combine(folder, number + ".png")));
            }
            // Assert.Equal compares the two sequences item by item, so the list must hold every
            // storyboard, in sequence order.
            Assert.Equal(numbers, XDocument.Load(Path.Combine(folder, "Storyboards.xml")).Root.Elements("Storyboard").Select(storyboard => (string)storyboard.Attribute("number")));
            string page = File.ReadAllText(Path.Combine(folder, "index.html"));
            // The player holds the video with its margins: 380 + 14 + 14 wide.
            Assert.Contains("swfobject.embedSWF(\"FlashPlayer.swf\", \"Flash_Content\", \"408\"", page);
            Assert.True(File.Exists(Path.Combine(folder, "FlashPlayer.swf")));
            Assert.True(File.Exists(Path.Combine(folder, "Locale.xml")));
        }

        [Fact]
        public void UnscaledAnnotationsAreDrawnAtTheWindowsZoomOnTheVideosWidth()
        {
            PublishProgram.InstallTemplates();
            string folder = TemporaryFile.Acquire();
            Directory.CreateDirectory(folder);
            List<int> dpis = new List<int>();
            DrawImageEventContextHandler drawn = context =>
            {
                // Keeps only draws 200 pixels wide, which is the video's width, so images drawn at
                // other sizes during the publish stay out of the list. It also keeps only the
                // Before timing, so a draw reported at more than one timing counts once.
                if (context.Timing == EventContextTiming.Before && context.DrawSize.Width == 200)
                    dpis.Add(context.DPI);
            };
            ModelWindowEvents events = (ModelWindowEvents)mProgram.Application.EventManager["Catalyst-Events-ModelWindow"];
            events.OnDrawImage += drawn;
            try
            {
                CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[FlashGlobals.CommandPublishFlash];
                command.Publisher.DoPublish(new FlashPublishOptions
                {
                    FolderName = folder, VideoWidth = 200, VideoHeight = 100, VideoQuality = VideoQuality.Low, CurrentLanguage = "en-US"
                });
            }
            finally
            {
                // The handler is removed in finally because the fixture's program outlives this
                // test and would otherwise keep calling it in later tests.
                events.OnDrawImage -= drawn;
            }

            // As the video publisher draws: 72 dpi over the window's width for the video's.
            int expected = (int)Math.Round(72 / ((double)mProgram.Application.ActiveDocument.DefaultWindow.Size.Width / 200));
            Assert.NotEmpty(dpis);
            Assert.All(dpis, dpi => Assert.Equal(expected, dpi));
        }
    }
}
