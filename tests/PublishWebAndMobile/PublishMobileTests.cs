/*
 * Runs the mobile and web publishers end to end on a fixture program. xUnit builds a new instance
 * for every test, so the constructor gives each test a fresh illustration holding one plate
 * instance named Plate:1, plus a storyboard. The tests either call the publisher directly with
 * filled-in options and unzip the local package, or run the command the way a user would. In the
 * second case, handlers for the modal dialogs are set up with PublishProgram.Answer before the
 * command runs. PublishOnline returns the joined error labels, or null when only the completion
 * dialog appeared. The storage test signs in around it and always logs out in finally.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.PlugIns.LandeLia.Services;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.UI.Controls.Dialog;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Tests.Publish;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
using ApplicationMenuItem = Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using MobileGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Globals;

namespace Tests.PublishWebAndMobile
{
    /// <summary>
    /// The mobile and web publishers (Novastar.PlugIns.PublishWebAndMobile) as the program runs them, on an illustration with a part
    /// and a storyboard of snapshots: the local .ipm read back; the publish to the online storage,
    /// which only a signed-in account gets; the web package read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishMobileTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;

        public PublishMobileTests(PublishProgram program)
        {
            mProgram = program;
            IllustrationDocument illustration = mProgram.NewIllustration();
            ComponentDefinition plate = Tests.Publish.PublishProgram.CreatePlate(illustration);
            // The plate is added with a Vector3d(5, 0, 0) matrix. Its name, Plate:1, is the node
            // name that both the .ipm scene and the web scene.json are checked for.
            illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(plate, new Matrix3d(new Vector3d(5, 0, 0))).Name = "Plate:1";
            // The online test titles the expected file by the active storyboard's name, so the
            // storyboard must exist before any publish.
            mProgram.Storyboard(0, 5);
        }

        [Fact]
        public void TheCommandIsUnderTheApplicationMenusPublishItemAndInThePublishSplitButton()
        {
            Application application = mProgram.Application;
            Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById(MobileGlobals.AppMenuItemPublishMobile));
            // This walks the commands plug-in's control context down to the model home page's
            // publish group. The control under the publish command id is cast to a split button,
            // so a control of another type there throws InvalidCastException instead of failing an
            // assert.
            RibbonControlSplitButton split = (RibbonControlSplitButton)application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[MobileGlobals.MobilePublisher]);
        }

        [Fact]
        public void ALocalIPMPacksTheSceneItsThumbnailAndItsDescription()
        {
            // TemporaryFile.Acquire yields a path, not a folder, so the folder is created before
            // the package, scene and thumbnail are written into it.
            string folder = TemporaryFile.Acquire();
            Directory.CreateDirectory(folder);
            MobilePublishOptions options = new MobilePublishOptions
            {
                Title = "Plate", Description = "A plate", SaveLocal = true, LocalFile = Path.Combine(folder, "Plate.ipm"),
                TemporaryFile = Path.Combine(folder, "Plate.fysc"), ThumbnailLocation = Path.Combine(folder, "Plate.png")
            };
            // The thumbnail file must exist before the publish, because the package takes its
            // image from ThumbnailLocation. A 4x4 blank bitmap is enough.
            using (System.Drawing.Bitmap thumbnail = new System.Drawing.Bitmap(4, 4))
                thumbnail.Save(options.ThumbnailLocation, System.Drawing.Imaging.ImageFormat.Png);
            CommandPublish command = (CommandPublish)mProgram.Application.CommandManager.Commands[MobileGlobals.CommandPublishMobile];
            // Calling DoPublish directly skips the publish dialog, so these options are used
            // exactly as set here.
            command.Publisher.DoPublish(options);

            using (ZipArchive archive = ZipFile.OpenRead(options.LocalFile))
            {
                // The entry names are compared as an ordered array, so the order in which the
                // package writes them is part of what is tested. The scene entry is named after
                // TemporaryFile.
                Assert.Equal(new[] { "Plate.fysc", "Plate.png", "meta.xml" }, archive.Entries.Select(entry => entry.FullName).ToArray());
                XElement scene = XElement.Load(archive.GetEntry("Plate.fysc").Open());
                Assert.Equal("Plate:1", (string)scene.Element("Node").Attribute("name"));
                Assert.Equal(2, scene.Elements("Frame").Count());
                XElement meta = XElement.Load(archive.GetEntry("meta.xml").Open()).Element("MetaData");
                // The MetaData attribute values are compared in document order, so a reordered
                // attribute fails the test just as a changed value does.
                Assert.Equal(new[] { "Plate", "A plate", "1", "1", "36" }, meta.Attributes().Select(attribute => attribute.Value).ToArray());
            }
        }

        /// <summary>
        /// The publish dialog accepted as it is shown.
        /// </summary>
        static bool AcceptPublishDialog(Form form)
        {
            // Returning false leaves every form other than the publish dialog to the other answer
            // handler.
            if (!(form is CommonPublishDialog))
                return false;
            // Single throws when the dialog has no OK button or more than one.
            PublishProgram.Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
            return true;
        }

        /// <summary>
        /// Runs the command with its publish dialog answered as the user does, to the storage; then
        /// answers the error dialog, if one comes, giving its message, or the completion.
        /// </summary>
        string PublishOnline()
        {
            string error = null;
            // Both handlers are registered before Execute, because the dialogs are modal and must
            // be answered while the command is still running.
            PublishProgram.Answer(AcceptPublishDialog, form =>
            {
                // The error, if one comes; else the publish is told complete.
                if (!form.Modal || form is CommonPublishDialog)
                    return false;
                // All label texts are joined with '|', so callers check the message with Contains
                // and do not depend on which label holds it.
                if (form is ErrorMessageDialog)
                    error = string.Join("|", PublishProgram.Within(form).OfType<Label>().Select(label => label.Text));
                PublishProgram.Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            });
            // The command is run through the command manager, so it shows its own publish dialog,
            // unlike the direct DoPublish call in the local test.
            mProgram.Application.CommandManager.Commands[MobileGlobals.CommandPublishMobile].Execute();
            return error;
        }

        [Fact]
        public void PublishingOnlineUploadsThePackageToTheSignedInAccountOnly()
        {
            LandeLia service = (LandeLia)mProgram.Application.ServiceManager.GetService(IdentityAndStorageService.IdentityAndStorageServiceType);
            // No account is signed in yet, so the publish must be refused with this message and
            // nothing is uploaded.
            Assert.Contains("Sign in to publish online.", PublishOnline());

            service.SignIn("publisher");
            try
            {
                PublishOnline();
                // Single requires the storage to hold exactly one file after the signed-in
                // publish. The refused first attempt must have left nothing behind.
                StorageFile file = service.GetStorageItems(null).ReturnedItems.Values.OfType<StorageFile>().Single();
                // Titled by the document and its current storyboard, the dialog's content.
                Assert.Equal(mProgram.Application.ActiveDocument.DisplayName + " " + mProgram.Sheet.ActiveStoryboardSequenceEntry.Storyboard.Name + ".ipm", file.Name);
                // The Title metadata is the uploaded file's name without its .ipm extension.
                Assert.Equal(Path.GetFileNameWithoutExtension(file.Name), file.MetaData.GetValue("Title"));
                Assert.Equal("1", file.MetaData.GetValue("NumDrawTriangles"));
                Assert.Equal(40, file.Hash.Length);
            }
            finally
            {
                // Logging out in finally keeps a failed assert from leaving the account signed in
                // for later tests on the shared program.
                service.Logout();
            }
            // The refused first publish, shown in its error dialog, must not leave an error
            // outcome behind either.
            Assert.False(OutcomeManager.Instance.HasErrorOutcomes());
        }

        /// <summary>
        /// Chooses a folder in the folder browser's tree as the user does: down from the computer's
        /// drives, a folder at a time; not before the tree shows them.
        /// </summary>
        static bool Choose(TreeView tree, string folder)
        {
            // The tree's first root holds the My Computer node. While the browser has not filled
            // the tree yet, this yields null and the handler declines the form, so it is offered
            // again later.
            TreeNode computer = tree.Nodes.Count == 0 ? null : tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == "My Computer");
            if (computer == null)
                return false;
            // Expanding My Computer fills in its drive nodes before they are enumerated.
            computer.Expand();
            foreach (TreeNode drive in computer.Nodes)
            {
                TreeNode node = drive;
                // The folder is split on '/', dropping empty parts, so /tmp/x becomes tmp then x.
                // Each drive is tried in turn from its own node.
                foreach (string part in folder.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    // Each node is expanded before its children are searched, so the next level is
                    // present.
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().FirstOrDefault(child => child.Text == part);
                    if (node == null)
                        break;
                }
                // A null node means some part was missing under this drive, so the next drive is
                // tried. Only a full match is selected.
                if (node != null)
                {
                    tree.SelectedNode = node;
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void TheMenuItemWritesTheWebPackageIntoTheFolderTheUserChooses()
        {
            string folder = TemporaryFile.Acquire();
            Directory.CreateDirectory(folder);
            bool chosen = false;
            // The publish dialog is accepted first. Then the folder browser, recognized by its
            // TreeView, gets the test folder chosen and its accept button clicked.
            PublishProgram.Answer(AcceptPublishDialog, form =>
            {
                TreeView tree = PublishProgram.Within(form).OfType<TreeView>().FirstOrDefault();
                if (tree == null || !Choose(tree, folder))
                    return false;
                chosen = true;
                ((Button)form.AcceptButton).PerformClick();
                return true;
            });

            // The user clicks the item under the application menu's Publish item.
            ApplicationMenuItem item = (ApplicationMenuItem)mProgram.Application.ApplicationMenu.GetApplicationMenuItemById(MobileGlobals.AppMenuItemPublishWeb);
            // Looking the same item up under ApplicationMenu-Publish checks that the web item is a
            // child of the Publish menu item, not only registered somewhere.
            Assert.Same(item, ((ApplicationMenuItem)mProgram.Application.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish")).Items[MobileGlobals.AppMenuItemPublishWeb]);
            // Calling the handler's OnClick runs what a user's click on the item runs, including
            // the dialogs answered above.
            item.Handler.OnClick(item);

            // This proves the folder browser was shown and answered with the test folder, not
            // skipped.
            Assert.True(chosen);
            string scene = File.ReadAllText(Path.Combine(folder, "scene.json"));
            Assert.Contains("\"name\":\"Plate:1\"", scene);
            // Counting the "time": keys confirms the storyboard gave the web scene two timed
            // entries, the same count as the Frame elements in the .ipm scene.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(scene, "\"time\":").Count);
            Assert.Contains("data-scene=\"scene.json\"", File.ReadAllText(Path.Combine(folder, "index.html")));
        }
    }
}
