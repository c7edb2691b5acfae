using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Controls whether a multiselect is honoured or simply results in a click select (the old PP behaviour retained)
    /// May be ignored depending on selection mode etc.
    /// </summary>
    public enum SelectionEventMechanism
    {
        /// <summary>
        /// an interactor selection
        /// </summary>
        Mouse = 0x1,
        /// <summary>
        /// a browser selection
        /// </summary>
        Browser = 0x2,
        /// <summary>
        /// a window/crossing selection
        /// </summary>
        Window = 0x3
    }



    /// <summary>
    /// Reason for un-selection
    /// </summary>
    public enum UnSelectEventReason
    {
        /// <summary>
        /// call is made via UnselectAll                    
        /// </summary>
        EmptySelection = 1,

        /// <summary>
        /// call is made via Unselect
        /// </summary>
        ExplicitUnSelection = 2
    };

    /// <summary>
    /// Why a selection mode changed event fired
    /// </summary>
    public enum SelectionModeChangedReason
    {
        /// <summary>
        /// None is the zero value, which is what an unset reason reads as.
        /// </summary>
        None = 0,
        Push = 1,
        Pop = 2,
    }


}
