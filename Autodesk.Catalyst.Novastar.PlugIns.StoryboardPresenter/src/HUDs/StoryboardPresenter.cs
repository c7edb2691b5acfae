using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PresenterManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Properties;
using Button = Autodesk.Catalyst.Components.OverlayControls.Controls.Button;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs
{
    /// <summary>
    /// The presenter's panel, docked at the bottom of the document window while a storyboard is
    /// presented: buttons to pause or resume, play from the beginning and exit, and the play list,
    /// a row per snapshot with the active one marked, beside a scroll bar that jumps through it.
    /// The presenter last made is the one the play manager and its scroll bar report to.
    /// </summary>
    public class StoryboardPresenter : Autodesk.Catalyst.Components.OverlayControls.Windows.Window
    {
        private const int VISIBLE_ROWS = 4;
        private const int SPACING = 4;

        private static StoryboardPresenter gStoryboardPresenter;

        private PresenterPlayManager mPresenterPlayManager;
        private PresenterVerticalScrollBar mVerticalScrollBar;
        private Button mPauseResumeButton;
        private Button mPlayFromBeginingButton;
        private Button mExitButton;
        private List<PresenterRow> mRows = new List<PresenterRow>();
        private bool mScrollForbidden;
        private bool mbIsShowing;

        /// <summary>
        /// A row of the play list; a click on it jumps to its snapshot.
        /// </summary>
        private class PresenterRow : TextImage
        {
            public PresenterRow(HeadsUpDisplay headsUpDisplay)
                : base(headsUpDisplay)
            {
            }

            public int Index { get; set; }

            public override void OnClick(PathedObject pathToObject)
            {
                TheStoryboardPresenter.PresenterPlayManager.JumpTo(Index);
            }
        }

        public StoryboardPresenter(Application application, Document document)
            : base(application)
        {
            base.Document = document;
            mWindow = document.DefaultWindow;
            mPresenterPlayManager = new PresenterPlayManager(this, application, document);
            mVerticalScrollBar = new PresenterVerticalScrollBar(this);
            mVerticalScrollBar.ScrollUnitPixel = Resources.PresenterRowNormal.Height;
            mPauseResumeButton = CreateButton(Globals.PauseResumeCommand, Resources.PresenterPause);
            mPlayFromBeginingButton = CreateButton(Globals.PlayFromBeginingCommand, Resources.PresenterPlayFromBegining);
            mExitButton = CreateButton(Globals.ExitCommand, Resources.PresenterExit);
            this.UniqueIdentifier = "Novastar-HUD-StoryboardPresenter";
            gStoryboardPresenter = this;
        }

        public static StoryboardPresenter TheStoryboardPresenter
        {
            get { return gStoryboardPresenter; }
        }

        public PresenterPlayManager PresenterPlayManager
        {
            get { return mPresenterPlayManager; }
        }

        /// <summary>
        /// Set while a scroll moves the presentation, so that the scroll bar's own update does not
        /// scroll again.
        /// </summary>
        public bool ScrollForbidden
        {
            get { return mScrollForbidden; }
            set { mScrollForbidden = value; }
        }

        /// <summary>
        /// Scrolls the play list so that the active snapshot's row is the first shown (as far as
        /// the list goes).
        /// </summary>
        public void UpdateVerticalScrollbar()
        {
            int rowHeight = Resources.PresenterRowNormal.Height;
            PerformLayout();
            PresenterSnapshot active = mPresenterPlayManager.ActivePresenterSnapshot;
            if (active != null)
            {
                int rows = active.Index - mVerticalScrollBar.ScrollDelta / rowHeight;
                if (rows != 0)
                {
                    bool forbidden = mScrollForbidden;
                    mScrollForbidden = true;
                    mVerticalScrollBar.UnitScroll(rows);
                    mScrollForbidden = forbidden;
                }
            }
            Invalidate();
        }

        public override void Show()
        {
            mWindow.HeadsUpDisplays.Add(this);
            mbIsShowing = true;
            mDocument.Draw();
        }

        public override void Hide()
        {
            mbIsShowing = false;
            base.Window.HeadsUpDisplays.Remove(this);
            mDocument.Draw();
        }

        public override bool IsShowing()
        {
            return mbIsShowing;
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return base.HitTest(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            PerformLayout();
            base.PushDefaultAttributes(context);
            mPauseResumeButton.Draw(context);
            mPlayFromBeginingButton.Draw(context);
            mExitButton.Draw(context);
            foreach (PresenterRow row in mRows)
            {
                modelContext.PushHitTestItem(row);
                row.Draw(context);
                modelContext.PopHitTestItem();
            }
            modelContext.PushHitTestItem(mVerticalScrollBar);
            mVerticalScrollBar.Draw(context);
            modelContext.PopHitTestItem();
            base.PopDefaultAttributes(context);
        }

        private Button CreateButton(string command, Bitmap image)
        {
            Button button = new Button(this);
            button.SetImages(image, image);
            Command handler;
            if (Application.CommandManager.Commands.TryGetValue(command, out handler))
            {
                button.Handler = handler;
            }
            return button;
        }

        /// <summary>
        /// The buttons in a column at the left, the rows of the visible part of the play list
        /// beside them and the scroll bar at their right; a panel no docking has sized yet takes
        /// the bottom of the window.
        /// </summary>
        private void PerformLayout()
        {
            Bitmap rowImage = Resources.PresenterRowNormal;
            int height = VISIBLE_ROWS * rowImage.Height;
            if (Bounds.Height == 0)
            {
                Size client = mWindow.ClientWindowSize;
                Bounds = new Rectangle(0, client.Height - height, client.Width, height);
            }
            bool paused = mPresenterPlayManager.IsPaused;
            mPauseResumeButton.SetImages(paused ? Resources.PresenterResume : Resources.PresenterPause, paused ? Resources.PresenterResume : Resources.PresenterPause);
            Point location = Bounds.Location;
            foreach (Button button in new Button[] { mPauseResumeButton, mPlayFromBeginingButton, mExitButton })
            {
                button.SetLocation(location);
                location.X += button.Extents.Width + SPACING;
            }

            int first = mVerticalScrollBar.ScrollDelta / rowImage.Height;
            mRows.Clear();
            PresenterSnapshot active = mPresenterPlayManager.ActivePresenterSnapshot;
            for (int index = first; index < mPresenterPlayManager.Count && index < first + VISIBLE_ROWS; index++)
            {
                PresenterSnapshot snapshot = mPresenterPlayManager[index];
                PresenterRow row = new PresenterRow(this);
                row.Index = index;
                row.Text = snapshot.SnapshotSequenceEntry.Snapshot.DisplayName;
                row.SetImages(Resources.PresenterRowActive, snapshot == active ? Resources.PresenterRowActive : rowImage);
                row.SetLocation(new Point(location.X, Bounds.Y + (index - first) * rowImage.Height));
                mRows.Add(row);
            }
            mVerticalScrollBar.ScrollContentHeight = mPresenterPlayManager.Count * rowImage.Height;
            mVerticalScrollBar.ControlExtents = new Rectangle(location.X + rowImage.Width, Bounds.Y, VerticalScrollBar.WIDTH, height);
            mVerticalScrollBar.Extents = mVerticalScrollBar.ControlExtents;
        }
    }
}
