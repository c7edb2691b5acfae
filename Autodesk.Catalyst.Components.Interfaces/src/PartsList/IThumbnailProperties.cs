/*
 * Describes a thumbnail's settings as a storage object, so they are saved and loaded through an
 * IStorageContext like other stored objects.
 */
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.PartsList
{
    public interface IThumbnailProperties : IStorageObject
    {
        int Width
        {
            get; set;
        }

        /// <summary>
        /// Unit of Width; each dimension carries its own unit, so the two may differ.
        /// </summary>
        ScreenUnit WidthScreenUnit
        {
            get; set;
        }

        int Height
        {
            get; set;
        }

        ScreenUnit HeightScreenUnit
        {
            get; set;
        }

        ViewType ViewType
        {
            get; set;
        }

        IBackground Background
        {
            get; set;
        }

        /// <summary>
        /// Typed as a plain object.
        /// </summary>
        object RenderingStyleHandle
        {
            get; set;
        }

    }
}
