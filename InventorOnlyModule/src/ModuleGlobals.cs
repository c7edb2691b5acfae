/*
 * Collects thin static helpers that the module's unmanaged COM and MFC code calls through raw
 * pointers. They cover zeroing, exposing and reading 8-byte pointer slots; reference-count and
 * critical-section wrappers; BSTR and VARIANT cleanup; MFC module-state capture and restore;
 * DllMain handling; and late-bound property getters on Inventor objects. The Inventor getters each
 * go through _com_dispatch_raw_method and write into a caller-supplied out slot. So a typical
 * sequence zeroes a holder slot, passes its address from an As...Pointer helper to a getter, then
 * reads it back with a Read... helper. Static fields such as ModuleInitialized, ModuleState, bek,
 * bel, amb, ala and aky are read and written through small accessors here.
 */
using System.Runtime.InteropServices;

internal partial class ModuleGlobals
{
    // Methods
    internal static unsafe ATL.RefCount* ZeroInt(ATL.RefCount* c)
    {
        *(int*)c = 0;
        return c;
    }

    internal static unsafe int GetFileAccessEvents(Inventor.InventorServerObject* c, Inventor.FileAccessEventsObject** _result)
    {
        // Performs a late-bound property get: flag 2 is DISPATCH_PROPERTYGET, return type 9 is
        // VT_DISPATCH, and the trailing 0 means no argument-type string, so no arguments are sent.
        // The HRESULT comes back as is, and the interface pointer is written into *_result, which
        // pairs with the PackedLong63 slot helpers below.
        return _com_dispatch_raw_method((IDispatch*)c, 50331924, 2, 9, _result, 0L);
    }

