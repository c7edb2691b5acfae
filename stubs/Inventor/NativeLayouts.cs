// Stand-in for the host CAD program's API: the classes of its type library as the C++/CLI folders (Novastar.Toolkits.CommonModule, InventorOnlyModule)
// hold them, through pointers: opaque blocks.
using System.Runtime.InteropServices;

namespace Inventor
{
    /// <summary>
    /// An empty eight-byte value type with no members, unlike Inventor's Documents, which is a COM
    /// interface with Count, Item, Add and Open. Here it can only be declared, copied and passed,
    /// and every struct below is the same.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Documents { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FlatPattern { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Arc2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Arc3d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct AssemblyComponentDefinition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct AssemblyDocument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOM { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOMQuantity { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOMRow { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOMRowsEnumerator { }
    public enum BOMStructureEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOMView { }
    public enum BOMViewTypeEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BOMViews { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BSplineCurve2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Camera { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Circle2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentDefinition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentDefinitionsEnumerator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentOccurrence { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentOccurrences { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentOccurrencesEnumerator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CosmeticWeld { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Curve2dEvaluator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DesignProject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DesignProjectManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DesignProjects { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DesignViewRepresentation { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Document { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DocumentDescriptor { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DocumentDescriptorsEnumerator { }
    /// <summary>
    /// Declares no members, unlike Inventor's DocumentTypeEnum, which names document kinds such as
    /// kPartDocumentObject and kDrawingDocumentObject. A value here exists only through a cast, and
    /// the other empty enums are alike.
    /// </summary>
    public enum DocumentTypeEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DocumentsEnumerator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingCurve { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingCurveSegment { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingCurveSegments { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingCurvesEnumerator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingDocument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingView { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DrawingViews { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Edge { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Edges { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct EllipseFull { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct EllipseFull2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct EllipticalArc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct EllipticalArc2d { }
    /// <summary>
    /// Inventor names its timings kBefore, kAfter and kAbort and passes them to event handlers;
    /// none of these exist in this stub.
    /// </summary>
    public enum EventTimingEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Face { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Faces { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Features { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FileAccessEventsObject { }
    public enum HandlingCodeEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct InventorServerObject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LevelOfDetailRepresentation { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Line2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LineSegment { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LineSegment2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Matrix { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NameValueMap { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ObjectCollection { }
    public enum ObjectTypeEnum { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PartComponentDefinition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PartDocument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PartFeature { }
    /// <summary>
    /// Inventor's Point is a reference type with X, Y and Z. This struct has no coordinates, so
    /// nothing can be read from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Point { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Point2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Polyline2d { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ProjectPath { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ProjectPaths { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Property { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PropertySet { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PropertySets { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ReferenceKeyManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ReferencedFileDescriptor { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RenderStyle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RepresentationsManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Sheet { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SurfaceBodies { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SurfaceBody { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Transaction { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TransactionManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UnitVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Vector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Weld { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WeldBead { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WeldmentComponentDefinition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Welds { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WorkSurface { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WorkSurfaces { }
}
