/*
 * Wraps a transition entry, which Storyboard.Valid builds when an entry reports code 2, and keeps
 * the raw automation object for late-bound calls.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    /// <summary>
    /// Wraps a transition object of the automation server, reached through late-bound calls.
    /// </summary>
    public class Transition : ISequenceEntry
    {
        private static Guid mPubTransitionCLSID = new Guid("5B8C2E41-7A0D-4C3F-9E16-2D4F8A6B1C07");
        private Type mPubTransitionType = null;
        private Object mPubTransitionObj = null;

        public Transition(Object pubTransitionObj)
        {
            mPubTransitionType = ComActivation.ClassRegistry.GetTypeFromCLSID(mPubTransitionCLSID);
            mPubTransitionObj = pubTransitionObj;
        }

        public ushort SequenceEntryType
        {
            get
            {
                // Read from the automation object on every access, with no caching and no
                // IValidate, unlike Storyboard's name and entries.
                return (UInt16)mPubTransitionType.InvokeMember("SequenceEntryType", BindingFlags.GetProperty, null, mPubTransitionObj, null);
            }
        }
    }
}
