namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// The names of the assets that the block library shows.
    /// </summary>
    public enum AssetID
    {
        LIBRARY_PANEL_STATUSCURRENT,
        LIBRARY_PANEL_STATUSNEWER,
        LIBRARY_PANEL_STATUSOLDER,
        LIBRARY_PANEL_STATUSNOTIMPORTED
    }

    /// <summary>
    /// Gives the text of an asset: the status of a block against its drawing file.
    /// </summary>
    public static class CNameProvider
    {
        public static string GetAsset(AssetID id)
        {
            switch (id)
            {
                case AssetID.LIBRARY_PANEL_STATUSCURRENT:
                    return "Current";
                case AssetID.LIBRARY_PANEL_STATUSNEWER:
                    return "Newer";
                case AssetID.LIBRARY_PANEL_STATUSOLDER:
                    return "Older";
                default:
                    return "Not imported";
            }
        }
    }
}
