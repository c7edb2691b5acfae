using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A presentation of properties in the user interface.
    /// </summary>
    public interface IPropertiesPresentation
    {
        /// <summary>
        /// The unique identifier of the presentation.
        /// </summary>
        string UniqueIdentifier
        {
            // Identifier used by IPropertyUI.GetPresentation to find this presentation.
            get;
        }

        /// <summary>
        /// The order of the presentation.
        /// </summary>
        int Ordinality
        {
            // Ordering key among presentations; the same ordinality idea applies to categories.
            get;
        }

        /// <summary>
        /// The display name of the presentation.
        /// </summary>
        string DisplayName
        {
            get;
        }

        /// <summary>
        /// The control of the presentation.
        /// </summary>
        Control UIElement
        {
            // A Windows Forms control hosted by the properties UI; ResetUIElement swaps it.
            get;
        }

        /// <summary>
        /// Adds a category to the presentation.
        /// </summary>
        void AddCategory(string displayName, int ordinality, Control propsUi);

        /// <summary>
        /// Resets the control of the presentation.
        /// </summary>
        void ResetUIElement(Control c);

        /// <summary>
        /// Called when the presentation is activated.
        /// </summary>
        void OnActivated();

        /// <summary>
        /// Called when the presentation is deactivated.
        /// </summary>
        void OnDeactivated();

        /// <summary>
        /// Raised when the presentation is activated.
        /// </summary>
        event EventHandler Activated;

        /// <summary>
        /// Raised when the presentation is deactivated.
        /// </summary>
        event EventHandler Deactivated;
    }
}
