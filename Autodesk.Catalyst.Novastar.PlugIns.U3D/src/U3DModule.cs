using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Interfaces.Core;

/// <summary>
/// What a publish exports: the active document, a document, a storyboard or a snapshot.
/// </summary>
public enum PublishContent
{
    ActiveDocument,
    Document,
    Storyboard,
    Snapshot
}

// The module's native data that the managed classes hold through pointers: opaque blocks.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CStoryboardData { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CSnapshotData { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _CFaceTexture { }

/// <summary>
/// The module's calls into the U3D SDK, and the helpers that release its native snapshot and
/// animation tables. The native exporter that filled those tables is not part of this build, so
/// no table is ever made here and the helpers only clear and free what they are given.
/// </summary>
internal unsafe partial class ModuleGlobals
{
    internal static int IFXCOMInitialize()
    {
        return U3D.IFXCOM.Initialize();
    }

    internal static int IFXCOMUninitialize()
    {
        return U3D.IFXCOM.Uninitialize();
    }

    internal static void DestroySnapshotTable(std.SnapshotTable* table)
    {
        *table = default(std.SnapshotTable);
    }

    internal static void DestroyStoryboardData(CStoryboardData* data)
    {
        *data = default(CStoryboardData);
    }

    internal static void delete(void* block)
    {
        Marshal.FreeHGlobal(new IntPtr(block));
    }

    internal static void FillModelMaterialMap(CSnapshotData* snapshotData, ref Dictionary<string, Material> mapModelMaterial)
    {
        throw new NotSupportedException("The native U3D exporter's snapshot tables are not part of this build.");
    }
}

partial class CFaceData
{
    /// <summary>
    /// A new unique name for a face's model or material resource.
    /// </summary>
    static string GenerateUUid()
    {
        return Guid.NewGuid().ToString();
    }
}

namespace Autodesk.Catalyst.Novastar.PlugIns.U3D
{
    public partial class U3DTranslatorExportResults
    {
        public U3DTranslatorExportResults(bool succeeded)
            : base(succeeded)
        {
        }

        /// <summary>
        /// The native data of the snapshot of the number; zero when there is no snapshot table.
        /// </summary>
        public unsafe IntPtr GetSnapshotDataByNumber(string number)
        {
            if (m_pSnapshotMap == null)
                return IntPtr.Zero;
            throw new NotSupportedException("The native U3D exporter's snapshot tables are not part of this build.");
        }
    }
}
