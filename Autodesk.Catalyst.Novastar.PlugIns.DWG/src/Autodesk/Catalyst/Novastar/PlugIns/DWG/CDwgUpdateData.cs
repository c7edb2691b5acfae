namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// What the update of a 2D view is given: the key of the view's asset and the drawing file to
    /// read it again from.
    /// </summary>
    public class CDwgUpdateData
    {
        public CDwgUpdateData(string key, string filePath)
        {
            Key = key;
            FilePath = filePath;
        }

        public string Key { get; private set; }

        public string FilePath { get; private set; }
    }
}
