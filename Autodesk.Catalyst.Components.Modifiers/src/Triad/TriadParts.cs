using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Contexts
{
    /// <summary>
    /// A context menu is asked for over an axis of a triad.
    /// </summary>
    public class ContextMenuTriadAxisSource : ContextMenuSource
    {
        public ContextMenuTriadAxisSource(TriadAxis axis)
        {
            Axis = axis;
        }

        public TriadAxis Axis { get; private set; }
    }

    /// <summary>
    /// A context menu is asked for over a plane of a triad.
    /// </summary>
    public class ContextMenuTriadPlaneSource : ContextMenuSource
    {
        public ContextMenuTriadPlaneSource(TriadPlane plane)
        {
            Plane = plane;
        }

        public TriadPlane Plane { get; private set; }
    }

    /// <summary>
    /// A context menu is asked for over a ring of a triad.
    /// </summary>
    public class ContextMenuTriadRotationSource : ContextMenuSource
    {
        public ContextMenuTriadRotationSource(TriadRotation rotation)
        {
            Rotation = rotation;
        }

        public TriadRotation Rotation { get; private set; }
    }

    /// <summary>
    /// A context menu is asked for over the origin of a triad.
    /// </summary>
    public class ContextMenuTriadOriginSource : ContextMenuSource
    {
        public ContextMenuTriadOriginSource(TriadOrigin origin)
        {
            Origin = origin;
        }

        public TriadOrigin Origin { get; private set; }
    }
}

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Menus
{
    /// <summary>
    /// The context menu of a triad axis, opened at the mouse.
    /// </summary>
    public class TriadAxisMenu : MenuWindow
    {
        public TriadAxisMenu(Point location, Window window)
            : base(location, window)
        {
        }
    }

    /// <summary>
    /// The context menu of a triad plane, opened at the mouse.
    /// </summary>
    public class TriadPlaneMenu : MenuWindow
    {
        public TriadPlaneMenu(Point location, Window window)
            : base(location, window)
        {
        }
    }

    /// <summary>
    /// The context menu of a triad ring, opened at the mouse.
    /// </summary>
    public class TriadRotationMenu : MenuWindow
    {
        public TriadRotationMenu(Point location, Window window)
            : base(location, window)
        {
        }
    }

    /// <summary>
    /// The context menu of a triad origin, opened at the mouse.
    /// </summary>
    public class TriadOriginMenu : MenuWindow
    {
        public TriadOriginMenu(Point location, Window window)
            : base(location, window)
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Messages
{
    /// <summary>
    /// While a handle of the triad is under the mouse, steps the triad's phase 1, 2, 3 over and
    /// over, so the handle blinks.
    /// </summary>
    public class TriadModifierPhaseMessage : AnimationMessage
    {
        private const int PHASES = 3;

        private TriadModifier mTriad;

        public TriadModifierPhaseMessage(TriadModifier triad)
            : base(AnimatedMessageLifespan.Infinite, AnimatedMessageInterpolation.Linear, 600)
        {
            mTriad = triad;
        }

        public override bool CanCoexist(Message existingMessage)
        {
            TriadModifierPhaseMessage message = existingMessage as TriadModifierPhaseMessage;
            return message == null || message.mTriad != mTriad;
        }

        public override void ProcessAnimation(double parameter)
        {
            mTriad.AnimatedPhase = 1 + Math.Min(PHASES - 1, (int)(parameter * PHASES));
        }
    }

    /// <summary>
    /// When a handle of the triad comes under the mouse, fades the triad from opaque to half
    /// opacity, so the handle under the mouse stands out.
    /// </summary>
    public class TriadModifierFadeMessage : AnimationMessage
    {
        private const double FADED_OPACITY = 0.5;

        private TriadModifier mTriad;

        public TriadModifierFadeMessage(TriadModifier triad)
            : base(250)
        {
            mTriad = triad;
        }

        public override bool CanCoexist(Message existingMessage)
        {
            TriadModifierFadeMessage message = existingMessage as TriadModifierFadeMessage;
            return message == null || message.mTriad != mTriad;
        }

        public override void ProcessAnimation(double parameter)
        {
            mTriad.AnimatedOpacity = 1.0 - (1.0 - FADED_OPACITY) * parameter;
        }
    }
}
