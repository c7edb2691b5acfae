using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Xunit;
using EditorGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
using Globals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;

namespace Tests.AnnotationsUI
{
    /// <summary>
    /// The jobs that read a part's place as each snapshot holds it: arrows set by the motion of a
    /// part between two snapshots, and a detail view synced with the snapshot it was made in.
    /// </summary>
    public partial class AnnotationsUITests
    {
        /// <summary>
        /// The part moved by the given offset in the active snapshot, as the move triad moves it.
        /// </summary>
        static Matrix3d MovePart(PathedObject part, double x, double y, double z)
        {
            ComponentInstance instance = (ComponentInstance)part.Object;
            Matrix3d moved = Matrix3d.Identity;
            moved.setTranslation(new Point3d(x, y, z));
            moved = moved * (Matrix3d)instance.GetTraitValue(ComponentInstanceTraitName.Transform, part);
            instance.SetTraitValue(ComponentInstanceTraitName.Transform, part, moved);
            return moved;
        }

        static Matrix3d Place(PathedObject part)
        {
            return (Matrix3d)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Transform, part);
        }

        [Fact]
        public void ASelectedArrowIsSetAlongThePartsMotionToTheNextSnapshot()
        {
            PathedObject part = PlacePart();
            Matrix3d home = Place(part);
            // A storyboard of two snapshots; the part moves along x in the second.
            Execute(EditorGlobals.CreateStoryboardCommand);
            IllustrationSheet sheet = (IllustrationSheet)Document.ActiveSheet;
            Execute(EditorGlobals.NaviageToStoryboardCommand, sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last());
            Execute(EditorGlobals.CreateSnapshotCommand);
            SnapshotSequenceEntry first = sheet.ActiveSnapshotSequenceEntry;
            Execute(EditorGlobals.CreateSnapshotCommand);
            MovePart(part, 10, 0, 0);
            sheet.ActivateSnapshotSequenceEntry(first, false);
            Assert.True(home.isEqual(Place(part)));

            Execute(Globals.CommandCreateLinearArrow);
            Click(100, 100);
            Move(300, 100);
            Click(300, 100);
            Escape();
            LinearArrow arrow = (LinearArrow)Annotations.Single();
            Matrix3d before = arrow.Transform;
            Select(arrow);
            Execute(Globals.CommandCreateArrowForMotion);
            // The user picks the part.
            Document.SelectionSet.Add(part);
            PickItem pick = new PickItem(part, null, Point3d.kOrigin, Point3d.kOrigin, new Vector3d(0, 0, 1), new Vector3d(0, 0, 1));
            mApplication.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(mApplication, this,
                new Autodesk.Catalyst.Components.Body.Selections.ModelSelection(new DefaultSelectionContext(), Document, pick, null)));

            // The arrow's head points the way the part goes, and it stands ahead of the part.
            Assert.False(before.isEqual(arrow.Transform));
            Assert.True(new Vector3d(1, 0, 0).isParallelTo(arrow.Transform.getAxis(0)));
            Assert.True(arrow.Transform.getTranslation().x > home.getTranslation().x);
            Assert.True(Selected(arrow));
            Undo();
            Assert.True(before.isEqual(arrow.Transform));
        }

        [Fact]
        public void SyncingADetailViewTakesThePartsPlaceOfTheSnapshotItWasMadeIn()
        {
            PathedObject part = PlacePart();
            Execute(Globals.CommandCreateDetailView);
            Click(100, 100);
            Click(250, 200);
            Escape();
            DetailView view = Assert.IsType<DetailView>(Assert.Single(Annotations));
            Matrix3d moved = MovePart(part, 0, 5, 0);
            // The view keeps the part where it was until synced.
            Assert.DoesNotContain(view.DetailViewSnapshot.Cast<ITrait>(), trait => moved.Equals(trait.Value));

            Select(view);
            Execute(Globals.CommandSyncDetailView);
            Select(view);
            Execute(Globals.CommandActivateDetailView);
            Assert.True(moved.isEqual(Place(part)));
            Execute(Globals.CommandExitDetailView);
            Assert.True(moved.isEqual(Place(part)));
        }
    }
}
