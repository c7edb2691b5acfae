using System;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Base interface for Backgrounds
    /// </summary>
    public interface IBackground : IStorageObject
    {
        /// <summary>
        /// Accept a IBackgroundVisitor
        /// </summary>
        /// <param name="visitor">Visitor being accepted</param>
        void Accept(IBackgroundVisitor visitor);

        /// <summary>
        /// Compare this background the specifed backGround for equality.
        /// </summary>
        /// <param name="backGround">Background to compare against</param>
        /// <returns>true if backgrounds are identical, false otherwise.</returns>
        bool IsEqualTo(IBackground backGround);
    }

    /// <summary>
    /// Interface for a Solid Backgorund
    /// </summary>
    public interface ISolidBackground : IBackground, IStorageObject
    {
        /// <summary>
        /// Color of background
        /// </summary>
        Color Color { get;set;}
    }

    /// <summary>
    /// Interface for a Gradient background
    /// </summary>
    public interface IGradientBackground : IBackground, IStorageObject
    {
        /// <summary>
        /// Color used to define the top of the gradient
        /// </summary>
        Color ColorTop { get;set;}

        /// <summary>
        /// Color used to define the bottom of the gradient
        /// </summary>
        Color ColorBottom { get;set;}
    }

    /// <summary>
    /// Interface for an Image Background
    /// </summary>
    public interface IImageBackground : IBackground, IStorageObject
    {
        /// <summary>
        /// Image texture used to render this background
        /// </summary>
        ITexture Image { get; }
    }

    /// <summary>
    /// Interface for an Environment Background
    /// </summary>
    public interface IEnvironmentBackground : IBackground, IStorageObject
    {
        /// <summary>
        /// Gets or sets the Environment Id
        /// </summary>
        string EnvironmentId { get;set;}

        /// <summary>
        /// Image texture used to render this background
        /// </summary>
        ITexture Image { get; }
    }
}
