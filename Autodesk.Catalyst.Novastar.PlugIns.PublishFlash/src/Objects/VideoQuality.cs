/*
 * Quality levels for published video; EncodeVideo maps each one to an H.264 profile and a pass
 * count.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects
{
    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }
}
