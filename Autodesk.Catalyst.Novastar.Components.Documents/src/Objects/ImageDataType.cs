namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// Asset Data
    /// </summary>
    public enum ImageDataType 
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Sketch Book Designer
        /// </summary>
        SketchBookDesigner = 1,
        /// <summary>
        /// Sketch Book Pro
        /// </summary>
        SketchBookPro = 2,
        /// <summary>
        /// None
        /// </summary>
        None = 3,
        /// <summary>
        /// The edit data is the picture as a PNG byte array
        /// </summary>
        PngArray = 4
    };
}
