using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Adorners.Services
{
    /// <summary>
    /// Makes the adorners that show rendering styles.
    /// </summary>
    public class AdornerService
    {
        public static readonly AdornerService Instance = new AdornerService();

        /// <summary>
        /// The adorner that draws the object at the path in the style.
        /// </summary>
        public RenderingStyleAdorner CreateAdornerFromRenderingStyle(RenderingStyle style, PathedObject pathedObject)
        {
            if (style == null || pathedObject == null)
                return null;
            return new RenderingStyleAdorner(pathedObject, style);
        }
    }
}
