namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// What a linear dimension measures: the distance of its two points, or the distance of one
    /// point to the line of the edge the other point lies on. The second set of names is the one
    /// the point-to-edge buttons read: Point2Edge (and Axial) for two points, Point2Point when the
    /// end point's edge is used, Edge2Point when the start point's edge is.
    /// </summary>
    public enum DistanceType : uint
    {
        TwoPoints,
        EndPointToStartEdge,
        StartPointToEndEdge,
        Axial = TwoPoints,
        Point2Edge = TwoPoints,
        Point2Point = StartPointToEndEdge,
        Edge2Point = EndPointToStartEdge
    }
}
