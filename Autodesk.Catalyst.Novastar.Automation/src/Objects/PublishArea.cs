/*
 * Exposes a publish area's width, height and PPI to automation clients, holding the framework
 * object through a root in unmanaged memory. The constructor allocates the root with AllocHGlobal,
 * initialises it and stores the publish area in it. Each getter reads the area back from the root
 * on every call, so the values follow the current area.
 */
using System;
using System.Runtime.InteropServices;
using FrameworkPublishArea = Autodesk.Catalyst.Components.Framework.Objects.PublishArea;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// The publish area of an illustration, kept in its root: the size of the pictures published
    /// of it and their resolution.
    /// </summary>
    [ComVisible(true), Guid("71D5E3A9-8B46-4F2C-A0D7-9E2B6C4F1A58"), ProgId("Catalyst.PublishArea")]
    public unsafe class PublishArea
    {
        private PublishAreaRoot* mRoot;

        internal PublishArea(FrameworkPublishArea publishArea)
        {
            mRoot = (PublishAreaRoot*)Marshal.AllocHGlobal(sizeof(PublishAreaRoot));
            ModuleGlobals.InitPublishAreaRoot(mRoot);
            ModuleGlobals.SetPublishAreaRoot(mRoot, publishArea);
        }

        ~PublishArea()
        {
            // The root's contents are released before its memory is freed, undoing the
            // constructor's steps in reverse order.
            ModuleGlobals.FreePublishAreaRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        public int Width
        {
            get { return ModuleGlobals.GetPublishAreaRoot(mRoot).Size.Width; }
        }

        public int Height
        {
            get { return ModuleGlobals.GetPublishAreaRoot(mRoot).Size.Height; }
        }

        public int PPI
        {
            get { return ModuleGlobals.GetPublishAreaRoot(mRoot).PPI; }
        }
    }
}
