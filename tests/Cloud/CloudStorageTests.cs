using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.PlugIns.LandeLia.UI;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using OnlineService = Autodesk.Catalyst.PlugIns.LandeLia.Services.LandeLia;

namespace Tests.Cloud
{
    /// <summary>
    /// The cloud storage plug-ins (014, 052) in the started program: the online identity and
    /// storage service that 014 registers (a stand-in, signed out unless the test signs in), the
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
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                StorageAdmin dialog = System.Windows.Forms.Application.OpenForms.OfType<StorageAdmin>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                System.Windows.Forms.Application.Idle -= idle;
                TreeView folders = Within(dialog).OfType<TreeView>().Single();
                shown = folders.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
                Within(dialog).OfType<TextBox>().Single().Text = "Parts";
                Within(dialog).OfType<Button>().Single().PerformClick();
                dialog.Close();
            };
            System.Windows.Forms.Application.Idle += idle;

            Run(StorageAdmin);

            Assert.Equal(new[] { "Manuals" }, shown);
            Assert.Equal(new[] { "Manuals", "Parts" }, Service.GetStorageItems(null).ReturnedItems.Values.Select(item => item.Name).OrderBy(name => name).ToArray());
        }
    }
}
