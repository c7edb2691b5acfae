/*
 * Declares the navigation change handler and the kinds of change. Every alias in the enum reuses
 * one of the six base values, so an alias compares equal to its base state.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public delegate void NavigationChangedHandler(object sender, NavigationChangedEventsAgrs e);

    public enum NavigationChangedState
    {
        /// <summary>
        /// As the first member, None is 0 and is also the enum's default value.
        /// </summary>
        None,
        First,
        Last,
        Next,
        Previous,
        SetValue,

        // The names the table's navigation bar and manipulator give the same changes.
        Home = First,
        End = Last,
        SpecificValue = SetValue,
        NavigationChangedState_FirstPage = First,
        NavigationChangedState_LastPage = Last,
        NavigationChangedState_NextPage = Next,
        NavigationChangedState_PreviousPage = Previous,
        NavigationChangedState_Current = SetValue
    }
}
