/*
 * Views a thumbnail can show: home, top, bottom, four sides and four isometric corners.
 */
namespace Autodesk.Catalyst.Components.Interfaces.PartsList
{
    public enum ViewType : byte
    {
        Home = 0,

        Top = 1,

        Bottom = 2,

        North = 3,

        South = 4,

        East = 5,

        West = 6,

        ISONorthEast = 7,

        ISONorthWest = 8,

        ISOSouthEast = 9,

        ISOSouthWest = 10
    }
}
