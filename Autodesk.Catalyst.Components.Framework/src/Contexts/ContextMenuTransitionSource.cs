using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// A selection context which carries transition data that can be used to reconstruct
    /// a transition sequence entry for drag & drop in storybaord.
    /// </summary>
    public class ContextMenuTransitionSource : ContextMenuSource
    {
        /// <summary>
        /// Holds the entry handed in at construction; it is never replaced, so the property always
        /// returns that same reference.
        /// </summary>
        TransitionSequenceEntry mTranSeqEntry;

        public ContextMenuTransitionSource(TransitionSequenceEntry tranSeqEntry)
        {
            mTranSeqEntry = tranSeqEntry;
        }
        /// <summary>
        /// Transition Sequence Entry
        /// </summary>
        public TransitionSequenceEntry TransitionSequenceEntry
        {
            get { return mTranSeqEntry; }
        }
    }
}