    internal static unsafe int GetTypeInfoCount(ATL.TypeInfoProvider* c, uint* pctinfo)
    {
        // A null out pointer is rejected before any write; otherwise the count is set to exactly 1
        // and S_OK is returned.
        if (pctinfo == null)
            return -2147467261; // E_POINTER
        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.LongHandle* ZeroLong(ATL.LongHandle* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe Inventor.FileAccessEventsObject* ReadPointer(ATL.PackedLong63* c)
    {
        // Reads back the pointer that GetFileAccessEvents wrote through AsPointerPointer; it is
        // null if the slot was zeroed by ZeroPointer and nothing has written into it since.
        return *(Inventor.FileAccessEventsObject**)c;
    }

    internal static unsafe Inventor.FileAccessEventsObject** AsPointerPointer(ATL.PackedLong63* c)
    {
        // Reinterprets the slot itself as an out-parameter address, so a getter writes straight
        // into the 8-byte field and ReadPointer sees the same value.
        return (Inventor.FileAccessEventsObject**)c;
    }

    internal static unsafe ATL.PackedLong63* ZeroPointer(ATL.PackedLong63* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static void ResetFirstGuid()
    {
        // Sets ala to GUID_NULL; ResetSecondGuid does the same for aky.
        ala = GUID_NULL;
    }

    internal static void ResetSecondGuid()
    {
        aky = GUID_NULL;
    }

    internal static unsafe int NoopAddRef(ATL.CComObjectRootBase* c)
    {
        // Returns 0 and changes no count; NoopRelease and NoopCount behave the same, so no
        // reference count moves through these entry points.
        return 0;
    }

    internal static unsafe int NoopRelease(ATL.CComObjectRootBase* c)
    {
        return 0;
    }

    internal static unsafe int NoopCount(ATL.RefCount* c)
    {
        return 0;
    }

    internal static unsafe void NoopBind(ATL.CComObjectRootBase* c, void* e)
    {
    }

    internal static unsafe int ClearVariantResult(ATL.CComVariant* c)
    {
        // Returns VariantClear's HRESULT, while ClearVariantValue discards it; either one releases
        // what the variant holds, such as a string or interface read by GetPropertyValue.
        return VariantClear((tagVARIANT*)c);
    }

    internal static unsafe void ClearVariantValue(ATL.CComVariant* c)
    {
        VariantClear((tagVARIANT*)c);
    }

    internal static unsafe ATL.CComVariant* InitVariant(ATL.CComVariant* c)
    {
        // VariantInit sets the type to empty without freeing anything, so running it on a variant
        // that still owns a value drops that value unreleased; use it on fresh storage before any
        // clear.
        VariantInit((tagVARIANT*)c);
        return c;
    }

    internal static unsafe void NoopFinalConstruct(ATL.CComObjectRootBase* c)
    {
    }

    internal static unsafe int ocslen(char* x)
    {
        // lstrlenW counts UTF-16 code units up to, but not including, the terminating null, so
        // "abc" gives 3.
        return lstrlenW(x);
    }

    internal static void ThrowOnHResult(int hr)
    {
        // E_OUTOFMEMORY goes to AfxThrowMemoryException, which throws, so the OLE path is reached
        // only for other codes. No success test is made here, so any hr passed in, 0 included,
        // ends in an exception.
        if (hr == -2147024882) // E_OUTOFMEMORY
            AfxThrowMemoryException();
        AfxThrowOleException(hr);
    }

    internal static unsafe int LeaveSection(ATL.CComCriticalSection* c)
    {
        // LeaveCriticalSection reports nothing, so 0 is returned; each call has to follow an
        // EnterSection on the same thread for the same section.
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)c);
        return 0;
    }

    internal static unsafe int EnterSection(ATL.CComCriticalSection* c)
    {
        // Blocks until the calling thread owns the section and then returns 0; a thread that
        // already owns it may enter again and must leave once per entry.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)c);
        return 0;
    }

    internal static unsafe char* ToOleString(char* lp, uint size)
    {
        // Returns the input pointer unchanged and ignores size; T2COLE_EX behaves the same way.
        return lp;
    }

    internal static unsafe ATL.PackedLong30* ZeroTypeInfo(ATL.PackedLong30* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.TypeLibPtr* ZeroTypeLib(ATL.TypeLibPtr* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ITypeInfo** AsTypeInfoPointer(ATL.PackedLong30* c)
    {
        return (ITypeInfo**)c;
    }

    internal static unsafe ATL.PackedLong29* ZeroTypeInfo2(ATL.PackedLong29* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.TypeCompPtr* ZeroTypeComp(ATL.TypeCompPtr* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.TypeInfoOwner* ReadTypeInfoField(ATL.PackedLong30* c)
    {
        // Reads the same 8-byte slot as ReadTypeInfo, only typed as TypeInfoOwner*, so both views
        // see one pointer value.
        return *(ATL.TypeInfoOwner**)c;
    }

    internal static unsafe ITypeInfo2** AsTypeInfo2Pointer(ATL.PackedLong29* c)
    {
        return (ITypeInfo2**)c;
    }

    internal static unsafe ATL.PackedLong35* ZeroUnknown(ATL.PackedLong35* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.DispatchPtr* ZeroDispatchHolder(ATL.DispatchPtr* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe IUnknown** AsUnknownPointer(ATL.PackedLong35* c)
    {
        // Same zero, address and read pattern as the type-info slots, here for an IUnknown
        // pointer.
        return (IUnknown**)c;
    }

    internal static unsafe IUnknown* ReadUnknown(ATL.PackedLong35* c)
    {
        return *(IUnknown**)c;
    }

    internal static unsafe ITypeInfo2* ReadTypeInfo2(ATL.PackedLong29* c)
    {
        return *(ITypeInfo2**)c;
    }

    internal static unsafe ITypeInfo* ReadTypeInfo(ATL.PackedLong30* c)
    {
        return *(ITypeInfo**)c;
    }

    internal static unsafe ITypeInfo* DetachTypeInfo(ATL.PackedLong30* c)
    {
        // Hands ownership to the caller: the pointer is returned and the slot is zeroed, so later
        // cleanup of the slot sees null instead of the detached type info.
        ITypeInfo* typeInfo = *(ITypeInfo**)c;
        *(long*)c = 0L;
        return typeInfo;
    }

    internal static unsafe void FreeDispIdString(ATL.CComTypeInfoHolder.stringdispid* c)
    {
        // Frees the string kept in the entry's first field; SysFreeString does nothing for a null
        // pointer, so an entry whose name was never set can still be passed here.
        SysFreeString(*(char**)c);
    }

    internal static unsafe ATL.ComBstr* ZeroBstr(ATL.ComBstr* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe void FreeBstr(ATL.ComBstr* c)
    {
        // Leaves the slot holding the freed pointer; zero it with ZeroBstr before any further
        // ReadBstr or FreeBstr on the same slot.
        SysFreeString(*(char**)c);
    }

    internal static unsafe char** AsBstrPointer(ATL.ComBstr* c)
    {
        // Exposes the slot as a BSTR out parameter, matching the char** results of string getters
        // such as GetDocumentName.
        return (char**)c;
    }

    internal static unsafe char* DetachBstr(ATL.ComBstr* c)
    {
        // Like DetachTypeInfo, returns the string and zeroes the slot, so the caller now owns the
        // BSTR and must free it.
        char* bstr = *(char**)c;
        *(long*)c = 0L;
        return bstr;
    }

    internal static unsafe char* ReadBstr(ATL.ComBstr* c)
    {
        return *(char**)c;
    }

    internal static unsafe ATL.CComObjectRootBase* ZeroRootCount(ATL.CComObjectRootBase* c)
    {
        *(int*)c = 0;
        return c;
    }

    internal static unsafe void NoopRootInit(ATL.CComObjectRootBase* c)
    {
    }

    internal static unsafe void NoopIntInit(ATL.RefCount* c)
    {
    }

    internal static int HRESULT_FROM_WIN32(uint x)
    {
        // Values that are zero or negative as int pass through unchanged, so ERROR_SUCCESS and
        // existing HRESULTs survive. A positive code keeps its low 16 bits and gains the failure
        // bit and Win32 facility: 5 becomes 0x80070005, and 0x12345 keeps only 0x2345, becoming
        // 0x80072345.
        if ((int)x <= 0)
            return (int)x;
        return (int)(x & 0xFFFFu | 0x80070000u);
    }

    internal static unsafe int InitSection(ATL.CComCriticalSection* c)
    {
        int hr = 0;
        // A spin count of 0 makes waiting threads block without spinning. On failure the Win32
        // error from GetLastError is converted through HRESULT_FROM_WIN32; on success hr stays 0.
        if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)c, 0u) == 0)
            hr = HRESULT_FROM_WIN32(GetLastError());
        return hr;
    }

    internal static void NoopModuleInit()
    {
    }

    internal static unsafe ATL.ModuleHolder* InitModule(ATL.ModuleHolder* c)
    {
        // Forwards the holder as a CAtlModule to ggj and returns the same pointer; TermModuleRef
        // later passes the same holder to ghp.
        ggj((ATL.CAtlModule*)c);
        return c;
    }

    internal static unsafe void NoopSectionInit(ATL.CComCriticalSection* c)
    {
    }

    internal static unsafe void NoopModuleStruct(ATL._ATL_MODULE70* c)
    {
    }

    internal static unsafe void TermModule(ATL.CAtlModule* c)
    {
        ghp(c);
    }

    internal static unsafe void TermModuleRef(ATL.ModuleHolder* c)
    {
        ghp((ATL.CAtlModule*)c);
    }

    internal static unsafe int RegisterResourceById(ATL.CComModule* c, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        // The resource ID is narrowed to 16 bits before being widened, so 0x10065 is sent as 0x65;
        // any ID above 65535 loses its high bits.
        return ghk((ATL.CAtlModule*)c, (ulong)(ushort)nResID, bRegister, pMapEntries);
    }

    internal static uint GetRegistryFlags()
    {
        return 3u;
    }

    internal static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.cy* ZeroAllocaBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.cy* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe void FreeMemory(void* p)
    {
        // Uses free, so only memory from the C allocator belongs here; memory from
        // AllocateMemory's new goes back through DeleteMemory instead.
        free(p);
    }

    internal static unsafe char* T2COLE_EX(char* lp, uint size)
    {
        return lp;
    }

    internal static unsafe ATL.PackedLong26* ZeroRegistrar(ATL.PackedLong26* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.RegistrarHolder* ZeroRegistrarHolder(ATL.RegistrarHolder* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe IRegistrar** AsRegistrarPointer(ATL.PackedLong26* c)
    {
        // The registrar slot follows the same pattern: ZeroRegistrar clears it, this address
        // receives an IRegistrar pointer, and ReadRegistrar or ReadRegistrarHolder read that one
        // stored value under two types.
        return (IRegistrar**)c;
    }

    internal static unsafe ATL.RegistrarRef* ReadRegistrarHolder(ATL.PackedLong26* c)
    {
        return *(ATL.RegistrarRef**)c;
    }

    internal static unsafe IRegistrar* ReadRegistrar(ATL.PackedLong26* c)
    {
        return *(IRegistrar**)c;
    }

    internal static unsafe int RegisterResourceByName(ATL.CComModule* c, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        // Name-based counterpart of RegisterResourceById; the name pointer goes to ghl as is,
        // without the 16-bit narrowing used for IDs.
        return ghl((ATL.CAtlModule*)c, lpszRes, bRegister, pMapEntries);
    }

    internal static unsafe int UnregisterResourceById(ATL.CComModule* c, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return -2147467259; // E_FAIL
    }

    internal static unsafe int UnregisterResourceByName(ATL.CComModule* c, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return -2147467259; // E_FAIL
    }

    internal static unsafe int DestroySection(ATL.CComCriticalSection* c)
    {
        // Should run only on a section set up by InitSection and after the last LeaveSection;
        // DeleteCriticalSection reports nothing, so 0 is returned.
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)c);
        return 0;
    }

    internal static unsafe int HandleDllMain(ATL.CComModule* c, HINSTANCE__* hInstance, uint dwReason, void* reserved, ATL._ATL_OBJMAP_ENTRY30* pObjMap, _GUID* pLibID)
    {
        // Reason 1 is process attach and 0 is process detach; any other reason, such as a thread
        // notification, skips both branches and returns 1.
        if (dwReason == 1u)
        {
            // When amb is set, the attach returns 0 at once, without calling ghn.
            if (amb)
                return 0;
            // A negative HRESULT from ghn counts as failure: ghq runs before 0 is returned, the
            // same call the detach branch makes.
            if (ghn(c, pObjMap, hInstance, pLibID) < 0)
            {
                ghq(c);
                return 0;
            }
        }
        else if (dwReason == 0u)
        {
            ghq(c);
        }
        return 1;
    }

    internal static unsafe uint DecrementInt(int* p)
    {
        *p = *p - 1;
        // The new value is returned as uint, so decrementing from 0 stores -1 and returns
        // 4294967295.
        return (uint)*p;
    }

    internal static unsafe uint DecrementRefCount(ATL.RefCount* c)
    {
        *(int*)c = *(int*)c - 1;
        // Returns the count after the change; a count of 1 gives 0 here, the usual sign that the
        // last reference is gone.
        return (uint)*(int*)c;
    }

    internal static unsafe uint IncrementInt(int* p)
    {
        *p = *p + 1;
        return (uint)*p;
    }

    internal static unsafe uint IncrementRefCount(ATL.RefCount* c)
    {
        *(int*)c = *(int*)c + 1;
        // Returns the count after the increment, so a fresh count of 0 gives 1.
        return (uint)*(int*)c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullTranslator(Autodesk.Catalyst.Novastar.Toolkits.CommonModule.ITranslatorMethod* c)
    {
        return false;
    }

    internal static unsafe InventorServerInterfaceHelper* ClearHelperFlag(InventorServerInterfaceHelper* c)
    {
        *(byte*)c = 0;
        return c;
    }

    internal static unsafe void ReleaseHelperIfSet(InventorServerInterfaceHelper* c)
    {
        // gqx runs only when SetHelperFromState recorded a true result from gqw, so one gqx
        // follows each gqw that returned true.
        if (*(byte*)c != 0)
            gqx();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetHelperFromState(InventorServerInterfaceHelper* c)
    {
        // The result of gqw is both stored as a 0 or 1 byte and returned, so the caller can branch
        // on it while ReleaseHelperIfSet later reads the same flag.
        bool isSet = gqw();
        *(byte*)c = (byte)(isSet ? 1 : 0);
        return isSet;
    }

    internal static unsafe std.locale* AssignLocale(std.locale* c, std.locale* _Right)
    {
        // Copies the 8-byte implementation pointer from _Right into c and then passes that same
        // value to kon.
        long impl = *(long*)_Right;
        *(long*)c = impl;
        kon(impl);
        return c;
    }

    internal static unsafe void DisposeSystemError(std.system_error* c)
    {
        // Each of the three std exception Dispose helpers casts to std.exception* and calls kpd,
        // which relies on the std.exception part sitting at the start of each object.
        kpd((std.exception*)c);
    }

    internal static unsafe void DisposeIosFailure(std.ios_base.failure* c)
    {
        kpd((std.exception*)c);
    }

    internal static unsafe int PreFilterMessage(CMyMessageFilter* c, tagMSG* pMsg)
    {
        return 0;
    }

    internal static unsafe void ReleaseMessageFilter(CMyMessageFilter* c)
    {
        // Casts to the COleMessageFilter base before calling kot, so the base part has to sit at
        // the start of CMyMessageFilter.
        kot((COleMessageFilter*)c);
    }

    internal static unsafe IDispatch** AsDispatchPointer(ATL.PackedLong21* c)
    {
        return (IDispatch**)c;
    }

    internal static unsafe ATL.PointerRef* ReadStoredPointer(ATL.PackedLong54* c)
    {
        return *(ATL.PointerRef**)c;
    }

    internal static unsafe ATL.SlotHolder* ZeroSlot(ATL.SlotHolder* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe IPicture** AsPicturePointer(ATL.PackedLong25* c)
    {
        return (IPicture**)c;
    }

    internal static unsafe ATL.PictureRef* ReadPicture(ATL.PackedLong25* c)
    {
        return *(ATL.PictureRef**)c;
    }

    /// <summary>
    /// True only when CompareWideString returns 0 for str1 against the buffer from kow.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualStrings(ATL.ElementPointer* str1, ATL.ElementPointer* str2)
    {
        return CompareWideString(str1, kow((ATL.FrameZone*)str2)) == 0;
    }

    /// <summary>
    /// True when CompareWideString returns a nonzero result, which is the opposite of EqualStrings for the same
    /// inputs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareStringsEqual(ATL.ElementPointer* str1, ATL.ElementPointer* str2)
    {
        return CompareWideString(str1, kow((ATL.FrameZone*)str2)) != 0;
    }

    internal static unsafe std.SizeLimits* AssignStringView(std.SizeLimits* c, std.SizeLimits* e)
    {
        return c;
    }

    internal static unsafe std.TaskQueue* ConstructFromAllocator(std.TaskQueue* c, std.fs* _Al)
    {
        return c;
    }

    internal static unsafe void NoopFwDispose(std.TaskQueue* c)
    {
    }

    internal static unsafe std.fs* ReturnAllocator(std.fs* c)
    {
        return c;
    }

    internal static unsafe std.fs* AssignAllocator(std.fs* c, std.fs* e)
    {
        return c;
    }

    internal static unsafe ATL.HandleHolder* ZeroEn(ATL.HandleHolder* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.PackedLong25* ZeroPicture(ATL.PackedLong25* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe void DeallocateChars(std.fs* c, char* _Ptr, ulong count)
    {
        // The count is ignored, and the buffer is released with delete, so it has to come from the
        // matching new, as AllocateMemory uses.
        delete(_Ptr);
    }

    internal static unsafe ATL.PackedLong54* ZeroStored(ATL.PackedLong54* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ulong MaxSizeEl(std.el* c)
    {
        return 9223372036854775806ul;
    }

    internal static unsafe ulong MaxSizeAllocator(std.fs* c)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe void DumpObject(CObject* c, CDumpContext* dc)
    {
    }

    internal static unsafe void NoopObjectInit(CObject* c)
    {
    }

    internal static unsafe void SerializeObject(CObject* c, CArchive* ar)
    {
    }

    internal static unsafe void AssignChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualChars(char* _Left, char* _Right)
    {
        return *_Left == *_Right;
    }

    internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
    {
        // Counts are in UTF-16 characters and are doubled into bytes, so moving 10 characters
        // moves 20 bytes; memmove copes with overlapping ranges, so text can shift within one
        // buffer. MoveChars does the same.
        return (char*)memmove(_S1, _S2, _N * 2ul);
    }

    internal static unsafe char* MoveChars(char* _First1, char* _First2, ulong _Count)
    {
        return (char*)memmove(_First1, _First2, _Count * 2ul);
    }

    internal static unsafe IDispatch* ReadDispatch(ATL.PackedLong21* c)
    {
        return *(IDispatch**)c;
    }

    internal static unsafe ATL.PackedLong21* ZeroDispatch(ATL.PackedLong21* c)
    {
        *(long*)c = 0L;
        return c;
    }

    internal static unsafe ATL.HandleHolder2* ZeroEo(ATL.HandleHolder2* c)
    {
        *(long*)c = 0L;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(ATL.ComBstr* c)
    {
        // Tests only for a null pointer; a non-null BSTR of length zero counts as not empty here.
        return *(long*)c == 0L;
    }

    internal static unsafe void RestoreModuleState(ModuleStateHelper* c)
    {
        // Restore and Switch both pass the pointer saved by CaptureModuleState back to
        // AfxSetModuleState, so CaptureModuleState has to run first on the same helper.
        AfxSetModuleState(*(AFX_MODULE_STATE**)c);
    }

    internal static unsafe void SwitchModuleState(ModuleStateHelper* c)
    {
        AfxSetModuleState(*(AFX_MODULE_STATE**)c);
    }

    internal static unsafe ModuleStateHelper* CaptureModuleState(ModuleStateHelper* c)
    {
        *(AFX_MODULE_STATE**)c = AfxGetModuleState();
        return c;
    }

    internal static unsafe void DeleteMemory(void* p)
    {
        delete(p);
    }

    internal static unsafe void* AllocateMemory(ulong nSize)
    {
        return @new(nSize);
    }

    internal static unsafe ATL.IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }

    internal static unsafe uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        // The result follows GetEnvironmentVariableW: the characters copied, without the null, on
        // success; the size needed, including the null, when nSize is too small; and 0 when the
        // variable is missing or the call fails.
        return GetEnvironmentVariableW(lpName, lpBuffer, nSize);
    }

    internal static unsafe void DisposeRuntimeError(std.runtime_error* c)
    {
        kpd((std.exception*)c);
    }

    internal static unsafe int OnBeforeFileAccess(IUtilFileAccessEventsHandler* c, char* RelativeFileName, char* LibraryName, tagSAFEARRAY* pCustomLogicalName, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap* pContext, char** pFullFileName, Inventor.HandlingCodeEnum* pHandlingCode)
    {
        // Returns E_NOTIMPL without writing pFullFileName or pHandlingCode, so both keep whatever
        // the caller put there; OnAfterFileAccess does the same.
        return -2147467263; // E_NOTIMPL
    }

    internal static unsafe int OnAfterFileAccess(IUtilFileAccessEventsHandler* c, char* RelativeFileName, char* LibraryName, tagSAFEARRAY* pCustomLogicalName, char* FullFileName, Inventor.Document* pDocumentObject, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap* pContext, Inventor.HandlingCodeEnum* pHandlingCode)
    {
        return -2147467263; // E_NOTIMPL
    }

    internal static unsafe void RegisterExitHandler()
    {
        // Queues glu through _atexit_m to run during process exit; the second and third
        // registrations add glz and gmb the same way.
        _atexit_m(&glu);
    }

    internal static unsafe void RegisterSecondExitHandler()
    {
        _atexit_m(&glz);
    }

    internal static unsafe void RegisterThirdExitHandler()
    {
        _atexit_m(&gmb);
    }

    internal static unsafe CCOMEnvironmentMgr* InitializeOle(CCOMEnvironmentMgr* c)
    {
        // c is returned whatever OleInitialize reports.
        OleInitialize(null);
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsModuleInitialized()
    {
        return ModuleInitialized;
    }

    internal static void ClearModuleInitialized()
    {
        ModuleInitialized = false;
    }

    internal static unsafe void SetModuleState(AFX_MODULE_STATE* pModuleState)
    {
        ModuleState = pModuleState;
    }

    internal static unsafe void DisposeKw(std.kw* c)
    {
        hoq((std.ResourcePool*)c);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetBekFlag()
    {
        return bek;
    }

    internal static void SetBekFlag([MarshalAs(UnmanagedType.U1)] bool value)
    {
        bek = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsBelSet()
    {
        return bel;
    }

    internal static unsafe int GetObjectType(Inventor.ComponentDefinition* c, Inventor.ObjectTypeEnum* _result)
    {
        // Return type 3 is VT_I4, so the enum arrives as a 32-bit integer.
        return _com_dispatch_raw_method((IDispatch*)c, 2130706435, 2, 3, _result, 0L);
    }

    internal static unsafe int GetSurfaceBodies(Inventor.ComponentDefinition* c, Inventor.SurfaceBodies** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113265, 2, 9, _result, 0L);
    }

    internal static unsafe int GetComponentOccurrences(Inventor.ComponentDefinition* c, Inventor.ComponentOccurrences** _result)
    {
        // Uses the same dispatch ID as GetAssemblyOccurrences; only the declared interface type of
        // the object differs.
        return _com_dispatch_raw_method((IDispatch*)c, 67113268, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDefinitionObject(Inventor.ComponentDefinition* c, IDispatch** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113270, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDefinitionName(Inventor.ComponentDefinition* c, char** _result)
    {
        // Return type 8 is VT_BSTR. The caller owns the string written to *_result and releases it
        // with SysFreeString, for example through a ComBstr slot and FreeBstr.
        return _com_dispatch_raw_method((IDispatch*)c, 67113281, 2, 8, _result, 0L);
    }

    internal static unsafe int GetSurfaceBodiesCount(Inventor.SurfaceBodies* c, int* _result)
    {
        // Shares dispatch ID 2130706438 with the other count getters here, each applied to a
        // different collection.
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetFaceCount(Inventor.Faces* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetPartFeature(Inventor.Face* c, Inventor.PartFeature** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67119421, 2, 9, _result, 0L);
    }

    internal static unsafe int GetFaceObject(Inventor.Face* c, IDispatch** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67119422, 2, 9, _result, 0L);
    }

    internal static unsafe int GetFaces(Inventor.PartFeature* c, Inventor.Faces** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 83886854, 2, 9, _result, 0L);
    }

    internal static unsafe int GetRenderStyleName(Inventor.RenderStyle* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50359309, 2, 8, _result, 0L);
    }

    internal static unsafe int GetRenderStyleDescription(Inventor.RenderStyle* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50359312, 2, 8, _result, 0L);
    }

    internal static unsafe int GetRenderStyleComment(Inventor.RenderStyle* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50359314, 2, 8, _result, 0L);
    }

    internal static unsafe int GetRenderStyleFlags(Inventor.RenderStyle* c, short* _result)
    {
        // Return type 11 is VT_BOOL, so the short holds -1 for true and 0 for false.
        return _com_dispatch_raw_method((IDispatch*)c, 50359317, 2, 11, _result, 0L);
    }

    internal static unsafe int GetRenderStyleId(Inventor.RenderStyle* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50359324, 2, 8, _result, 0L);
    }

    internal static unsafe int GetRenderStyleSource(Inventor.RenderStyle* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50359330, 2, 8, _result, 0L);
    }

    internal static unsafe int GetOccurrenceDefinition(Inventor.ComponentOccurrence* c, Inventor.ComponentDefinition** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113779, 2, 9, _result, 0L);
    }

    internal static unsafe int GetOccurrenceEnumerator(Inventor.ComponentOccurrence* c, Inventor.ComponentOccurrencesEnumerator** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113781, 2, 9, _result, 0L);
    }

    internal static unsafe int GetOccurrenceRenderStyle(Inventor.ComponentOccurrence* c, Inventor.RenderStyle** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113796, 2, 9, _result, 0L);
    }

    internal static unsafe int GetOccurrenceDocumentDescriptor(Inventor.ComponentOccurrence* c, Inventor.DocumentDescriptor** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113818, 2, 9, _result, 0L);
    }

    internal static unsafe int GetOccurrenceFlagsA(Inventor.ComponentOccurrence* c, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113828, 2, 11, _result, 0L);
    }

    internal static unsafe int GetOccurrenceFlagsB(Inventor.ComponentOccurrence* c, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113843, 2, 11, _result, 0L);
    }

    internal static unsafe int GetOccurrenceReferencedFile(Inventor.ComponentOccurrence* c, Inventor.ReferencedFileDescriptor** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113812, 2, 9, _result, 0L);
    }

    internal static unsafe int GetAssemblyOccurrences(Inventor.AssemblyComponentDefinition* c, Inventor.ComponentOccurrences** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67113268, 2, 9, _result, 0L);
    }

    internal static unsafe int GetRepresentationsManager(Inventor.AssemblyComponentDefinition* c, Inventor.RepresentationsManager** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 100663829, 2, 9, _result, 0L);
    }

