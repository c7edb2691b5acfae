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
        Smooth = 3,

        // The same curves under the names the publishers and editors use: constant speed, easing
        // in (t squared), easing out, and the S-curve slow at both ends.
        Constant = Linear,
        OneToOne = Linear,
        Accelerating = Acceleration,
        In = Acceleration,
        ExpoToOne = Acceleration,
        Fast = Acceleration,
        Out = Decelerating,
        OneToExpo = Decelerating,
        Slow = Decelerating,
        InOut = Smooth,
        Logistic = Smooth,
        Sigmoidal = Smooth
    }
}
