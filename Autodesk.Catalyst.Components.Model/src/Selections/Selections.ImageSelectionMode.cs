using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Selection mode for Selecting Image instances.
    /// </summary>
    public class ImageSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Lazy instancing for ImageSelectionMode class.
        /// </summary>
        public static ImageSelectionMode Instance = new ImageSelectionMode();

        /// <summary>
        /// Image Selection mode.
        /// </summary>
        public ImageSelectionMode() { }

        /// <summary>
        /// Method that checks whether the corresponding pathEntry is allowed to be selected in this selection mode, that is, whether the pathEntry is an Image.
        /// </summary>
        /// <param name="pathEntry">Entry for which the selection should be checked if its allowed in this selection mode.</param>
        /// <returns>The corresponding entry is valid to be selected in this selection mode, which is true, otherwise false.</returns>
        public override bool IsAllowed(object pathEntry)
        {
            // Image here is the model's Image type, not System.Drawing.Image; subclasses also
            // pass.
            var image = pathEntry as Image;
            return null != image;
        }

        /// <summary>
        /// Gets the types supported in this mode given the particular selection filter (if any).
        /// </summary>
        /// <param name="contextSelFilter">Selection filter to determine if the selection mode is valid for filter</param>
        /// <returns></returns>
        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            // A new list is built on each call and the filter argument is ignored.
            return (new List<Type> { typeof(Image) });
        }
    }
}
