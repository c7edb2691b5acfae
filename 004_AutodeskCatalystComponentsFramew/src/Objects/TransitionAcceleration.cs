using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Acceleration method for a Transition.
    /// </summary>
    public enum TransitionAcceleration : int
    {
        /// <summary>
        /// Linear acceleration.
        /// </summary>
        Linear = 0,
        /// <summary>
        /// Accelerate from zero velocity to error velocity.
        /// </summary>
        Acceleration = 1,
        /// <summary>
        ///  Decelerate from error velocity to zero velocity.
        /// </summary>
        Decelerating = 2,
        /// <summary>
        /// Accelerate from zero velocity to maximum velocity and decelerate to zero velocity at the end.
        /// </summary>
        Smooth = 3
    }
}
