/*
 * Wraps a framework transition for automation clients as a SequenceEntry. It keeps the same root
 * lifecycle as the other automation objects: unmanaged memory is allocated, initialised and filled
 * in the constructor, then released and freed in the finalizer. Duration reads the transition from
 * the root on each call.
 */
using System;
using System.Runtime.InteropServices;
using FrameworkTransition = Autodesk.Catalyst.Components.Framework.Objects.Transition;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// A transition between two snapshots of a storyboard, kept in its root.
    /// </summary>
    [ComVisible(true), Guid("5B8C2E41-7A0D-4C3F-9E16-2D4F8A6B1C07"), ProgId("Catalyst.Transition")]
    public unsafe class Transition : SequenceEntry
    {
        private TransitionRoot* mRoot;

        internal Transition(FrameworkTransition transition)
        {
            mRoot = (TransitionRoot*)Marshal.AllocHGlobal(sizeof(TransitionRoot));
            ModuleGlobals.InitTransitionRoot(mRoot);
            ModuleGlobals.SetTransitionRoot(mRoot, transition);
        }

        ~Transition()
        {
            ModuleGlobals.FreeTransitionRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public double Duration
        {
            get { return ModuleGlobals.GetTransitionRoot(mRoot).Duration; }
        }

        internal override ushort GetSequenceEntryType()
        {
            ushort value;
            // The entry kind is written into the local through its address by a native call on the
            // root cast to CTransition.
            ModuleGlobals.GetTransitionType((CTransition*)mRoot, &value);
            return value;
        }
    }
}
