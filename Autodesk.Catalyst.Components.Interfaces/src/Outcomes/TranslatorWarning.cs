namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    /// <summary>
    /// Warning outcome reported by a translator.
    /// </summary>
    public class TranslatorWarning : Outcome
    {
        /// <summary>
        /// Always created with Warning severity; only the message text varies.
        /// </summary>
        public TranslatorWarning(string info) : base(info, OutcomeSeverity.Warning)
        { }
    }
}
