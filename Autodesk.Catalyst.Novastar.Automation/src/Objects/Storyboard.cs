/*
 * Wraps a framework storyboard for automation clients as a SequenceEntry. The storyboard is held
 * through a root in unmanaged memory, which the constructor allocates, initialises and fills and
 * the finalizer frees. Name, Description and SequenceEntries read the storyboard from the root
 * anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FrameworkStoryboard = Autodesk.Catalyst.Components.Framework.Objects.Storyboard;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// A storyboard of the program, kept in its root: its name, description and entries.
    /// </summary>
    [ComVisible(true), Guid("AC060E22-F3FD-4D47-80F9-E2517D2CA808"), ProgId("Catalyst.Storyboard")]
    public unsafe class Storyboard : SequenceEntry
    {
        private StoryboardRoot* mRoot;

        internal Storyboard(FrameworkStoryboard storyboard)
        {
            mRoot = (StoryboardRoot*)Marshal.AllocHGlobal(sizeof(StoryboardRoot));
            ModuleGlobals.InitStoryboardRoot(mRoot);
            ModuleGlobals.SetStoryboardRoot(mRoot, storyboard);
        }

        ~Storyboard()
        {
            ModuleGlobals.FreeStoryboardRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        public string Name
        {
            get { return ModuleGlobals.GetStoryboardRoot(mRoot).Name; }
        }

        public string Description
        {
            get { return ModuleGlobals.GetStoryboardRoot(mRoot).Description; }
        }

        /// <summary>
        /// The storyboards, snapshots and transitions of the storyboard, in their order.
        /// </summary>
        public object[] SequenceEntries
        {
            get
            {
                List<object> entries = new List<object>();
                // Each entry goes through SequenceEntry.Create, which makes a Storyboard, Snapshot
                // or Transition wrapper by the entry's framework type and returns null for any
                // other kind. The array therefore keeps the sequence's order and may hold null
                // items.
                foreach (Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry entry in ModuleGlobals.GetStoryboardRoot(mRoot).Sequence)
                    entries.Add(Create(entry));
                return entries.ToArray();
            }
        }

        internal override ushort GetSequenceEntryType()
        {
            ushort value;
            // The kind reported through SequenceEntryType is filled in by a native call on the
            // root cast to CStoryboard, not set as a constant here.
            ModuleGlobals.GetStoryboardType((CStoryboard*)mRoot, &value);
            return value;
        }
    }
}
