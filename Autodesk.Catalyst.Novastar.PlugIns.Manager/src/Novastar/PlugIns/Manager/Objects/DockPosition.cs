/*
 * Lists seven dock positions with the explicit values 0 to 6; there is no plain Top member.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects
{
    public enum DockPosition
    {
        TopLeft = 0, 
        Left = 1,
        BottomLeft = 2,
        Bottom = 3,
        BottomRight = 4,
        TopRight = 5,
        Right = 6
    }
}
