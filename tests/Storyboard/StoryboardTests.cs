/*
 * xUnit tests that drive the storyboard editor and presenter the way the user does: they run the
 * application's registered commands by identifier, send mouse, key and drag input to the document
 * window's handlers, and then read the document, sheet and selection back. One StoryboardProgram
 * is built before the first test of the class and disposed after the last, so every test shares
 * its application. The test class is constructed again for each test, and that constructor runs
 * File New, so each test works on a fresh document whose editor panel it keeps. Most tests also
 * undo their edits through the transaction manager to check that each command is one undo step.
 */
using System;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Autodesk.Catalyst.UI.Common.Model;
using Xunit;
using EditorGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using NovastarApplication = Autodesk.Catalyst.Novastar.Components.Application.Objects.Application;
using PresenterGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn.Globals;
using StoryboardEditorHUD = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
using StoryboardPresenterHUD = Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs.StoryboardPresenter;

namespace Tests.Storyboards
{
    /// <summary>
    /// The program as its start begins it once a licence is checked out: its application, every
    /// plug-in of the program's folder activated with its commands and user interface, on the
    /// program's own main window. One program serves all the storyboard tests; each opens a new
    /// document with the storyboard editor's panel shown in its window, as the panel manager shows it.
    /// </summary>
    public class StoryboardProgram : IDisposable
    {
        /// <summary>
        /// The application every test of the class shares; each test's constructor opens its own
        /// document in it.
        /// </summary>
        public readonly NovastarApplication Application;
        /// <summary>
        /// The host that runs the application in the constructor and shuts it down in Dispose.
        /// </summary>
        readonly Novastar.ClientApplication mClient;

        /// <summary>
        /// The order matters here: the manager's static field is cleared and the application is
        /// configured before the host runs it, because the host starts the plug-ins.
        /// </summary>
        public StoryboardProgram()
        {
            // The editor's scope of edits is kept by one manager per process, made for the first
            // application that shows an editor; this program is that application.
            typeof(ScopeEditManager).GetField("mSingletonInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Application = new NovastarApplication();
            // The static instance points at this application's information before the host runs
            // it.
            ApplicationInformation.Instance = Application.ApplicationInformation;
            ((ApplicationSettings)Application.Settings[Names.Settings.ApplicationSettings.UniqueIdentifier]).PlugInLocation =
                System.IO.Path.GetDirectoryName(new Uri(typeof(MDIHost).Assembly.CodeBase).LocalPath);
            mClient = new Novastar.ClientApplication();
            // Run reports failure as false. The assertion turns that into a fixture failure, and
            // every test of the class then fails with it.
            Assert.True(mClient.Host.Run(Application));
        }

        /// <summary>
        /// xUnit calls Dispose once, after the last test of the class. The documents are cleared of
        /// changes before OnExit, so the exit closes them without asking about them.
        /// </summary>
        public void Dispose()
        {
            // The changes are given up, as the user does who answers No to saving them.
            foreach (Autodesk.Catalyst.Components.Framework.Objects.Document document in Application.Documents)
                document.ClearDirty();
            mClient.Host.OnExit();
        }
    }

    /// <summary>
    /// The storyboard editor's and presenter's jobs as the program runs them: each command run by
    /// its identifier on a new document, and the document read back.
    /// </summary>
    [Collection("Framework")]
    public class StoryboardTests : IClassFixture<StoryboardProgram>
    {
        readonly NovastarApplication mApplication;
        /// <summary>
        /// The editor panel in this test's document window, found once in the constructor. Find,
        /// and the view test, read it.
        /// </summary>
        readonly StoryboardEditorHUD mEditor;

        /// <summary>
        /// xUnit builds a new instance for each test, passing the same shared fixture, so File New
        /// runs once per test and the active document is always this test's own.
        /// </summary>
        public StoryboardTests(StoryboardProgram program)
        {
            mApplication = program.Application;
            mApplication.CommandManager.Commands[Names.Commands.CommandFileNew].Execute();
            // The panel manager shows the editor in the new document's window.
            mEditor = Document.DefaultWindow.HeadsUpDisplays.OfType<StoryboardEditorHUD>().Single();
        }

        /// <summary>
        /// The cast throws if the active document is not an illustration document. Every helper
        /// below reads through this property, so a test that activates another document changes
        /// what they act on.
        /// </summary>
        IllustrationDocument Document
        {
            get { return (IllustrationDocument)mApplication.ActiveDocument; }
        }

