namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Told the percentage of a build done; false asks the build to stop.
    /// </summary>
    public delegate bool ReportProgressCallback(int percentage);
}
