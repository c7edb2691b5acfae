/*
 * Possible states of a vector publish output's source file.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.UI
{
    public enum SourceFileStatus
    {
        Ready,
        NeedToBeUpdated,
        SourceFileMissing
    }
}