        IllustrationSheet Sheet
        {
            get { return (IllustrationSheet)Document.ActiveSheet; }
        }

        StoryboardSelectionSet Selection
        {
            // The editor's selection set is looked up by its name on each read, so it reflects the
            // active document.
            get { return (StoryboardSelectionSet)Document.SelectionSets[StoryboardEditorHUD.STORYBOARD_SELECTION_SET_NAME]; }
        }

        /// <summary>
        /// The context is handed to Execute unchanged. Tests pass a ribbon control, a number, a
        /// storyboard entry or a context-menu source, depending on what the command reads from it.
        /// </summary>
        void Run(string command, object context = null)
        {
            Command registered = mApplication.CommandManager.Commands[command];
            // Checking the command first gives a clear failure for an unregistered identifier
            // instead of a null dereference.
            Assert.NotNull(registered);
            // The identifier is the assertion message, so a disabled command names itself when it
            // fails.
            Assert.True(registered.Enabled, command);
            registered.Execute(context);
        }

        /// <summary>
        /// Selects the entries in the editor, as clicks on them do.
        /// </summary>
        void Select(params SequenceEntry[] entries)
        {
            // The selection is cleared first, so afterwards it holds only the given entries.
            // Called with none, it leaves the selection empty.
            Selection.Clear();
            foreach (SequenceEntry entry in entries)
                Selection.Add(new PathedObject(entry));
        }

        /// <summary>
        /// The ribbon or menu control of the editor with the identifier, as a click hands it on.
        /// </summary>
        RibbonControl Control(string identifier)
        {
            // The control is looked up in the editor's own control context. Tests pass it to a
            // command as its context, as the button or menu item would.
            RibbonControl control = mApplication.ControlManager.ControlContexts[EditorGlobals.UniqueIdentifier].ControlDefinitions.RibbonControls[identifier];
            Assert.NotNull(control);
            return control;
        }

        /// <summary>
        /// A new storyboard in the sheet's storyboard, opened, with snapshots of the given camera
        /// positions along the x axis.
        /// </summary>
        StoryboardSequenceEntry Storyboard(params double[] cameraX)
        {
            // The new storyboard is taken as the last storyboard entry of the sheet's storyboard,
            // so this relies on creation appending it. Navigating into it makes it the one
            // CreateSnapshotCommand adds to.
            Run(EditorGlobals.CreateStoryboardCommand);
            StoryboardSequenceEntry storyboard = Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last();
            Run(EditorGlobals.NaviageToStoryboardCommand, storyboard);
            // A new snapshot starts as the sheet is; what changes then is the active snapshot's.
            foreach (double x in cameraX)
            {
                // For example, Storyboard(1, 2) makes two snapshots, each followed by its
                // transition. The first snapshot's camera ends at (1, 0, 10) and the second's at
                // (2, 0, 10); the y and z values never vary between snapshots.
                Run(EditorGlobals.CreateSnapshotCommand);
                Sheet.ActiveCamera.Position = new Point3d(x, 0, 10);
            }
            return storyboard;
        }

        /// <summary>
        /// Where in the document's window the editor draws a control of the kind that matches,
        /// found as the mouse finds it.
        /// </summary>
        System.Drawing.Point Find<T>(Func<T, bool> match) where T : HeadsUpDisplayItem
        {
            // The window is drawn first so the editor's hit areas match its current layout.
            Document.Draw();
            System.Drawing.Size size = Document.DefaultWindow.ClientWindowSize;
            // The scan runs row by row from the top, in 3-pixel steps, and returns the first
            // match. Items smaller than 3 pixels can be missed. A 700 by 500 window is probed at
            // 234 by 167 points.
            for (int y = 0; y < size.Height; y += 3)
                for (int x = 0; x < size.Width; x += 3)
                {
                    System.Drawing.Point point = new System.Drawing.Point(x, y), relative;
                    // Occupies turns the window point into one relative to the editor. The "as T"
                    // cast makes hits on other kinds of item null, so they are skipped.
                    T item = mEditor.Occupies(point, out relative) ? mEditor.GetHitItem(relative) as T : null;
                    if (item != null && match(item))
                        return point;
                }
            // An item that is never hit or never matches fails the test here, naming the type
            // sought.
            throw new Xunit.Sdk.XunitException("not drawn: " + typeof(T).Name);
        }