    internal static unsafe int GetOccurrenceCount(Inventor.ComponentOccurrences* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetDocumentType(Inventor.Document* c, Inventor.DocumentTypeEnum* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332172, 2, 3, _result, 0L);
    }

    internal static unsafe int GetDocumentName(Inventor.Document* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332161, 2, 8, _result, 0L);
    }

    internal static unsafe int GetDocumentPath(Inventor.Document* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332237, 2, 8, _result, 0L);
    }

    internal static unsafe int GetDocumentDescriptors(Inventor.Document* c, Inventor.DocumentDescriptorsEnumerator** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332239, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDocumentDisplayName(Inventor.Document* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332162, 2, 8, _result, 0L);
    }

    internal static unsafe int GetDocumentFlag(Inventor.Document* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332182, 2, 3, _result, 0L);
    }

    internal static unsafe int GetPropertySets(Inventor.Document* c, Inventor.PropertySets** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332191, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDocumentSubject(Inventor.Document* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332263, 2, 8, _result, 0L);
    }

    internal static unsafe int GetReferenceKeyManager(Inventor.Document* c, Inventor.ReferenceKeyManager** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50332216, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDescriptorFullName(Inventor.DocumentDescriptor* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50407938, 2, 8, _result, 0L);
    }

    internal static unsafe int GetDescriptorDocument(Inventor.DocumentDescriptor* c, IDispatch** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50407939, 2, 9, _result, 0L);
    }

    internal static unsafe int GetPropertySetCount(Inventor.PropertySets* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetPropertySetName(Inventor.PropertySet* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50338562, 2, 8, _result, 0L);
    }

    internal static unsafe int GetPropertyCount(Inventor.PropertySet* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetPropertyName(Inventor.Property* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50339074, 2, 8, _result, 0L);
    }

    internal static unsafe int GetPropertyValue(Inventor.Property* c, tagVARIANT* _result)
    {
        // Return type 12 is VT_VARIANT: a whole variant is written to *_result, and whatever it
        // holds must later be released with ClearVariantResult or ClearVariantValue.
        return _com_dispatch_raw_method((IDispatch*)c, 50339075, 2, 12, _result, 0L);
    }

    internal static unsafe int GetDesignProjectName(Inventor.DesignProject* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50379015, 2, 8, _result, 0L);
    }

    internal static unsafe int GetProjectPaths(Inventor.DesignProject* c, Inventor.ProjectPaths** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50379024, 2, 9, _result, 0L);
    }

    internal static unsafe int GetProjectPathCount(Inventor.ProjectPaths* c, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 2130706438, 2, 3, _result, 0L);
    }

    internal static unsafe int GetProjectPathName(Inventor.ProjectPath* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50432257, 2, 8, _result, 0L);
    }

    internal static unsafe int GetProjectPathValue(Inventor.ProjectPath* c, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50432258, 2, 8, _result, 0L);
    }

    internal static unsafe int GetDesignProjects(Inventor.DesignProjectManager* c, Inventor.DesignProjects** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50401025, 2, 9, _result, 0L);
    }

    internal static unsafe int GetDesignProjectItem(Inventor.DesignProjectManager* c, Inventor.DesignProject** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 50401026, 2, 9, _result, 0L);
    }

    internal static unsafe int GetReferenceKeyFlag(Inventor.ReferenceKeyManager* c, int* _result)
    {
        // The only getter here that uses flag 1, DISPATCH_METHOD, so the member is invoked as a
        // method rather than read as a property; the result is still VT_I4.
        return _com_dispatch_raw_method((IDispatch*)c, 67128578, 1, 3, _result, 0L);
    }

    internal static unsafe int GetArcCenter(Inventor.Arc3d* c, Inventor.Point** _result)
    {
        // Under the COM out-parameter rule, the Point written to *_result is handed over with a
        // reference the caller must release; the other interface getters follow the same rule.
        return _com_dispatch_raw_method((IDispatch*)c, 67130115, 2, 9, _result, 0L);
    }

    internal static unsafe int GetArcNormal(Inventor.Arc3d* c, Inventor.UnitVector** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67130116, 2, 9, _result, 0L);
    }

    internal static unsafe int GetArcAxis(Inventor.Arc3d* c, Inventor.UnitVector** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67130117, 2, 9, _result, 0L);
    }

    internal static unsafe int GetArcRadius(Inventor.Arc3d* c, double* _result)
    {
        // Return type 5 is VT_R8, a double; every getter here that returns a double, for arcs and
        // ellipses alike, uses it.
        return _com_dispatch_raw_method((IDispatch*)c, 67130118, 2, 5, _result, 0L);
    }

    internal static unsafe int GetArcStartAngle(Inventor.Arc3d* c, double* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67130119, 2, 5, _result, 0L);
    }

    internal static unsafe int GetArcSweepAngle(Inventor.Arc3d* c, double* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67130120, 2, 5, _result, 0L);
    }

    internal static unsafe int GetLineStartPoint(Inventor.LineSegment* c, Inventor.Point** _result)
    {
        // Start and end points come from two separate dispatch calls, so each returned Point is a
        // separate reference to release.
        return _com_dispatch_raw_method((IDispatch*)c, 67129859, 2, 9, _result, 0L);
    }

    internal static unsafe int GetLineEndPoint(Inventor.LineSegment* c, Inventor.Point** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67129860, 2, 9, _result, 0L);
    }

    internal static unsafe int GetEllipseCenter(Inventor.EllipseFull* c, Inventor.Point** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67115827, 2, 9, _result, 0L);
    }

    internal static unsafe int GetEllipseNormal(Inventor.EllipseFull* c, Inventor.UnitVector** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67115828, 2, 9, _result, 0L);
    }

    internal static unsafe int GetEllipseMajorAxis(Inventor.EllipseFull* c, Inventor.Vector** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67115829, 2, 9, _result, 0L);
    }

    internal static unsafe int GetEllipseMajorRadius(Inventor.EllipseFull* c, double* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)c, 67115830, 2, 5, _result, 0L);
    }

    internal static unsafe int GetEllipticalArcCenter(Inventor.EllipticalArc* c, Inventor.Point** _result)
    {
        // Elliptical arcs follow the same property-get pattern as GetArcCenter, with the result
        // written into a caller-supplied Point slot.
        return _com_dispatch_raw_method((IDispatch*)c, 67130371, 2, 9, _result, 0L);
    }
}
