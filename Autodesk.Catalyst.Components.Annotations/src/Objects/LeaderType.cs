namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Stored as short; the numbers stay fixed so saved values keep their meaning.
    /// </summary>
    public enum LeaderType : short
    {
        None = 0,
        SimpleLine = 1,
        Elbow = 2,
        Cone = 3,

        // The type that older files gave callouts before each leader's own type was migrated.
        Bent = Elbow,

        // The names the leader gallery and the commands give the same types.
        NoLeader = None,
        Linear = SimpleLine,
        LeaderTypeNone = None,
        LeaderTypeSimpleLine = SimpleLine,
        LeaderTypeElbowLine = Elbow,
        LeaderTypeCone = Cone,
        // The cone of a detail view, from the area shown to the view.
        Detail = Cone,
        // A straight leader through three points, which draws no arrowhead; no callout is made
        // with it.
        Linear3Point = 4
    }
}
