// The module's own native classes, which its managed parts hold only through pointers: opaque
// blocks of one pointer (a GCHandle or a COM pointer), as the fragments read them.
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Novastar.Toolkits.CommonModule
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CNovastarCommonModuleContext { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CNovastarTranslator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITranslatorMethod { }
}
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct BodiesMapHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CCosmeticWeldData { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ComponentCell { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CosmeticWeldHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DefinitionHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DocumentsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EmptyHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FacesMapHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FlagHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FlatPatternHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GCHandleRef { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GcHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct InventorServerHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NamesMapHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OccurrenceHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OperandHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OptionsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OutputHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PaHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PathedStorageHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RenderStyleHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ResultHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SourceHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TableHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ValueHandle { }
