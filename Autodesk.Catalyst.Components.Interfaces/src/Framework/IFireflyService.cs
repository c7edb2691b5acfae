namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Service able to create IPM files.
    /// </summary>
    public interface IFireflyService
    {
        /// <summary>
        /// Creates an IPM file.
        /// </summary>
        bool CreateIPM(string dir, string ipmFileName, string fyscFileName, string thumbnailFileName, string metaXML);
    }
}
