// The C++ runtime, ATL, MFC and Windows functions and the module's globals that the fragments call,
// handed on to the runtime's stand-in; the native containers, locale, module registration and the
// message filter that the absent native part kept are not present here, so those calls change nothing.
using System.Threading;
using ATL;

internal unsafe partial class ModuleGlobals
{
    internal static _GUID GUID_NULL;
    internal static _GUID ala;
    internal static _GUID aky;
    internal static bool amb;
    internal static bool bek;
    internal static bool bel;
    internal static bool ModuleInitialized;
    internal static AFX_MODULE_STATE* ModuleState;

    /// <summary>
    /// Both overloads pass only the dispatch pointer, dispid, flags, result type and result pointer
    /// to Crt.DispatchInvoke. The arguments value is not passed on, whether it is given as a long
    /// or as a pointer.
    /// </summary>
    internal static int _com_dispatch_raw_method(IDispatch* dispatch, int dispid, int flags, int variantType, void* result, long arguments) => Crt.DispatchInvoke(dispatch, dispid, flags, variantType, result);
    internal static int _com_dispatch_raw_method(IDispatch* dispatch, int dispid, int flags, int variantType, void* result, void* arguments) => Crt.DispatchInvoke(dispatch, dispid, flags, variantType, result);
    internal static void _com_issue_error(int hr) => Crt.IssueError(hr);
    internal static void AfxThrowOleException(int hr) => Crt.IssueError(hr);
    internal static void AfxThrowMemoryException() => throw new System.OutOfMemoryException();
    /// <summary>
    /// delete and free both end in Crt.Delete, so either name releases a block in the same way.
    /// </summary>
    internal static void delete(void* pointer) => Crt.Delete(pointer);
    internal static void free(void* pointer) => Crt.Delete(pointer);
    internal static void* @new(ulong size) => Crt.New(size);
    /// <summary>
    /// Buffer.MemoryCopy takes the source before the destination, which is the reverse of memmove.
    /// It copies overlapping ranges as memmove does, and the destination pointer is returned just
    /// as memmove returns it.
    /// </summary>
    internal static void* memmove(void* destination, void* source, ulong count) { System.Buffer.MemoryCopy(source, destination, (long)count, (long)count); return destination; }
    internal static int lstrlenW(char* text) => Crt.WideLength(text);
    /// <summary>
    /// The first pointer-sized field of the left operand is read as a pointer to a null-terminated
    /// wide string.
    /// </summary>
    internal static int CompareWideString(ElementPointer* left, char* right) => Crt.WideCompare(*(char**)left, right);
    internal static char* kow(FrameZone* text) => *(char**)text;
    internal static char* GetStringBuffer(FrameZone* text) => *(char**)text;
    /// <summary>
    /// Only the leading 16-bit type field is set to zero (VT_EMPTY). Any string or interface the
    /// variant held is left as it is, and 0 is always returned.
    /// </summary>
    internal static int VariantClear(tagVARIANT* variant) { *(ushort*)variant = 0; return 0; }
    internal static void VariantInit(tagVARIANT* variant) => *(ushort*)variant = 0;
    internal static void SysFreeString(char* text) => System.Runtime.InteropServices.Marshal.FreeBSTR((System.IntPtr)text);
    /// <summary>
    /// The copy is byte for byte. A string or interface pointer in the source therefore ends up in
    /// both variants, with no new allocation and no change to any reference count.
    /// </summary>
    internal static int CopyVariant(DispatchPointer* destination, _variant_t* source) { *(tagVARIANT*)destination = *(tagVARIANT*)source; return 0; }
    internal static uint GetLastError() => (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();
    /// <summary>
    /// The name must end in '\0'. An unset variable gives 0. If size can't hold the value plus its
    /// terminating null, the buffer is left untouched and the size needed, counting the null, is
    /// returned. Otherwise the value is copied and its length without the null is returned. For the
    /// value "abc", size 3 gives 4, while size 4 writes a, b, c and \0 and gives 3.
    /// </summary>
    internal static uint GetEnvironmentVariableW(char* name, char* buffer, uint size)
    {
        string value = System.Environment.GetEnvironmentVariable(new string(name));
        if (value == null)
            return 0;
        if (value.Length >= size)
            return (uint)value.Length + 1;
        for (int i = 0; i < value.Length; i++)
            buffer[i] = value[i];
        buffer[value.Length] = '\0';
        return (uint)value.Length;
    }
    internal static int OleInitialize(void* reserved) => 0;
    internal static int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* section, uint spinCount) => 1;
    /// <summary>
    /// Every section shares one lock, the Type object of _RTL_CRITICAL_SECTION, so the section
    /// pointer is ignored and holding any section blocks all the others. The owning thread may
    /// enter again, but calling Leave from another thread makes Monitor.Exit throw.
    /// </summary>
    internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* section) => Monitor.Enter(typeof(_RTL_CRITICAL_SECTION));
    internal static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section) => Monitor.Exit(typeof(_RTL_CRITICAL_SECTION));
    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section) { }
    /// <summary>
    /// The module state is one static pointer for the whole process, not one per thread, so a state
    /// set on one thread is what every thread then gets.
    /// </summary>
    internal static AFX_MODULE_STATE* AfxGetModuleState() => ModuleState;
    internal static void AfxSetModuleState(AFX_MODULE_STATE* state) => ModuleState = state;
    internal static IAtlStringMgr* AfxGetStringManager() => null;
    /// <summary>
    /// Each call adds its own ProcessExit handler, so registering a handler twice runs it twice.
    /// Handlers run in the order they were added, which is the reverse of C atexit.
    /// </summary>
    internal static void _atexit_m(delegate*<void> handler) => System.AppDomain.CurrentDomain.ProcessExit += (sender, e) => handler();
    internal static void glu() { }
    internal static void glz() { }
    internal static void gmb() { }
    internal static bool gqw() => false;
    internal static void gqx() { }
    internal static void ggj(CAtlModule* module) { }
    internal static int ghk(CAtlModule* module, ulong resourceId, int register, _ATL_REGMAP_ENTRY* entries) => 0;
    internal static int ghl(CAtlModule* module, char* resource, int register, _ATL_REGMAP_ENTRY* entries) => 0;
    internal static int ghn(CComModule* module, _ATL_OBJMAP_ENTRY30* objects, HINSTANCE__* instance, _GUID* libraryId) => 0;
    internal static void ghp(CAtlModule* module) { }
    internal static void ghq(CComModule* module) { }
    internal static void hoq(std.ResourcePool* pool) { }
    internal static void ReleaseLocaleFacet(std.locale.facet* facet) { }
    internal static void kon(long locale) { }
    internal static void kot(COleMessageFilter* filter) { }
    internal static void kpd(std.exception* exception) { }
    internal static void ksq(AHL* data) { }
    internal static void kuo(void* pointer) => Crt.Delete(pointer);
    internal static void izj(HiddenLineData* data) { }
    internal static void jab(BodyData* data) { }
    internal static void jff(WaitHandle* text) { }
    internal static void jup(NodeHandle* node) { }
    internal static void* jsn(WaitHandle* map, BODY** key) => null;
    internal static void ApplyPartAppearance(Inventor.PartComponentDefinition* definition) { }
}
