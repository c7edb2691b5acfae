using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.PlugIns.LandeLia.UI;
using Autodesk.Catalyst.PlugIns.LandeLia.UI;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using OnlineService = Autodesk.Catalyst.PlugIns.LandeLia.Services.LandeLia;

namespace Tests.Cloud
{
    /// <summary>
    /// The cloud storage plug-ins (Novastar.PlugIns.LandeLia, PlugIns.LandeLia) in the started program: the online identity and
    /// storage service that Novastar.PlugIns.LandeLia registers (a stand-in, signed out unless the test signs in), the
    /// sign-in command and the storage admin command run by their IDs.
    /// </summary>
    [Collection("Framework")]
    public class CloudStorageTests : Tests.CommonCommands.RunningProgram
    {
        const string StorageAdmin = "Autodesk.Catalyst.Novastar.PlugIns.LandeLia.CommandStorageAdmin";

        OnlineService Service
        {
            get { return (OnlineService)mApplication.ServiceManager.GetService(IdentityAndStorageService.IdentityAndStorageServiceType); }
        }

        [Fact]
        public void SigningInAndOutOpensAndClosesTheStorageAdmin()
        {
            Command storageAdmin = mApplication.CommandManager.Commands[StorageAdmin];
            Command signIn = mApplication.CommandManager.Commands[Names.Commands.CommandSignIn];
            Assert.NotNull(mApplication.ActiveDocument);
            Assert.False(Service.LoggedIn);
            Assert.False(storageAdmin.Enabled);

            // The sign-in page cannot be reached, so asking the user leaves the program signed out.
            Assert.True(signIn.Enabled);
            Run(Names.Commands.CommandSignIn);
            Assert.False(Service.LoggedIn);

            Service.SignIn("ann");
            Assert.False(signIn.Enabled);
            Assert.True(storageAdmin.Enabled);
            Assert.Equal("ann", Service.UserId);

            Service.Logout();
            Assert.False(storageAdmin.Enabled);
            Assert.False(Service.GetStorageItems(null).Error == null);
        }

