// Stand-in for the native view cube, navigation bar and camera shot library (AutoCam) behind PlugIns.ACSupport:
// it keeps the cube's parameters, the bar's visibility and selected items, the view manager's
// active tool and the shot being edited; it draws nothing and moves no camera.
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public enum eViewCubePart_t
    {
        ePart_None,
        ePart_Home,
        ePart_Face,
        ePart_Edge,
        ePart_Corner,
        ePart_Compass,
    }

    public enum eTargetCamPos_t
    {
        eCurrent,
        eStart,
        eEnd,
    }

    public class ViewCubeParameters
    {
        public enum eLocation_t { eTopRight, eBottomRight, eTopLeft, eBottomLeft }

        public enum eSize_t { eAutomatic, eTiny, eSmall, eNormal, eLarge }

        public bool visible = true;
        public eLocation_t location = eLocation_t.eTopRight;
        public eSize_t size = eSize_t.eAutomatic;
        public int inactiveOpacity = 50;
    }

    public class ViewCube
    {
        private readonly ViewCubeParameters mParameters = new ViewCubeParameters();

        public ViewCubeParameters Parameters
        {
            get { return mParameters; }
        }

        public bool Visible
        {
            get { return mParameters.visible; }
        }
    }

    public class NavigationBar
    {
        public enum eNavBarItems_t
        {
            NAV_NONE,
            NAV_FREE_ORBIT,
            NAV_ORIENT_ORBIT,
            NAV_DEFINE_INTEREST_POINT,
            NAV_PAN_ZOOM,
            NAV_ZOOM,
            NAV_ZOOM_SELECTED,
            NAV_ZOOM_WINDOW,
            NAV_LOOK_LEFT_RIGHT,
            NAV_PAN,
            NAV_LOOK_UP_DOWN,
            NAV_ROLL,
            NAV_WALK_FORWARD,
            NAV_WALK_BACKWARD,
            NAV_TILT,
            NAV_VIEWCUBE,
        }

        private readonly HashSet<eNavBarItems_t> mSelected = new HashSet<eNavBarItems_t>();
        private readonly HashSet<eNavBarItems_t> mHidden = new HashSet<eNavBarItems_t>();

        public bool Visible { get; set; }

        public void SetItemSelected(eNavBarItems_t item, bool selected)
        {
            if (selected)
                mSelected.Add(item);
            else
                mSelected.Remove(item);
        }

        public bool IsItemSelected(eNavBarItems_t item)
        {
            return mSelected.Contains(item);
        }

        public void SetItemVisible(eNavBarItems_t item, bool visible)
        {
            if (visible)
                mHidden.Remove(item);
            else
                mHidden.Add(item);
        }

        public bool IsItemVisible(eNavBarItems_t item)
        {
            return !mHidden.Contains(item);
        }
    }

    /// <summary>Told of the user's clicks and drags on a cube.</summary>
    public abstract class ViewCubeObserver
    {
        protected ViewCubeObserver(ViewCube cube)
        {
            Cube = cube;
        }

        public ViewCube Cube { get; private set; }

        public abstract void OnClicked(eViewCubePart_t part);

        public abstract void OnDragBegin(eViewCubePart_t part);

        public abstract void OnDragEnd();

        public void Dispose()
        {
            Cube = null;
        }
    }

    /// <summary>Told of the tools picked on a navigation bar.</summary>
    public class NavigationBarObserver
    {
        public NavigationBarObserver(NavigationBar bar)
        {
            Bar = bar;
        }

        public NavigationBar Bar { get; private set; }

        /// <summary>Clears the tool selections of the bar.</summary>
        public virtual void Reset()
        {
            foreach (NavigationBar.eNavBarItems_t item in Enum.GetValues(typeof(NavigationBar.eNavBarItems_t)))
                Bar.SetItemSelected(item, false);
        }
    }

    /// <summary>The cube and bar of one window and the tool active in it.</summary>
    public class ViewManager
    {
        private readonly ViewCube mCube = new ViewCube();
        private readonly NavigationBar mNavigationBar = new NavigationBar();

        public ViewCube ViewCube
        {
            get { return mCube; }
        }

        public NavigationBar NavigationBar
        {
            get { return mNavigationBar; }
        }

        public NavigationBar.eNavBarItems_t ActiveTool { get; private set; }

        /// <summary>The editor the application gives for the shots of this window.</summary>
        public ShotEditor ShotEditor { get; set; }

        public void SetActiveTool(NavigationBar.eNavBarItems_t tool)
        {
            ActiveTool = tool;
        }
    }

    /// <summary>Draws for the library; there is nothing queued to draw here.</summary>
    public class AcRenderer
    {
        public void FlushQueuedActions()
        {
        }
    }

    public class SteeringWheelParameters
    {
        public bool showHUDMessages = true;
        public bool showToolTips = true;
        public bool showToolCursorText = true;
        public int miniWheelSize = 1;
        public int miniWheelOpacity = 50;
        public int largeWheelSize = 1;
        public int largeWheelOpacity = 50;
        public bool invertVerticalAxis;
        public bool incrementalZoom;
        public double speedFactor = 1.0;
        public bool preserveSceneUp = true;
    }

    public class ApplicationParameters
    {
        public bool flyPlanarMotion = true;
        public bool toolSelectionSensitivity;
    }

    public class ShotSpecification
    {
        public enum eShotType_t { ePause, eTrucking, eTracking, eDolly, eZoom, eTruckPedestal, eDollyTruck, ePan, eTilt, eArbMotion, eWalk }

        public enum eTransitionType_t { eCut, eFade, eFadeFromBlack, eFadeToBlack }

        public string Name { get; set; }
        public eShotType_t ShotType { get; set; }
        public eTransitionType_t TransitionType { get; set; }
        public double TransitionDuration { get; set; }
        public double Duration { get; set; }
        public eTargetCamPos_t CameraPosition { get; set; }
        public double InOutDistance { get; set; }
        public double LeftRightDistance { get; set; }
        public double UpDownDistance { get; set; }
        public double LeftRightAngle { get; set; }
        public double UpDownAngle { get; set; }
        public bool LookAtCenterOfInterest { get; set; }
    }

    public class Sequence
    {
        private readonly List<ShotSpecification> mShots = new List<ShotSpecification>();

        public string Name { get; set; }

        public List<ShotSpecification> Shots
        {
            get { return mShots; }
        }
    }

    /// <summary>
    /// The editor of a shot of a sequence, shown by the application: Edit shows it with the shot's
    /// values, SaveChanges takes them back from it.
    /// </summary>
    public abstract class ShotEditor
    {
        private Sequence mSequence;
        private int mShotIndex;
        private bool mRecordingWalk;

        protected Sequence Sequence_P
        {
            get { return mSequence; }
        }

        protected ShotSpecification GetShot()
        {
            return mSequence != null && mShotIndex < mSequence.Shots.Count ? mSequence.Shots[mShotIndex] : null;
        }

        public void Edit(Sequence sequence, int shotIndex)
        {
            mSequence = sequence;
            mShotIndex = shotIndex;
            SetVisible(true);
            UpdateData(false);
        }

        public void SaveChanges()
        {
            UpdateData(true);
        }

        protected void ResetParameters()
        {
            ShotSpecification shot = GetShot();
            if (shot != null)
            {
                shot.InOutDistance = shot.LeftRightDistance = shot.UpDownDistance = 0.0;
                shot.LeftRightAngle = shot.UpDownAngle = 0.0;
                UpdateData(false);
            }
        }

        /// <summary>There is no camera to put back here.</summary>
        protected void ResetCamera()
        {
        }

        /// <summary>There is no camera to move here, so the preview ends at once.</summary>
        protected void PreviewShot(bool looped)
        {
            IsPreviewing = true;
            IsPreviewing = false;
        }

        protected bool GetIsRecordingWalk()
        {
            IsRecordingWalk = mRecordingWalk;
            return mRecordingWalk;
        }

        protected bool CanRecordWalk()
        {
            ShotSpecification shot = GetShot();
            return shot != null && shot.ShotType == ShotSpecification.eShotType_t.eWalk;
        }

        protected void RecordWalk()
        {
            mRecordingWalk = true;
        }

        protected void CancelRecordWalk()
        {
            mRecordingWalk = false;
        }

        public abstract bool IsPreviewing { set; }

        public abstract bool IsRecordingWalk { set; }

        public abstract bool Visible { get; }

        protected abstract bool SetVisible(bool visible);

        protected abstract bool UpdateData(bool saveAndValidate);
    }
}
