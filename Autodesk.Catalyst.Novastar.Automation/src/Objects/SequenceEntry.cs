using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// The dispatch interface that storyboards, snapshots and transitions share: a client asks any
    /// entry of a storyboard for its kind through the same member (0 storyboard, 1 snapshot, 2
    /// transition).
    /// </summary>
    [ComVisible(true)]
    public abstract class SequenceEntry
    {
        public ushort SequenceEntryType
        {
            get { return GetSequenceEntryType(); }
        }

        internal abstract ushort GetSequenceEntryType();

        /// <summary>
        /// The automation object of an entry of the program's storyboard.
        /// </summary>
        internal static SequenceEntry Create(Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry entry)
        {
            Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry storyboard = entry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            if (null != storyboard)
                return new Storyboard(storyboard.Storyboard);
            Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry snapshot = entry as Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry;
            if (null != snapshot)
                return new Snapshot(snapshot.Snapshot);
            Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry transition = entry as Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry;
            if (null != transition)
                return new Transition(transition.Transition);
            return null;
        }
    }
}
