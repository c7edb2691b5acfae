/*
 * Tests for the program's own commands, each run by its identifier through the command manager
 * with a context, checked by reading the changed illustration back. Helpers write a two-part OBJ
 * model into a per-test temporary folder and insert it. PathTo and Select build the scene paths a
 * pick would give and put them into the selection set, and ContextMenu collects what a right click
 * would offer. Dialogs and modal boxes are answered from Windows Forms timers, whose ticks run
 * inside the modal loops the commands open. The tests started with a real window drive the display
 * through xdotool, with the main window's own message loop running until a tick closes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Xunit;
using Globals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Control = System.Windows.Forms.Control;

namespace Tests.UICommands
{
    /// <summary>
    /// The program's own commands (Novastar.UI.Commands), each run by its identifier on the illustration of the
    /// started program, and what it changed read back. The CAD model is an OBJ file the test
    /// writes, inserted through its translator.
    /// </summary>
    [Collection("Framework")]
    public class UICommandsTests : Tests.CommonCommands.RunningProgram, IDisposable
    {
        /// <summary>
        /// A GUID per test instance, so the temporary folders of separate tests never clash.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "nova-" + Guid.NewGuid().ToString("N"));

        public UICommandsTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        void IDisposable.Dispose()
        {
            // The base Dispose runs first, and the folder is deleted afterwards together with
            // every file the test wrote.
            Dispose();
            Directory.Delete(mFolder, true);
        }

        IllustrationDocument Illustration
        {
            // Cast rather than as-cast, so a document of another type fails the test at the first
            // access.
            get { return (IllustrationDocument)mApplication.ActiveDocument; }
        }

        ModelSheet3D Sheet
        {
            get { return (ModelSheet3D)Illustration.ActiveModelSheet; }
        }

        ComponentInstance[] Models
        {
            // The models sit under the definition of the sheet's own model instance, in insert
            // order, which is why InsertModel can take Last.
            get { return Sheet.Model.ComponentInstance.Child.ReferencedComponentInstances.Cast<ComponentInstance>().ToArray(); }
        }

        void Run(string command, object context)
        {
            // Looks the command up by identifier. Assert.NotNull reports an unregistered
            // identifier clearly, instead of failing with a null reference on Execute.
            Command registered = mApplication.CommandManager.Commands[command];
            Assert.NotNull(registered);
            registered.Execute(context);
        }

        /// <summary>
        /// Inserts a CAD model of two parts ("Side" and "Lid") written as an OBJ file.
        /// </summary>
        ComponentInstance InsertModel(string name)
        {
            string file = Path.Combine(mFolder, name + ".obj");
            // Side is the square with corners (0,0,0), (2,0,0), (2,2,0) and (0,2,0) in the plane z
            // = 0. Lid is the triangle (0,0,0), (2,0,0), (0,0,2) in the plane y = 0. A point such
            // as (1.5, 1.5, 0) therefore lies on Side only, which the click tests rely on.
            File.WriteAllText(file, "v 0 0 0\nv 2 0 0\nv 2 2 0\nv 0 2 0\nv 0 0 2\ng Side\nf 1 2 3 4\ng Lid\nf 1 2 5\n");
            Run(Globals.CommandFileInsert, file);
            return Models.Last();
        }

        /// <summary>
        /// The parts of an inserted model: below it, in the file's definition.
        /// </summary>
        static ComponentInstance Part(ComponentInstance model, string name)
        {
            // Single throws if no part, or more than one, has the name, so a wrong name fails the
            // test at once.
            return model.Child.ReferencedComponentInstances.Cast<ComponentInstance>().Single(part => part.Child.Name == name);
        }

        /// <summary>
        /// The path a pick gives to an instance reached through the given instances.
        /// </summary>
        TypedPathedObject<object, object> PathTo(params ComponentInstance[] instances)
        {
            // The occurrence path starts at the sheet's model instance, as
            // ConvertOccurrenceToComponentScenePath expects, and goes down through each given
            // instance.
            PathedObject occurrence = new PathedObject();
            occurrence.Push(Sheet.Model.ComponentInstance);
            foreach (ComponentInstance instance in instances)
                occurrence.Push(instance);
            TypedPathedObject<object, object> path = new TypedPathedObject<object, object>();
            // The scene path starts with the scene's top node and the sheet, followed by the
            // converted items. With PathTo(model, side), it reaches the side part through the
            // model.
            path.Push(Sheet.Scene.TopNode);
            path.Push(Sheet);
            foreach (object item in ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence))
                path.Push(item);
            return path;
        }

        TypedPathedObject<object, object> Select(PathedObject path)
        {
            // Copied into a typed path because the selection set holds that type. The copy is
            // returned so callers read traits along exactly the path that was selected.
            TypedPathedObject<object, object> selected = new TypedPathedObject<object, object>();
            foreach (object item in path)
                selected.Push(item);
            // Adds to the existing selection without clearing it, so callers clear first when they
            // want a single item.
            Illustration.SelectionSet.Add(selected);
            return selected;
        }

        static Matrix3d Transform(ComponentInstance instance, PathedObject path)
        {
            // Reading the transform along a path gives the transform of that particular
            // occurrence, so tests always pass the same path they set or selected.
            return (Matrix3d)instance.GetTraitValue(ComponentInstanceTraitName.Transform, path);
        }

        /// <summary>
        /// The items of the context menu a right click on the canvas shows: over a selection its
        /// source is the model's selection set, unless a plug-in answers the query with its own.
        /// </summary>
        List<RibbonControl> ContextMenu()
        {
            ContextMenuEventQuerySourceContext query = new ContextMenuEventQuerySourceContext(ContextMenuCanvasTrigger.Instance, Illustration.DefaultWindow);
            // Plug-ins may put their own source on the query while the event fires.
            mApplication.EventManager.ContextMenuEvents.FireQuerySource(query);
            ContextMenuSource source = query.Source;
            // When nothing answered and something is selected, the selection becomes the source,
            // as the right-click path over a selection does.
            if (source is ContextMenuEmptySource && Illustration.SelectionSet.Count > 0)
                source = new ContextMenuMultiSelectionSource(Illustration.SelectionSet);
            RibbonControls controls = new RibbonControls();
            // The contents query fills `controls` with every item that the handlers add for the
            // source.
            mApplication.EventManager.ContextMenuEvents.FireQueryContents(
                new ContextMenuEventQueryContentsContext(controls, source, ContextMenuCanvasTrigger.Instance, Illustration.DefaultWindow));
            return controls.Cast<RibbonControl>().ToList();
        }

        /// <summary>
        /// Answers the next dialog of the type as the user would, once it is shown.
        /// </summary>
        static void Answer<T>(Action<T> answer) where T : Form
        {
            // A 50 ms poll finds the dialog soon after the command shows it modally. Ticks run
            // inside that modal loop because the timer lives on the UI thread.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only visible forms count, so a dialog that was created but not yet shown isn't
                // answered too early.
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(open => open.Visible);
                if (form == null)
                    return;
                // Stopped and disposed before `answer` runs, so the dialog is answered once even
                // if the answer itself pumps messages.
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        static IEnumerable<Control> AllControls(Control parent)
        {
            // Depth first and parent before children, so controls inside panels and group boxes
            // are found too.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        static void Rename(DlgRenameCustomStyle dialog, string name)
        {
            // Single requires the dialog to have exactly one text box, the name field.
            AllControls(dialog).OfType<TextBox>().Single().Text = name;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        [Fact]
        public void InsertPutsTheModelIntoTheIllustrationAsOneUndoStep()
        {
            // The first instance of a file is named after the file with ":1".
            ComponentInstance model = InsertModel("box");
            Assert.Equal("box:1", model.Name);
            Assert.Equal(new[] { "Side", "Lid" }, model.Child.ReferencedComponentInstances.Cast<ComponentInstance>().Select(part => part.Child.Name).ToArray());
            // Inserting the file adds one document asset to the illustration, and the undo below
            // must take it away again.
            Assert.Single(Illustration.Assets.OfType<DocumentAsset>());

            // A single undo removes both the model and the asset, which shows that the insert is
            // one step.
            Run(Names.Commands.CommandUndo);
            Assert.Empty(Models);
            Assert.Empty(Illustration.Assets.OfType<DocumentAsset>());
        }

        /// <summary>
        /// A second model inserted, its insert undone and redone, leaves the view kept in an
        /// earlier snapshot of a storyboard as it was (the active snapshot's camera doesn't go
        /// to every snapshot, as on the first insert).
        /// </summary>
        [Fact]
        public void ASecondInsertLeavesTheViewOfAnotherSnapshotAsItWas()
        {
            InsertModel("box");
            Run(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.CreateStoryboardCommand);
            // The storyboard just created is the last storyboard entry in the sheet's sequence.
            StoryboardSequenceEntry storyboard = Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last();
            Run(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.NaviageToStoryboardCommand, storyboard);
            // A snapshot is made before each camera change. The first snapshot is left with the
            // camera at x = 5 and the second at x = -5, which the assertion below reads.
            foreach (double x in new[] { 5.0, -5.0 })
            {
                Run(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.CreateSnapshotCommand);
                Sheet.ActiveCamera.Position = new Point3d(x, 0, 10);
            }
            Snapshot first = storyboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().First().Snapshot;

            // The second insert, its undo and redo are what must leave the first snapshot's camera
            // alone.
            InsertModel("crate");
            Run(Names.Commands.CommandUndo);
            Run(Names.Commands.CommandRedo);
            Assert.Equal(2, Models.Length);
            // The first snapshot's camera position trait must still be (5, 0, 10), as the loop
            // left it.
            Assert.Equal(new Point3d(5, 0, 10), first.Single(trait => trait.Type == Autodesk.Catalyst.Components.Model.Traits.CameraTraits.PositionTraitType.Instance).Value);
        }

        [Fact]
        public void SaveAsAndOpenWriteAndReadTheNativeFormatAndTheRecentFilesOpenItAgain()
        {
            InsertModel("box");
            string file = Path.Combine(mFolder, "illustration.nov");
            // Save As with a path as context writes without a dialog and adds the path to the
            // recent files.
            Run(Globals.CommandFileSaveAs, file);
            // The MRU list's indexer gives an entry for a path it holds and null otherwise.
            Assert.NotNull(mApplication.ApplicationMenu.MostRecentlyUsed.ReadMRUList()[file]);

            // Opening the file just saved makes it the active document, and its storage takes the
            // file's name.
            Run(Globals.CommandFileOpen, file);
            Assert.Equal(file, Illustration.Storage.Filename);
            Assert.Equal("box:1", Models.Single().Name);

            // Closed first, so the open from the recent files can't just give back a document that
            // is already open.
            Illustration.Close();
            // The recent-files command takes the item type the application menu uses, built from
            // the path.
            Run(Globals.CommandFileOpenFromMRU, new ApplicationMenuDocuemntItem(file));
            Assert.Equal(file, Illustration.Storage.Filename);
            Assert.Equal("box:1", Models.Single().Name);
        }

        [Fact]
        public void AFileTheOpenCannotReadShowsItsFailureAndStaysOutOfTheRecentFiles()
        {
            string file = Path.Combine(mFolder, "broken.nov");
            // The text is not in the native format, so the open fails.
            File.WriteAllText(file, "not an illustration");
            Document before = mApplication.ActiveDocument;
            string shown = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Any visible modal form counts, since the failure is reported in a message box
                // whose type the test doesn't know.
                Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
                if (dialog == null)
                    return;
                // Disposed at the first modal form found, so it can't close a form shown later.
                timer.Dispose();
                shown = dialog.Text;
                dialog.Close();
            };
            timer.Start();
            Run(Globals.CommandFileOpen, file);
            // The failure stays with the process's outcomes, which the next start would show.
            Autodesk.Catalyst.Components.Interfaces.Outcomes.OutcomeManager.Instance.ClearOutcomes();
            Assert.NotNull(shown);
            // Assert.Same checks that the failed open left the previously active document in
            // place, not a new empty one.
            Assert.Same(before, mApplication.ActiveDocument);
            // A file that could not be read must not be offered again from the recent files.
            Assert.Null(mApplication.ApplicationMenu.MostRecentlyUsed.ReadMRUList()[file]);
        }

        [Fact]
        public void DeleteComponentRemovesTheInsertedModel()
        {
            InsertModel("box");
            ComponentInstance second = InsertModel("crate");
            // Only the second model is selected, so the delete must leave "box:1".
            Select(PathTo(second));
            Run(Globals.CommandDeleteComponent);
            Assert.Equal(new[] { "box:1" }, Models.Select(model => model.Name).ToArray());
            // The deleted model's path must leave the selection set as well.
            Assert.Empty(Illustration.SelectionSet);
        }

        [Fact]
        public void TheVisibilityCheckBoxOfTheContextMenuHidesTheSelectedPart()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side");
            PathedObject path = PathTo(model, side);
            Select(path);
            // The visibility item is found by the command it runs. A visible part is shown
            // checked.
            RibbonControlCheckBox visibility = ContextMenu().OfType<RibbonControlCheckBox>().Single(control => control.UniqueIdentifier == Globals.CommandToggleVisibility);
            Assert.True(visibility.IsChecked);

            // The command takes the menu item as context, as a click on it would give.
            Run(Globals.CommandToggleVisibility, visibility);
            Assert.False((bool)side.GetTraitValue(ComponentInstanceTraitName.Visibility, path));
            // The lid is read along its own path and must stay visible, because only the selected
            // part is hidden.
            Assert.True((bool)Part(model, "Lid").GetTraitValue(ComponentInstanceTraitName.Visibility, PathTo(model, Part(model, "Lid"))));
        }

        [Fact]
        public void UndoShowsAPartTheVisibilityCheckBoxHidAgain()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side");
            PathedObject path = PathTo(model, side);
            Select(path);
            // Toggled through the context menu item, as the other visibility test does, so undo
            // and redo act on the same step.
            Run(Globals.CommandToggleVisibility, ContextMenu().OfType<RibbonControlCheckBox>().Single(control => control.UniqueIdentifier == Globals.CommandToggleVisibility));
            Assert.False((bool)side.GetTraitValue(ComponentInstanceTraitName.Visibility, path));

            Run(Names.Commands.CommandUndo);
            Assert.True((bool)side.GetTraitValue(ComponentInstanceTraitName.Visibility, path));
            Run(Names.Commands.CommandRedo);
            Assert.False((bool)side.GetTraitValue(ComponentInstanceTraitName.Visibility, path));
        }

        [Fact]
        public void UndoTakesTheOpacityPresetOffTheSelectedPartAndTheMeshPicked()
        {
            ComponentInstance model = InsertModel("box");
            PathedObject path = Select(PathTo(model, Part(model, "Side")));
            // The opacity split button is looked up from the control definitions of this plug-in's
            // control context.
            RibbonControlSplitButton opacity = (RibbonControlSplitButton)mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier]
                .ControlDefinitions.RibbonControls[Globals.CommandEditOpacity];
            // The ghost preset is one of the split button's items, found by identifier.
            RibbonControl ghost = opacity.Items.Cast<RibbonControl>().Single(item => item.UniqueIdentifier == Globals.RibbonButtonOpacityGhostImage);
            Run(Globals.CommandEditOpacity, ghost);
            // The preset puts a style override on the selected occurrence, whose opacity reads
            // 0.3.
            Assert.Equal(0.3f, ((ISupportOverrideOpacity)ComponentInstance.GetStyleFromPathedObject(path).Style).Opacity);

            Run(Names.Commands.CommandUndo);
            // After undo, the occurrence has no style override at all, not just an override set
            // back to full opacity.
            Assert.Null(ComponentInstance.GetStyleFromPathedObject(path));
            Run(Names.Commands.CommandRedo);
            Assert.Equal(0.3f, ((ISupportOverrideOpacity)ComponentInstance.GetStyleFromPathedObject(path).Style).Opacity);

            // Picked in the window, a part is selected as its mesh.
            ComponentInstance lid = Part(model, "Lid");
            // The Lid part's definition holds a single body with a single mesh, which this reads.
            var mesh = lid.Child.Bodies.Cast<Autodesk.Catalyst.Components.Body.Objects.Body>().Single().Meshes.Cast<Autodesk.Catalyst.Components.Body.Objects.Mesh>().Single();
            PathedObject picked = PathTo(model, lid);
            // A pick in the window reaches down past the part, through its definition and body
            // collection, to the mesh. The path is extended the same way here.
            picked.Push(lid.Child);
            picked.Push(lid.Child.Bodies);
            picked.Push(mesh);
            Illustration.SelectionSet.Clear();
            Select(picked);
            Run(Globals.CommandEditOpacity, ghost);
            // Selected as a mesh, the preset sets the mesh's own opacity rather than a style on
            // the occurrence.
            Assert.Equal(0.3f, mesh.Opacity);
            Run(Names.Commands.CommandUndo);
            // Undo brings the mesh back to full opacity, 1.
            Assert.Equal(1f, mesh.Opacity);
        }

        [Fact]
        public void IsolateLeavesOnlyTheSelectedPartInAndUndoTakesTheOthersBackIn()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side"), lid = Part(model, "Lid");
            Select(PathTo(model, side));
            Run(Globals.CommandIsolate);
            // Isolate works through the inclusion trait: the selected side stays included and the
            // lid is taken out.
            Assert.True((bool)side.GetTraitValue(ComponentInstanceTraitName.InclusionTrait, PathTo(model, side)));
            Assert.False((bool)lid.GetTraitValue(ComponentInstanceTraitName.InclusionTrait, PathTo(model, lid)));

            Run(Names.Commands.CommandUndo);
            // Undo includes the lid again, and redo takes it out once more, which shows that
            // isolate is a single step.
            Assert.True((bool)lid.GetTraitValue(ComponentInstanceTraitName.InclusionTrait, PathTo(model, lid)));
            Run(Names.Commands.CommandRedo);
            Assert.False((bool)lid.GetTraitValue(ComponentInstanceTraitName.InclusionTrait, PathTo(model, lid)));
        }

        [Fact]
        public void RestoreHomePutsAMovedPartBack()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side");
            PathedObject path = PathTo(model, side);
            // The transform before the move is kept, so the restore can be compared against it.
            Matrix3d home = Transform(side, path);
            Matrix3d moved = new Matrix3d();
            moved.setTranslation(new Vector3d(5, 0, 0));
            // Setting the trait by hand moves the part 5 along X without recording an undo step,
            // as a drag would.
            side.SetTraitValue(ComponentInstanceTraitName.Transform, path, moved);
            Select(path);
            // Restore Home is enabled only once a moved part is selected, which is why this is
            // checked before running it.
            Assert.True(mApplication.CommandManager.Commands[Globals.CommandRestoreHome].Enabled);

            Run(Globals.CommandRestoreHome);
            Assert.Equal(home, Transform(side, path));
        }

        [Fact]
        public void SavedSelectionsAreAddedActivatedRedefinedEmptiedAndDeleted()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side"), lid = Part(model, "Lid");
            Select(PathTo(model, side));
            // Kept from the current selection, so the saved selection holds the side alone.
            Run(Globals.CommandAddSavedSelection);
            SavedSelection saved = Illustration.SavedSelectionSet.Cast<SavedSelection>().Single();
            Assert.Single(saved);

            // The context menu of a selection offers the saved selections holding it; their item activates one.
            RibbonControl item = ContextMenu().Single(control => control.Tag == saved);
            SavedSelection activated = null;
            // Activation is seen through the event the command fires, not through state it leaves
            // behind.
            mApplication.EventManager.SavedSelectionEvents.OnSavedSelectionActivated += context => activated = context.SavedSelection;
            Run(Globals.CommandActiveSavedSelection, item);
            Assert.Same(saved, activated);

            // Redefined by the next pick: the lid instead of the side.
            Run(Globals.CommandRedefineSavedSelection, new RibbonControlButton("Redefine") { Tag = new List<SavedSelection> { saved } });
            TypedPathedObject<object, object> lidPath = Select(PathTo(model, lid));
            // With no window pick, the select event is fired by hand. The redefine pending from
            // the command takes the lid from it.
            SelectionEventContext pick = new SelectionEventContext(mApplication, Illustration.DefaultWindow, new Selection(null, lidPath));
            pick.SelectionSet = Illustration.SelectionSet;
            mApplication.EventManager.SelectionEvents.FireSelect(pick);
            PathedStorageObject only = saved.Cast<PathedStorageObject>().Single();
            // The redefined selection holds only the lid, which shows that the side was replaced
            // and not kept alongside.
            Assert.Same(lid, only.Object);

            // The removed item is given in the command's own context type, together with the saved
            // selection that holds it.
            Run(Globals.CommandRemoveSavedSelectionItem, new RemoveSavedSelectionItemCommandContext { SavedSelection = saved, Item = only });
            Assert.Empty(saved);
            // Deleting takes the saved selection itself as context, and afterwards the
            // illustration holds none.
            Run(Globals.CommandDeleteSavedSelection, saved);
            Assert.Empty(Illustration.SavedSelectionSet);
        }

        /// <summary>
        /// With the filter the program starts with, a click on a part's face in the window selects
        /// the part, which Ctrl+L keeps as a saved selection.
        /// </summary>
        [Fact]
        public void WithTheFilterTheProgramStartsWithAClickOnAPartSelectsThePart()
        {
            // A real window sized 600 by 400 gives window coordinates that Click can hit.
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(600, 400));
            ComponentInstance model = InsertModel("box");
            // Zoom to fit puts the model in view, so the side's point lands inside the window.
            Run(Names.Commands.CommandZoomFit);
            // (1.5, 1.5, 0) lies on Side's square and off Lid's triangle, so the click can only
            // hit Side.
            Point2d side = Sheet.Scene.View.WorldToWindow(new Point3d(1.5, 1.5, 0));
            Click((int)side.x, (int)side.y);
            // With the start's filter, the pick's object is the part instance, not its mesh or
            // body.
            Assert.Same(Part(model, "Side"), Illustration.SelectionSet.Cast<PathedObject>().Single().Object);

            // Ctrl+L is the key that makes a saved selection from the current selection.
            Press(Keys.Control | Keys.L);
            Assert.Same(Part(model, "Side"), Illustration.SavedSelectionSet.Cast<SavedSelection>().Single().Single().Object);
        }

        /// <summary>
        /// Starts a move of the selection and shows its precision fields, docked beside the triad
        /// (they otherwise show while the cursor is over the canvas).
        /// </summary>
        CommandMoveInteractor MoveWithItsFields()
        {
            Run(Globals.CommandMove);
            // The move runs as the document's active interactor, and the test reaches the triad's
            // fields through it.
            CommandMoveInteractor move = Assert.IsType<CommandMoveInteractor>(Illustration.Interactors.ActiveInteractor);
            Run(Globals.CommandToggleMoveEditor);
            // Locked docking keeps the fields shown beside the triad whatever the cursor does.
            // Resume then shows them.
            move.TriadHUDsDecorator.EditorsForm.DockStyle = Autodesk.Catalyst.Novastar.UI.Commands.Controls.FieldEditorsForm.FormDockStyle.Locked;
            move.TriadHUDsDecorator.EditorsForm.Resume();
            return move;
        }

        [Fact]
        public void TheMoveTriadsPrecisionFieldMovesTheSelectedModel()
        {
            ComponentInstance model = InsertModel("box");
            PathedObject path = PathTo(model);
            Select(path);
            CommandMoveInteractor move = MoveWithItsFields();
            // The precision fields type positions only while this is set.
            Assert.True(move.EnablePrecisionPosition);

            // Typed into the X field and entered.
            var fields = move.TriadHUDsDecorator.EditorsForm;
            fields.AxisX.StartEditor("7");
            // The false argument is what keeps the typed value, as the assertion after it shows.
            fields.CloseEditor(false);
            // Typed in millimetres, the document's length unit being centimetres.
            Assert.Equal(0.7, Transform(model, path).getTranslation().x, 9);

            // The typed move is one step of the undo, the insert before it another.
            Run(Names.Commands.CommandUndo);
            // After one undo, the model is back at x = 0 but still in the models, so the insert
            // stayed as a separate step.
            Assert.Equal(0, Transform(model, path).getTranslation().x, 9);
            Assert.Contains(model, Models);
            Run(Names.Commands.CommandRedo);
            Assert.Equal(0.7, Transform(model, path).getTranslation().x, 9);
        }

        /// <summary>
        /// A distance typed into the move triad's X field that takes the triad out of the window
        /// moves the view after it; a zoom to fit then still moves the view (the camera
        /// isn't left in a change, so the view still follows it).
        /// </summary>
        [Fact]
        public void AfterAMoveTypedOutOfTheWindowTheViewStillFollowsTheCamera()
        {
            ComponentInstance model = InsertModel("box");
            // The pointer in the middle of the window, away from the edges where a move pans.
            Control client = (Control)Illustration.DefaultWindow.ClientWindow;
            // Client-area coordinates are turned into screen coordinates, as Cursor.Position
            // takes.
            Cursor.Position = client.PointToScreen(new Point(client.Width / 2, client.Height / 2));
            Select(PathTo(model));
            var fields = MoveWithItsFields().TriadHUDsDecorator.EditorsForm;
            // 100000 mm is 10000 cm along X, far beyond the 2-unit box, so the triad ends well
            // outside the window.
            fields.AxisX.StartEditor("100000");
            fields.CloseEditor(false);

            // Where the origin lands in the window before the fit. If the view no longer followed
            // the camera, the fit would leave this point unchanged.
            Point2d before = Sheet.Scene.View.WorldToWindow(Point3d.kOrigin);
            Run(Names.Commands.CommandZoomFit);
            Assert.NotEqual(before, Sheet.Scene.View.WorldToWindow(Point3d.kOrigin));
        }

        /// <summary>
        /// The move triad's ring about Z, dragged in the document's window from the X axis to the Y
        /// axis, turns the selected model a quarter turn.
        /// </summary>
        [Fact]
        public void TheMoveTriadsRingDraggedWithTheMouseTurnsTheSelectedModel()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(600, 400));
            ComponentInstance model = InsertModel("box");
            PathedObject path = PathTo(model);
            Select(path);
            Run(Globals.CommandMove);
            Run(Names.Commands.CommandZoomFit);
            var triad = Illustration.Modifiers.OfType<Autodesk.Catalyst.Components.Modifiers.Triad.Objects.TriadModifier>().Single();
            // The ring is drawn 45 window pixels about the triad's origin.
            double pixel = Sheet.Scene.View.GetPixelSize(triad.CurrentPosition);
            // Each vector is 45 pixels divided by √2 along one axis. Their sum, x + y, is
            // therefore 45 pixels long and lies at 45° between the axes, on the ring. y − x has
            // the same length and lies at 135°, half way past the Y axis.
            Vector3d x = triad.CurrentDirection(0) * 45 * pixel / System.Math.Sqrt(2), y = triad.CurrentDirection(1) * 45 * pixel / System.Math.Sqrt(2);
            // On the ring, half way between the axes, to half way past the Y axis.
            Point2d at = Sheet.Scene.View.WorldToWindow(triad.CurrentPosition + x + y);
            Point2d to = Sheet.Scene.View.WorldToWindow(triad.CurrentPosition + y - x);

            // The pointer moves onto the ring before the press, so the triad has already found the
            // ring under the pointer when the button goes down.
            Move((int)at.x, (int)at.y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)at.x, (int)at.y, 0));
            Move((int)to.x, (int)to.y);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)to.x, (int)to.y, 0));
            // A quarter turn about Z takes the model's X axis onto the triad's Y direction, so
            // their dot product is 1 to two decimals.
            Assert.Equal(1, Transform(model, path).getAxis(0).dotProduct(y.normal()), 2);
        }

        /// <summary>
        /// The part clicked in the window, Move: the triad's ring about Z, pressed where it is drawn
        /// over the part and dragged from the X axis to the Y axis, turns the part a quarter turn.
        /// </summary>
        [Fact]
        public void TheMoveTriadsRingDrawnOverTheClickedPartIsDraggedAndTurnsIt()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(600, 400));
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side");
            Run(Names.Commands.CommandZoomFit);
            // The same point on Side as in the click test, so the click selects the part and the
            // move acts on it.
            Point2d face = Sheet.Scene.View.WorldToWindow(new Point3d(1.5, 1.5, 0));
            Click((int)face.x, (int)face.y);
            // The move starts after the click, so the triad sits on the clicked part, and the
            // ring's points are taken from that triad.
            Run(Globals.CommandMove);
            var triad = Illustration.Modifiers.OfType<Autodesk.Catalyst.Components.Modifiers.Triad.Objects.TriadModifier>().Single();
            double pixel = Sheet.Scene.View.GetPixelSize(triad.CurrentPosition);
            Vector3d x = triad.CurrentDirection(0) * 45 * pixel / System.Math.Sqrt(2), y = triad.CurrentDirection(1) * 45 * pixel / System.Math.Sqrt(2);
            Point2d at = Sheet.Scene.View.WorldToWindow(triad.CurrentPosition + x + y);
            Point2d to = Sheet.Scene.View.WorldToWindow(triad.CurrentPosition + y - x);

            Move((int)at.x, (int)at.y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)at.x, (int)at.y, 0));
            Move((int)to.x, (int)to.y);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)to.x, (int)to.y, 0));
            // Only the side's transform is read, along its own path, because the turn applies to
            // the part and not to the model.
            Assert.Equal(1, Transform(side, PathTo(model, side)).getAxis(0).dotProduct(y.normal()), 2);
        }

        /// <summary>
        /// Reset Triad, enabled by a part whose triad was turned, with no move going: nothing
        /// happens, and nothing throws.
        /// </summary>
        [Fact]
        public void ResetTriadWithNoMoveGoingLeavesTheTurnedTriadAsItIs()
        {
            ComponentInstance model = InsertModel("box");
            PathedObject path = Select(PathTo(model));
            Matrix3d turned = new Matrix3d();
            // The reorient transform only has to differ from the default for Reset Triad to be
            // enabled, and a translation of 1 along X does that.
            turned.setTranslation(new Vector3d(1, 0, 0));
            model.SetTriadReorientTransform(path, turned);
            Assert.True(mApplication.CommandManager.Commands[Globals.CommandResetTriad].Enabled);

            Run(Globals.CommandResetTriad);
            // With no move going, the reset leaves the stored reorient transform unchanged.
            Assert.Equal(turned, model.GetTriadReorientTransform(path));
        }

        /// <summary>
        /// A move ended while its fields wait for a face to measure from gives the selection back
        /// as it was, and the ended move takes no later pick.
        /// </summary>
        [Fact]
        public void AMoveEndedWhileItWaitsForAFaceToMeasureFromLeavesTheSelectionAsItWas()
        {
            ComponentInstance model = InsertModel("box");
            SelectionEvents events = mApplication.EventManager.SelectionEvents;
            // The selection mode in force before the move, so it can be compared once the move
            // ends.
            Autodesk.Catalyst.Components.Framework.Objects.SelectionMode before = events.ActiveSelectionMode;
            Select(PathTo(model));
            Run(Globals.CommandMove);
            Run(Globals.CommandToggleMoveEditor);
            // Measure From Face makes the move wait for a face pick by switching the selection
            // mode, which the next assertion sees.
            Run(Globals.CommandMeasureFromFace);
            Assert.NotSame(before, events.ActiveSelectionMode);

            // Ending every interactor, as Escape does, must put the earlier selection mode back.
            Illustration.Interactors.EndAll(Interactor.ReasonsForEnding.Escape);
            Assert.Same(before, events.ActiveSelectionMode);
            Illustration.SelectionSet.Clear();
            TypedPathedObject<object, object> side = Select(PathTo(model, Part(model, "Side")));
            // The pick is fired by hand, as in the saved-selection test, so an ended move that
            // still listened would take it.
            SelectionEventContext pick = new SelectionEventContext(mApplication, Illustration.DefaultWindow, new Selection(null, side));
            pick.SelectionSet = Illustration.SelectionSet;
            events.FireSelect(pick);
            // No triad modifier is left, which shows that the ended move did not start again on
            // the pick.
            Assert.Empty(Illustration.Modifiers.OfType<Autodesk.Catalyst.Components.Modifiers.Triad.Objects.TriadModifier>());
        }

        [Fact]
        public void TheMoveToolsUnitMenuListsEachUnitOnce()
        {
            Select(PathTo(InsertModel("box")));
            Run(Globals.CommandMove);
            // The unit menu is found through the ribbon control bound to the Measure Unit command.
            RibbonControlMenuButton menu = (RibbonControlMenuButton)mApplication.ControlManager.LookUpRibbonControlByCommand(mApplication.CommandManager.Commands[Globals.CommandMeasureChangeUnit]);
            // The item texts are compared in order against a list with no repeats, so a unit
            // listed twice makes the sequence longer and the test fails.
            Assert.Equal(new[] { "cm", "mm", "m", "in", "ft", "yd", "um", "mil", "\u00B0", " rad" }, menu.Items.OfType<RibbonControlMenuItem>().Select(item => item.Text));
        }

        /// <summary>
        /// The move tool's menu opened by the pointer over the options button beside the triad and
        /// its units listed from Measure Unit, with real moves and a real click under the start's
        /// loop: the click on a unit closes the menus and the move goes on.
        /// </summary>
        [Fact]
        public void AClickOnAUnitInTheMoveToolsMenuClosesTheMenusAndTheMoveGoesOn()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(600, 400));
            Select(PathTo(InsertModel("box")));
            Run(Globals.CommandMove);
            Run(Names.Commands.CommandZoomFit);
            var shown = Illustration.DefaultWindow.HeadsUpDisplays;
            // The document's window is an MDI child, and its parent is the main window whose loop
            // runs below.
            Form window = (Form)Illustration.DefaultWindow.MDIChild;
            Func<IEnumerable<object>> items = () => shown.OfType<Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow>().Last().ControlView;
            // The options button's bounds are known at the start. The places of the Measure Unit
            // item and the "in" item are filled in on ticks 1 and 2, once the menus holding them
            // have opened.
            Rectangle[] places = { shown.OfType<Autodesk.Catalyst.Novastar.UI.Commands.HUDs.MoveOptionsHUD>().Single().Bounds, Rectangle.Empty, Rectangle.Empty };
            int ticks = 0, menus = -1;
            object active = null;
            using (Timer timer = new Timer { Interval = 400 })
            {
                timer.Tick += (sender, e) =>
                {
                    // On tick 1, the options menu opened by the hover of tick 0 shows the Measure
                    // Unit item, whose place is read now.
                    if (ticks == 1)
                        places[1] = items().OfType<Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuItem>().Single(control => control.UniqueIdentifier == Globals.CommandMeasureChangeUnit).Extents;
                    // On tick 2, the unit submenu opened by the hover of tick 1 lists "in", whose
                    // place is read now.
                    if (ticks == 2)
                        places[2] = items().OfType<Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuItemRibbonMenuItem>().Single(control => control.Caption == "in").Extents;
                    if (ticks == 3)
                    {
                        timer.Stop();
                        active = Illustration.Interactors.ActiveInteractor;
                        menus = shown.OfType<Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow>().Count();
                        // The document's changes are cleared before the main window closes, so
                        // closing doesn't stop on a changed document.
                        Illustration.ClearDirty();
                        // Closing the main window ends Application.Run below, and the assertions
                        // then run with what tick 3 recorded.
                        window.MdiParent.Close();
                        return;
                    }
                    // Aims 10 pixels in from the left edge and at half the height of the current
                    // target, then turns that into screen coordinates for xdotool.
                    Point at = window.PointToScreen(new Point(places[ticks].X + 10, places[ticks].Y + places[ticks].Height / 2));
                    // The pointer is placed 2 pixels to the left and then moved onto the target,
                    // which gives a real move over it. The click is added only when ticks is 2
                    // before the increment, which is the "in" item.
                    System.Diagnostics.Process.Start("xdotool", "mousemove " + (at.X - 2) + " " + at.Y + " mousemove " + at.X + " " + at.Y + (ticks++ == 2 ? " click 1" : "")).WaitForExit();
                };
                timer.Start();
                // Runs the main window's message loop until a tick closes it. The timer's ticks
                // come from this loop, and so does the input xdotool sends.
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.IsType<CommandMoveInteractor>(active);
            Assert.Equal(0, menus);
        }

        /// <summary>
        /// With real moves, a click and a key under the start's loop: Toggle Move Editor clicked in
        /// the move tool's menu, the menu opened again with its units listed from Measure Unit,
        /// Escape pressed (the fields' form has the keys): the move ends and its menus close.
        /// </summary>
        [Fact]
        public void EscapeInTheMoveTriadsFieldsEndsTheMoveAndClosesTheMoveToolsMenus()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(600, 400));
            Select(PathTo(InsertModel("box")));
            Run(Globals.CommandMove);
            Run(Names.Commands.CommandZoomFit);
            var shown = Illustration.DefaultWindow.HeadsUpDisplays;
            Form window = (Form)Illustration.DefaultWindow.MDIChild;
            // Reads, by command identifier, the bounds of an item in the most recently opened
            // overlay menu.
            Func<string, Rectangle> item = name => shown.OfType<Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow>().Last().ControlView
                .OfType<Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuItem>().Single(control => control.UniqueIdentifier == name).Extents;
            int ticks = 0, menus = -1;
            bool listed = false;
            object active = null;
            using (Timer timer = new Timer { Interval = 400 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Escape is the default input. Only tick 4 keeps it, because every other tick
                    // replaces it with a pointer move.
                    string input = "key Escape";
                    Rectangle place = Rectangle.Empty;
                    // Each case runs for the tick value before the increment. Tick 0 hovers the
                    // options button, tick 1 clicks Toggle Move Editor, tick 2 hovers the button
                    // again, tick 3 hovers Measure Unit and tick 4 checks the submenu and presses
                    // Escape.
                    switch (ticks++)
                    {
                        case 0:
                        case 2:
                            // The options button beside the triad, which moves as the fields come.
                            place = shown.OfType<Autodesk.Catalyst.Novastar.UI.Commands.HUDs.MoveOptionsHUD>().Single().Bounds;
                            break;
                        case 1:
                            place = item(Globals.CommandToggleMoveEditor);
                            break;
                        case 3:
                            place = item(Globals.CommandMeasureChangeUnit);
                            break;
                        case 4:
                            // The unit submenu counts as open when a menu window's parent item is
                            // Measure Unit.
                            listed = shown.OfType<Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow>().Any(menu => menu.ParentMenuItem != null && menu.ParentMenuItem.UniqueIdentifier == Globals.CommandMeasureChangeUnit);
                            break;
                        default:
                            timer.Stop();
                            active = Illustration.Interactors.ActiveInteractor;
                            menus = shown.OfType<Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow>().Count();
                            Illustration.ClearDirty();
                            window.MdiParent.Close();
                            return;
                    }
                    // After the increment, ticks is 5 only on the fourth tick, which sends the
                    // Escape key and no pointer move.
                    if (ticks != 5)
                    {
                        Point at = window.PointToScreen(new Point(place.X + 10, place.Y + place.Height / 2));
                        // The click is added when ticks is 2 after the increment, which is the
                        // tick aimed at Toggle Move Editor.
                        input = "mousemove " + (at.X - 2) + " " + at.Y + " mousemove " + at.X + " " + at.Y + (ticks == 2 ? " click 1" : "");
                    }
                    System.Diagnostics.Process.Start("xdotool", input).WaitForExit();
                };
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.True(listed);
            // Escape must have ended the move, so the interactor active at the end is no longer a
            // move.
            Assert.IsNotType<CommandMoveInteractor>(active);
            Assert.Equal(0, menus);
        }

        [Fact]
        public void AClickIntoTheMoveTriadsFieldOpensItsEditorWhichPaints()
        {
            Select(PathTo(InsertModel("box")));
            var fields = MoveWithItsFields().TriadHUDsDecorator.EditorsForm;

            // What the window's painting throws reaches the program's thread exception handler.
            Exception thrown = null;
            // Exceptions from painting, once this handler is attached, are raised to the handler
            // on the UI thread instead of leaving the loop.
            System.Threading.ThreadExceptionEventHandler handler = (sender, e) => thrown = e.Exception;
            System.Windows.Forms.Application.ThreadException += handler;
            try
            {
                // OnMouseClick is protected, so it is invoked by reflection on the X field, at (5,
                // 5) inside it, as a real click would reach it.
                typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(fields.AxisX, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                // About 200 ms of pumping lets the editor open and paint, so any failure in
                // painting is raised before the checks.
                for (int i = 0; i < 10; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                // Detached in finally, so the handler doesn't outlive this test even when the
                // pumping throws.
                System.Windows.Forms.Application.ThreadException -= handler;
            }
            Assert.Null(thrown);
            Assert.True(fields.IsEditing);
        }

        /// <summary>
        /// On the display, in the program's own loop: the pointer moved onto the move triad's X
        /// field, a click, 7 and Return move the selected model 0.7; one undo takes it back. The
        /// main window is moved so that the field lies on the screen where the triad's ring lies in
        /// the document window's own coordinates.
        /// </summary>
        [Fact]
        public void TheMoveTriadsXFieldClickedAndTypedIntoOnTheDisplayMovesTheSelectedModel()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Illustration, new Size(740, 500));
            ComponentInstance model = InsertModel("box");
            PathedObject path = PathTo(model);
            Select(path);
            Run(Globals.CommandMove);
            Run(Names.Commands.CommandZoomFit);
            var triad = Illustration.Modifiers.OfType<Autodesk.Catalyst.Components.Modifiers.Triad.Objects.TriadModifier>().Single();
            // A point at 45° between the triad's X and Y directions, taken in window coordinates.
            Point2d ring = Sheet.Scene.View.WorldToWindow(triad.CurrentPosition + (triad.CurrentDirection(0) + triad.CurrentDirection(1)) * 45 / System.Math.Sqrt(2));
            Form window = (Form)Illustration.DefaultWindow.MDIChild;
            Run(Globals.CommandToggleMoveEditor);
            Func<Point> xField = () =>
            {
                Control x = ((CommandMoveInteractor)Illustration.Interactors.ActiveInteractor).TriadHUDsDecorator.EditorsForm.AxisX;
                return x.PointToScreen(new Point(x.Width / 2, x.Height / 2));
            };
            // The field's screen centre before the main window is moved, used to work out how far
            // to move it.
            Point field = xField();
            // The fields turned off, the main window moved up and left, the fields turned on.
            Run(Globals.CommandToggleMoveEditor);
            // Moves the main window by the gap between the ring's window point and the field's
            // screen point, so the field then lies where the ring lies.
            window.MdiParent.Location += new Size((int)ring.x - field.X, (int)ring.y - field.Y);
            Run(Globals.CommandToggleMoveEditor);
            // Read again, because moving the main window moved the field on the screen.
            field = xField();
            double moved = double.NaN, undone = double.NaN;
            int ticks = 0;
            using (Timer timer = new Timer { Interval = 400 })
            {
                timer.Tick += (sender, e) =>
                {
                    string input = null;
                    switch (ticks++)
                    {
                        case 0:
                            // The pointer arrives from 3 pixels left, clicks the field centre and
                            // then moves off by 2 pixels, so the field gets real pointer moves
                            // around the click.
                            input = "mousemove " + (field.X - 3) + " " + field.Y + " mousemove " + field.X + " " + field.Y + " click 1 mousemove " + (field.X + 2) + " " + field.Y;
                            break;
                        case 1:
                            input = "type 7";
                            break;
                        case 2:
                            input = "key Return";
                            break;
                        default:
                            timer.Stop();
                            // Read on the UI thread after Return, then the undo runs, so both
                            // values are taken before the window closes.
                            moved = Transform(model, path).getTranslation().x;
                            Run(Names.Commands.CommandUndo);
                            undone = Transform(model, path).getTranslation().x;
                            Illustration.ClearDirty();
                            window.MdiParent.Close();
                            return;
                    }
                    System.Diagnostics.Process.Start("xdotool", input).WaitForExit();
                };
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            // 7 typed in millimetres is 0.7 in the document's centimetres, and one undo brings x
            // back to 0.
            Assert.Equal(0.7, moved, 9);
            Assert.Equal(0, undone, 9);
        }

        [Fact]
        public void ThePropertiesFilterPublishesThePropertiesChecked()
        {
            ComponentInstance model = InsertModel("box");
            ComponentInstance side = Part(model, "Side");
            // Two properties in the same "Design" set. The note has an empty value, so the filter
            // must publish empty properties as well.
            Property material = side.Child.PropertySets.AddProperty("Design", "Material", "Steel", "Material");
            Property note = side.Child.PropertySets.AddProperty("Design", "Note", "", "Note");
            Select(PathTo(model));

            // Answered before the command runs, because the command shows the filter dialog
            // modally and waits on it.
            Answer<PropertyFilterDialog>(dialog =>
            {
                // The buttons are found by control name. Select All checks every property, and OK
                // applies the checks.
                AllControls(dialog).OfType<Button>().Single(button => button.Name == "btnSelectAll").PerformClick();
                AllControls(dialog).OfType<Button>().Single(button => button.Name == "btnOK").PerformClick();
            });
            Run(Names.Commands.CommandFilterProperties);
            Assert.True(material.AllowPublish);
            Assert.True(note.AllowPublish);
        }

        [Fact]
        public void TrailElbowsAreAddedAtTheCurrentPlaceAndRemoved()
        {
            ComponentInstance model = InsertModel("box");
            PathedObject path = PathTo(model);
            // The model's trail, made when its occurrence is first given one (the path from the sheet).
            ComponentInstanceEvents events = (ComponentInstanceEvents)mApplication.EventManager["Catalyst-Events-ComponentInstance"];
            // The initial-value event gives the occurrence its trail. The path is converted to the
            // typed form rooted at the sheet, as the event context expects.
            events.FireComponentInstanceTrailVisibilityInitialValue(new PathedComponentInstanceEventContext(mApplication, this, Illustration,
                path.ConvertToType<PathedObject, object, object>(Sheet)));
            Matrix3d moved = new Matrix3d();
            moved.setTranslation(new Vector3d(0, 3, 0));
            // The model's transform becomes a translation of 3 along Y, which the elbow must
            // record.
            model.SetTraitValue(ComponentInstanceTraitName.Transform, path, moved);
            Select(path);

            Run(Globals.CommandAddTrailElbow);
            var points = (SequenceList<Matrix3d>)model.GetTraitValue(ComponentInstanceTraitName.TrailPoints, path);
            // The elbow is added at the current place, so the trail's single point equals the
            // moved transform.
            Assert.Equal(new[] { moved }, points.ToArray());
            Run(Globals.CommandRemoveTrailElbow);
            // Removing the elbow at the same place leaves the trail with no points.
            Assert.Empty((SequenceList<Matrix3d>)model.GetTraitValue(ComponentInstanceTraitName.TrailPoints, path));
        }

        LinearDimension SelectedDimensionInRed()
        {
            ComponentDefinition top = Illustration.GetTopLevelComponentDefinition();
            // A dimension from the origin to (10, 0, 0), in the XY plane, with its text at (5, 0,
            // 0), added to the top-level definition.
            LinearDimension dimension = new LinearDimension(top, new AnchorPoint(Illustration, Point3d.kOrigin), new AnchorPoint(Illustration, new Point3d(10, 0, 0)),
                new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ), new Point3d(5, 0, 0));
            top.Dimensions.Add(dimension);
            // The red line colour sets the dimension's values apart from its style, so saving a
            // style from it can be told apart from the standard.
            dimension.DimensionProperties.DimensionLineColor = Color.Red;
            Select(dimension);
            return dimension;
        }

        /// <summary>
        /// Selects a dimension as a pick on it does.
        /// </summary>
        void Select(AnnotativeDimension dimension)
        {
            TypedPathedObject<object, object> path = new TypedPathedObject<object, object>();
            path.Push(Sheet.Scene.TopNode);
            path.Push(Sheet);
            // A dimension is picked directly below the sheet, with no model path in between.
            path.Push(dimension);
            Illustration.SelectionSet.Add(path);
        }

        [Fact]
        public void ASelectedDimensionIsKeptAsASavedSelection()
        {
            LinearDimension dimension = SelectedDimensionInRed();
            // A selected dimension enables Add Saved Selection just as a selected part does.
            Assert.True(mApplication.CommandManager.Commands[Globals.CommandAddSavedSelection].Enabled);
            Run(Globals.CommandAddSavedSelection);
            // The saved selection holds one stored path, whose object is the dimension itself.
            Assert.Same(dimension, Illustration.SavedSelectionSet.Cast<SavedSelection>().Single().Cast<PathedStorageObject>().Single().Object);
        }

        [Fact]
        public void AStyleSavedAsNewTakesTheDimensionsValuesAndUpdateStyleItsLaterOnes()
        {
            LinearDimension dimension = SelectedDimensionInRed();
            IStyleHandle standard = dimension.GetStyleHandle();
            // The rename dialog is answered before Save As New, because the command asks for the
            // name modally.
            Answer<DlgRenameCustomStyle>(dialog => Rename(dialog, "Red lines"));
            Run(Globals.CommandStyleSaveAsNew);
            IStyleHandle red = dimension.GetStyleHandle();
            // Save As New gives the dimension a new style handle in place of the standard one.
            Assert.NotSame(standard, red);
            Assert.Equal("Red lines", red.DisplayName);
            // Colours are compared as ARGB values, because Color equality also compares names and
            // a colour read back may lack the name.
            Assert.Equal(Color.Red.ToArgb(), ((DimensionStyle)red.Style).DimensionLineColor.ToArgb());

            // The standard style is read-only; the new one takes the dimension's next values.
            dimension.DimensionProperties.DimensionLineColor = Color.Blue;
            // Selected again before Update Style, which acts on the selection.
            Select(dimension);
            Run(Globals.CommandUpdateStyle);
            // Update Style copies the dimension's current blue into its own style, not into the
            // standard.
            Assert.Equal(Color.Blue.ToArgb(), ((DimensionStyle)red.Style).DimensionLineColor.ToArgb());
        }

        [Fact]
        public void ACalloutsStyleSavedAsNewTakesItsLookAndUpdateStyleItsLaterOne()
        {
            ComponentDefinition top = Illustration.GetTopLevelComponentDefinition();
            Callout callout = new Callout(top, Point3d.kOrigin, new Point3d(10, 10, 0));
            top.Annotations.Add(callout);
            callout.FillColor = Color.Red;
            // The callout's position is locked before the style is saved from it.
            callout.LockPosition = true;
            // A callout's selection path is built by the annotation helper rather than by hand.
            Illustration.SelectionSet.Add(AnnotationUtility.BuildPathedObject(callout));
            Answer<DlgRenameCustomStyle>(dialog => Rename(dialog, "Red callouts"));
            Run(Globals.CommandStyleSaveAsNew);
            IStyleHandle red = callout.GetStyleHandle();
            Assert.Equal("Red callouts", red.DisplayName);
            Assert.Equal(Color.Red.ToArgb(), ((CalloutStyle)red.Style).FillColor.ToArgb());

            callout.FillColor = Color.Blue;
            // Added again before Update Style, which reads the callout from the selection.
            Illustration.SelectionSet.Add(AnnotationUtility.BuildPathedObject(callout));
            Run(Globals.CommandUpdateStyle);
            Assert.Equal(Color.Blue.ToArgb(), ((CalloutStyle)red.Style).FillColor.ToArgb());
            // No multi-step transaction may be left open once the update is done.
            Assert.False(mApplication.TransactionManager.IsMultiTransaction());
        }

        [Fact]
        public void ACustomStyleIsRenamedAndDeleted()
        {
            LinearDimension dimension = SelectedDimensionInRed();
            IStyleHandle standard = dimension.GetStyleHandle();
            Answer<DlgRenameCustomStyle>(dialog => Rename(dialog, "Mine"));
            Run(Globals.CommandStyleSaveAsNew);
            IStyleHandle mine = dimension.GetStyleHandle();

            // A name another style has is refused in a message box, the dialog staying open for
            // the name to be put right.
            Select(dimension);
            string refused = null;
            Answer<DlgRenameCustomStyle>(dialog =>
            {
                // A second timer catches the message box that the refused name opens on top of the
                // rename dialog. The dialog itself is excluded by reference.
                Timer box = new Timer { Interval = 50 };
                box.Tick += (sender, e) =>
                {
                    Form shown = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible && form != dialog);
                    if (shown == null)
                        return;
                    // Disposed at the first box found, so the box's title is read once and the box
                    // closed once.
                    box.Dispose();
                    refused = shown.Text;
                    shown.Close();
                };
                box.Start();
                // Takes the standard style's name, which another style already has, so the rename
                // is refused.
                Rename(dialog, standard.DisplayName);
                // About 200 ms later, if the dialog is still open after the refusal, it is given a
                // free name. This is the second answer the test expects.
                Timer later = new Timer { Interval = 200 };
                later.Tick += (sender, e) =>
                {
                    later.Dispose();
                    if (dialog.Visible)
                        Rename(dialog, "Warnings");
                };
                later.Start();
            });
            Run(Globals.CommandRenameStyle);
            Assert.Equal("Rename Style", refused);
            // The style handle from Save As New carries the accepted name, not the refused one.
            Assert.Equal("Warnings", mine.DisplayName);

            Select(dimension);
            // Delete Style takes the style handle as its context.
            Run(Globals.CommandDeleteStyle, mine);
            // Deleting the style returns the dimension to the standard style.
            Assert.Same(standard, dimension.GetStyleHandle());
            // The deleted handle is no longer in the style manager's collection for its owner
            // type.
            Assert.DoesNotContain(mine, Illustration.StyleManager.GetStyleHandleCollection(mine.StyleOwnerType).Cast<IStyleHandle>());
        }
    }
}
