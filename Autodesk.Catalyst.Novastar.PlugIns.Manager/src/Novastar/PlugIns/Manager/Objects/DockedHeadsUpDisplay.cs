/*
 * Pairs a HeadsUpDisplay with a fixed dock position and a visibility flag. The display and the
 * position are set once in the constructor and are only read after that. Visible is a separate
 * flag that Show and Hide never change, so callers must keep the flag in step with the display's
 * real state. Show and Hide do nothing when the display is null.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects
{
    public class DockedHeadsUpDisplay
    {
        private HeadsUpDisplay mHeadsUpDisplay = null;
        private DockPosition mDockPosition = DockPosition.Left;
        private bool mbShow = true;

        public DockedHeadsUpDisplay(
            HeadsUpDisplay headsUpDisplay, DockPosition dockPosition)
        {
            mHeadsUpDisplay = headsUpDisplay;
            mDockPosition = dockPosition;

            mbShow = true;
        }

        public bool Visible
        {
            get
            {
                return mbShow;
            }
            set
            {
                mbShow = value;
            }
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get
            {
                return mHeadsUpDisplay;
            }
        }

        public DockPosition DockPosition
        {
            get
            {
                return mDockPosition;
            }
        }

        public void Show()
        {
            if (null != mHeadsUpDisplay)
            {
                mHeadsUpDisplay.Show();
            }
        }

        public void Hide()
        {
            if (null != mHeadsUpDisplay)
            {
                mHeadsUpDisplay.Hide();
            }
        }

        public void SetBounds(Rectangle rectangle)
        {
            // Unlike Show and Hide, this has no null check, so it needs a non-null display; on a
            // null one, setting Bounds throws NullReferenceException.
            mHeadsUpDisplay.Bounds = rectangle;
        }
    }
}
