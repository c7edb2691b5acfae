namespace Autodesk.Catalyst.Novastar.UI.Explode
{
    /// <summary>
    /// Which way a value of the explosion panel was stepped.
    /// </summary>
    public enum ChangedState
    {
        Increase,
        Decrease
    }
}
