using System.Linq;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.PlugIns.ACSupport.Commands.View;
using Autodesk.Catalyst.PlugIns.ACSupport.UI;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using ACSupport = Autodesk.Catalyst.PlugIns.ACSupport.PlugIn.PlugIn;

namespace Tests.Cloud
{
    /// <summary>
    /// The view cube and navigation bar of the model windows (PlugIns.ACSupport) in the started program, whose
    /// library is a stand-in: their toggle commands run by their IDs and kept in the user's
    /// settings, and the editor of a camera shot.
    /// </summary>
    [Collection("Framework")]
    public class NavigationToolsTests : Tests.CommonCommands.RunningProgram
    {
        ViewManagerInteractor ViewManager
        {
            get { return AbstractAutoCamCommandInteractor.getViewManager(Document.ActiveModelSheet.ActiveCamera.Window); }
        }

        [Fact]
        public void TheViewCubeAndTheNavigationBarToggleAndAreKeptInTheSettings()
        {
            ViewManagerInteractor viewManager = ViewManager;
            Assert.NotNull(viewManager);
            bool cube = viewManager.AcCube.Visible;
            bool bar = viewManager.AcNavBar.Visible;
            Assert.Equal(ACSupport.AppSettings.Cube.Visible, cube);

            Run(Names.Commands.CommandACViewCube);
            Assert.Equal(!cube, viewManager.AcCube.Visible);
            Assert.Equal(!cube, ACSupport.AppSettings.Cube.Visible);
            // The bar offers the cube while the cube itself is hidden.
            Assert.Equal(cube, viewManager.AcNavBar.IsItemVisible(NavigationBar.eNavBarItems_t.NAV_VIEWCUBE));
            Run(Names.Commands.CommandACViewCube);
            Assert.Equal(cube, ACSupport.AppSettings.Cube.Visible);

            Run(Names.Commands.CommandACNavigationBar);
            Assert.Equal(!bar, viewManager.AcNavBar.Visible);
            Assert.Equal(!bar, ACSupport.AppSettings.NavBarSettings.IsNavBarVisible);
            Run(Names.Commands.CommandACNavigationBar);
            Assert.Equal(bar, ACSupport.AppSettings.NavBarSettings.IsNavBarVisible);
        }

        [Fact]
        public void TheShotEditorShowsAShotAndTakesItsEditsBack()
        {
            ShotEditor editor = ViewManager.AcViewManager.ShotEditor;
            Sequence sequence = new Sequence { Name = "Intro" };
            ShotSpecification shot = new ShotSpecification { Name = "Look around", ShotType = ShotSpecification.eShotType_t.ePan, LeftRightAngle = -30, UpDownAngle = 10, Duration = 4 };
            sequence.Shots.Add(shot);

            // A pan shows its angles as sizes with their directions.
            editor.Edit(sequence, 0);
            ShotPropsForm form = System.Windows.Forms.Application.OpenForms.OfType<ShotPropsForm>().Single(shown => shown.Visible);
            Assert.Equal("Look around", form.ShotName);
            Assert.Equal("Intro", form.SequenceName);
            Assert.Equal(6, form.ShotType);
            Assert.Equal(30m, form.HorizontalAngle);
            Assert.Equal(1, form.HorizontalDirection);
            Assert.Equal(10m, form.VerticalAngle);
            Assert.Equal(0, form.VerticalDirection);

            // Made a dolly that looks at its target, the first distance is the dolly's.
            form.ShotType = 2;
            form.Distance1 = 5;
            form.LockCamera = true;
            form.SequenceName = "Opening";
            editor.SaveChanges();
            Assert.Equal(ShotSpecification.eShotType_t.eDolly, shot.ShotType);
            Assert.Equal(5.0, shot.LeftRightDistance);
            Assert.True(shot.LookAtCenterOfInterest);
            Assert.Equal("Opening", sequence.Name);
            form.Close();
            Assert.False(editor.Visible);
        }
    }
}
