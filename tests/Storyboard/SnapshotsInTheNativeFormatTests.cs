/*
 * Drives the running program through its commands: it places a part, creates a storyboard and two
 * snapshots, then moves the part. It saves the file in the native format, closes the document and
 * opens the file again. PlaceIn activates a snapshot by making it the only entry in the storyboard
 * selection set and running the activate command, then reads the part's transform through its
 * path. The test checks that each snapshot puts the part back where it belongs, including after
 * switching back.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Xunit;
using CommandGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using EditorGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
using StoryboardEditorHUD = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;

namespace Tests.Storyboards
{
    /// <summary>
    /// A storyboard saved in the native format and opened again: each snapshot still gives a part
    /// the place it had there.
    /// </summary>
    [Collection("Framework")]
    public class SnapshotsInTheNativeFormatTests : Tests.CommonCommands.RunningProgram
    {
        IllustrationSheet Sheet
        {
            get { return (IllustrationSheet)Document.ActiveSheet; }
        }

        /// <summary>
        /// The part's place once the snapshot is activated through the storyboard editor.
        /// </summary>
        Matrix3d PlaceIn(SnapshotSequenceEntry snapshot, PathedObject part)
        {
            // The activate command acts on this selection set, so it is cleared first; anything
            // left in it could activate a different snapshot.
            StoryboardSelectionSet selection = (StoryboardSelectionSet)Document.SelectionSets[StoryboardEditorHUD.STORYBOARD_SELECTION_SET_NAME];
            selection.Clear();
            selection.Add(new PathedObject(snapshot));
            Execute(EditorGlobals.ActivateSnapshotCommand);
            return (Matrix3d)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Transform, part);
        }

        [Fact]
        public void APartMovedInTheSecondSnapshotIsInItsPlacesAgainOnceTheFileIsOpened()
        {
            PathedObject part = PlacePart();
            Matrix3d home = (Matrix3d)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Transform, part);
            Execute(EditorGlobals.CreateStoryboardCommand);
            // Navigating to the last storyboard entry makes the snapshot commands add to that
            // storyboard.
            Execute(EditorGlobals.NaviageToStoryboardCommand, Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last());
            Execute(EditorGlobals.CreateSnapshotCommand);
            Execute(EditorGlobals.CreateSnapshotCommand);
            Matrix3d moved = Matrix3d.Identity;
            // The part is moved only after both snapshots are made; the test expects the second
            // snapshot to give the moved place and the first to give the home place.
            moved.setTranslation(new Point3d(10, 0, 0));
            ((ComponentInstance)part.Object).SetTraitValue(ComponentInstanceTraitName.Transform, part, moved);

            string file = Path.Combine(Path.GetTempPath(), "nova-" + Guid.NewGuid().ToString("N") + ".nov");
            Execute(CommandGlobals.CommandFileSaveAs, file);
            Document.Close();
            Execute(CommandGlobals.CommandFileOpen, file);
            // The file is deleted as soon as it is opened; everything after this reads the
            // reopened document from memory.
            File.Delete(file);

            ModelSheet3D sheet = Sheet;
            ComponentInstance top = sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Single();
            // The part's path is rebuilt from the reopened document (scene top node, sheet, top
            // instance, its only child instance), because the earlier path points at objects of
            // the closed document.
            PathedObject opened = new PathedObject();
            opened.Push(sheet.Scene.TopNode);
            opened.Push(sheet);
            opened.Push(top);
            opened.Push(top.Child.ReferencedComponentInstances.Cast<ComponentInstance>().Single());
            SnapshotSequenceEntry[] snapshots = Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last()
                .Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
            Assert.True(home.isEqual(PlaceIn(snapshots[0], opened)));
            Assert.True(moved.isEqual(PlaceIn(snapshots[1], opened)));
            // Activating the first snapshot again after the second shows that activation restores
            // a place each time, not only the first time.
            Assert.True(home.isEqual(PlaceIn(snapshots[0], opened)));
        }
    }
}
