namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// How the components of an opened drawing are organized.
    /// </summary>
    public enum OrganizeByType
    {
        oGroups
    }
}
