namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    /// <summary>
    /// What an edit of a dimension changed, which is what TransactionForDimensionUpdate restores.
    /// </summary>
    public enum DimensionUpdateFlag
    {
        None,
        StartAnchorPoint,
        EndAnchorPoint,
        Arrowhead,
        DimensionLine,
        DimensionPlane,
        LineColor,
        LineWeight,
        Precision,
        Text,
        TextStyle,
        UnitType,
        DistancePointToLine,
        StartPoint = StartAnchorPoint,
        EndPoint = EndAnchorPoint,
        Value = DistancePointToLine
    }
}
