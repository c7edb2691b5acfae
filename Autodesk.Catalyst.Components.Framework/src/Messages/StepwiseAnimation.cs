namespace Autodesk.Catalyst.Components.Framework.Messages
{
    /// <summary>
    /// Interpolation methods for animated messages.
    /// </summary>
    public enum AnimatedMessageInterpolation : byte
    {
        /// <summary>
        /// Undefined interpolation method.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The animation message is stepped between the origin and destination.
        /// </summary>
        Step = 1,
        /// <summary>
        /// The animation message is linearly interpolated between the origin and destination.
        /// </summary>
        Linear = 2,
        /// <summary>
        /// The animation message is sinusoidally interpolated between the origin and destination.
        /// </summary>
        Sine = 3
    }

    /// <summary>
    /// Lifespan of animated messages.
    /// </summary>
    public enum AnimatedMessageLifespan : byte
    {
        /// <summary>
        /// Undefined message lifespan.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The animation message exists for a fixed number of steps during which it updates its values.
        /// </summary>
        Period = 1,
        /// <summary>
        /// The animation message exists until its owner explicitly removes it via set enabled false and a subsequent call to clean.
        /// </summary>
        Infinite = 2,
    }
}
