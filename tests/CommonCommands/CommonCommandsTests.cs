/*
 * Tests that run the common commands of a started program by their registered names and read back
 * what each one changed: documents, files, camera, selection, adorners or materials. The
 * RunningProgram base constructor calls Start(null), so each test begins with one headless program
 * and one new document, and a test can call Start again to restart on a file or in the main
 * window. File tests save a placed part to a uniquely named temp file and delete it in a finally
 * block. Dialogs are answered by arming AnswerFileDialog before running the command that shows
 * them. Mouse and key input goes to the document window's own handlers through Input, Drag and
 * Press, so tests that use them first restart with Start(null, true).
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using CommonGlobals = Autodesk.Catalyst.UI.Common.PlugIn.Globals;

namespace Tests.CommonCommands
{
    /// <summary>
    /// The common commands as the program runs them: each runs by its identifier on the active
    /// document of the started program and what it changed is read back.
    /// </summary>
    [Collection("Framework")]
    public class CommonCommandsTests : RunningProgram
    {
        /// <summary>
        /// Read again on each access from the active document's active sheet, so after a Start or a
        /// view command it gives the camera now in use, not one held from before.
        /// </summary>
        Camera Camera
        {
            get { return Document.ActiveModelSheet.ActiveCamera; }
        }

        /// <summary>
        /// Drags the mouse over the document's window in the main window.
        /// </summary>
        void Drag(Point from, Point to)
        {
            // A drag in three events: down at from with one click, a single move with the left
            // button held straight to `to`, then up at `to`. An interactor sees only the start and
            // end points, with nothing in between.
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Input("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        [Fact]
        public void TheStartOpensANewDocumentAndFileNewAddsAnother()
        {
            // The base constructor's Start(null) leaves exactly one document, and it is a model
            // document.
            Document first = mApplication.ActiveDocument;
            Assert.IsAssignableFrom<ModelDocument>(first);
            Assert.Equal(1, mApplication.Documents.Count);

            // FileNew adds a second document of the same concrete type and makes it the active
            // one.
            Run(Names.Commands.CommandFileNew);
            Assert.Equal(2, mApplication.Documents.Count);
            Assert.NotSame(first, mApplication.ActiveDocument);
            Assert.IsType(first.GetType(), mApplication.ActiveDocument);
        }

        [Fact]
        public void TheStartOpensTheFileItIsGivenAndFileSaveWritesTheChangesBack()
        {
            // A placed part gives the saved file content to check, and a Guid name means no
            // earlier file is reused.
            PlacePart();
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".nov");
            Document.Storage.SaveNative(file);
            try
            {
                // Start ends the current program and starts a new one with the file on its command
                // line, so its one document is the opened file.
                Start(file);
                Assert.Equal(1, mApplication.Documents.Count);
                Assert.Equal(file, Document.Storage.Filename);
                ComponentDefinition model = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition;
                Assert.Equal(1, model.ReferencedComponentInstances.Count);

                PlacePart();
                // Marked changed so that FileSave has something to write; the file growing past
                // its earlier length shows the second instance went to disk.
                Document.Dirty();
                long before = new System.IO.FileInfo(file).Length;
                Run(Names.Commands.CommandFileSave);
                Assert.True(new System.IO.FileInfo(file).Length > before);
                Assert.False(Document.IsDirty());

                // A restart on the same file reads back what FileSave wrote: the first instance
                // plus the one placed since.
                Start(file);
                model = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition;
                Assert.Equal(2, model.ReferencedComponentInstances.Count);
            }
            finally
            {
                // In finally, so the temp file goes even when an assertion above fails.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void FileOpenOpensTheFileChosenInItsDialog()
        {
            PlacePart();
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".nov");
            Document.Storage.SaveNative(file);
            try
            {
                // A restart with a new document, so after FileOpen there are two documents and the
                // opened file's one is active.
                Start(null);
                // Armed before Run because the dialog blocks Run; the answering timer is a
                // WinForms timer, which ticks on the dialog's own message loop.
                AnswerFileDialog(file);
                Run(Names.Commands.CommandFileOpen);
                Assert.Equal(2, mApplication.Documents.Count);
                Assert.Equal(file, Document.Storage.Filename);
                Assert.Equal(1, ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.ReferencedComponentInstances.Count);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void SaveAsExportAndImportGoThroughTheFilesChosenInTheirDialogs()
        {
            PlacePart();
            // A path without an extension; each command below gets its own extension added, and
            // that picks the translator.
            string name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                // Both written by the translator of the file's kind.
                AnswerFileDialog(name + ".dwf");
                Run(Names.Commands.CommandFileSaveAs);
                Assert.True(System.IO.File.Exists(name + ".dwf"));
                AnswerFileDialog(name + ".dwfx");
                Run(Names.Commands.CommandFileExport);
                Assert.True(System.IO.File.Exists(name + ".dwfx"));

                // The import goes into a new document, so the single DocumentAsset found
                // afterwards can only be the imported .dwf.
                Run(Names.Commands.CommandFileNew);
                AnswerFileDialog(name + ".dwf");
                Run(Names.Commands.CommandFileImport);
                Assert.Single(((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document).Assets
                    .OfType<Autodesk.Catalyst.Novastar.Components.Documents.Objects.DocumentAsset>());
            }
            finally
            {
                // File.Delete does not throw for a missing file, so a failure before either file
                // was written still reports the assertion and not a cleanup error.
                System.IO.File.Delete(name + ".dwf");
                System.IO.File.Delete(name + ".dwfx");
            }
        }

        [Fact]
        public void FileCloseClosesTheActiveDocumentWithItsWindow()
        {
            // The main window is needed because the test checks that the closed document's window
            // is gone too.
            Start(null, true);
            Document first = mApplication.ActiveDocument;
            Run(Names.Commands.CommandFileNew);
            Document second = mApplication.ActiveDocument;

            // Close acts on the active document, the second; only the first must remain, and no
            // window may still belong to the second.
            Run(Names.Commands.CommandFileClose);
            Assert.Equal(new[] { first }, mApplication.Documents.Cast<Document>());
            Assert.Empty(mApplication.Windows.GetWindowsForDocument(second));
        }

        [Fact]
        public void OrientingTheViewTurnsTheCameraToLookAlongTheChosenAxis()
        {
            Run(Names.Commands.CommandOrientTop);
            // The unit vector from target to eye: Top puts the eye on +Z and Bottom on -Z, each
            // within the default tolerance.
            Vector3d toEye = (Camera.Position - Camera.Target).normal();
            Assert.True(toEye.isEqualTo(Vector3d.kAxisZ, Tol.defaultTol), toEye.ToString());

            Run(Names.Commands.CommandOrientBottom);
            toEye = (Camera.Position - Camera.Target).normal();
            Assert.True(toEye.isEqualTo(Vector3d.kAxisMZ, Tol.defaultTol), toEye.ToString());
        }

        [Fact]
        public void OrientingTheViewSouthLooksFromTheSouth()
        {
            Run(Names.Commands.CommandOrientSouth);
            Vector3d toEye = (Camera.Position - Camera.Target).normal();
            // South puts the eye on -Y, looking toward +Y.
            Assert.True(toEye.isEqualTo(Vector3d.kAxisMY, Tol.defaultTol), toEye.ToString());
        }

        [Fact]
        public void ZoomingDragsTheViewLargerUpwardsAndSmallerDownwards()
        {
            Start(null, true);
            // Each drag below moves 25 pixels: up from y 200 to 175, then down, then up again.
            Run(Names.Commands.CommandZoom);
            Drag(new Point(100, 200), new Point(100, 175));
            // Only relative checks follow, so the width the view starts with does not matter: a
            // downward drag must make the width smaller and the next upward drag larger again.
            double zoomedOut = Camera.Width;
            Drag(new Point(100, 175), new Point(100, 200));
            Assert.True(Camera.Width < zoomedOut, Camera.Width + " after " + zoomedOut);
            double zoomedIn = Camera.Width;
            Drag(new Point(100, 200), new Point(100, 175));
            Assert.True(Camera.Width > zoomedIn, Camera.Width + " after " + zoomedIn);
        }

        [Fact]
        public void ARenderingStyleReplacesTheStyleOfTheModelAndIsUndoneAndRedoneAsOneStep()
        {
            // Counted anew on each call from the document's adorners, so each call shows the state
            // after the latest command, undo or redo.
            Func<int> styles = () => Document.Adorners.Cast<object>().Count(adorner => adorner is RenderingStyleAdornerTechnicalIllustration);
            PlacePart();
            Run(CommonGlobals.CommandRenderingStyleTechnicalIllustration);
            Assert.Equal(1, styles());
            // An enabled Undo shows the style change was recorded as a transaction.
            Assert.True(mApplication.CommandManager.Commands[Names.Commands.CommandUndo].Enabled);

            Run(Names.Commands.CommandUndo);
            Assert.Equal(0, styles());
            Run(Names.Commands.CommandRedo);
            Assert.Equal(1, styles());

            // The default style takes the model's style away again.
            Run(CommonGlobals.CommandRenderingStyleDefault);
            Assert.Equal(0, styles());
            // As a step of its own, which undo takes back.
            Run(Names.Commands.CommandUndo);
            Assert.Equal(1, styles());
        }

        [Fact]
        public void SelectingIsTheDefaultCommandAndEscapeClearsTheSelection()
        {
            // The main window is needed because Escape is given through the document window's key
            // handlers.
            Start(null, true);
            PathedObject part = PlacePart();
            // The selection is set directly, not by a pick, so it is there before the select
            // command runs.
            Document.SelectionSet.Add(part);
            // Running Select makes its interactor active and keeps the selection as it was: still
            // one object.
            Run(Names.Commands.CommandSelect);
            Assert.IsType<Autodesk.Catalyst.UI.Common.Commands.Edit.CommandSelectInteractor>(Document.Interactors.ActiveInteractor);
            Assert.Equal(1, Document.SelectionSet.Count);

            Press(Keys.Escape);
            Assert.Equal(0, Document.SelectionSet.Count);
        }

        [Fact]
        public void AMaterialOfTheLibraryIsAppliedToTheSelectedBodyAndUndone()
        {
            PathedObject part = PlacePart();
            // A body is put under the placed part's definition, and its selection path is the
            // part's path with the body pushed on it, as a pick on the body gives it.
            ComponentDefinition definition = ((ComponentInstance)part.Object).Child;
            Bodies bodies = new Bodies(Document._StorageProvider);
            definition.Bodies = bodies;
            Body body = new Body(bodies);
            bodies.Add(body);
            PathedObject path = new PathedObject(part);
            path.Push(body);
            Document.SelectionSet.Add(path);

            // Taken from the command manager and cast to its concrete type so that the material
            // name can be set before Execute; Run cannot pass it.
            var apply = (Autodesk.Catalyst.UI.Common.Commands.Materials.CommandModelApplyMaterial)mApplication.CommandManager.Commands[Names.Commands.CommandModelApplyMaterial];
            apply.MaterialInternalName = "Steel";
            apply.Execute();
            Assert.Equal("Steel", body.Material.InternalName);
            // The applied colour must be the library's own Steel definition colour.
            Assert.Equal(Autodesk.Catalyst.Components.Materials.Objects.MaterialLibrary.Instance.MaterialDefinitions.Find("Steel").DiffuseColor, body.Material.DiffuseColor);

            Run(Names.Commands.CommandUndo);
            // The body had no material before, so undo leaves it null.
            Assert.Null(body.Material);
            Run(Names.Commands.CommandRedo);
            Assert.Equal("Steel", body.Material.InternalName);
        }

        [Fact]
        public void AMaterialAppliedToBodiesOneOfWhichHasItAlreadyIsUndoneToWhatEachHad()
        {
            PathedObject part = PlacePart();
            ComponentDefinition definition = ((ComponentInstance)part.Object).Child;
            Bodies bodies = new Bodies(Document._StorageProvider);
            definition.Bodies = bodies;
            Body steel = new Body(bodies), bare = new Body(bodies);
            bodies.Add(steel);
            bodies.Add(bare);
            var apply = (Autodesk.Catalyst.UI.Common.Commands.Materials.CommandModelApplyMaterial)mApplication.CommandManager.Commands[Names.Commands.CommandModelApplyMaterial];

            // The first body is made steel, then both are selected and made steel.
            foreach (Body body in new[] { steel, bare })
            {
                // The selection is not cleared between passes: the first pass applies steel to the
                // steel body alone, and the second adds the bare body's path, so both are
                // selected.
                PathedObject path = new PathedObject(part);
                path.Push(body);
                Document.SelectionSet.Add(path);
                apply.MaterialInternalName = "Steel";
                apply.Execute();
            }
            Assert.Equal("Steel", bare.Material.InternalName);

            // The undo of the second takes steel off the body that had none, and only off it.
            Run(Names.Commands.CommandUndo);
            Assert.Equal("Steel", steel.Material.InternalName);
            Assert.Null(bare.Material);
        }

        [Fact]
        public void ALibraryMaterialAppliedToTheSelectedPartIsUndoneAndRedone()
        {
            PathedObject part = PlacePart();
            ComponentInstance instance = (ComponentInstance)part.Object;
            Document.SelectionSet.Add(part);
            // The library material command is set by asset and library name and applied to the
            // part's instance as a trait looked up by the part's path.
            var apply = (Autodesk.Catalyst.UI.Common.Commands.Materials.CommandModelApplyProteinMaterial)mApplication.CommandManager.Commands[Names.Commands.CommandModelApplyProteinMaterial];
            apply.AssetDefinitionName = "Steel";
            apply.LibraryName = "Metals";
            apply.ApplyMaterialOption = Autodesk.Catalyst.Components.ProteinMaterialUI.ApplyProteinMaterialOption.NoPreview;
            apply.Execute();
            object steel = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, part);
            Assert.NotNull(steel);

            Run(Names.Commands.CommandUndo);
            Assert.Null(instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, part));
            Run(Names.Commands.CommandRedo);
            // Same, not equal: redo must bring back the very object the first apply stored.
            Assert.Same(steel, instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, part));
        }

        [Fact]
        public void APresetColourOfTheColourMenuOverridesTheStyleOfTheSelectedPart()
        {
            PathedObject part = PlacePart();
            Document.SelectionSet.Add(part);
            // The preset colour travels in the item's Tag, and the item is passed as the command's
            // context through Execute(red).
            var red = new Autodesk.Catalyst.Components.Controls.Objects.RibbonControlMenuItem("Red") { Text = "Red", Tag = Color.Red };

            mApplication.CommandManager.Commands[Names.Commands.CommandModelEditColor].Execute(red);
            var style = ComponentInstance.GetStyleFromPathedObject(part);
            // Compared as ARGB because Color equality also compares the colour's name, so a colour
            // made from values would not equal Color.Red.
            Assert.Equal(Color.Red.ToArgb(), ((ISupportOverrideColor)style.Style).Color.ToArgb());
            // The colour is stored as a standard override on the part's style.
            Assert.Equal(StyleClassification.StandardOverride, style.Classification);
        }
    }
}
