namespace Autodesk.Catalyst.Novastar.UI.Annotations.Constants
{
    /// <summary>
    /// The first index and the count of one that the parts list commands compare with.
    /// </summary>
    public static class TableConstants
    {
        public const int ZERO = 0;
        public const int ONE = 1;
    }
}
