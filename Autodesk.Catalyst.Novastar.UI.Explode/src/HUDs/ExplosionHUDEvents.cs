using System;

namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    /// <summary>
    /// A value of the explosion panel that the user changed, and the way it was stepped.
    /// </summary>
    public class ValueChangedEventsAgrs : EventArgs
    {
        public ValueChangedEventsAgrs(ChangedState state, double value)
        {
            State = state;
            Value = value;
        }

        public ChangedState State { get; private set; }

        public double Value { get; private set; }
    }

    public enum ExitState
    {
        Ok,
        Cancel
    }

    /// <summary>
    /// How the user left the explosion panel, and whether the explosion goes into the storyboard.
    /// </summary>
    public class ExitEventArgs : EventArgs
    {
        public ExitEventArgs(ExitState exitState, bool isAddToStoryBoard)
        {
            ExitState = exitState;
            IsAddToStoryBoard = isAddToStoryBoard;
        }

        public ExitState ExitState { get; private set; }

        public bool IsAddToStoryBoard { get; private set; }
    }

    public delegate void ExplosionStepChangedHandler(object sender, ValueChangedEventsAgrs e);

    public delegate void ExplosionScaleChangedHandler(object sender, ValueChangedEventsAgrs e);

    public delegate void ExplosionExitHandler(object sender, ExitEventArgs e);

    /// <summary>
    /// The events of an explosion panel: its step and scale bars and its exit buttons.
    /// </summary>
    public class ExplosionHUDEvents
    {
        public ExplosionHUDEvents(ExplosionHUD explosionHUD)
        {
            ExplosionHUD = explosionHUD;
        }

        public ExplosionHUD ExplosionHUD { get; private set; }

        public event ExplosionStepChangedHandler OnExplosionStepChanged;

        public event ExplosionScaleChangedHandler OnExplosionScaleChanged;

        public event ExplosionExitHandler OnExplosionExit;

        public void FireExplosionStepChanged(object sender, ValueChangedEventsAgrs e)
        {
            if (null != OnExplosionStepChanged)
                OnExplosionStepChanged(sender, e);
        }

        public void FireExplosionScaleChanged(object sender, ValueChangedEventsAgrs e)
        {
            if (null != OnExplosionScaleChanged)
                OnExplosionScaleChanged(sender, e);
        }

        public void FireExplosionExit(object sender, ExitEventArgs e)
        {
            if (null != OnExplosionExit)
                OnExplosionExit(sender, e);
        }
    }

    /// <summary>
    /// A heads-up display that lays itself out from a corner, and is moved by dragging one of its
    /// controls.
    /// </summary>
    public interface IHeadsUpDisplayPosition
    {
        void SetLocation(System.Drawing.Point point);

        Autodesk.Catalyst.Components.OverlayControls.Controls.Control DraggingComponent { get; }
    }
}