        /// <summary>
        /// Clicks the left mouse button at the point of the document's window, which is drawn
        /// again then.
        /// </summary>
        void Click(System.Drawing.Point point)
        {
            // One left click with no wheel delta. Input calls the window's handler named by the
            // string, in the order Windows Forms raises these three events.
            System.Windows.Forms.MouseEventArgs args = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, point.X, point.Y, 0);
            Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, "OnMouseDown", args);
            Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, "OnMouseUp", args);
            Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, "OnMouseClick", args);
            // Redrawing after the click lets a following Find or Click see the layout the click
            // produced.
            Document.Draw();
        }

        static SnapshotSequenceEntry[] Snapshots(StoryboardSequenceEntry storyboard)
        {
            // Only snapshot entries are kept, in sequence order. The array is a copy, so tests can
            // compare it against a later read after moves or undos.
            return storyboard.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
        }

        [Fact]
        public void CreatingAStoryboardAndSnapshotsAddsThemOpenedAndActiveAsOneUndoStepEach()
        {
            // The count is taken before, because the sheet's storyboard may already hold entries.
            int before = Sheet.StoryboardSequenceEntry.Storyboard.Sequence.Count();
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            Assert.Equal(before + 1, Sheet.StoryboardSequenceEntry.Storyboard.Sequence.Count());
            Assert.Same(storyboard, Sheet.ActiveStoryboardSequenceEntry);
            // Each snapshot is followed by its transition; the last one made is the active one.
            Assert.Equal(new[] { "Snapshot", "Transition", "Snapshot", "Transition" },
                storyboard.Storyboard.Sequence.Select(e => e is SnapshotSequenceEntry ? "Snapshot" : "Transition").ToArray());
            Assert.Same(Snapshots(storyboard)[1], Sheet.ActiveSnapshotSequenceEntry);

            // A single undo removes only the last snapshot and its transition, taking the sequence
            // from four entries to two. This shows that each snapshot creation is one undo step.
            mApplication.TransactionManager.Undo();
            Assert.Single(Snapshots(storyboard));
            Assert.Equal(2, storyboard.Storyboard.Sequence.Count());
        }

        [Fact]
        public void ActivatingASnapshotAndNavigatingBackToTheSheetsStoryboard()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            SnapshotSequenceEntry first = Snapshots(storyboard)[0];
            // The activate command acts on the selected snapshot, so the snapshot is selected
            // first.
            Select(first);
            Run(EditorGlobals.ActivateSnapshotCommand);
            Assert.Same(first, Sheet.ActiveSnapshotSequenceEntry);
            // An active snapshot is the sheet's active trait layer itself.
            Assert.Same(first.Snapshot, Sheet.TraitSystem.ActiveTraitLayer);

            // Navigating takes the target entry as its context. Here the target is the sheet's own
            // storyboard, and leaving the storyboard clears the editor's selection.
            Run(EditorGlobals.NaviageToStoryboardCommand, Sheet.StoryboardSequenceEntry);
            Assert.Same(Sheet.StoryboardSequenceEntry, Sheet.ActiveStoryboardSequenceEntry);
            Assert.Empty(Selection);
        }

        [Fact]
        public void DurationsAndAccelerationsOfTheSelectedEntriesAreSetAndUndone()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            SnapshotSequenceEntry snapshot = Snapshots(storyboard)[0];
            TransitionSequenceEntry transition = storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().First();

            Select(snapshot, transition);
            // The duration command takes the value from the control passed as its context and sets
            // it on every selected entry, snapshot and transition alike.
            Run(EditorGlobals.DurationCommand, Control(EditorGlobals.DurationFiveButtonText));
            Assert.Equal(5.0, snapshot.Snapshot.Duration);
            Assert.Equal(5.0, transition.Transition.Duration);

            Select(transition);
            // Only the transition is selected now, since acceleration is a transition setting.
            Run(EditorGlobals.AccelerationCommand, Control(EditorGlobals.DecelerationAccelerationButtonText));
            Assert.Equal(TransitionAcceleration.Decelerating, transition.Transition.Acceleration);

            // The first undo reverts the acceleration and the second reverts the durations. The
            // transition's duration returns to 1.0, the duration this storyboard's new transitions
            // start with.
            mApplication.TransactionManager.Undo();
            mApplication.TransactionManager.Undo();
            Assert.Equal(1.0, transition.Transition.Duration);
            Assert.NotEqual(TransitionAcceleration.Decelerating, transition.Transition.Acceleration);
        }

        /// <summary>
        /// With the timings shown, a left click on a transition's clock icon opens its duration
        /// menu, which stays open.
        /// </summary>
        [Fact]
        public void ALeftClickOnATransitionsClockIconLeavesItsDurationMenuOpen()
        {
            TransitionSequenceEntry transition = Storyboard(1, 2).Storyboard.Sequence.OfType<TransitionSequenceEntry>().First();
            // The clock icons are drawn only while timings are shown, so the option is switched on
            // before searching for them.
            Run(EditorGlobals.SetViewOptionCommand, Control(EditorGlobals.UniqueIdViewOptionShowTiming));
            System.Drawing.Point clock = Find<Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.DurationControl>(control => control.SequenceEntryControl.SequenceEntry == transition);
            System.Windows.Forms.MouseEventArgs args = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, clock.X, clock.Y, 0);
            // Only the press and the release are sent here, without a click event, unlike the
            // right-click test.
            Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, "OnMouseDown", args);
            Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, "OnMouseUp", args);
            // What the window's messages do then (a close that a select asks for is one).
            for (int i = 0; i < 10; i++)
            {
                // Ten rounds of message processing, about 300 ms, let the messages that the press
                // and release queued run before the menu is checked.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
            Assert.True(Document.DefaultWindow.HeadsUpDisplays.OfType<Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus.DurationContextMenu>().Single().Visible);
        }

        [Fact]
        public void ADurationOverrideIsAppliedToTheEntriesOrRemoved()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            // Navigating back to the sheet's storyboard shows the new storyboard as an entry that
            // can be selected.
            Run(EditorGlobals.NaviageToStoryboardCommand, Sheet.StoryboardSequenceEntry);
            // ActualDuration is the storyboard's length as its entries give it. The rest of the
            // test compares against this value to six decimal places.
            double actual = storyboard.Storyboard.ActualDuration;

            // The storyboard's duration set on it overrides that of its entries.
            Select(storyboard);
            // A plain number can also be the duration command's context. With an actual duration
            // of 4, for instance, the override set here is 8, while ActualDuration still reads 4.
            Run(EditorGlobals.DurationCommand, 2 * actual);
            Assert.True(storyboard.Storyboard.IsOverride);
            Assert.Equal(actual, storyboard.Storyboard.ActualDuration, 6);

            // Applying the override moves it onto the entries: ActualDuration takes the overriding
            // value and the override flag clears.
            Run(EditorGlobals.ApplyDurationOverrideCommand);
            Assert.False(storyboard.Storyboard.IsOverride);
            Assert.Equal(2 * actual, storyboard.Storyboard.ActualDuration, 6);
            // The undo restores the override and the entries' previous durations.
            mApplication.TransactionManager.Undo();
            Assert.True(storyboard.Storyboard.IsOverride);
            Assert.Equal(actual, storyboard.Storyboard.ActualDuration, 6);

            // Removing the override drops the overriding value. Duration then equals the entries'
            // actual duration, and the entries themselves keep theirs.
            Run(EditorGlobals.RemoveDurationOverrideCommand);
            Assert.False(storyboard.Storyboard.IsOverride);
            Assert.Equal(actual, storyboard.Storyboard.Duration, 6);
        }

        [Fact]
        public void ReversingAStoryboardPlaysItsSnapshotsTheOtherWayRound()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2, 3);
            SnapshotSequenceEntry[] order = Snapshots(storyboard);
            Select(storyboard);
            // The reverse command reads its storyboard from the context-menu source, not from the
            // selection.
            Run(EditorGlobals.StoryboardReverseCommand, new ContextMenuStoryboardSource(storyboard.Storyboard));
            Assert.Equal(Enumerable.Reverse(order), Snapshots(storyboard));
            // The sequence still ends with a transition, so each transition stays after its
            // snapshot when the order is reversed.
            Assert.IsType<TransitionSequenceEntry>(storyboard.Storyboard.Sequence.Last());

            mApplication.TransactionManager.Undo();
            Assert.Equal(order, Snapshots(storyboard));
        }

        [Fact]
        public void TheCameraOfTheSelectedSnapshotIsExtractedIntoTheActiveOneAndTheScopeOfEdits()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2, 3);
            SnapshotSequenceEntry[] snapshots = Snapshots(storyboard);

            // Edits within the storyboard reach the preceding snapshots too.
            Run(EditorGlobals.SnapshotSetScopeEditCommand, Control(EditorGlobals.UniqueIdWithinStoryboardPreceding));
            // The manager is kept per process, so the scope left here carries over to later tests
            // in the same run.
            Assert.Equal(ScopeEditType.PrecedingSnapshotsWithinStoryboard, ScopeEditManager.Instance.CurrentScopeEditType);
            Run(EditorGlobals.SnapshotSetScopeEditCommand, Control(EditorGlobals.UniqueIdScopeEditSnapshotOnly));
            Assert.Equal(ScopeEditType.SnapshotOnly, ScopeEditManager.Instance.CurrentScopeEditType);

            // With x values of 1, 2 and 3, snapshots[2] (x = 3) is made active and snapshots[0] (x
            // = 1) is selected as the source.
            Sheet.ActivateSnapshotSequenceEntry(snapshots[2], false);
            Select(snapshots[0]);
            Run(EditorGlobals.ExtractCameraCommand);
            // Activating the snapshot again reads the sheet's camera back from the snapshot, so
            // the check sees what was stored.
            Sheet.ActivateSnapshotSequenceEntry(snapshots[2], false);
            // The camera extracted from x = 1 replaced that of the active snapshot. The one
            // between them, checked next, keeps x = 2 because the scope is snapshot-only.
            Assert.Equal(1.0, Sheet.ActiveCamera.Position.x, 6);
            Sheet.ActivateSnapshotSequenceEntry(snapshots[1], false);
            Assert.Equal(2.0, Sheet.ActiveCamera.Position.x, 6);
        }

        [Fact]
        public void UpdatingThumbnailsRendersTheOutOfDateSnapshotsOfAStoryboard()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            SnapshotSequenceEntry[] snapshots = Snapshots(storyboard);
            // The snapshot is marked out of date by hand so the update command has one to render.
            snapshots[0].Snapshot.Dirty = true;
            // The command's context here is the storyboard object, not its sequence entry.
            Run(EditorGlobals.UpdateThumbnailCommand, storyboard.Storyboard);
            Assert.False(snapshots[0].Snapshot.Dirty);
            Assert.NotNull(snapshots[0].Snapshot.Thumbnail);
        }

        [Fact]
        public void TheViewCommandsAndOptionsSwitchTheEditorsView()
        {
            // A new document's editor starts in the thumbnail view, and this test depends on that.
            Assert.IsType<StoryboardThumbnailView>(mEditor.ActiveView);
            Run(EditorGlobals.ActionViewCommand);
            Assert.IsType<StoryboardActionView>(mEditor.ActiveView);
            // Toggling from the action view goes back to the thumbnail view, not on to the detail
            // view.
            Run(EditorGlobals.ToggleViewsCommand);
            Assert.IsType<StoryboardThumbnailView>(mEditor.ActiveView);
            Run(EditorGlobals.DetailViewCommand);
            Assert.IsType<StoryboardDetailView>(mEditor.ActiveView);

            // Timings are shown in the detail view; hiding them goes back to the thumbnails.
            Run(EditorGlobals.SetViewOptionCommand, Control(EditorGlobals.UniqueIdViewOptionShowTiming));
            Assert.True(mEditor.ShowTiming);
            Run(EditorGlobals.SetViewOptionCommand, Control(EditorGlobals.UniqueIdViewOptionShowTiming));
            Assert.IsType<StoryboardThumbnailView>(mEditor.ActiveView);
            Run(EditorGlobals.SetViewOptionCommand, Control(EditorGlobals.UniqueIdViewOptionShowCaption));
            // The caption option is switched the same way as the timing option, through the
            // control passed as context.
            Assert.True(mEditor.ShowCaption);
        }

        /// <summary>
        /// With the timings shown, a right click on a transition's clock icon opens its duration
        /// menu against the icon.
        /// </summary>
        [Fact]
        public void TheDurationMenuOpensAgainstTheClockIconClicked()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2);
            TransitionSequenceEntry transition = storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().First();
            Run(EditorGlobals.SetViewOptionCommand, Control(EditorGlobals.UniqueIdViewOptionShowTiming));
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.DurationControl clock = null;
            // The match stores every candidate it tests in clock before comparing. Since Find
            // returns right after a match, clock ends up holding the control that was hit.
            System.Drawing.Point at = Find<Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.DurationControl>(control => (clock = control).SequenceEntryControl.SequenceEntry == transition);
            System.Windows.Forms.MouseEventArgs args = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, at.X, at.Y, 0);
            // This time the full right-button sequence of press, release and click is sent.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, handler, args);

            var menu = Document.DefaultWindow.HeadsUpDisplays.OfType<Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus.DurationContextMenu>().Single();
            System.Drawing.Rectangle around = clock.Extents;
            // Inflate grows each side by 3 pixels. For example, an icon of 20 by 10 at (100, 50)
            // becomes 26 by 16 at (97, 47), and the menu's bounds must touch that area.
            around.Inflate(3, 3);
            // The failure message shows both rectangles.
            Assert.True(around.IntersectsWith(menu.Bounds), menu.Bounds + " against " + clock.Extents);
        }

        [Fact]
        public void ASnapshotAndATransitionSetAsDefaultsAreThoseOfNewOnes()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1);
            SnapshotSequenceEntry snapshot = Snapshots(storyboard)[0];
            TransitionSequenceEntry transition = storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().First();
            // The durations are set on the objects directly, not through commands; the default
            // commands then copy them from the entries.
            snapshot.Snapshot.Duration = 3.0;
            transition.Transition.Duration = 4.0;
            Run(EditorGlobals.SnapshotSetAsDefaultSettingCommand, new ContextMenuSnapshotSource(snapshot));
            Run(EditorGlobals.TransitionSetAsDefaultSettingCommand, new ContextMenuTransitionSource(transition));

            Run(EditorGlobals.CreateSnapshotCommand);
            Assert.Equal(3.0, Sheet.ActiveSnapshotSequenceEntry.Snapshot.Duration);
            // The new snapshot's transition is the last entry of the sequence, so it is read from
            // there.
            Assert.Equal(4.0, storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>().Last().Transition.Duration);
        }

        /// <summary>
        /// The selected snapshot dragged over the left of the first one's image and dropped there,
        /// as the system's drag and drop hands it to the document window.
        /// </summary>
        [Fact]
        public void ASnapshotDraggedBeforeAnotherMovesWithItsTransition()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2, 3);
            SnapshotSequenceEntry[] snapshots = Snapshots(storyboard);
            // The drag carries the current selection, so the snapshot to move is selected first.
            Select(snapshots[2]);
            System.Drawing.Point first = Find<SnapshotThumbnailImage>(image => image.SnapshotSequenceEntryControl.SequenceEntry == snapshots[0]);
            // The system cursor is moved to the screen point of the first thumbnail. DragEventArgs
            // coordinates are in screen coordinates, so the handlers may read either the cursor or
            // the arguments.
            System.Drawing.Point screen = System.Windows.Forms.Cursor.Position = ((System.Windows.Forms.Control)Document.DefaultWindow.ClientWindow).PointToScreen(first);
            // The selection travels wrapped in a Forms data object inside two DataObjects. Copy
            // and Move are allowed, no keys are held, and the effect starts as None.
            System.Windows.Forms.DragEventArgs drag = new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject(new FormsDataObject(new System.Windows.Forms.DataObject(Selection))),
                0, screen.X, screen.Y, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move, System.Windows.Forms.DragDropEffects.None);
            foreach (string handler in new[] { "OnDragEnter", "OnDragOver", "OnDragDrop" })
                Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, handler, drag);
            // The third snapshot now comes first. The entry at index 1 is a transition, which
            // shows that the snapshot moved together with the transition after it.
            Assert.Equal(new[] { snapshots[2], snapshots[0], snapshots[1] }, Snapshots(storyboard));
            Assert.IsType<TransitionSequenceEntry>(storyboard.Storyboard.Sequence.ElementAt(1));

            mApplication.TransactionManager.Undo();
            Assert.Equal(snapshots, Snapshots(storyboard));
        }

        [Fact]
        public void ASnapshotIsRenamedInPlaceInTheEditor()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1);
            SnapshotSequenceEntry snapshot = Snapshots(storyboard)[0];
            string name = snapshot.Snapshot.DisplayName;
            // The snapshot's name is drawn as an in-place edit control, found by its text.
            System.Drawing.Point text = Find<InPlaceEditControl>(control => control.Text == name);
            // A click selects the snapshot; a click on the selected one edits its name.
            Click(text);
            // Selection holds pathed objects, so the check reads the entry through Object.
            Assert.Equal(snapshot, Selection.Single().Object);
            Click(text);
            // What is typed into the editor shown then is kept on Enter.
            Tests.CommonCommands.RunningProgram.Type(Document.DefaultWindow, " exploded", System.Windows.Forms.Keys.Enter);
            Assert.Equal(name + " exploded", snapshot.Snapshot.DisplayName);

            mApplication.TransactionManager.Undo();
            Assert.Equal(name, snapshot.Snapshot.DisplayName);
        }

        /// <summary>
        /// The camera moves through the transitions between snapshots of cameras at x = 5, 15 and
        /// 25, as each frame the presenter shows tells.
        /// </summary>
        [Fact]
        public void PresentingMovesTheCameraThroughEachTransition()
        {
            StoryboardSequenceEntry storyboard = Storyboard(5, 15, 25);
            foreach (SnapshotSequenceEntry entry in Snapshots(storyboard))
                entry.Snapshot.Duration = 0.05;
            foreach (TransitionSequenceEntry entry in storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>())
                entry.Transition.Duration = 0.5;
            // Playing starts from the active snapshot, so the first one (x = 5) is activated
            // first.
            Sheet.ActivateSnapshotSequenceEntry(Snapshots(storyboard)[0], false);
            var shown = new System.Collections.Generic.List<double>();
            // Only the After timing of each activation is recorded, when the camera already shows
            // that frame.
            Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemEventHandler frame = context => { if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After) shown.Add(Sheet.ActiveCamera.Position.x); };
            mApplication.EventManager.TraitSystemEvents.OnTraitLayerActivated += frame;

            Run(PresenterGlobals.PlayCommand);
            StoryboardPresenterHUD presenter = StoryboardPresenterHUD.TheStoryboardPresenter;
            DateTime end = DateTime.Now.AddSeconds(10);
            // The message queue is pumped by hand, as the presenter's timer relies on it. Play
            // stops pausing at the last snapshot. The 10-second limit stops the loop if that pause
            // never comes, and the assertions below then fail.
            while (!presenter.PresenterPlayManager.IsPaused && DateTime.Now < end)
            {
                Document.DefaultWindow.MessageQueue.Pump();
                System.Threading.Thread.Sleep(10);
            }
            // The handler is removed because the application, and so its event, outlives this
            // test.
            mApplication.EventManager.TraitSystemEvents.OnTraitLayerActivated -= frame;
            Run(PresenterGlobals.ExitCommand);
            // The 0.5 margins leave out the snapshot positions 5, 15 and 25. Each check therefore
            // needs a frame shown strictly inside a transition: the first between 5 and 15, the
            // second between 15 and 25.
            Assert.Contains(shown, x => x > 5.5 && x < 14.5);
            Assert.Contains(shown, x => x > 15.5 && x < 24.5);
        }

        /// <summary>
        /// While a storyboard of seven snapshots plays (paused), the slider beside the presenter's
        /// four rows, pressed and dragged down with the window's mouse, scrolls the list to the
        /// snapshots below.
        /// </summary>
        [Fact]
        public void ThePresentersSliderDraggedDownScrollsToTheSnapshotsBelow()
        {
            // The fixed window size fixes the presenter's layout, so seven snapshots overflow its
            // visible rows and the scroll bar has a slider to drag.
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(700, 500));
            Sheet.ActivateSnapshotSequenceEntry(Snapshots(Storyboard(1, 2, 3, 4, 5, 6, 7))[0], false);
            Run(PresenterGlobals.PlayCommand);
            // The presentation is paused straight away, so the timer does not move the list while
            // the slider is dragged.
            Run(PresenterGlobals.PauseCommand);
            StoryboardPresenterHUD presenter = StoryboardPresenterHUD.TheStoryboardPresenter;
            // Drawing lays out the presenter, so the slider's extents are current before they are
            // read.
            Document.Draw();
            // The scroll bar is a private field of the presenter, reached by reflection. A rename
            // would make GetField return null and fail the test here.
            ScrollBar bar = (ScrollBar)typeof(StoryboardPresenterHUD).GetField("mVerticalScrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(presenter);
            System.Drawing.Rectangle slider = bar.Slider.Extents;
            int x = slider.X + slider.Width / 2, y = slider.Y + slider.Height / 2;
            // The moves carry zero clicks and the press and release carry one. The sequence hovers
            // at the slider's centre, presses, drags 10 and then 40 pixels down, and releases at
            // the final position.
            foreach (var input in new[] { Tuple.Create("OnMouseMove", y), Tuple.Create("OnMouseDown", y), Tuple.Create("OnMouseMove", y + 10), Tuple.Create("OnMouseMove", y + 40), Tuple.Create("OnMouseUp", y + 40) })
                Tests.CommonCommands.RunningProgram.Input(Document.DefaultWindow, input.Item1, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, input.Item1 == "OnMouseMove" ? 0 : 1, x, input.Item2, 0));

            // A positive delta means the list scrolled down. The active presenter snapshot is then
            // checked to be past the first.
            Assert.True(bar.ScrollDelta > 0);
            Assert.True(presenter.PresenterPlayManager.ActivePresenterSnapshot.Index > 0);
            Run(PresenterGlobals.ExitCommand);
        }

        /// <summary>
        /// Plays a storyboard of three snapshots of short durations, pumping the window's message
        /// queue as its timer does.
        /// </summary>
        [Fact]
        public void PresentingPlaysPausesResumesJumpsAndExitsWhileTheDocumentCannotClose()
        {
            StoryboardSequenceEntry storyboard = Storyboard(1, 2, 3);
            SnapshotSequenceEntry[] snapshots = Snapshots(storyboard);
            foreach (SnapshotSequenceEntry entry in snapshots)
                entry.Snapshot.Duration = 0.05;
            foreach (TransitionSequenceEntry entry in storyboard.Storyboard.Sequence.OfType<TransitionSequenceEntry>())
                entry.Transition.Duration = 0.05;
            Sheet.ActivateSnapshotSequenceEntry(snapshots[0], false);

            Run(PresenterGlobals.PlayCommand);
            StoryboardPresenterHUD presenter = StoryboardPresenterHUD.TheStoryboardPresenter;
            Assert.True(presenter.IsShowing());
            Assert.True(presenter.PresenterPlayManager.IsPlaying);
            // The presentation counts snapshots only, three here, not transitions.
            Assert.Equal(3, presenter.PresenterPlayManager.Count);
            // Editing is suspended while presenting.
            Assert.True(mApplication.CommandManager.Commands[EditorGlobals.CreateSnapshotCommand].Suspended);

            // The document's window is not closed while presenting: the user is told so.
            IllustrationDocument document = Document;
            // The document and window are captured now, so they can be compared after the close
            // attempts.
            Window window = document.DefaultWindow;
            // The responder is registered before Close, because the message Close shows is
            // answered while Close runs. It clicks OK when the form has that button and reports
            // whether it did.
            Tests.Publish.PublishProgram.Answer(form =>
            {
                System.Windows.Forms.Button ok = Tests.Publish.PublishProgram.Within(form).OfType<System.Windows.Forms.Button>().FirstOrDefault(button => button.Text == "OK");
                if (ok != null)
                    ok.PerformClick();
                return ok != null;
            });
            window.Close();
            // The refused close leaves the document open, in the same window.
            Assert.Contains(document, mApplication.Documents);
            Assert.Same(window, document.DefaultWindow);

            Run(PresenterGlobals.PauseCommand);
            Assert.True(presenter.PresenterPlayManager.IsPaused);
            // Jumping while paused activates the third snapshot's layer straight away.
            presenter.PresenterPlayManager.JumpTo(2);
            Assert.Same(snapshots[2].Snapshot, Sheet.TraitSystem.ActiveTraitLayer);
            Run(PresenterGlobals.ResumeCommand);
            Assert.False(presenter.PresenterPlayManager.IsPaused);
            // Playing from the beginning both resumes and restarts at index 0, whatever the state
            // before.
            Run(PresenterGlobals.PlayFromBeginingCommand);
            Assert.False(presenter.PresenterPlayManager.IsPaused);
            Assert.Equal(0, presenter.PresenterPlayManager.ActivePresenterSnapshot.Index);

            // Played through to the last snapshot, where the presentation pauses.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!presenter.PresenterPlayManager.IsPaused && DateTime.Now < end)
            {
                Document.DefaultWindow.MessageQueue.Pump();
                System.Threading.Thread.Sleep(10);
            }
            // Played through, the presentation stops at the last snapshot, index 2, which is the
            // sheet's active layer.
            Assert.Equal(2, presenter.PresenterPlayManager.ActivePresenterSnapshot.Index);
            Assert.Same(snapshots[2].Snapshot, Sheet.TraitSystem.ActiveTraitLayer);

            Run(PresenterGlobals.ExitCommand);
            Assert.False(presenter.IsShowing());
            Assert.False(presenter.PresenterPlayManager.IsPlaying);
            // Exiting restores the snapshot that was active before play began, which was activated
            // above, and lifts the suspension on the editor's commands.
            Assert.Same(snapshots[0], Sheet.ActiveSnapshotSequenceEntry);
            Assert.False(mApplication.CommandManager.Commands[EditorGlobals.CreateSnapshotCommand].Suspended);
            // The changes are given up, as the user does who answers No to saving them.
            document.ClearDirty();
            window.Close();
            // With the presenter gone and the changes cleared, the same window now closes, and the
            // document leaves the application.
            Assert.DoesNotContain(document, mApplication.Documents);
        }
    }
}
