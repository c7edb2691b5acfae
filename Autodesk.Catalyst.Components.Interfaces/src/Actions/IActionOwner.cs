using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
    /// <summary>
    /// This interface defines those methods that are required of IActionOwner implementations.
    /// </summary>
    public interface IActionOwner
    {
        /// Represents the text of this Action
        string DisplayName { get; }

        /// Represents the Image of this Action
        Bitmap DisplayImage{ get; }
    }
}
