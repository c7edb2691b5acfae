internal partial class ModuleGlobals
{
	/// <summary>
	/// FixedAddressValueType keeps each static value-type field at one address for its whole
	/// lifetime, so native code can hold a pointer to it. The Progress.State fields below record
	/// how far initialization got. Each is put back to the enum's zero value by its matching Reset
	/// method.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State vtablesState;
	
	/// <summary>
	/// Only ResetIsDefaultDomain writes this field in this class, and it sets it to false.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool isDefaultDomain;
	
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State nativeState;
	
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State perProcessState;
	
	/// <summary>
	/// Latch for DomainUnload. The first Interlocked.Exchange there swaps in 1 and sees 0, so that
	/// caller runs the exit callbacks. Any later unload signal sees 1 and skips them.
	/// ResetIsUninitialized writes 0 again, which re-arms the latch for another pass.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int isUninitialized;
	
	/// <summary>
	/// DomainUnload does nothing at all while this is 0, so a domain that never set it runs no exit
	/// callbacks on unload. ResetIsInitialized writes 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int isInitialized;
	
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State perAppDomainState;
	
	/// <summary>
	/// Capacity of the app-domain exit table, in slots. _initatexit_app_domain sets it to 32, which
	/// matches its 256-byte buffer of 8-byte entries.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static System.UInt64 __exit_list_size_app_domain;
	
	/// <summary>
	/// Start of the app-domain exit table, held in EncodePointer form. It must go through
	/// DecodePointer before it is dereferenced.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	
	/// <summary>
	/// Next free slot of the app-domain table. _initatexit_app_domain copies the encoded begin
	/// value here, so the empty check compares two encoded values and needs no decoding.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	
	/// <summary>
	/// Number of AddLockRef calls not yet matched by RemoveLockRef. The first AddLockRef on a lock
	/// that does not exist resets it to 0 before counting. RemoveLockRef destroys the lock object
	/// when it returns to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int lockRefCount;
	
	/// <summary>
	/// Raw GCHandle pointer for the lock object. GetLockHandle turns it back into a GCHandle, or
	/// returns null while it is null. CreateLockObject clears it before SetLockObject runs.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* lockHandle;
	
	/// <summary>
	/// EncodePointer and DecodePointer are inverse Windows calls. Both exit-table begin pointers
	/// are stored encoded, so any code that walks those tables must decode the begin value before
	/// reading slots from it.
	/// </summary>
	[System.Runtime.InteropServices.DllImportAttribute("KERNEL32.dll", EntryPoint="DecodePointer")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	public unsafe static extern void* DecodePointer (void* Ptr);
	
	[System.Runtime.InteropServices.DllImportAttribute("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="_encoded_null")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	public unsafe static extern void* _encoded_null ();
	
	[System.Runtime.InteropServices.DllImportAttribute("KERNEL32.dll", EntryPoint="EncodePointer")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	public unsafe static extern void* EncodePointer (void* Ptr);
	
	/// <summary>
	/// There is no DllImport here. The Unmanaged and PreserveSig flags mark the body as native code
	/// inside this image, called with its signature as written. STAThread makes the entry point run
	/// in a single-threaded COM apartment.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	[System.STAThread()]
	internal extern static System.UInt32 wWinMainCRTStartup ();
	
	/// <summary>
	/// DeleteCriticalSection, InitializeCriticalSectionAndSpinCount, EnterCriticalSection and
	/// LeaveCriticalSection all work on the same _RTL_CRITICAL_SECTION. A section must be
	/// initialized before it is entered. Each Enter needs a matching Leave on the same thread, and
	/// all of that must finish before the section is deleted.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="DeleteCriticalSection", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void DeleteCriticalSection (_RTL_CRITICAL_SECTION* p0);
	
	/// <summary>
	/// The second argument is the spin count. A zero return means initialization failed, and
	/// GetLastError then reports why.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="InitializeCriticalSectionAndSpinCount", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 InitializeCriticalSectionAndSpinCount (_RTL_CRITICAL_SECTION* p0, System.UInt32 p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetLastError", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.UInt32 GetLastError ();
	
	/// <summary>
	/// The @ prefix lets the C# keyword new be used as a method name, and EntryPoint chooses the
	/// runtime export that is bound. Sizes are passed as 64-bit UInt64 values, here and in
	/// NewArray.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="new", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* @new (System.UInt64 p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="lstrlenW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 lstrlenW (System.Char* p0);
	
	/// <summary>
	/// Raises a native C++ exception for the object p0, described by the _s__ThrowInfo pointer.
	/// When it succeeds, control does not come back to the caller normally.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="_CxxThrowException", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void _CxxThrowException (void* p0, _s__ThrowInfo* p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="LeaveCriticalSection", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void LeaveCriticalSection (_RTL_CRITICAL_SECTION* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="EnterCriticalSection", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void EnterCriticalSection (_RTL_CRITICAL_SECTION* p0);
	
	/// <summary>
	/// Fills buffer p1 with the path of module p0, where p2 is the buffer size in characters.
	/// GetDirectoryLength below can then measure the directory part of such a path.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetModuleFileNameW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.UInt32 GetModuleFileNameW (HINSTANCE__* p0, System.Char* p1, System.UInt32 p2);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="free", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void free (void* p0);
	
	/// <summary>
	/// LoadTypeLib loads a type library from a path. LoadRegTypeLib finds one through the registry
	/// by GUID and version numbers. Both return an HRESULT and hand back the ITypeLib through the
	/// double pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="LoadTypeLib", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 LoadTypeLib (System.Char* p0, ITypeLib** p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="LoadRegTypeLib", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 LoadRegTypeLib (_GUID* p0, System.UInt16 p1, System.UInt16 p2, System.UInt32 p3, ITypeLib** p4);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlComQIPtrAssign", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static IUnknown* AtlComQIPtrAssign (IUnknown** p0, IUnknown* p1, _GUID* p2);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="delete", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void delete (void* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NewArray", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* NewArray (System.UInt64 p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="DeleteArray", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void DeleteArray (void* p0);
	
	/// <summary>
	/// SysFreeString releases a BSTR. FreeStringDispId and FreeComBstr pass it the first
	/// pointer-sized field of their structure. SysStringLen reports a BSTR's length in characters.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SysFreeString", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void SysFreeString (System.Char* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SysStringLen", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.UInt32 SysStringLen (System.Char* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__RTDynamicCast", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* __RTDynamicCast (void* p0, System.Int32 p1, void* p2, void* p3, System.Int32 p4);
	
	/// <summary>
	/// CreateErrorInfo gives a builder through ICreateErrorInfo, and SetErrorInfo publishes an
	/// IErrorInfo for the current thread. Both return HRESULTs.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CreateErrorInfo", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateErrorInfo (ICreateErrorInfo** p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SetErrorInfo", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 SetErrorInfo (System.UInt32 p0, IErrorInfo* p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__CxxUnregisterExceptionObject", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void __CxxUnregisterExceptionObject (void* p0, System.Int32 p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__CxxQueryExceptionSize", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.Int32 __CxxQueryExceptionSize ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__CxxDetectRethrow", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 __CxxDetectRethrow (void* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__CxxRegisterExceptionObject", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 __CxxRegisterExceptionObject (void* p0, void* p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__CxxExceptionFilter", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 __CxxExceptionFilter (void* p0, void* p1, System.Int32 p2, void* p3);
	
	/// <summary>
	/// Like wWinMainCRTStartup, this has no DllImport, and its native body lives in this image. The
	/// bool is marshaled as a single byte (U1).
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void SetProcessExiting ([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlInternalQueryInterface", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlInternalQueryInterface (void* p0, ATL._ATL_INTMAP_ENTRY* p1, _GUID* p2, void** p3);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlCreateRegistrar", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlCreateRegistrar (IRegistrar** p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlUpdateRegistryFromResourceD", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlUpdateRegistryFromResourceD (HINSTANCE__* p0, System.Char* p1, System.Int32 p2, ATL._ATL_REGMAP_ENTRY* p3, IRegistrar* p4);
	
	/// <summary>
	/// Takes the class GUID, an optional outer IUnknown, a context flag, the interface GUID and an
	/// out pointer that receives the interface. The result is an HRESULT.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CoCreateInstance", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CoCreateInstance (_GUID* p0, IUnknown* p1, System.UInt32 p2, _GUID* p3, void** p4);
	
	/// <summary>
	/// Blocks on a handle for up to p1 milliseconds. CreateEventW, SetEvent and CloseHandle create
	/// such a handle, signal it and release it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="WaitForSingleObject", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.UInt32 WaitForSingleObject (void* p0, System.UInt32 p1);
	
	/// <summary>
	/// Undoes AtlComModuleRegisterClassObjects for the same _ATL_COM_MODULE70.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlComModuleRevokeClassObjects", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlComModuleRevokeClassObjects (ATL._ATL_COM_MODULE70* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CloseHandle", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CloseHandle (void* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CreateEventW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* CreateEventW (_SECURITY_ATTRIBUTES* p0, System.Int32 p1, System.Int32 p2, System.Char* p3);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlRegisterClassCategoriesHelper", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlRegisterClassCategoriesHelper (_GUID* p0, ATL._ATL_CATMAP_ENTRY* p1, System.Int32 p2);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlLoadTypeLib", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlLoadTypeLib (HINSTANCE__* p0, System.Char* p1, System.Char** p2, ITypeLib** p3);
	
	/// <summary>
	/// CopyString wraps this call. p1 is the destination size and p3 the count to copy, both in
	/// characters, and the result is an errno-style code.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="wcsncpy_s", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 wcsncpy_s (System.Char* p0, System.UInt64 p1, System.Char* p2, System.UInt64 p3);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlGetPerUserRegistration", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlGetPerUserRegistration (System.Boolean* p0);
	
	/// <summary>
	/// GetMessageW, TranslateMessage and DispatchMessageW are the three calls of a thread message
	/// loop. GetMessageW returns 0 when it retrieves WM_QUIT and -1 on error, so a loop should
	/// continue only while the result is positive.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="DispatchMessageW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int64 DispatchMessageW (tagMSG* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="TranslateMessage", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 TranslateMessage (tagMSG* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetMessageW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 GetMessageW (tagMSG* p0, HWND__* p1, System.UInt32 p2, System.UInt32 p3);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="Sleep", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void Sleep (System.UInt32 p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlSetPerUserRegistration", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.Int32 AtlSetPerUserRegistration ([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CharUpperW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Char* CharUpperW (System.Char* p0);
	
	/// <summary>
	/// Returns a pointer to the next character. GetDirectoryLength, CompareWordNoCase and FindOneOf
	/// step through strings with it rather than with plain pointer increments.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CharNextW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Char* CharNextW (System.Char* p0);
	
	/// <summary>
	/// CoInitialize and CoUninitialize must be paired on the same thread. CoInitialize's single
	/// argument is reserved and is passed as null.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CoUninitialize", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void CoUninitialize ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CoInitialize", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CoInitialize (void* p0);
	
	/// <summary>
	/// Registers the class objects of the given _ATL_COM_MODULE70 using a context and flags value.
	/// AtlComModuleRevokeClassObjects reverses the registration.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlComModuleRegisterClassObjects", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 AtlComModuleRegisterClassObjects (ATL._ATL_COM_MODULE70* p0, System.UInt32 p1, System.UInt32 p2);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetCommandLineW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Char* GetCommandLineW ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetModuleHandleW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static HINSTANCE__* GetModuleHandleW (System.Char* p0);
	
	/// <summary>
	/// Queues a message to the thread whose id is p0. wParam and lParam are declared with 64-bit
	/// widths, and GetCurrentThreadId supplies such an id.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("user32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="PostThreadMessageW", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.Int32 PostThreadMessageW (System.UInt32 p0, System.UInt32 p1, System.UInt64 p2, System.Int64 p3);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SetEvent", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 SetEvent (void* p0);
	
	/// <summary>
	/// CoAddRefServerProcess and CoReleaseServerProcess raise and lower a process-wide COM server
	/// count and return the new value. ExeModuleLock uses the AddRef side.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CoReleaseServerProcess", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.UInt32 CoReleaseServerProcess ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CoAddRefServerProcess", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.UInt32 CoAddRefServerProcess ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("atl100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="AtlCallTermFunc", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void AtlCallTermFunc (ATL._ATL_MODULE70* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GetCurrentThreadId", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static System.UInt32 GetCurrentThreadId ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SafeArrayGetVartype", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 SafeArrayGetVartype (tagSAFEARRAY* p0, System.UInt16* p1);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="VariantInit", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void VariantInit (tagVARIANT* p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SafeArrayPutElement", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 SafeArrayPutElement (tagSAFEARRAY* p0, System.Int32* p1, void* p2);
	
	/// <summary>
	/// Takes an element VARTYPE, a dimension count and one bound per dimension. SafeArrayPutElement
	/// writes one element at the index array p1, and SafeArrayGetVartype reads back the element
	/// type.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("oleaut32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="SafeArrayCreate", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static tagSAFEARRAY* SafeArrayCreate (System.UInt16 p0, System.UInt32 p1, tagSAFEARRAYBOUND* p2);
	
	/// <summary>
	/// Wraps a global memory handle, such as one from GlobalAlloc, in an IStream. The second
	/// argument says whether releasing the stream also frees that handle.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("ole32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="CreateStreamOnHGlobal", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateStreamOnHGlobal (void* p0, System.Int32 p1, IStream** p2);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("kernel32", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="GlobalAlloc", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* GlobalAlloc (System.UInt32 p0, System.UInt64 p1);
	
	/// <summary>
	/// _getFiberPtrId and __security_init_cookie have no DllImport. The Unmanaged flag marks their
	/// bodies as native code inside this image.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void* _getFiberPtrId ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="_amsg_exit", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void _amsg_exit (System.Int32 p0);
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void __security_init_cookie ();
	
	/// <summary>
	/// Runs the C runtime's exit processing without ending the process. NativeExitCallback calls it
	/// only when nativeStartupOwned is set.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="_cexit", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void _cexit ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="terminate", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal extern static void terminate ();
	
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Runtime.InteropServices.DllImportAttribute("msvcr100", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="__FrameUnwindFilter", ExactSpelling=false, SetLastError=true)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 __FrameUnwindFilter (_EXCEPTION_POINTERS* p0);
	
	/// <summary>
	/// Registers or unregisters from the module's registry resource. A nonzero bRegister registers
	/// and zero unregisters. The other Update*Registry methods differ only in the resource id.
	/// </summary>
	internal unsafe static System.Int32 UpdateApplicationRegistry (System.Int32 bRegister)
	{
		// Every Update*Registry method passes the shared atlModule and a zero last argument. Only
		// the resource id varies: 106 here, then 107, 108, 114, 109, 112 and 110 in the methods
		// below.
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 106L, bRegister, 0L);
	}
	
	internal unsafe static System.Int32 UpdateDocumentRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 107L, bRegister, 0L);
	}
	
	internal unsafe static System.Char* GetApplicationDescription ()
	{
		// Returns null as the description, and every Get*Description in this class does the same.
		// Callers must therefore accept a null pointer.
		return null;
	}
	
	/// <summary>
	/// IDispatch::GetTypeInfoCount. A null out pointer returns E_POINTER. Otherwise it reports one
	/// type info and returns S_OK. Every *GetTypeInfoCount here follows the same rule.
	/// </summary>
	internal unsafe static System.Int32 ApplicationGetTypeInfoCount (ATL.ApplicationDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static ApplicationRoot* InitApplicationRoot (ApplicationRoot* t)
	{
		// The explicit cast from GCHandle to IntPtr yields the same value as ToIntPtr. The handle
		// has the default Normal type, so once a Set* call stores a target, that object stays
		// alive until the handle is freed or the target is replaced.
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void FreeApplicationRoot (ApplicationRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static ApplicationRoot* SetApplicationRoot (ApplicationRoot* t, Autodesk.Catalyst.Components.Framework.Objects.Application value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		// Replacing the target drops the handle's hold on any earlier object, which becomes
		// collectable if nothing else refers to it. The root pointer is returned so calls can be
		// chained.
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Application GetApplicationRoot (ApplicationRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		// The cast throws InvalidCastException if the handle holds an object of another type. A
		// handle whose target was never set yields null.
		return (Autodesk.Catalyst.Components.Framework.Objects.Application)handle.Target;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Application ApplicationRootTarget (ApplicationRoot* t)
	{
		// Reads the handle exactly as GetApplicationRoot does and gives the same results,
		// including null for an unset target.
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Application)handle.Target;
	}
	
	/// <summary>
	/// A non-null pv is an outer IUnknown, so the object is created aggregated inside it. A null pv
	/// creates a standalone object. The same rule holds for every Create*Instance below.
	/// </summary>
	internal unsafe static System.Int32 CreateApplicationInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateApplicationObject(0L, riid, ppv);
		else
			result = CreateAggregatedApplicationObject(pv, riid, ppv);
		
		return result;
	}
	
	internal unsafe static System.Char* GetDocumentDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 DocumentGetTypeInfoCount (ATL.DocumentDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static DocumentRoot* InitDocumentRoot (DocumentRoot* t)
	{
		// Same handle setup as InitApplicationRoot, here for a document root. The same rules hold:
		// call it once per root, and before any Get, Set or Free.
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void FreeDocumentRoot (DocumentRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	internal unsafe static System.Int32 CreateDocumentInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateDocumentObject(0L, riid, ppv);
		else
			result = CreateAggregatedDocumentObject(pv, riid, ppv);
		
		return result;
	}
	
	internal unsafe static void FreeStringDispId (ATL.CComTypeInfoHolder.stringdispid* t)
	{
		// The BSTR is the structure's first pointer-sized field. The field is not cleared
		// afterwards, so each structure must go through this only once.
		SysFreeString(*(System.Char**)t);
		return;
	}
	
	internal unsafe static void FreeComBstr (ATL.CComBSTR* t)
	{
		// Same first-field read and free as FreeStringDispId, with the same rule of a single call
		// per object.
		SysFreeString(*(System.Char**)t);
		return;
	}
	
	internal unsafe static ATL._ATL_CATMAP_ENTRY* GetCategoryMap ()
	{
		// A null result means no category map is supplied to the category registration helper.
		return null;
	}
	
	internal unsafe static System.Int32 UpdatePubDocumentRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 108L, bRegister, 0L);
	}
	
	internal unsafe static System.Int32 UpdateStoryboardRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 114L, bRegister, 0L);
	}
	
	internal unsafe static System.Int32 GetIsSupportPubArea (CPubDocument* t, System.Int16* isSupportPubArea)
	{
		System.Int32 value = -1;
		
		// Flipping the bits keeps the result to exactly -1 or 0, which COM clients expect, rather
		// than 1 or 0.
		Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet sheet = GetActiveIllustrationSheet();
		
		// Example: an active sheet whose IsSupportPublishAreaWhenLoad is true leaves the value at
		// -1, which is stored as Int16 -1. No sheet, or the flag false, gives ~(-1) = 0. The
		// method returns 0 in both cases.
		if (null == (object)sheet || !sheet.IsSupportPublishAreaWhenLoad)
			value = ~value;
		
		// Narrowing to Int16 leaves -1 and 0 unchanged, so the two possible results keep their
		// values.
		System.Int16 result = (System.Int16)value;
		*isSupportPubArea = result;
		return 0;
	}
	
	internal unsafe static System.Char* GetStoryboardDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 StoryboardGetTypeInfoCount (ATL.StoryboardDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static StoryboardRoot* InitStoryboardRoot (StoryboardRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void FreeStoryboardRoot (StoryboardRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	internal unsafe static System.Int32 CreateStoryboardInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateStoryboardObject(0L, riid, ppv);
		else
			result = CreateAggregatedStoryboardObject(pv, riid, ppv);
		
		return result;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static DocumentRoot* SetDocumentRoot (DocumentRoot* t, Autodesk.Catalyst.Components.Framework.Objects.Document value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Document GetDocumentRoot (DocumentRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Document)handle.Target;
	}
	
	internal unsafe static System.Char* GetPublishAreaDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 PublishAreaGetTypeInfoCount (ATL.PublishAreaDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static PublishAreaRoot* InitPublishAreaRoot (PublishAreaRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void FreePublishAreaRoot (PublishAreaRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	internal unsafe static System.Int32 CreatePublishAreaInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreatePublishAreaObject(0L, riid, ppv);
		else
			result = CreateAggregatedPublishAreaObject(pv, riid, ppv);
		
		return result;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static PublishAreaRoot* SetPublishAreaRoot (PublishAreaRoot* t, Autodesk.Catalyst.Components.Framework.Objects.PublishArea value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.PublishArea GetPublishAreaRoot (PublishAreaRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.PublishArea)handle.Target;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.PublishArea PublishAreaRootTarget (PublishAreaRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.PublishArea)handle.Target;
	}
	
	internal unsafe static void DestroyServerModule (CPublisherServerModule* t)
	{
		// The pointer is passed as is, so the ExeModule part must start at the same address as
		// CPublisherServerModule.
		DestroyExeModule((ATL.ExeModule*)t);
		return;
	}
	
	internal unsafe static System.Int32 ExeModuleLock (ATL.ExeModule* t)
	{
		// CoAddRefServerProcess returns the new count as an unsigned value, and the cast
		// reinterprets it as int. The parameter t is not read.
		return (int)CoAddRefServerProcess();
	}
	
	internal unsafe static void DestroyAtlModuleBase (ATL.AtlModuleBase* t)
	{
		// The pointer is reused without adjustment, so the CAtlModule part is taken to start at t
		// itself.
		ModuleGlobals.DestroyAtlModule((ATL.CAtlModule*)t);
		return;
	}
	
	/// <summary>
	/// Wraps wcsncpy_s and turns its errno results into ATL exceptions. 0 means success and 80
	/// (STRUNCATE) means truncation; neither throws. 12 (ENOMEM) throws E_OUTOFMEMORY, 22 (EINVAL)
	/// and 34 (ERANGE) throw E_INVALIDARG, and any other code throws E_FAIL. The errno value is
	/// returned only when no exception is thrown.
	/// </summary>
	internal unsafe static System.Int32 CopyString (System.Char* _Dest, System.UInt64 _SizeInChars, System.Char* _Source, System.UInt64 _Count)
	{
		System.Int32 result = wcsncpy_s(_Dest, _SizeInChars, _Source, _Count);
		
		switch (result)
		{
		case 0:
		// Truncation (80) is not treated as an error. The caller gets 80 back and must check for
		// it to learn that the copy was cut short.
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			AtlThrow(-2147024882);
			break;
		
		default:
			AtlThrow(-2147467259);
			AtlThrow(-2147024809);
			AtlThrow(-2147024882);
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns the length, in characters, of the directory part of a path, including the last '\\',
	/// '/' or ':'. For "C:\\dir\\file.exe" it returns 7, the length of "C:\\dir\\". A null or empty
	/// path returns 0, and a path with no separator also returns 0.
	/// </summary>
	internal unsafe static System.UInt32 GetDirectoryLength (System.Char* lpszPathName)
	{
		if (lpszPathName == null)
			return 0;
		
		System.Char* next;
		System.UInt16 current;
		System.Char* position;
		System.Char* lastSeparatorEnd = lpszPathName;
		position = lpszPathName;
		
		// An empty string skips the loop and leaves lastSeparatorEnd at the start, which gives a
		// length of 0.
		if (*(ushort*)lpszPathName != 0)
		{
			do
			{
				// The next pointer is computed before the current character is tested, so a
				// separator can record the position just past itself.
				next = CharNextW(position);
				current = *(ushort*)position;
				
				// 92, 47 and 58 are the characters '\\', '/' and ':'. The end is taken after the
				// separator, so the separator counts toward the length.
				if (current == 92 || current == 47 || current == 58)
					lastSeparatorEnd = next;
				
				// Further examples: "C:file" stops after ':' and gives 2, "file.exe" gives 0, and
				// "dir\\" ends on its separator and gives 4, the whole string.
				position = next;
			}
			while (*(ushort*)next != 0);
		}
		
		// The pointer difference is in bytes, and shifting right by one turns it into UTF-16
		// characters. For example, 14 bytes gives 7 characters.
		return (uint)(((nint)lastSeparatorEnd - (nint)lpszPathName) >> 1);
	}
	
	/// <summary>
	/// Compares two words without regard to case, stopping at a NUL, space or tab. It returns 0
	/// when both words end at the same point, so "abc def" equals "ABC". Otherwise it returns 1
	/// when the first differing character of psz1 is greater than or equal to that of psz2, else
	/// -1.
	/// </summary>
	internal unsafe static System.Int32 CompareWordNoCase (System.Char* psz1, System.Char* psz2)
	{
		// CharUpperW treats a pointer whose high word is zero as a single character to convert, so
		// the character value is passed in the pointer's place.
		System.Char first = (char)(ulong)CharUpperW((System.Char*)(ulong)*(ushort*)psz1);
		System.Char second = (char)(ulong)CharUpperW((System.Char*)(ulong)*(ushort*)psz2);
		
		if (first != 0)
		{
			do
			{
				// The loop continues only while both characters are equal. This is why the NUL
				// test on first also covers psz2. A space or tab in psz1 ends the word early.
				if (first != second || ' ' == first || '\t' == first)
					break;
				
				// CharNextW advances both strings in step, so the compared characters stay at the
				// same position in each word.
				psz1 = CharNextW(psz1);
				psz2 = CharNextW(psz2);
				first = (char)(ulong)CharUpperW((System.Char*)(ulong)*(ushort*)psz1);
				second = (char)(ulong)CharUpperW((System.Char*)(ulong)*(ushort*)psz2);
			}
			while (first != 0);
		}
		
		// Both strings must be at a word end here. If only one is, the words differ in length and
		// fall through to the ordering below.
		if ((0 == first || ' ' == first || '\t' == first) && (0 == second || ' ' == second || '\t' == second))
			return 0;
		
		// Example: "abc" against "abd" breaks at 'C' and 'D', neither ends a word, and 'C' < 'D',
		// so the result is -1. An empty psz1 against "x" has first 0 and second 'X'. Only the
		// first is at a word end, and 0 < 'X', so the result is -1.
		return (first >= second) ? 1 : -1;
	}
	
	/// <summary>
	/// Scans p1 for the first character that also appears in the set p2. It returns a pointer to
	/// the character after the match, not the match itself. It returns null when either string is
	/// null or empty, or when nothing matches.
	/// </summary>
	internal unsafe static System.Char* FindOneOf (System.Char* p1, System.Char* p2)
	{
		if (p1 != null)
		{
			do
			{
				if (*(ushort*)p1 == 0)
					break;
				
				System.Char* candidate = p2;
				
				// A null p2 skips the inner loop, so every character of p1 is passed over and the
				// method returns null.
				if (p2 != null)
				{
					do
					{
						System.UInt16 value = *(ushort*)candidate;
						
						if (value == 0)
							break;
						
						// Matching compares raw UTF-16 values with no case folding. Example: p1
						// "key=value" with p2 "=:" matches at '=' and returns a pointer to
						// "value".
						if (*(ushort*)p1 == value)
							return CharNextW(p1);
						
						candidate = CharNextW(candidate);
					}
					while (candidate != null);
				}
				
				p1 = CharNextW(p1);
			}
			while (p1 != null);
		}
		
		return null;
	}
	
	internal unsafe static void ReleaseAtlModule (ATL.CAtlModule* t)
	{
		// Performs the same destruction that DestroyAtlModuleBase performs, without the pointer
		// cast.
		ModuleGlobals.DestroyAtlModule(t);
		return;
	}
	
	internal unsafe static System.Int32 UpdatePublishAreaRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 109L, bRegister, 0L);
	}
	
	internal unsafe static System.Int32 UpdateSnapshotRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 112L, bRegister, 0L);
	}
	
	/// <summary>
	/// Each object kind reports a fixed type code: snapshot 1, storyboard 0, transition 2. Callers
	/// can tell the kinds apart by this value.
	/// </summary>
	internal unsafe static System.Int32 GetSnapshotType (CSnapshot* t, System.UInt16* pVal)
	{
		*(short*)pVal = 1;
		return 0;
	}
	
	/// <summary>
	/// Clears IsPublishingOffCanvas on the visible table annotations of the active 3D sheet's top
	/// component definition. Hidden tables and other annotation kinds keep their current flag. If
	/// there is no snapshot document, component instance or definition, it does nothing.
	/// </summary>
	internal unsafe static void ClearTablesPublishingOffCanvas (CSnapshot* t)
	{
		Autodesk.Catalyst.Components.Model.Objects.ModelDocument document = GetSnapshotDocument(t);
		
		if (null != (object)document)
		{
			Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = (document.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D).Model.ComponentInstance;
			
			if (null != (object)instance)
			{
				Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = instance.Child;
				
				if (null != (object)definition)
				{
					// The collection is enumerated as IEnumerable<Annotation>, so each item is
					// typed as Annotation and then tested with as.
					foreach (Autodesk.Catalyst.Components.Model.Objects.Annotation annotation in (System.Collections.Generic.IEnumerable<Autodesk.Catalyst.Components.Model.Objects.Annotation>)definition.Annotations)
					{
						Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation table = annotation as Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;
						
						// The flag is written for every visible table on each call, so calling
						// this twice gives the same result as calling it once.
						if ((null != (object)table) && table.Visibility)
							table.IsPublishingOffCanvas = false;
					}
				}
			}
		}
		
		return;
	}
	
	/// <summary>
	/// The counterpart of ClearTablesPublishingOffCanvas. It sets the flag with the same filter:
	/// only visible TableAnnotation objects.
	/// </summary>
	internal unsafe static void SetTablesPublishingOffCanvas (CSnapshot* t)
	{
		Autodesk.Catalyst.Components.Model.Objects.ModelDocument document = GetSnapshotDocument(t);
		
		if (null != (object)document)
		{
			Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = (document.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D).Model.ComponentInstance;
			
			if (null != (object)instance)
			{
				Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = instance.Child;
				
				if (null != (object)definition)
				{
					foreach (Autodesk.Catalyst.Components.Model.Objects.Annotation annotation in (System.Collections.Generic.IEnumerable<Autodesk.Catalyst.Components.Model.Objects.Annotation>)definition.Annotations)
					{
						Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation table = annotation as Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;
						
						// As in the clear case, repeated calls leave the same flags as a single
						// call.
						if ((null != (object)table) && table.Visibility)
							table.IsPublishingOffCanvas = true;
					}
				}
			}
		}
		
		return;
	}
	
	internal unsafe static System.Char* GetSnapshotDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 SnapshotGetTypeInfoCount (ATL.SnapshotDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static SnapshotRoot* InitSnapshotRoot (SnapshotRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void FreeSnapshotRoot (SnapshotRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static SnapshotRoot* SetSnapshotRoot (SnapshotRoot* t, Autodesk.Catalyst.Components.Framework.Objects.Snapshot value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Snapshot GetSnapshotRoot (SnapshotRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Snapshot)handle.Target;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Snapshot SnapshotRootTarget (SnapshotRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Snapshot)handle.Target;
	}
	
	internal unsafe static System.Int32 CreateSnapshotInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateSnapshotObject(0L, riid, ppv);
		else
			result = CreateAggregatedSnapshotObject(pv, riid, ppv);
		
		return result;
	}
	
	internal unsafe static System.Char* GetTableAnnotationDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 TableAnnotationGetTypeInfoCount (ATL.TableAnnotationDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static TableAnnotationRoot* InitTableAnnotationRoot (TableAnnotationRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void FreeTableAnnotationRoot (TableAnnotationRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static StringRoot* InitStringRoot (StringRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void FreeStringRoot (StringRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	internal unsafe static System.Int32 CreateTableAnnotationInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateTableAnnotationObject(0L, riid, ppv);
		else
			result = CreateAggregatedTableAnnotationObject(pv, riid, ppv);
		
		return result;
	}
	
	/// <summary>
	/// ModuleCleanup is added to the managed on-exit list, so it runs when that list is processed
	/// at exit.
	/// </summary>
	internal unsafe static void RegisterModuleCleanup ()
	{
		// &ModuleCleanup takes a static method's address as a managed function pointer.
		// ModuleCleanup must therefore stay a static method with no parameters and no return
		// value.
		ModuleGlobals._atexit_m((delegate*<void>)(&ModuleCleanup));
		return;
	}
	
	internal unsafe static System.Int32 GetStoryboardType (CStoryboard* t, System.UInt16* pVal)
	{
		*(short*)pVal = 0;
		return 0;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static StoryboardRoot* SetStoryboardRoot (StoryboardRoot* t, Autodesk.Catalyst.Components.Framework.Objects.Storyboard value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Storyboard GetStoryboardRoot (StoryboardRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Storyboard)handle.Target;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static TableAnnotationRoot* SetTableAnnotationRoot (TableAnnotationRoot* t, Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation value)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation GetTableAnnotationRoot (TableAnnotationRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation)handle.Target;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static StringRoot* SetStringRoot (StringRoot* t, System.String value)
	{
		// A string root holds a managed String. The LanguageSupport code stores its current
		// failure message through this method.
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Target = value;
		return t;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static System.String GetStringRoot (StringRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		// Returns null until a string has been stored with SetStringRoot, and throws if the root
		// was already freed.
		return (System.String)handle.Target;
	}
	
	internal unsafe static System.Int32 UpdateTransitionRegistry (System.Int32 bRegister)
	{
		return UpdateRegistryFromResource(ModuleGlobals.atlModule, 110L, bRegister, 0L);
	}
	
	internal unsafe static System.Int32 GetTransitionType (CTransition* t, System.UInt16* pVal)
	{
		*(short*)pVal = 2;
		return 0;
	}
	
	internal unsafe static System.Char* GetTransitionDescription ()
	{
		return null;
	}
	
	internal unsafe static System.Int32 TransitionGetTypeInfoCount (ATL.TransitionDispatch* t, System.UInt32* pctinfo)
	{
		if (pctinfo == null)
			return -2147467261;
		
		*(int*)pctinfo = 1;
		return 0;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static TransitionRoot* InitTransitionRoot (TransitionRoot* t)
	{
		System.IntPtr handlePointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(void**)t = handlePointer.ToPointer();
		return t;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void FreeTransitionRoot (TransitionRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		handle.Free();
		*(void**)t = null;
	}
	
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static Autodesk.Catalyst.Components.Framework.Objects.Transition GetTransitionRoot (TransitionRoot* t)
	{
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		return (Autodesk.Catalyst.Components.Framework.Objects.Transition)handle.Target;
	}
	
	internal unsafe static System.Int32 CreateTransitionInstance (void* pv, _GUID* riid, void** ppv)
	{
		System.Int32 result;
		
		if (pv == null)
			result = CreateTransitionObject(0L, riid, ppv);
		else
			result = CreateAggregatedTransitionObject(pv, riid, ppv);
		
		return result;
	}
	
	/// <summary>
	/// Returns null when there is no application, no active model document, or when the active
	/// document is not an IllustrationDocument.
	/// </summary>
	internal static Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument GetActiveIllustrationDocument ()
	{
		// ApplicationInstance is read once. Each as-cast that follows gives null, rather than
		// throwing, when the type does not match.
		Autodesk.Catalyst.Components.Framework.Objects.Application application = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance;
		
		if (null == (object)application)
			return null;
		
		Autodesk.Catalyst.Components.Model.Objects.ModelDocument document = application.ActiveDocument as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
		
		if (null == (object)document)
			return null;
		
		// A ModelDocument that is not an IllustrationDocument makes this as-cast return null.
		return document as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
	}
	
	/// <summary>
	/// Follows the same null chain as GetActiveIllustrationDocument, then returns that document's
	/// active sheet, which may itself be null.
	/// </summary>
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelSheet GetActiveModelSheet ()
	{
		Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument illustration;
		Autodesk.Catalyst.Components.Framework.Objects.Application application = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance;
		
		// This repeats the GetActiveIllustrationDocument chain inline, so the illustration found
		// here is the one that method would return.
		if (null == (object)application)
			illustration = null;
		else
		{
			Autodesk.Catalyst.Components.Model.Objects.ModelDocument document = application.ActiveDocument as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
			
			if (null == (object)document)
				illustration = null;
			else
				illustration = document as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
		}
		
		if (null == (object)illustration)
			return null;
		
		return illustration.ActiveModelSheet;
	}
	
	/// <summary>
	/// Returns null when the active sheet is missing or is not an IllustrationSheet.
	/// </summary>
	internal static Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet GetActiveIllustrationSheet ()
	{
		Autodesk.Catalyst.Components.Model.Objects.ModelSheet sheet = GetActiveModelSheet();
		
		if (null == (object)sheet)
			return null;
		
		// A ModelSheet of any other kind makes the as-cast return null, the same result as having
		// no sheet.
		return sheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
	}
	
	/// <summary>
	/// Managed code must not run while the loader is inside DllMain for process attach (1) or
	/// detach (0). The reason uint.MaxValue means DllMain is not running. A vcclrit reason other
	/// than uint.MaxValue also allows managed code.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode ()
	{
		if (__native_dllmain_reason == uint.MaxValue)
			return true;
		
		if (__native_vcclrit_reason != uint.MaxValue)
			return true;
		
		// Example: during process attach the reason is 1, and with the vcclrit reason still
		// uint.MaxValue the method returns false. Any other DllMain reason, such as 2, returns
		// true.
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}
	
	internal static void ThrowNestedModuleLoadException (System.Exception innerException, System.Exception nestedException)
	{
		// Both exceptions are kept. innerException is the original load failure, and
		// nestedException is the one raised while cleaning up after it, or null when that throw
		// was not a System.Exception.
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}
	
	internal static void ThrowModuleLoadException (System.String errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}
	
	internal static void ThrowModuleLoadException (System.String errorMessage, System.Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}
	
	internal static void RegisterUninitializeHandler (System.EventHandler handler)
	{
		// InitializeUninitializer registers DomainUnload through this method. The handler runs
		// when the module uninitializer raises its event.
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
		return;
	}
	
	/// <summary>
	/// GC.KeepAlive on a constant has no effect on lifetime. The callback only returns 0.
	/// </summary>
	[System.Security.SecuritySafeCriticalAttribute()]
	internal unsafe static System.Int32 KeepAliveCallback (void* cookie)
	{
		System.GC.KeepAlive(int.MaxValue);
		return 0;
	}
	
	/// <summary>
	/// Initialization is needed when per-process setup is wanted and not yet done. It is also
	/// needed when per-app-domain setup is wanted, not yet done, and native startup has not begun
	/// (state 0).
	/// </summary>
	[System.Security.SecuritySafeCriticalAttribute()]
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsInitializationNeeded ()
	{
		int needed;
		
		// Example: when per-process setup is wanted and perProcessInitialized is false, the result
		// is true no matter what the app-domain terms say. When per-process setup is done and
		// per-app-domain setup is wanted and undone, but the native startup state is not 0, the
		// result is false.
		if ((IsPerProcessInitNeeded() && !perProcessInitialized) || (IsPerAppDomainInitNeeded() && !perAppDomainInitialized && (int)__native_startup_state == 0))
			needed = 1;
		else
			needed = 0;
		
		return (needed != 0);
	}
	
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsEntryInitialized ()
	{
		// Returns the entryInitialized flag unchanged. Nothing in this class writes that flag.
		return entryInitialized;
	}
	
	internal static void ResetIsInitialized ()
	{
		// ResetIsInitialized and ResetIsUninitialized put DomainUnload's two guards back to 0.
		// After both have run, DomainUnload does nothing until isInitialized is set again.
		ModuleGlobals.isInitialized = 0;
		return;
	}
	
	internal static void ResetIsUninitialized ()
	{
		ModuleGlobals.isUninitialized = 0;
		return;
	}
	
	internal static void ResetIsDefaultDomain ()
	{
		ModuleGlobals.isDefaultDomain = false;
		return;
	}
	
	internal static void ResetVtablesState ()
	{
		// Each Reset*State writes the enum's zero value into its own field and changes nothing
		// else.
		ModuleGlobals.vtablesState = (CrtImplementationDetails.Progress.State)0;
		return;
	}
	
	internal static void ResetPerProcessState ()
	{
		ModuleGlobals.perProcessState = (CrtImplementationDetails.Progress.State)0;
		return;
	}
	
	internal static void ResetPerAppDomainState ()
	{
		ModuleGlobals.perAppDomainState = (CrtImplementationDetails.Progress.State)0;
		return;
	}
	
	internal static void ResetNativeState ()
	{
		ModuleGlobals.nativeState = (CrtImplementationDetails.Progress.State)0;
		return;
	}
	
	/// <summary>
	/// Stores the failure text before initializing the default domain, so a failure there is
	/// reported with this message.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void InitializeDefaultAppDomain (CrtImplementationDetails.LanguageSupport* t)
	{
		SetStringRoot((StringRoot*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomain();
		return;
	}
	
	/// <summary>
	/// Registers DomainUnload for the unload events. The message is set first so a registration
	/// failure names this stage.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void InitializeUninitializer (CrtImplementationDetails.LanguageSupport* t)
	{
		System.EventHandler handler = DomainUnload;
		SetStringRoot((StringRoot*)t, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializeHandler(handler);
		return;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	internal static void RunAppDomainExitCallbacks ()
	{
		_app_exit_callback();
		return;
	}
	
	/// <summary>
	/// Clears the per-process flag after the native exit callbacks run. _cexit and the reset of the
	/// startup state happen only when this module owns native startup, so a module that did not
	/// start the CRT does not shut it down. Both initialized flags end false, which lets
	/// IsInitializationNeeded report true again.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static System.Int32 NativeExitCallback (void* cookie)
	{
		// _exit_callback runs while perProcessInitialized is still true. The flag is cleared only
		// once the native callbacks have finished.
		_exit_callback();
		ModuleGlobals.perProcessInitialized = false;
		
		if (nativeStartupOwned)
		{
			_cexit();
			// Putting the startup state back to 0 is what lets the app-domain term of
			// IsInitializationNeeded pass again, because that term requires state 0.
			ModuleGlobals.__native_startup_state = (__enative_startup_state)0;
			ModuleGlobals.nativeStartupOwned = false;
		}
		
		ModuleGlobals.perAppDomainInitialized = false;
		return 0;
	}
	
	/// <summary>
	/// Runs once per app domain on unload. The Interlocked.Exchange on isUninitialized ensures that
	/// only the first caller runs the exit callbacks, even if unload is signalled twice. Only the
	/// domain that brings initializedCount to zero tears down the native side.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal static void DomainUnload (System.Object source, System.EventArgs arguments)
	{
		if (ModuleGlobals.isInitialized != 0)
		{
			if (System.Threading.Interlocked.Exchange(ref isUninitialized, 1) == 0)
			{
				// The decrement comes before the callbacks so that isLast reflects this domain's
				// own release. Native teardown then runs after the app-domain callbacks, not
				// before them.
				bool isLast = System.Threading.Interlocked.Decrement(ref ModuleGlobals.initializedCount) == 0;
				RunAppDomainExitCallbacks();
				
				// Example: with initializedCount at 2, the first domain to unload sees 1 and skips
				// native teardown. The second sees 0 and calls UninitializeNative.
				if (isLast)
					UninitializeNative();
			}
		}
		
		return;
	}
	
	/// <summary>
	/// Undoes the count taken in InitializeLanguageSupport after a load failure. Any exception
	/// raised here is wrapped together with the original failure, so the first cause is not lost.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void Cleanup (CrtImplementationDetails.LanguageSupport* t, System.Exception innerException)
	{
		try
		{
			// Follows the same decrement-then-callbacks order as DomainUnload, so whichever path
			// gives back the last count also runs UninitializeNative.
			bool isLast = System.Threading.Interlocked.Decrement(ref ModuleGlobals.initializedCount) == 0;
			RunAppDomainExitCallbacks();
			
			if (isLast)
				UninitializeNative();
		}
		catch (System.Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			// The untyped catch handles a throw that is not a System.Exception. There is no object
			// to pass, so the nested exception argument is null.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}
	
	/// <summary>
	/// A LanguageSupport's first field is a string root. Create and Destroy only allocate and free
	/// that root's GCHandle.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static CrtImplementationDetails.LanguageSupport* CreateLanguageSupport (CrtImplementationDetails.LanguageSupport* t)
	{
		ModuleGlobals.InitStringRoot((StringRoot*)t);
		return t;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static void DestroyLanguageSupport (CrtImplementationDetails.LanguageSupport* t)
	{
		// Frees the string root's handle, so any message stored in it is no longer held. Later
		// Get/Set calls on this LanguageSupport throw.
		ModuleGlobals.FreeStringRoot((StringRoot*)t);
		return;
	}
	
	/// <summary>
	/// The failure message is stored before each stage so that a load exception reports the stage
	/// that failed. InitializeDefaultAppDomain and InitializeUninitializer overwrite it with their
	/// own text.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal unsafe static void InitializeLanguageSupport (CrtImplementationDetails.LanguageSupport* t)
	{
		bool counted = false;
		// PrepareConstrainedRegions must come right before the try it marks. It prepares that
		// try's catch and finally code ahead of time, so the handlers can run under low-resource
		// conditions.
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		
		try
		{
			SetStringRoot((StringRoot*)t, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			
			// The increment sits in the finally of an empty try inside a constrained region. This
			// means a thread abort cannot land between the increment and setting counted. That
			// matters because counted decides whether Cleanup must give the count back.
			try
			{
			}
			finally
			{
				System.Threading.Interlocked.Increment(ref ModuleGlobals.initializedCount);
				counted = true;
			}
			
			// InitializeModule runs the remaining stages. Any exception it raises reaches the
			// catches below with counted already true.
			ModuleGlobals.InitializeModule(t);
		}
		catch (System.Exception exception)
		{
			// The count is undone only if it was actually taken. Otherwise another domain's count
			// would be decremented.
			if (counted)
				Cleanup(t, exception);
			
			// ThrowModuleLoadException always throws, so neither catch returns normally. A
			// successful run simply leaves the try without entering a handler.
			ThrowModuleLoadException(GetStringRoot((StringRoot*)t), exception);
		}
		catch
		{
			if (counted)
				Cleanup(t, null);
			
			ThrowModuleLoadException(GetStringRoot((StringRoot*)t), null);
		}
	}
	
	/// <summary>
	/// Returns the GCHandle boxed as a ValueType, or null when no handle pointer is stored.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static System.ValueType GetLockHandle ()
	{
		// The GCHandle is boxed when returned as ValueType, and callers must unbox it to use it.
		if (ModuleGlobals.lockHandle != null)
		{
			System.IntPtr handlePointer = new System.IntPtr(ModuleGlobals.lockHandle);
			return System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePointer);
		}
		
		return null;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static void CreateLockObject (object value)
	{
		// The handle field is cleared first so that SetLockObject starts from no handle rather
		// than reusing a stale one.
		ModuleGlobals.lockHandle = null;
		SetLockObject(value);
		return;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecuritySafeCriticalAttribute()]
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsLockCreated ()
	{
		int created;
		
		// Creation is judged only by whether GetLockObject returns non-null.
		if (GetLockObject() == null)
			created = 0;
		else
			created = 1;
		
		return (created != 0);
	}
	
	/// <summary>
	/// The first reference creates the lock object and resets the count to 0 before adding one. The
	/// count is not updated atomically, so callers must serialize AddLockRef and RemoveLockRef
	/// themselves.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal static void AddLockRef ()
	{
		if (!IsLockCreated())
		{
			CreateLockObject(new object());
			ModuleGlobals.lockRefCount = 0;
		}
		
		ModuleGlobals.lockRefCount = ModuleGlobals.lockRefCount + 1;
		return;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal static void RemoveLockRef ()
	{
		// The object is destroyed when the count reaches zero. An extra RemoveLockRef drives the
		// count negative instead of failing.
		ModuleGlobals.lockRefCount = ModuleGlobals.lockRefCount - 1;
		
		// Example: two references give a count of 2. The first RemoveLockRef leaves 1 and keeps
		// the lock. The second reaches 0 and destroys it.
		if (ModuleGlobals.lockRefCount == 0)
			DestroyLockObject();
		
		return;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal static void EnterLock ()
	{
		// Monitor.Enter throws ArgumentNullException when GetLockObject returns null, so EnterLock
		// needs an existing lock. TryEnterLock checks for one first.
		System.Threading.Monitor.Enter(GetLockObject());
		return;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal static void ExitLock ()
	{
		// Monitor.Exit throws SynchronizationLockException when the calling thread does not hold
		// the monitor. Each ExitLock must therefore follow an EnterLock on the same thread.
		System.Threading.Monitor.Exit(GetLockObject());
		return;
	}
	
	/// <summary>
	/// Both TryEnterLock and TryExitLock do nothing and return false when no lock exists. This lets
	/// callers run before InitializeLock or after ReleaseLock without throwing.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool TryEnterLock ()
	{
		bool entered = false;
		
		if (IsLockCreated())
		{
			EnterLock();
			entered = true;
		}
		
		return entered;
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool TryExitLock ()
	{
		bool exited = false;
		
		if (IsLockCreated())
		{
			// Only the existence of the lock is checked here, not whether this thread entered it.
			// ExitLock is still bound by Monitor.Exit's ownership rule.
			ExitLock();
			exited = true;
		}
		
		// Each root holds a GCHandle created with a null target; the Set* methods fill the target
		// later. The handle's IntPtr is stored in the root's first pointer-sized field. Every
		// Get*, Set* and Free* call reads that field back, so Init must run first and exactly once
		// per root.
		return exited;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool InitializeLock ()
	{
		AddLockRef();
		// Reports whether a lock object exists after the reference is added. The count is raised
		// even when this returns false.
		return IsLockCreated();
	}
	
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal static void ReleaseLock ()
	{
		// One ReleaseLock undoes one InitializeLock. The lock object lives until every reference
		// has been released.
		RemoveLockRef();
		return;
	}
	
	/// <summary>
	/// Sets up the process-wide on-exit table. The 256 bytes hold 32 function-pointer slots of 8
	/// bytes each. Begin and end start equal, which marks the table as empty. The begin pointer is
	/// stored encoded with EncodePointer, so readers must decode it first. It returns 0 when the
	/// lock could not be created, and leaves the table untouched in that case.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static System.Int32 _initatexit_m ()
	{
		System.Boolean expected = true;
		System.Int32 result = 0;
		
		// Both _initatexit_m and _initatexit_app_domain go through InitializeLock, so each
		// successful setup adds one lock reference.
		if ((ModuleGlobals.InitializeLock() == expected))
		{
			// Marshal.AllocHGlobal throws OutOfMemoryException rather than returning zero. A
			// failed allocation therefore leaves the begin, end and size fields unchanged.
			System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
			ModuleGlobals.onExitBegin = (delegate*<void>*)ModuleGlobals.EncodePointer(memory.ToPointer());
			ModuleGlobals.onExitEnd = ModuleGlobals.onExitBegin;
			ModuleGlobals.exitListSize = 32;
			result = 1;
		}
		
		return result;
	}
	
	/// <summary>
	/// Same layout as the process table: 256 bytes give 32 slots and begin equals end when empty.
	/// Unlike _initatexit_m, this returns 1 even if the lock could not be created.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Security.SecurityCriticalAttribute()]
	internal unsafe static System.Int32 _initatexit_app_domain ()
	{
		System.Boolean expected = true;
		
		if ((ModuleGlobals.InitializeLock() == expected))
		{
			// As in _initatexit_m, a failed allocation throws before any app-domain field is
			// written.
			System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
			ModuleGlobals.__onexitbegin_app_domain = (delegate*<void>*)ModuleGlobals.EncodePointer(memory.ToPointer());
			ModuleGlobals.__onexitend_app_domain = ModuleGlobals.__onexitbegin_app_domain;
			ModuleGlobals.__exit_list_size_app_domain = 32;
		}
		
		return 1;
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal static System.ModuleHandle GetThisModuleHandle ()
	{
		// The handle comes from the module that defines ThisModule, which ties token resolution to
		// this module.
		System.Type moduleType = typeof(CrtImplementationDetails.ThisModule);
		return moduleType.Module.ModuleHandle;
	}
	
	/// <summary>
	/// Treats the function-pointer value as a metadata method token of this module. It resolves the
	/// token to the method's native entry point.
	/// </summary>
	[System.Security.SecurityCriticalAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal unsafe static delegate*<void*> ResolveMethodPointer (delegate*<void*> methodToken)
	{
		System.ModuleHandle module = ModuleGlobals.GetThisModuleHandle();
		// The pointer-sized value is truncated to int, and its low 32 bits are used as the token.
		// ResolveMethodHandle throws for a token that names no method in this module.
		System.RuntimeMethodHandle method = module.ResolveMethodHandle((int)(nint)methodToken);
		// GetFunctionPointer gives the method's native entry point. Callers invoke it through the
		// returned delegate*<void*>, so the method must take no arguments and return a pointer.
		System.IntPtr pointer = method.GetFunctionPointer();
		return (delegate*<void*>)pointer.ToPointer();
	}
}
