/*
 * Declares a paged object contract with a settable current page, a page count, a show position and
 * its current width and height.
 */
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Interface
{
    public interface INavigatableObject
    {
        int CurrentPage { get; set; }
        int PageCount { get; }
        Point2d ShowPosition { get; }
        float CurrentWidth { get; }
        float CurrentHeight { get; }

    }
}
