/*
 * Tests the explode commands by driving a running program on an assembly of three box parts. It
 * does this with clicks, drags, commands and events fired on the explode panel. The constructor
 * builds the assembly and one selection path per part, and the tests select those paths or click
 * the model before running a command. Most tests then read each part's translation through Offset
 * to see whether the parts moved apart, came back, or kept their places. The panel's private
 * buttons are reached by reflection so the tests can click their middles in window coordinates.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode;
using Autodesk.Catalyst.Novastar.UI.Explode.HUDs;
using Tests.CommonCommands;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using EditorGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
using ExplodeGlobals = Autodesk.Catalyst.Novastar.UI.Explode.PlugIn.Globals;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;
using StoryboardEditorHUD = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;

namespace Tests.EditUI
{
    /// <summary>
    /// The explode commands as the program runs them on an assembly of three boxes stacked in z.
    /// </summary>
    [Collection("Framework")]
    public class ExplodeTests : RunningProgram
    {
        /// <summary>
        /// Selection path to the assembly instance; each part path is built on a copy of it.
        /// </summary>
        readonly PathedObject mAssembly;
        /// <summary>
        /// One path per part, in the order the boxes were made, so index 0 is lifted by 0, index 1
        /// by 2 and index 2 by 4.
        /// </summary>
        readonly List<PathedObject> mParts = new List<PathedObject>();

        public ExplodeTests()
        {
            // In the program's main window, whose document window gets the clicks.
            Start(null, true);
            // The active sheet is cast to a 3D model sheet; the assembly is added to the model's
            // top definition and its child is typed as an assembly.
            ModelSheet3D sheet = (ModelSheet3D)Document.ActiveModelSheet;
            ComponentInstance assembly = sheet.Model.ComponentDefinition.ReferencedComponentInstances.Add();
            assembly.Child.Type = Names.ComponentDefinitions.Assembly;
            // The path runs top scene node, sheet, assembly instance, the same levels a selection
            // in the window carries.
            mAssembly = new PathedObject();
            mAssembly.Push(sheet.Scene.TopNode);
            mAssembly.Push(sheet);
            mAssembly.Push(assembly);
            // Each part path adds the assembly's definition, its instance collection and the new
            // instance. For example, i = 2 gives Box(4f), a box lifted by 4 in z.
            for (int i = 0; i < 3; i++)
            {
                PathedObject part = new PathedObject(mAssembly);
                part.Push(assembly.Child);
                part.Push(assembly.Child.ReferencedComponentInstances);
                part.Push(assembly.Child.ReferencedComponentInstances.Add(Box(i * 2f)));
                mParts.Add(part);
            }
            // The illustration holds the model's file as an asset, as an inserted model does.
            Illustration.Assets.Add(new DocumentAsset(Document, "assembly", "", Document));
        }

        /// <summary>
        /// The document cast to an illustration, used for its asset list.
        /// </summary>
        IllustrationDocument Illustration
        {
            get { return (IllustrationDocument)Document; }
        }

        /// <summary>
        /// A part whose one mesh spans the 10 unit cube lifted by z (each corner ten times).
        /// </summary>
        ComponentDefinition Box(float z)
        {
            // One definition holding one body with one payload and one mesh.
            ComponentDefinition definition = Document.CreateComponentDefinition();
            Bodies bodies = new Bodies(Document._StorageProvider);
            definition.Bodies = bodies;
            Body body = new Body(bodies);
            bodies.Add(body);
            Payload payload = new Payload(body);
            // k runs 0 to 79, so corner = k / 10 runs 0 to 7 and each corner is written ten times.
            // Bit 0 of corner gives x, bit 1 gives y and bit 2 gives z, each 0 or 10. For example,
            // k = 57 gives corner 5, binary 101, which is (10, 0, 10 + z).
            for (int k = 0; k < 80; k++)
            {
                int corner = k / 10;
                payload.Coordinates.Add(new Point3f((corner & 1) * 10f, ((corner >> 1) & 1) * 10f, ((corner >> 2) & 1) * 10f + z));
            }
            // Indices 0, 10 and 20 are the first copies of corners 0, 1 and 2: (0,0,z), (10,0,z)
            // and (0,10,z).
            body.Meshes.Add(new Mesh(payload, new List<int> { 0, 10, 20 }));
            return definition;
        }

        /// <summary>
        /// Gets the part's translation as a vector from the origin by reading the transform trait
        /// through the part's own path. A part that has not moved gives a zero-length vector.
        /// </summary>
        Vector3d Offset(int part)
        {
            ComponentInstance instance = (ComponentInstance)mParts[part].Object;
            return ((Matrix3d)instance.GetTraitValue(ComponentInstanceTraitName.Transform, mParts[part])).getTranslation() - new Point3d(0, 0, 0);
        }

        void Select(params PathedObject[] paths)
        {
            // Clearing first makes the given paths the whole selection, not an addition to it.
            Document.SelectionSet.Clear();
            foreach (PathedObject path in paths)
                Document.SelectionSet.Add(path);
        }

        /// <summary>
        /// Single throws unless exactly one explode panel is shown, so this is read only while the
        /// panel is open. Tests that check the panel is gone query the list directly.
        /// </summary>
        ExplosionHUD Hud
        {
            get { return Document.DefaultWindow.HeadsUpDisplays.OfType<ExplosionHUD>().Single(); }
        }

        /// <summary>
        /// Drags the step bar to the step, through each step between as the bar reports them.
        /// </summary>
        void Step(int from, int to)
        {
            // The step is moved one at a time and an event is fired for each value reached, the
            // way the bar reports a drag. The direction state is fixed by from and to for the
            // whole drag. For example, Step(3, 0) fires 2, 1, 0, each with Decrease.
            for (int step = from; step != to; )
            {
                step += to > step ? 1 : -1;
                Hud.ExplosionEvents.FireExplosionStepChanged(Hud, new ValueChangedEventsAgrs(to > from ? ChangedState.Increase : ChangedState.Decrease, step));
            }
        }

        /// <summary>
        /// With the filter the program starts with: the top part clicked in the window, Pull, and
        /// its arrow dragged along its direction pulls the part.
        /// </summary>
        [Fact]
        public void TheClickedPartsPullArrowIsDraggedWithTheFilterTheProgramStartsWith()
        {
            // A fixed window size and a zoom to fit keep the projected points inside the window.
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            Run(Names.Commands.CommandZoomFit);
            // The window point of world (2, 2, 4) is clicked, and the test expects it to pick the
            // part lifted by 4.
            Point2d face = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Point3d(2, 2, 4));
            Click((int)face.x, (int)face.y);
            PathedObject part = Document.SelectionSet.Cast<PathedObject>().Single();
            Assert.Same(mParts[2].Object, part.Object);
            Run(ExplodeGlobals.CommandPull);
            // The pull modifier is found by its type name, and its start and direction are read by
            // reflection.
            Modifier pull = Document.Modifiers.OfType<Modifier>().Single(modifier => modifier.GetType().Name == "PullModifier");
            Point3d start = (Point3d)pull.GetType().GetProperty("StartPosition").GetValue(pull);
            Vector3d direction = (Vector3d)pull.GetType().GetProperty("Direction").GetValue(pull);
            // The drag starts 30 pixels along the direction from the start, measured in world
            // units at the start point. It ends 2 world units further on, so the expected pull is
            // 2.
            double pixel = Document.ActiveModelSheet.Scene.View.GetPixelSize(start);
            Point2d at = Document.ActiveModelSheet.Scene.View.WorldToWindow(start + direction * 30 * pixel);
            Point2d to = Document.ActiveModelSheet.Scene.View.WorldToWindow(start + direction * (30 * pixel + 2));

            // Each press and release is preceded by a move to the same point, so hover state
            // matches where the button goes down and up.
            Move((int)at.x, (int)at.y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)at.x, (int)at.y, 0));
            Move((int)to.x, (int)to.y);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)to.x, (int)to.y, 0));
            Vector3d pulled = ((Matrix3d)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Transform, part)).getTranslation() - new Point3d(0, 0, 0);
            Assert.True(pulled.isParallelTo(direction));
            // The length is compared at zero decimal places, so 2 within rounding passes. The two
            // other parts must not move.
            Assert.Equal(2, pulled.length(), 0);
            Assert.True(Offset(0).isZeroLength());
            Assert.True(Offset(1).isZeroLength());
        }

        /// <summary>
        /// The pull arrow dragged 2 along its direction and then back to 1 behind where it started,
        /// in one drag, leaves the part 1 behind its place.
        /// </summary>
        [Fact]
        public void ThePullArrowDraggedOnAndThenBackPastItsStartLeavesThePartWhereTheDragEnds()
        {
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            Run(Names.Commands.CommandZoomFit);
            Select(mParts[2]);
            Run(ExplodeGlobals.CommandPull);
            Modifier pull = Document.Modifiers.OfType<Modifier>().Single(modifier => modifier.GetType().Name == "PullModifier");
            Point3d start = (Point3d)pull.GetType().GetProperty("StartPosition").GetValue(pull);
            Vector3d direction = (Vector3d)pull.GetType().GetProperty("Direction").GetValue(pull);
            double pixel = Document.ActiveModelSheet.Scene.View.GetPixelSize(start);
            Point2d at = Document.ActiveModelSheet.Scene.View.WorldToWindow(start + direction * 30 * pixel);
            // The on point is 2 units past the grab point. The back point, 1 unit short of it, is
            // computed after the move.
            Point2d on = Document.ActiveModelSheet.Scene.View.WorldToWindow(start + direction * (30 * pixel + 2));

            Move((int)at.x, (int)at.y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)at.x, (int)at.y, 0));
            Move((int)on.x, (int)on.y);
            // Taken after the move, which may pan the view when the screen's pointer is near an edge.
            Point2d back = Document.ActiveModelSheet.Scene.View.WorldToWindow(start + direction * (30 * pixel - 1));
            Move((int)back.x, (int)back.y);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)back.x, (int)back.y, 0));
            // From +2 back to -1 relative to the grab point, the part must end 1 unit against the
            // arrow's direction. Ending at the last mouse position rather than the farthest one is
            // what this checks.
            Assert.True(Offset(2).isCodirectionalTo(-direction));
            Assert.Equal(1, Offset(2).length(), 0);
        }

        /// <summary>
        /// The explode panel, dragged by its title in the document's window, follows the mouse.
        /// </summary>
        [Fact]
        public void ThePanelDraggedByItsTitleFollowsTheMouse()
        {
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            // The panel is drawn first so its bounds and hit items exist before they are searched.
            Document.Draw();
            object title = ((IHeadsUpDisplayPosition)Hud).DraggingComponent;
            System.Drawing.Size size = Document.DefaultWindow.ClientWindowSize;
            // Scans every client pixel row by row, taking the first one the panel occupies whose
            // hit item is the panel's dragging component. First throws if none is found.
            System.Drawing.Point at = Enumerable.Range(0, size.Width * size.Height).Select(i => new System.Drawing.Point(i % size.Width, i / size.Width))
                .First(point => { System.Drawing.Point relative; return Hud.Occupies(point, out relative) && Hud.GetHitItem(relative) == title; });
            System.Drawing.Point panel = Hud.Bounds.Location;
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            Move(at.X + 5, at.Y - 7);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X + 5, at.Y - 7, 0));
            // The panel's location must move by the same (5, -7) as the mouse.
            Assert.Equal(panel + new System.Drawing.Size(5, -7), Hud.Bounds.Location);
        }

        [Fact]
        public void AllPartsSeparateInStepsAndDoneKeepsTheExplosion()
        {
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            // Three parts give three steps. Three distinct offset strings show every part stands
            // in its own place.
            int steps = (int)Hud.ExplosionStepBar.MaxValue;
            Assert.Equal(3, steps);
            Assert.Equal(3, Enumerable.Range(0, 3).Select(part => Offset(part).ToString()).Distinct().Count());

            // Stepping down to 0 puts every part back at zero offset. Stepping up to 3 restores
            // three distinct offsets.
            Step(steps, 0);
            Assert.True(Enumerable.Range(0, 3).All(part => Offset(part).isZeroLength()));
            Step(0, steps);
            Assert.Equal(3, Enumerable.Range(0, 3).Select(part => Offset(part).ToString()).Distinct().Count());

            // Exit with Ok, the Done case, removes the panel but must keep the parts exploded.
            Hud.ExplosionEvents.FireExplosionExit(Hud, new ExitEventArgs(ExitState.Ok, false));
            Assert.Empty(Document.DefaultWindow.HeadsUpDisplays.OfType<ExplosionHUD>());
            Assert.Equal(3, Enumerable.Range(0, 3).Select(part => Offset(part).ToString()).Distinct().Count());
        }

        /// <summary>
        /// Parts whose meshes hold each corner once, fewer than ten coordinates, separate too.
        /// </summary>
        [Fact]
        public void PartsOfMeshesOfFewerThanTenCoordinatesSeparate()
        {
            // Keeps every tenth coordinate, one copy of each of the 8 corners. Indices 0, 1 and 2
            // now name corners 0, 1 and 2, the same triangle as before.
            foreach (PathedObject part in mParts)
            {
                Mesh mesh = ((ComponentInstance)part.Object).Child.Bodies.Cast<Body>().Single().Meshes.Single();
                List<Point3f> corners = mesh.Payload.Coordinates.Where((point, k) => k % 10 == 0).ToList();
                mesh.Payload.Coordinates.Clear();
                mesh.Payload.Coordinates.AddRange(corners);
                mesh.Indices.Clear();
                mesh.Indices.AddRange(new[] { 0, 1, 2 });
            }
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            Assert.Equal(3, Enumerable.Range(0, 3).Select(part => Offset(part).ToString()).Distinct().Count());
        }

        [Fact]
        public void CancelInTheExplodePanelPutsThePartsBackAndExplodingStaysAtHand()
        {
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            Assert.Equal(3, Enumerable.Range(0, 3).Select(part => Offset(part).ToString()).Distinct().Count());

            // Cancel must return all three parts to zero offset.
            Hud.ExplosionEvents.FireExplosionExit(Hud, new ExitEventArgs(ExitState.Cancel, false));
            Assert.True(Enumerable.Range(0, 3).All(part => Offset(part).isZeroLength()));
            // The assembly is selected again so the command's state reflects a valid selection. It
            // must be enabled and not suspended, ready to run again.
            Select(mAssembly);
            Command explode = mApplication.CommandManager.Commands[ExplodeGlobals.CommandExplodeAllParts];
            Assert.True(explode.Enabled && !explode.Suspended);
        }

        [Fact]
        public void AClickOnCancelInThePanelsExitBarPutsThePartsBack()
        {
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            // The window shows the panel; the user clicks the middle of its Cancel button.
            Document.Draw();
            // The exit bar and its Cancel button are private fields, read by reflection after
            // drawing. The click at the button's centre goes through the window, not through the
            // event.
            object bar = typeof(ExplosionHUD).GetField("mExplosionExitBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hud);
            Rectangle cancel = ((Control)bar.GetType().GetField("mbtnCancel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar)).Extents;
            Click(cancel.X + cancel.Width / 2, cancel.Y + cancel.Height / 2);
            Assert.Empty(Document.DefaultWindow.HeadsUpDisplays.OfType<ExplosionHUD>());
            Assert.True(Enumerable.Range(0, 3).All(part => Offset(part).isZeroLength()));
        }

        /// <summary>
        /// The mouse brought over the step bar shows its buttons; two clicks on "−" take the
        /// explosion from step 3 to step 1 and one on "+" back to step 2, each reported in the
        /// way it went.
        /// </summary>
        [Fact]
        public void TwoClicksOnTheStepBarsDecreaseButtonGoTwoStepsBackAndOneOnIncreaseOneOn()
        {
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            Document.Draw();
            // The handler is attached after the explode command, so only the clicks' reports are
            // collected.
            List<ChangedState> reported = new List<ChangedState>();
            Hud.ExplosionEvents.OnExplosionStepChanged += (sender, e) => reported.Add(e.State);
            Rectangle decrease = ((Control)typeof(ExplosionStepBar).GetField("mbtnDecrease", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hud.ExplosionStepBar)).Extents;
            Rectangle increase = ((Control)typeof(ExplosionStepBar).GetField("mbtnIncrease", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hud.ExplosionStepBar)).Extents;
            // The mouse is moved onto the decrease button before clicking, since the buttons show
            // only with the mouse over the bar. Two clicks take the value from 3 to 1.
            Point at = new Point(decrease.X + decrease.Width / 2, decrease.Y + decrease.Height / 2);
            Move(at.X, at.Y);
            Click(at.X, at.Y);
            Click(at.X, at.Y);
            Assert.Equal(1, Hud.ExplosionStepBar.Value);
            at = new Point(increase.X + increase.Width / 2, increase.Y + increase.Height / 2);
            Move(at.X, at.Y);
            Click(at.X, at.Y);
            Assert.Equal(2, Hud.ExplosionStepBar.Value);
            // Each click must report one event whose state follows the way it went.
            Assert.Equal(new[] { ChangedState.Decrease, ChangedState.Decrease, ChangedState.Increase }, reported.ToArray());
        }

        [Fact]
        public void DirectChildrenOfTwoPartsSeparateTheOneFromTheOther()
        {
            // Only parts 0 and 2 are exploded, giving two steps. Part 1, left out, must stay put,
            // and the two selected parts must end apart.
            Select(mParts[0], mParts[2]);
            Run(ExplodeGlobals.CommandExplodeDirectChildren);
            Assert.Equal(2, (int)Hud.ExplosionStepBar.MaxValue);
            Assert.True(Offset(1).isZeroLength());
            Assert.False(Offset(0).isEqualTo(Offset(2)));
        }

        [Fact]
        public void ApplyAndSaveAddsAViewOfEachStepToTheStoryboard()
        {
            // A storyboard of one view, made and opened in the storyboard editor.
            IllustrationSheet sheet = (IllustrationSheet)Document.ActiveSheet;
            // The storyboard editor is shown so its commands can run. A storyboard is created, the
            // last storyboard entry is opened, and one snapshot is taken in it.
            new StoryboardEditorHUD(mApplication, Document).Show();
            Run(EditorGlobals.CreateStoryboardCommand);
            StoryboardSequenceEntry storyboard = sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last();
            mApplication.CommandManager.Commands[EditorGlobals.NaviageToStoryboardCommand].Execute(storyboard);
            Run(EditorGlobals.CreateSnapshotCommand);

            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            // Exit with Ok and true, where the Done test passes false, saves views of the steps
            // into the opened storyboard.
            Hud.ExplosionEvents.FireExplosionExit(Hud, new ExitEventArgs(ExitState.Ok, true));
            // A view of each step, 0 to 3, put before the active view, which takes the last.
            Assert.Equal(4, storyboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().Count());
        }

        /// <summary>
        /// In a new illustration, whose first view sits in the sheet's own storyboard, a click on
        /// Snapshot in the panel's exit bar asks where the views go; accepted, a view of each step
        /// is added to the sheet's storyboard.
        /// </summary>
        [Fact]
        public void SnapshotInTheExitBarOnTheFirstViewAddsAViewOfEachStepToTheSheetsStoryboard()
        {
            // No storyboard is created here, so the views go to the sheet's own storyboard.
            IllustrationSheet sheet = (IllustrationSheet)Document.ActiveSheet;
            Select(mAssembly);
            Run(ExplodeGlobals.CommandExplodeAllParts);
            Document.Draw();
            object bar = typeof(ExplosionHUD).GetField("mExplosionExitBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hud);
            Rectangle snap = ((Control)bar.GetType().GetField("mbtnSnap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar)).Extents;
            bool asked = false;
            // Clicking Snapshot opens a modal dialog, and the click does not return while it is
            // shown. A Windows Forms timer still ticks inside the dialog's message loop. Every 100
            // ms it looks for a visible modal form, and once found it stops itself and presses OK.
            using (Timer answer = new Timer { Interval = 100 })
            {
                answer.Tick += (sender, e) =>
                {
                    Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
                    // Until the dialog is open, the tick does nothing and waits for the next one.
                    if (dialog == null)
                        return;
                    // Stopping before pressing OK keeps a later tick from answering a second time.
                    answer.Stop();
                    asked = true;
                    Within(dialog).OfType<Button>().First(button => button.Text == "OK").PerformClick();
                };
                answer.Start();
                Click(snap.X + snap.Width / 2, snap.Y + snap.Height / 2);
            }
            // asked shows the dialog really appeared. Accepting it closes the panel and leaves
            // four snapshot views in the sheet's storyboard.
            Assert.True(asked);
            Assert.Empty(Document.DefaultWindow.HeadsUpDisplays.OfType<ExplosionHUD>());
            Assert.Equal(4, sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().Count());
        }
    }
}
