/*
 * Units in which a thumbnail's width and height are given.
 */
namespace Autodesk.Catalyst.Components.Interfaces.PartsList
{
    public enum ScreenUnit : byte
    {
        Pixels = 0,

        Inch = 1
    }
}
