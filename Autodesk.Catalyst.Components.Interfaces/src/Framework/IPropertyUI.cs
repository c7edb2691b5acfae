using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The properties user interface.
    /// </summary>
    public interface IPropertyUI
    {
        /// <summary>
        /// The application.
        /// </summary>
        IApplication Application
        {
            // Gives presentation code a route back to the host application.
            get;
        }

        /// <summary>
        /// Adds a presentation.
        /// </summary>
        IPropertiesPresentation AddPresentation(IPropertiesPresentation presentation);

        /// <summary>
        /// Gets a presentation by its unique identifier.
        /// </summary>
        IPropertiesPresentation GetPresentation(string uniqueID);

        /// <summary>
        /// Creates a basic presentation.
        /// </summary>
        IPropertiesPresentation CreateBasicPresentation(string uniqueID, string displayName, int ordinality, Control header);

        /// <summary>
        /// Raised when the properties are accepted.
        /// </summary>
        event EventHandler Accepted;

        /// <summary>
        /// Raised when the properties are rejected.
        /// </summary>
        event EventHandler Rejected;
    }
}
