/*
 * Numeric codes for the New, Load and Copy activation contexts.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public class ActivationContexts
    {
        public const ushort New  = 1;
        public const ushort Load = 2;
        public const ushort Copy = 3;
    }
}
