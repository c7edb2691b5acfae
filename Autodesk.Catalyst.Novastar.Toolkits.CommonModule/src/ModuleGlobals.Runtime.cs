// The C++ runtime and COM support functions that the fragments call, handed on to the runtime's
// stand-in; the native containers (std::map, std::list) whose nodes they walk are not present here,
// so a lookup finds no node and nothing is inserted.
using ATL;

internal unsafe partial class ModuleGlobals
{
    internal static int _com_dispatch_raw_method(IDispatch* dispatch, int dispid, int flags, int variantType, void* result, long arguments) => Crt.DispatchInvoke(dispatch, dispid, flags, variantType, result);
    internal static void _com_issue_error(int hr) => Crt.IssueError(hr);
    internal static void fbd(int hr) => Crt.IssueError(hr);
    internal static void ThrowHResult(int hr) => Crt.IssueError(hr);
    internal static void delete(void* pointer) => Crt.Delete(pointer);
    internal static int memmove_s(void* destination, ulong destinationSize, void* source, ulong count) => Crt.MemMove(destination, destinationSize, source, count);
    internal static int CompareWideStrings(char* left, char* right) => Crt.WideCompare(left, right);
    internal static int hjn(long text, char* other) => Crt.WideCompare((char*)text, other);
    internal static void ghw(NativeStringBuffer* destination, NativeStringBuffer* source) => *(long*)destination = *(long*)source;
    internal static void eyh(std.DataAllocator* pointer) => Crt.Delete(*(void**)pointer);
    internal static int QueryOccurrenceInterface(OccurrenceHandle* self, Inventor.ComponentOccurrence* occurrence) { *(void**)self = occurrence; return 0; }
    internal static int QueryDefinitionInterface(DefinitionHandle* self, Inventor.ComponentDefinition* definition) { *(void**)self = definition; return 0; }
    internal static HINSTANCE__* FindStringResourceInstance(uint id, int language) => null;
    internal static int ResolveInstanceIndex(NativeString* self, HINSTANCE__* instance, uint id) => 0;
    internal static void ResetVuIterator(std.VuIterator* self) => *(void**)self = null;
    internal static void ResetVnIterator(std.VnIterator* self) => *(void**)self = null;
    internal static void ResetVhIterator(std.VhIterator* self) => *(void**)self = null;
    internal static void ResetVeIterator(std.VeIterator* self) => *(void**)self = null;
    internal static void ResetUvIterator(std.UvIterator* self) => *(void**)self = null;
    internal static void ConstructPairBlock(std.PairBlock* self, NativeString* first, MrHandle* second) { }
    internal static void ConstructUhBlock(std.UhBlock* self, NativeString* first, GCHandleRef* second) { }
    internal static void ReleasePairBlock(std.PairBlock* self) { }
    internal static void ReleaseUhBlock(std.UhBlock* self) { }
    internal static std.QoIterator* FindQoNode(std.ExceptionBase* self, NativeString* key) => null;
    internal static std.SuIterator* FindSuNode(std.ListBase* self, int* key) => null;
    internal static std.SfIterator* FindSfNode(std.NodeTree* self, NativeString* key) => null;
    internal static std.LvIterator* FindLvNode(std.SjMap* self, NativeString* key) => null;
    internal static std.LwIterator* FindLwNode(std.SqMap* self, int* key) => null;
    internal static std.VfTree._Node* AllocateVgNode(std.VgTree* self, NativeString* value) => null;
    internal static void InsertWiNode(std.SjMap* self, std.WiPair* result, std.VfTree._Node* node, bool left) { }
}

namespace Autodesk.Catalyst.Novastar.Toolkits.CommonModule
{
    internal partial class ModuleGlobals
    {
        /// <summary>The context's current material and protein material, kept as handles in its first two slots.</summary>
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.Material CurrentMaterial(CNovastarCommonModuleContext* context) => (Autodesk.Catalyst.Components.Interfaces.Core.Material)System.Runtime.InteropServices.GCHandle.FromIntPtr(((System.IntPtr*)context)[0]).Target;
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial CurrentProteinMaterial(CNovastarCommonModuleContext* context) => (Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial)System.Runtime.InteropServices.GCHandle.FromIntPtr(((System.IntPtr*)context)[1]).Target;
    }
}
