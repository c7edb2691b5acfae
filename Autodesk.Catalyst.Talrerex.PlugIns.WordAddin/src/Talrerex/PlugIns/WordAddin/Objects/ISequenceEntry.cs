namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    /// <summary>
    /// An entry of a storyboard as the automation server tells its kind: 0 storyboard, 1 snapshot,
    /// 2 transition.
    /// </summary>
    public interface ISequenceEntry
    {
        ushort SequenceEntryType { get; }
    }

    /// <summary>
    /// A wrapper that reads its automation object once and keeps what it read until set invalid.
    /// </summary>
    public interface IValidate
    {
        void Valid();

        bool IsValid { get; }

        void SetInValid();
    }
}
