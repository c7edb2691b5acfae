// The module's own native classes, which its managed parts hold only through pointers: opaque
// blocks of one pointer (a GCHandle or a native pointer), as the fragments read them.
using System.Runtime.InteropServices;

/// <summary>
/// Each struct here is empty with an explicit size of eight bytes, so it occupies one pointer-sized
/// block. Code holds these structs only through pointers. ModuleGlobals copies and clears them as a
/// single long value, which covers the whole block because of that declared size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CFusionDWGImporter { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DefinitionHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FusionBody { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FusionCD { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FusionCI { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ImportContext2D { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct InstanceHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LocalMesh { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MaterialHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MatrixStackHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NameHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeSizedHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ValueHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ValueTypeHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ViewDataHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ViewStackHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XrefInstanceAllocator { }
/// <summary>
/// Copied as a whole, eight bytes, by bfb in ModuleGlobals.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XrefPendingInstance { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ProteinMaterialHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Vector3ListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Vector2ListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IntListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OpenResultsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OpenOptionsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UpdateResultsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UpdateOptionsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ModelDocumentHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DefinitionListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct InstanceMapHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct BodyHandle { }
