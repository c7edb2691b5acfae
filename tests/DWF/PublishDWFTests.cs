/*
 * Drives the DWF publish command and its publisher on a program shared by the whole class. The
 * constructor starts a new illustration with a storyboard before each fact. Publish writes a
 * package for the chosen content and extension and reads it back with the DWFToolkit reader. The
 * reader's output is checked by counting markup resources and reading storyboard names out of the
 * animation XML. One fact answers the publish dialog and the file dialog before executing the
 * command, and another checks where the command sits in the menu and ribbon. Dispose clears a
 * static singleton through reflection so the next program starts without it.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.UI;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using DWFToolkit;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using Control = System.Windows.Forms.Control;
using DWFGlobals = Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn.Globals;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;
using RadioButton = System.Windows.Forms.RadioButton;
using RibbonControlSplitButton = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;

namespace Tests.DWF
{
    /// <summary>
    /// The DWF publisher (Novastar.PlugIns.PublishDWF) as the program runs it, on an illustration with a storyboard of two
    /// snapshots: a DWF or DWFx package of all storyboards, the current storyboard or the current
    /// snapshot through the DWF translator, read back; the same through the command's dialogs.
    /// </summary>
    [Collection("Framework")]
    public class PublishDWFTests : IClassFixture<Tests.Publish.PublishProgram>, System.IDisposable
    {
        /// <summary>
        /// Shared through IClassFixture, so the application persists across facts; each fact works
        /// on the new illustration the constructor adds.
        /// </summary>
        readonly Tests.Publish.PublishProgram mProgram;
        readonly CommandPublish mCommand;
        /// <summary>
        /// Files go straight into the temp folder under GUID names and are deleted as soon as they
        /// have been read.
        /// </summary>
        readonly string mFolder = Path.GetTempPath();

        public PublishDWFTests(Tests.Publish.PublishProgram program)
        {
            mProgram = program;
            mProgram.NewIllustration();
            // The facts below rely on this storyboard yielding two snapshots, which is why two
            // markups are expected when a whole storyboard is published.
            mProgram.Storyboard(0, 5);
            // Cast to CommandPublish so the facts can use its Publisher directly as well as
            // Execute.
            mCommand = (CommandPublish)mProgram.Application.CommandManager.Commands[DWFGlobals.CommandPublishDWF];
        }

        /// <summary>
        /// The storyboard editor's scope manager is the program's single one: the next program
        /// makes its own.
        /// </summary>
        public void Dispose()
        {
            // The private static field is looked up by name; if it were renamed, GetField would
            // return null and the SetValue call would throw.
            typeof(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager.ScopeEditManager)
                .GetField("mSingletonInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void TheCommandIsUnderTheApplicationMenusPublishItemAndInThePublishSplitButton()
        {
            Application application = mProgram.Application;
            // The application menu must contain the DWF publish item under its id.
            Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById(DWFGlobals.AppMenuItemPublishDWF));
            // The split button is the control stored under the general publish command's id in the
            // model home page's publish group; the DWF publisher must be one of its items.
            RibbonControlSplitButton split = (RibbonControlSplitButton)application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier].ControlDefinitions
                .RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"].Controls[PublishGlobals.CommandPublish];
            Assert.NotNull(split.Items[DWFGlobals.DWFPublisher]);
        }

        [Fact]
        public void TheCommandWritesTheContentChosenInItsDialog()
        {
            // A part on the sheet: the command refuses an empty document.
            IllustrationDocument illustration = (IllustrationDocument)mProgram.Application.ActiveDocument;
            // Adds a part to the sheet's model so the document is not empty, which the command
            // would refuse.
            mProgram.Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Add(Tests.Publish.PublishProgram.CreatePlate(illustration));
            // No extension is given; the command adds ".dwf", which is why the file is read back
            // as file + ".dwf".
            string file = Path.Combine(mFolder, System.Guid.NewGuid().ToString("N"));

            // The user chooses the current snapshot, which offers its annotations, and names the
            // file without its extension.
            CheckBox annotations = null;
            // The handler returns false for any form other than the publish dialog and true once
            // it has chosen the current snapshot, captured the annotations box and pressed OK.
            Tests.Publish.PublishProgram.Answer(form =>
            {
                if (!(form is CommonPublishDialog))
                    return false;
                Control[] controls = Tests.Publish.PublishProgram.Within(form).ToArray();
                controls.OfType<RadioButton>().Single(button => button.Text == "Current snapshot").Checked = true;
                // The checkbox is captured inside the handler and inspected only after the dialog
                // has closed.
                annotations = controls.OfType<DWFOptionPanel>().Single().Controls.OfType<CheckBox>().Single();
                controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                return true;
            });
            // The file dialog's answer is queued before Execute, because the command asks for the
            // file name while it runs.
            Tests.CommonCommands.RunningProgram.AnswerFileDialog(file);
            mCommand.Execute();

            // Choosing the current snapshot leaves the annotations option enabled and checked.
            Assert.True(annotations.Enabled && annotations.Checked);
            DWFSection snapshot = new DWFPackageReader(file + ".dwf").GetSections().Single();
            // Deleted as soon as the section has been read, before the assertions, so a failing
            // assertion leaves no file behind.
            File.Delete(file + ".dwf");
            Assert.Empty(Storyboards(snapshot));
            Assert.Equal(mCommand.Publisher.ActiveSnapshot.DisplayName, snapshot.FindResourcesByRole(DWFResource.RoleMarkup).Single().Title);
        }

        /// <summary>
        /// The name serves as the suffix; its extension selects the package format, which is
        /// checked through the reader's Format: "DWFx" for .dwfx and "DWF" otherwise.
        /// </summary>
        DWFSection Publish(string name, ContentType content)
        {
            string file = Path.Combine(mFolder, System.Guid.NewGuid().ToString("N") + name);
            // Calls DoPublish directly, bypassing the dialogs that the command shows.
            mCommand.Publisher.DoPublish(new DWFPublishOptions { FileName = file, PublishContent = content });
            Assert.Equal(name.EndsWith(".dwfx") ? "DWFx" : "DWF", new DWFPackageReader(file).Format);
            DWFSection section = new DWFPackageReader(file).GetSections().Single();
            File.Delete(file);
            return section;
        }

        /// <summary>
        /// Parses every animation resource as XML and returns the name attribute of each top-level
        /// Storyboard element; the string cast yields null when the attribute is missing.
        /// </summary>
        static string[] Storyboards(DWFSection section)
        {
            return section.FindResourcesByRole(DWFResource.RoleAnimation)
                .SelectMany(animation => XElement.Parse(animation.Content).Elements("Storyboard"))
                .Select(storyboard => (string)storyboard.Attribute("name")).ToArray();
        }

        [Fact]
        public void AllStoryboardsTheCurrentStoryboardOrTheCurrentSnapshotArePublished()
        {
            // The active storyboard's name is read before publishing, so it can be compared with
            // what each package lists.
            string storyboard = mCommand.Publisher.ActiveStoryboard.Name;

            // All: every storyboard of the sheet, each snapshot of it a view.
            DWFSection all = Publish("all.dwf", ContentType.ALL);
            Assert.Equal(new[] { storyboard }, Storyboards(all));
            // Two markups, one for each snapshot of the storyboard.
            Assert.Equal(2, all.FindResourcesByRole(DWFResource.RoleMarkup).Count());

            // The current storyboard, as DWFx.
            DWFSection current = Publish("current.dwfx", ContentType.MODEL_CURRENT_STORYBOARD);
            Assert.Equal(new[] { storyboard }, Storyboards(current));
            // The current storyboard published as DWFx gives the same storyboard and the same two
            // views as publishing all of them.
            Assert.Equal(2, current.FindResourcesByRole(DWFResource.RoleMarkup).Count());

            // The current snapshot only: its view, no animation.
            DWFSection snapshot = Publish("snapshot.dwf", ContentType.MODEL_CURRENT_SNAPSHOT);
            // A single snapshot carries no animation, so no storyboard names are found.
            Assert.Empty(Storyboards(snapshot));
            Assert.Equal(mCommand.Publisher.ActiveSnapshot.DisplayName, snapshot.FindResourcesByRole(DWFResource.RoleMarkup).Single().Title);
        }
    }
}
