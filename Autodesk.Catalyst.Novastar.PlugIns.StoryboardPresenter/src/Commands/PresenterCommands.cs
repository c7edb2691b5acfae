using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PresenterManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Commands
{
    /// <summary>
    /// Presents the active document's storyboard from its active snapshot: the presenter's panel
    /// is shown and its play manager plays.
    /// </summary>
    public class PlayCommand : Command
    {
        public PlayCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.PlayCommand; }
        }

        /// <summary>
        /// An illustration sheet with an active snapshot is needed, and no presentation running.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                Document document = Application.ActiveDocument;
                IllustrationSheet sheet = document == null ? null : document.ActiveSheet as IllustrationSheet;
                if (sheet == null || sheet.ActiveSnapshotSequenceEntry == null)
                {
                    return false;
                }
                HUDs.StoryboardPresenter presenter = HUDs.StoryboardPresenter.TheStoryboardPresenter;
                return presenter == null || !presenter.PresenterPlayManager.IsPlaying;
            }
        }

        protected override void OnExecute()
        {
            HUDs.StoryboardPresenter presenter = new HUDs.StoryboardPresenter(Application, Application.ActiveDocument);
            presenter.Show();
            presenter.PresenterPlayManager.Play();
            presenter.UpdateVerticalScrollbar();
        }
    }

    /// <summary>
    /// The commands of a running presentation, each on the play manager of the presenter.
    /// </summary>
    public abstract class PresenterCommand : Command
    {
        protected PresenterCommand(Application application)
            : base(application)
        {
        }

        protected PresenterPlayManager PlayManager
        {
            get
            {
                HUDs.StoryboardPresenter presenter = HUDs.StoryboardPresenter.TheStoryboardPresenter;
                return presenter == null ? null : presenter.PresenterPlayManager;
            }
        }

        public override bool Enabled
        {
            get { return PlayManager != null && PlayManager.IsPlaying; }
        }
    }

    /// <summary>
    /// Plays the presentation again from its first snapshot.
    /// </summary>
    public class PlayFromBeginingCommand : PresenterCommand
    {
        public PlayFromBeginingCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.PlayFromBeginingCommand; }
        }

        protected override void OnExecute()
        {
            PlayManager.JumpTo(0);
            if (PlayManager.IsPaused)
            {
                PlayManager.Resume();
            }
        }
    }

    public class PauseCommand : PresenterCommand
    {
        public PauseCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.PauseCommand; }
        }

        protected override void OnExecute()
        {
            if (!PlayManager.IsPaused)
            {
                PlayManager.Pause();
            }
        }
    }

    public class ResumeCommand : PresenterCommand
    {
        public ResumeCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.ResumeCommand; }
        }

        protected override void OnExecute()
        {
            if (PlayManager.IsPaused)
            {
                PlayManager.Resume();
            }
        }
    }

    /// <summary>
    /// Pauses a playing presentation and resumes a paused one (the space bar while presenting).
    /// </summary>
    public class PauseResumeCommand : PresenterCommand
    {
        public PauseResumeCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.PauseResumeCommand; }
        }

        protected override void OnExecute()
        {
            if (PlayManager.IsPaused)
            {
                PlayManager.Resume();
            }
            else
            {
                PlayManager.Pause();
            }
        }
    }

    /// <summary>
    /// Ends the presentation (the escape key while presenting): the sheet goes back to the snapshot
    /// it started from and the panel is hidden.
    /// </summary>
    public class ExitCommand : PresenterCommand
    {
        public ExitCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.ExitCommand; }
        }

        protected override void OnExecute()
        {
            PlayManager.Exit();
            HUDs.StoryboardPresenter.TheStoryboardPresenter.Hide();
        }
    }
}