        [Fact]
        public void TheStorageAdminShowsTheFoldersAndMakesANewOneInTheChosenFolder()
        {
            Service.SignIn("ann");
            Service.PutFolder(null, "Manuals");
            string[] shown = null;
            StorageAdmin dialog = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                dialog = System.Windows.Forms.Application.OpenForms.OfType<StorageAdmin>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                System.Windows.Forms.Application.Idle -= idle;
                TreeView folders = Within(dialog).OfType<TreeView>().Single();
                shown = folders.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
                // A name with "/" is told in an error box over the dialog, which the user closes.
                System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 200 };
                ok.Tick += (s, a) => System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Owner == dialog)?.Close();
                ok.Start();
                Within(dialog).OfType<TextBox>().Single().Text = "a/b";
                Within(dialog).OfType<Button>().Single().PerformClick();
                ok.Dispose();
                Within(dialog).OfType<TextBox>().Single().Text = "Parts";
                Within(dialog).OfType<Button>().Single().PerformClick();
                dialog.Close();
            };
            System.Windows.Forms.Application.Idle += idle;

            Run(StorageAdmin);

            Assert.True(dialog.IsDisposed);
            Assert.Equal(new[] { "Manuals" }, shown);
            Assert.Equal(new[] { "Manuals", "Parts" }, Service.GetStorageItems(null).ReturnedItems.Values.Select(item => item.Name).OrderBy(name => name).ToArray());
        }

        [Fact]
        public void SigningInMovesTheDocumentsPublishedOnlineByTheEarlierReleaseIntoTheUsersStorage()
        {
            // A scene and its thumbnail that the earlier release published, in a folder of its storage.
            const string EarlierStorage = "invtpub";
            Service.SignIn("ann");
            string folder = Service.PutFolder(EarlierStorage, null, "Manuals").ReturnedItems.Values.Single().Id;
            Service.PutFile(EarlierStorage, folder, "Plate.fysc", new byte[] { 60, 83, 47, 62 }, new Dictionary<string, string> { { "title", "Plate" } });
            Service.PutFile(EarlierStorage, folder, "Plate.png", new byte[] { 137, 80, 78, 71 }, null);
            Service.Logout();

            Service.SignInPageUser = "ann";
            Run(Names.Commands.CommandSignIn);

            // Packed as one mobile package in a folder of the same name in the user's storage, and
            // the old files marked as moved.
            StorageItem manuals = Service.GetStorageItems(null).ReturnedItems.Values.Single();
            Assert.Equal("Manuals", manuals.Name);
            StorageItem package = Service.GetStorageItems(manuals.Id).ReturnedItems.Values.Single();
            Assert.Equal("Plate.ipm", package.Name);
            Assert.Equal("Plate", package.MetaData["Title"]);
            byte[] packed;
            Service.GetFile(Autodesk.Catalyst.Novastar.PlugIns.LandeLia.PlugIn.Globals.ServiceID, package.Id, manuals.Id, out packed);
            using (ZipArchive archive = new ZipArchive(new System.IO.MemoryStream(packed)))
                Assert.Equal(new[] { "Plate.fysc", "Plate.png", "meta.xml" }, archive.Entries.Select(entry => entry.Name).ToArray());
            Assert.All(Service.GetStorageItems(EarlierStorage, folder).ReturnedItems.Values, item => Assert.Equal("1.0", item.MetaData["internalversion"]));

            // A later sign-in finds nothing left to move.
            Service.Logout();
            Service.SignInPageUser = "ann";
            Run(Names.Commands.CommandSignIn);
            Assert.Single(Service.GetStorageItems(manuals.Id).ReturnedItems.Values);

            // A scene published later whose file is empty is not moved: that migration ends at
            // once, before its progress dialog is made, and the dialog is not shown afterwards.
            Service.Logout();
            Service.SignIn("ann");
            Service.PutFile(EarlierStorage, folder, "Empty.fysc", new byte[0], null);
            Service.PutFile(EarlierStorage, folder, "Empty.png", new byte[] { 137, 80, 78, 71 }, null);
            Service.Logout();
            Service.SignInPageUser = "ann";
            Run(Names.Commands.CommandSignIn);
            ProgressDialogControler progress = ProgressDialogControler.Singleton();
            Assert.False(progress.ShowProgress);
            Assert.False(SpinWait.SpinUntil(() => progress.Window != null, 1000));
            Assert.Single(Service.GetStorageItems(manuals.Id).ReturnedItems.Values);
        }

        [Fact]
        public void TheMigrationsProgressIsShownWhileTheUserIsAskedAndClosesWithIt()
        {
            // The program's own window, where the questions are shown.
            Start(null, true);
            const string EarlierStorage = "invtpub";
            Service.SignIn("ann");
            string folder = Service.PutFolder(EarlierStorage, null, "Manuals").ReturnedItems.Values.Single().Id;
            Service.PutFile(EarlierStorage, folder, "Plate.fysc", new byte[] { 60, 83, 47, 62 }, new Dictionary<string, string> { { "title", "Plate" } });
            Service.PutFile(EarlierStorage, folder, "Plate.png", new byte[] { 137, 80, 78, 71 }, null);
            // A package of that name is in the user's storage already: the user is asked whether to
            // replace it.
            string manuals = Service.PutFolder(null, "Manuals").ReturnedItems.Values.Single().Id;
            Service.PutFile(Autodesk.Catalyst.Novastar.PlugIns.LandeLia.PlugIn.Globals.ServiceID, manuals, "Plate.ipm", new byte[] { 1 }, null);
            Service.Logout();

            ProgressDialogControler progress = ProgressDialogControler.Singleton();
            int shown = -1;
            int asked = 0;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    Button yes = Within(form).OfType<Button>().FirstOrDefault(button => button.Text == "Yes");
                    Button ok = Within(form).OfType<Button>().FirstOrDefault(button => button.Text == "OK");
                    if (yes != null && form.Visible && progress.Window != null && progress.Window.Visible)
                    {
                        // The progress reached before the dialog was shown: both files downloaded.
                        shown = Within(progress.Window).OfType<ProgressBar>().Single().Value;
                        asked++;
                        yes.PerformClick();
                    }
                    else if (ok != null && form.Visible && form.Modal)
                    {
                        asked++;
                        ok.PerformClick();
                    }
                }
            };
            answer.Start();
            try
            {
                Service.SignInPageUser = "ann";
                Run(Names.Commands.CommandSignIn);
            }
            finally
            {
                answer.Dispose();
            }

            // Asked to replace the package, then told the outcome.
            Assert.Equal(2, asked);
            Assert.Equal(6, shown);
            Assert.Null(progress.Window);
            Assert.False(progress.ShowProgress);
            // The dialog was closed, not only hidden: the main window it disabled can be used again.
            Assert.True(SpinWait.SpinUntil(() => ((Form)mApplication.MDIParent.Window).Enabled, 1000));
            StorageItem package = Service.GetStorageItems(manuals).ReturnedItems.Values.Single();
            Assert.Equal("Plate", package.MetaData["Title"]);
        }
    }
}
