using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
    /// <summary>
    /// This interface defines the common ground of control handling. Any control and according handler for a SpecialOp needs to implement this kind of interface.
    /// </summary>
    public interface IControlHandler
    {
        /// <summary>
        /// This function triggers the registration between the handler and the control.(called when user initiates a control.
        /// </summary>
        /// <param name="control">IControl</param>
        void Advise(IControl control);

        /// <summary>
        /// This function is the counter action of Advise.
        /// </summary>
        /// <param name="control">IControl</param>
        void UnAdvise(IControl control);

        /// <summary>
        /// Fire, when a control has been created.
        /// </summary>
        /// <param name="control">IControl</param>
        void OnPreCreate(IControl control);

    }
}
