using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Tests.Publish;
using Xunit;
using WebGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Globals;

namespace Tests.PublishWebAndMobile
{
    /// <summary>
    /// The web publisher (031) as the program runs it from its application menu item, on an
    /// illustration with a part and a storyboard of snapshots: the web package read back.
    /// </summary>
    [Collection("Framework")]
    public class PublishWebTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;

        public PublishWebTests(PublishProgram program)
        {
            mProgram = program;
            IllustrationDocument illustration = mProgram.NewIllustration();
            ComponentDefinition plate = PublishProgram.CreatePlate(illustration);
            illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(plate, new Matrix3d(new Vector3d(5, 0, 0))).Name = "Plate:1";
            mProgram.Storyboard(0, 5);
        }

        /// <summary>
        /// Chooses a folder in the folder browser's tree as the user does: down from the computer's
        /// drives, a folder at a time; not before the tree shows them.
        /// </summary>
        static bool Choose(TreeView tree, string folder)
        {
            TreeNode computer = tree.Nodes.Count == 0 ? null : tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == "My Computer");
            if (computer == null)
                return false;
            computer.Expand();
            foreach (TreeNode drive in computer.Nodes)
            {
                TreeNode node = drive;
                foreach (string part in folder.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().FirstOrDefault(child => child.Text == part);
                    if (node == null)
                        break;
                }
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
            PublishProgram.Answer(form =>
            {
                if (!(form is CommonPublishDialog))
                    return false;
                PublishProgram.Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            }, form =>
            {
                TreeView tree = PublishProgram.Within(form).OfType<TreeView>().FirstOrDefault();
                if (tree == null || !Choose(tree, folder))
                    return false;
                chosen = true;
                ((Button)form.AcceptButton).PerformClick();
                return true;
            });

            // The user clicks the item under the application menu's Publish item.
            ApplicationMenuItem item = (ApplicationMenuItem)mProgram.Application.ApplicationMenu.GetApplicationMenuItemById(WebGlobals.AppMenuItemPublishWeb);
            Assert.Same(item, ((ApplicationMenuItem)mProgram.Application.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish")).Items[WebGlobals.AppMenuItemPublishWeb]);
            item.Handler.OnClick(item);

            Assert.True(chosen);
            string scene = File.ReadAllText(Path.Combine(folder, "scene.json"));
            Assert.Contains("\"name\":\"Plate:1\"", scene);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(scene, "\"time\":").Count);
            Assert.Contains("data-scene=\"scene.json\"", File.ReadAllText(Path.Combine(folder, "index.html")));
        }
    }
}
