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
        Bent = Elbow
    }
}
