/*
 * Publishes the document through the video command's Publisher in each format, then reads back the
 * file's header and its frame data. It also runs the full command through its dialog to test an
 * upload. The constructor builds a new illustration with two storyboards and takes the command by
 * its AVI id; the same Publisher writes AVI, WMV and MP4, as the options' VideoType chooses. The
 * file tests keep the snapshot times as built and expect Frames, while the upload test sets every
 * snapshot to 1 s.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services;
using Xunit;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using VideoGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn.Globals;

namespace Tests.Publish
{
    /// <summary>
    /// The video publisher (Novastar.PlugIns.PublishVideo) as the program runs it, on an illustration with two storyboards of
    /// snapshots: a file of the chosen type, size and quality, read back; an upload to the video site
    /// through the publish command and its dialog.
    /// </summary>
    [Collection("Framework")]
    public class PublishVideoTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;
        readonly CommandPublish mCommand;

        public PublishVideoTests(PublishProgram program)
        {
            mProgram = program;
            mProgram.NewIllustration();
            mProgram.Storyboard(0, 5);
            mProgram.Storyboard(10);
            mCommand = (CommandPublish)mProgram.Application.CommandManager.Commands[VideoGlobals.CommandPublishAVI];
        }

        /// <summary>
        /// The frames of the document's storyboard at 15 a second: its three snapshots of 0.25 s and two
        /// transitions of 1 s make 2.75 s.
        /// </summary>
        const int Frames = 41;

        /// <summary>
        /// Flattens a storyboard recursively: a nested storyboard entry is replaced by its own
        /// entries, and every other entry is returned unchanged, so snapshots inside nested
        /// storyboards are reached. An empty sequence yields nothing.
        /// </summary>
        static System.Collections.Generic.IEnumerable<SequenceEntry> Entries(Storyboard storyboard)
        {
            return storyboard.Sequence.SelectMany(entry => entry is StoryboardSequenceEntry
                ? Entries(((StoryboardSequenceEntry)entry).Storyboard) : new[] { entry });
        }

        [Fact]
        public void TheCommandIsUnderTheApplicationMenusPublishItemAndInThePublishSplitButton()
        {
            Application application = mProgram.Application;
            Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById(VideoGlobals.AppMenuItemPublishAVI));
            // The split button is found by the same page, group and command ids that the publish
            // area tests use; the video publisher must be one of its items.
            RibbonControlSplitButton split = (RibbonControlSplitButton)application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[VideoGlobals.AVIPublisher]);
        }

        [Fact]
        public void AnAVIOfTheDocumentHasItsSnapshotsFramesAtTheChosenSize()
        {
            string file = TemporaryFile.AcquireByExtension(".avi");
            mCommand.Publisher.DoPublish(new VideoPublishOptions { FileName = file, VideoType = VideoType.AVI, VideoWidth = 160, VideoHeight = 120 });

            byte[] avi = File.ReadAllBytes(file);
            // In the standard AVI layout, bytes 48, 64 and 68 hold the main header's total frame
            // count and the frame width and height, read here as 32-bit integers.
            Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
            Assert.Equal(Frames, BitConverter.ToInt32(avi, 48));
            Assert.Equal(160, BitConverter.ToInt32(avi, 64));
            Assert.Equal(120, BitConverter.ToInt32(avi, 68));
        }

        [Fact]
        public void AWMVOfTheDocumentIsWrittenAtTheChosenSize()
        {
            string file = TemporaryFile.AcquireByExtension(".wmv");
            mCommand.Publisher.DoPublish(new VideoPublishOptions { FileName = file, VideoType = VideoType.WMV, VideoWidth = 32, VideoHeight = 24 });

            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                // The WMV file begins with a four-character tag, then the width, the height and
                // the frame rate, followed by the raw frames.
                Assert.Equal("WMV1", new string(reader.ReadChars(4)));
                Assert.Equal(32, reader.ReadInt32());
                Assert.Equal(24, reader.ReadInt32());
                Assert.Equal(15f, reader.ReadSingle());
                // Each frame takes 4 bytes a pixel, so 32 × 24 × 4 = 3072 bytes. 41 frames leave
                // 125952 bytes after the header, and the integer division counts whole frames
                // only.
                Assert.Equal(Frames, (reader.BaseStream.Length - reader.BaseStream.Position) / (32 * 24 * 4));
            }
        }

        [Fact]
        public void AnMP4OfTheCurrentStoryboardIsEncodedAtTheChosenSizeAndQuality()
        {
            string file = TemporaryFile.AcquireByExtension(".mp4");
            mCommand.Publisher.DoPublish(new VideoPublishOptions
            {
                FileName = file, VideoType = VideoType.MP4, VideoWidth = 64, VideoHeight = 48,
                VideoQuality = VideoQuality.High, PublishContent = ContentType.Storyboard
            });

            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                Assert.Equal("H264", new string(reader.ReadChars(4)));
                Assert.Equal(64, reader.ReadInt32());
                Assert.Equal(48, reader.ReadInt32());
                Assert.Equal(15f, reader.ReadSingle());
                // The high quality is the slowest profile in two passes.
                Assert.Equal(2, reader.ReadInt32());
                Assert.Equal(1, reader.ReadInt32());
                // Each frame is 64 × 48 × 4 = 12288 bytes; the two quality integers have already
                // been read, so everything left is frame data.
                long frames = (reader.BaseStream.Length - reader.BaseStream.Position) / (64 * 48 * 4);
                // The current storyboard is expected to give the same 41 frames as the whole
                // document.
                Assert.Equal(Frames, frames);
                Assert.NotEqual(0, frames);
            }
        }

        [Fact]
        public void TheCommandUploadsTheVideoToTheSignedInAccount()
        {
            // The upload is expected as a file in the service's upload folder for the signed-in
            // account, named after the document's display name.
            YouTubeWebServices youTube = (YouTubeWebServices)mProgram.Application.ServiceManager.GetService(YouTubeWebServices.YouTubeWebServiceType);
            youTube.SignIn("publisher");
            string uploaded = Path.Combine(youTube.UploadFolder, mProgram.Application.ActiveDocument.DisplayName + ".avi");
            // A file left by an earlier run is deleted first, so the read at the end sees only
            // this upload; File.Delete does nothing when the file does not exist. Entries below
            // then reaches snapshots inside the nested storyboards as well.
            File.Delete(uploaded);
            // The document's three snapshots shown for 1 s each, its two transitions between them 1 s.
            foreach (SnapshotSequenceEntry entry in Entries(mProgram.Sheet.StoryboardSequenceEntry.Storyboard).OfType<SnapshotSequenceEntry>())
                entry.Snapshot.Duration = 1;

            // The publish dialog is answered as the user does: to YouTube, not opened afterwards.
            PublishProgram.Answer(form =>
            {
                // The handler answers only the publish dialog and returns false for any other
                // form. Controls are found by their visible text, and Single throws if a text is
                // missing or repeated.
                if (!(form is CommonPublishDialog))
                    return false;
                Control[] controls = PublishProgram.Within(form).ToArray();
                controls.OfType<RadioButton>().Single(button => button.Text == "YouTube").Checked = true;
                controls.OfType<CheckBox>().Single(box => box.Text == "Open the video when done").Checked = false;
                controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            });
            try
            {
                // Execute runs the whole command, which shows the dialog answered above. Logout
                // runs in finally so the shared service is not left signed in for later tests.
                mCommand.Execute();
            }
            finally
            {
                youTube.Logout();
            }

            byte[] avi = File.ReadAllBytes(uploaded);
            Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
            // Three snapshots and two transitions of 1 s each make 5 s, and at 15 frames a second
            // the header must count 5 × 15 = 75 frames.
            Assert.Equal(5 * 15, BitConverter.ToInt32(avi, 48));
        }
    }
}
