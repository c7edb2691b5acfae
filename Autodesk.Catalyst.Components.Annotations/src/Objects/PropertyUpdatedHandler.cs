/*
 * Declares a parameterless void delegate, so handlers receive no sender or arguments.
 */
namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public delegate void PropertyUpdatedHandler();
}
