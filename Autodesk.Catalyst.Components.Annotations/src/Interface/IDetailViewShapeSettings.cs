/*
 * Declares two contracts that share the same eight settable shape properties. IShapeOwner adds a
 * read-only ShapeType and exposes an IShapeSettings object.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Interface
{
    public interface IShapeOwner
    {
        Color LineColor { get; set; }
        Color FillColor { get; set; }
        float LineWeight { get; set; }
        Guid ShapeGuid { get; set; }
        bool AutoFit { get; set; }
        bool NoBorder { get; set; }
        Size CircumscribedBoundingBox { get; set; }
        Size InscribedBoundingBox { get; set; }
        /// <summary>
        /// ShapeType values are bit flags, so the text and image blocks can be combined, or both
        /// can be absent (kUnknown, 0).
        /// </summary>
        ShapeType ShapeType { get; }
        IShapeSettings ShapeSettings { get; }
    }

    public interface IShapeSettings
    {
        Color LineColor { get; set; }
        Color FillColor { get; set; }
        float LineWeight { get; set; }
        Guid ShapeGuid { get; set; }
        bool AutoFit { get; set; }
        bool NoBorder { get; set; }
        Size CircumscribedBoundingBox { get; set; }
        Size InscribedBoundingBox { get; set; }
    }
}
