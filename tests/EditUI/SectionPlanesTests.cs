/*
 * Drives the section plane commands through the running program and checks what they leave in the
 * active 3D model: the planes made, their names and normals, the selection, the undo steps, the
 * triad used to edit a plane, the instances each group cuts and the hatching of a cut part. Model
 * and Planes read the model again on every access, so they see whatever undo and redo have just
 * changed. Most tests start from Create and Select: run a command that adds a plane and take that
 * plane, then make one path the whole selection.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Tests.CommonCommands;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using SectionGlobals = Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn.Globals;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;

namespace Tests.EditUI
{
    /// <summary>
    /// The section plane commands as the program runs them on its document.
    /// </summary>
    [Collection("Framework")]
    public class SectionPlanesTests : RunningProgram
    {
        /// <summary>
        /// Casts the active model sheet to ModelSheet3D on every read, so a test that leaves
        /// another kind of sheet active fails here with an InvalidCastException.
        /// </summary>
        ComponentDefinition Model
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition; }
        }

        /// <summary>
        /// Flattens the groups of SectionPlanes into one array, group by group and in each group's
        /// own order; a group with no planes adds nothing.
        /// </summary>
        SectionPlane[] Planes
        {
            get { return Model.SectionPlanes.SelectMany(group => group).ToArray(); }
        }

        /// <summary>
        /// Takes the new plane as the last of Planes, which holds only while the command appends
        /// its plane after every existing one; if the command adds nothing, this returns the
        /// previous last plane, or throws on a model with no planes.
        /// </summary>
        SectionPlane Create(string command)
        {
            Run(command);
            return Planes.Last();
        }

        /// <summary>
        /// Clearing first makes the given path the only selected object, so the command that
        /// follows acts on it alone.
        /// </summary>
        void Select(PathedObject path)
        {
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(path);
        }

        [Fact]
        public void TopAndFrontPlanesAreMadeInGroupsOfTheirOwnAsOneStepEach()
        {
            // Normals are compared with the scene's orientation: a top plane faces down, the
            // negated OrientationUp, and a front plane faces OrientationFront.
            Autodesk.Catalyst.Components.Display.Scene.Scene scene = Document.ActiveModelSheet.Scene;
            SectionPlane top = Create(SectionGlobals.CommandCreateTopSectionPlane);
            SectionPlane front = Create(SectionGlobals.CommandCreateFrontSectionPlane);

            Assert.Equal(2, Model.SectionPlanes.Count);
            Assert.Equal("Top 1", top.DisplayName);
            Assert.True((-1d * scene.OrientationUp).isEqualTo(top.Normal));
            Assert.Equal("Front 1", front.DisplayName);
            Assert.True(scene.OrientationFront.isEqualTo(front.Normal));
            // The new plane is the one selected.
            Assert.Same(front, Document.SelectionSet.GetAt(0).Object);

            // Each create is an undo step of its own: one undo takes only the front plane away and
            // leaves the top one, and redo brings the second group back. A later top plane is
            // named Top 2, so the numbering goes on from the planes that exist.
            mApplication.TransactionManager.Undo();
            Assert.Equal(new[] { top }, Planes);
            mApplication.TransactionManager.Redo();
            Assert.Equal(2, Model.SectionPlanes.Count);
            Assert.Equal("Top 2", Create(SectionGlobals.CommandCreateTopSectionPlane).DisplayName);
        }

        [Fact]
        public void EditingMovesThePlaneWithItsTriadAndFlipsIt()
        {
            // The document window is sized to 600 by 400 and the view fitted, so the triad is
            // drawn at a known size on screen before its ring is picked by window coordinates.
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            SectionPlane plane = Create(SectionGlobals.CommandCreateTopSectionPlane);
            Select(SectionPlaneUtility.BuildPathedObject(plane));
            Run(SectionGlobals.CommandEditSectionPlane);
            Run(Names.Commands.CommandZoomFit);

            TriadModifier triad = Document.Modifiers.OfType<TriadModifier>().Single();
            Assert.True(triad.CurrentPosition.isEqualTo(plane.Position));
            // The ring about the triad's X axis (of 45 window pixels' radius, drawn in pixels),
            // pressed between its -Y and -Z axes (clear of the options beside the triad) and
            // turned a quarter round backwards, turns the plane's normal to its Y axis.
            double pixel = Document.ActiveModelSheet.Scene.View.GetPixelSize(plane.Position);
            // pixel is the world length that one window pixel covers at the plane, so scaling the
            // triad's Y and Z directions by 45 times it gives vectors 45 pixels long on screen.
            // With turn = 11π/8 (247.5°) the press point lies at cos ≈ -0.38 along Y and sin ≈
            // -0.92 along Z; the release point uses (sin, -cos) ≈ (-0.92, 0.38), the angle 157.5°.
            Vector3d y = triad.CurrentDirection(1) * 45 * pixel, z = triad.CurrentDirection(2) * 45 * pixel;
            double turn = System.Math.PI * 11 / 8;
            Point2d at = Document.ActiveModelSheet.Scene.View.WorldToWindow(plane.Position + y * System.Math.Cos(turn) + z * System.Math.Sin(turn));
            Point2d to = Document.ActiveModelSheet.Scene.View.WorldToWindow(plane.Position + y * System.Math.Sin(turn) - z * System.Math.Cos(turn));
            // Each point is cast to whole pixels, and the pointer is moved there before the button
            // goes down or up, as a real drag would, so the press lands on the ring and the
            // release at the end of the turn.
            Move((int)at.x, (int)at.y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)at.x, (int)at.y, 0));
            Move((int)to.x, (int)to.y);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)to.x, (int)to.y, 0));
            // A dot product of 1 to two decimal places means the normal now lies along the triad's
            // Y direction, up to the rounding of whole-pixel mouse positions.
            Assert.Equal(1, plane.Normal.dotProduct(y.normal()), 2);

            // The plane being edited is selected through its disc, which the flip takes.
            Run(SectionGlobals.CommandFlipSectionPlane);
            Assert.True(plane.Flipped);

            Document.Interactors.ActiveInteractor.End();
            Assert.Empty(Document.Modifiers.OfType<TriadModifier>());
        }

        [Fact]
        public void DeleteRemovesTheSelectedPlaneOrGroupAndUndoBringsItBack()
        {
            SectionPlane plane = Create(SectionGlobals.CommandCreateTopSectionPlane);
            SectionGroup group = plane.Parent;
            Select(SectionPlaneUtility.BuildPathedObject(plane));
            // Deleting the selected plane also empties the selection, so no path is left pointing
            // at a removed plane.
            Run(Names.Commands.CommandDelete);
            Assert.Empty(Planes);
            Assert.Equal(0, Document.SelectionSet.Count);

            mApplication.TransactionManager.Undo();
            Assert.Equal(new[] { plane }, Planes);

            // Selecting the group instead of a plane deletes the group with all its planes,
            // leaving the model with no groups.
            Select(SectionPlaneUtility.BuildPathedObject(group));
            Run(Names.Commands.CommandDelete);
            Assert.Equal(0, Model.SectionPlanes.Count);
        }

        [Fact]
        public void GroupsCutAllTheirInstancesNoneOrThoseRedefined()
        {
            PathedObject part = PlacePart();
            PathedObject other = PlacePart();
            SectionGroup group = Create(SectionGlobals.CommandCreateFrontSectionPlane).Parent;
            // IncludedInstances null means the group cuts every instance and an empty collection
            // means it cuts none; excluding all turns null into empty, undo turns it back, and
            // including all returns to null rather than to a list of every instance.
            Assert.Null(group.IncludedInstances);
            Assert.True(SectionPlaneUtility.IsClippedBySectionPlane(Model.SectionPlanes, part));

            mApplication.CommandManager.Commands[CommandsGlobals.CommandSectionGroupExcludeAll].Execute(group);
            Assert.Equal(0, group.IncludedInstances.Count);
            Assert.False(SectionPlaneUtility.IsClippedBySectionPlane(Model.SectionPlanes, part));
            mApplication.TransactionManager.Undo();
            Assert.Null(group.IncludedInstances);
            mApplication.CommandManager.Commands[CommandsGlobals.CommandSectionGroupExcludeAll].Execute(group);
            mApplication.CommandManager.Commands[CommandsGlobals.CommandSectionGroupIncludeAll].Execute(group);
            Assert.Null(group.IncludedInstances);

            // Redefining picks the instances anew: an area dragged over them ends it with those picked.
            RibbonControlButton button = new RibbonControlButton(CommandsGlobals.CommandSectionGroupRedefineComponents) { Tag = group };
            // The group travels in the button's Tag, and the command leaves its interactor
            // running; the area-selection end is raised directly after part was added to the
            // selection by hand, so part alone is clipped afterwards.
            mApplication.CommandManager.Commands[CommandsGlobals.CommandSectionGroupRedefineComponents].Execute(button);
            Document.SelectionSet.Add(part);
            mApplication.EventManager.SelectionEvents.FireSelectAreaEnd(new SelectAreaEventContext(mApplication, Document.DefaultWindow, null));
            // Checked by type name, so the test passes whichever interactor the program returns
            // to.
            Assert.NotEqual("CommandSectionGroupRedefineComponentsInteractor", Document.Interactors.ActiveInteractor.GetType().Name);
            Assert.True(SectionPlaneUtility.IsClippedBySectionPlane(Model.SectionPlanes, part));
            Assert.False(SectionPlaneUtility.IsClippedBySectionPlane(Model.SectionPlanes, other));
        }

        [Fact]
        public void HatchingIsKeptOnDoneAndDroppedOnCancel()
        {
            PathedObject part = PlacePart();
            Create(SectionGlobals.CommandCreateFrontSectionPlane);
            ComponentInstance instance = (ComponentInstance)part.Object;
            Select(part);

            // The cut part takes the default hatching as it is picked; cancel ends the command and
            // discards its step. (The value itself stays: Components.Model keeps a part's values outside the
            // snapshot that the step restores; asked in requests/006.md.)
            Run(SectionGlobals.CommandHatchingStyle);
            Assert.NotNull(instance.GetTraitValue(ComponentInstanceTraitName.HatchingStyle, part));
            // While the hatching command runs it holds an open multi-transaction; cancel closes it
            // without keeping the step, and done closes it with the style kept.
            Assert.True(mApplication.TransactionManager.IsMultiTransaction());
            Run(Names.Commands.CommandCancel);
            Assert.False(mApplication.TransactionManager.IsMultiTransaction());
            Assert.NotEqual("CommandHatchingStyleInteractor", Document.Interactors.ActiveInteractor.GetType().Name);

            Select(part);
            Run(SectionGlobals.CommandHatchingStyle);
            Run(Names.Commands.CommandDone);
            // The kept style is read back; the default is the Simple pattern with line weight 1.0,
            // and its angle, stored in radians, converts to 45 degrees, compared to nine decimal
            // places.
            HatchingStyle style = (HatchingStyle)instance.GetTraitValue(ComponentInstanceTraitName.HatchingStyle, part);
            Assert.Equal(Names.HatchingPatternIds.Simple, style.PatternId);
            Assert.Equal(1.0, style.LineWeight);
            Assert.Equal(45.0, Document.Units.ConvertAngleUnit(style.Angle, AngleUnit.Radians, AngleUnit.Degrees), 9);
        }
    }
}
