/*
 * Export results that own two native blocks, the root storyboard data and the snapshot table, and
 * free them when disposed or finalized. Callers reach them through RootAnimationData,
 * GetSnapshotData and GetModelMaterialMap. Those pointers stay valid only until disposal, after
 * which both read back as null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.U3D
{
    public partial class U3DTranslatorExportResults : TranslatorExportResults, IDisposable
    {
        private unsafe CStoryboardData* m_pRootAnimationData;
        private unsafe std.DequeBase* m_pSnapshotMap;

        ~U3DTranslatorExportResults()
        {
            this.Dispose(false);
        }

        private void ReleaseResources()
        {
            this.ReleaseNativeData();
        }

        private unsafe void ReleaseNativeData()
        {
            // Each block is first destroyed, then deleted, then its field is nulled, so a repeated
            // call finds nulls and frees nothing twice.
            std.DequeBase* snapshotMap = this.m_pSnapshotMap;
            if (snapshotMap != null)
            {
                // The field is typed as a deque but is destroyed as a snapshot table, so it must
                // point to one.
                ModuleGlobals.DestroySnapshotTable((std.SnapshotTable*) snapshotMap);
                ModuleGlobals.delete(snapshotMap);
                this.m_pSnapshotMap = null;
            }
            CStoryboardData* dataPtr = this.m_pRootAnimationData;
            if (dataPtr != null)
            {
                ModuleGlobals.DestroyStoryboardData(dataPtr);
                ModuleGlobals.delete(dataPtr);
                this.m_pRootAnimationData = null;
            }
        }

        public unsafe IntPtr RootAnimationData
        {
            get
            {
                // Gives IntPtr.Zero while no storyboard data is held.
                return new IntPtr(this.m_pRootAnimationData);
            }
        }

        public unsafe std.DequeBase* GetSnapshotData()
        {
            return this.m_pSnapshotMap;
        }

        public unsafe void GetModelMaterialMap(string number, ref Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material> mapModelMaterial)
        {
            CSnapshotData* pSnapshotData = (CSnapshotData*) GetSnapshotDataByNumber(number).ToPointer();
            // If the lookup returns a null pointer, the map is left as it was.
            if (pSnapshotData != null)
            {
                ModuleGlobals.FillModelMaterialMap(pSnapshotData, ref mapModelMaterial);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNativeData, so native memory is freed whether the object
            // is disposed or only finalized.
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.ReleaseNativeData();
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
