/*
 * Collects shared static state and a large set of native entry points in one class, so managed
 * code can reach Win32, C runtime, ATL resource and IFX string, list, array and math routines
 * through plain static calls. The fields hold lock, handle and progress-state records, counters,
 * and a begin/end pair of function-pointer pointers. None of them has an initializer, so each
 * starts at its default (zero, false or null) until some caller writes it. The externs carry no
 * bodies: calls pass straight to native code, so every pointer argument must already be valid
 * native memory. Several groups need a set call order, noted at their declarations.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using std;

internal partial class ModuleGlobals
{
	/// <summary>
	/// FixedAddressValueType keeps this static's address constant for its whole lifetime, so native
	/// code may hold a pointer to it across calls; every field below has the same attribute for the
	/// same reason.
	/// </summary>
	[FixedAddressValueType]
	internal static LockRecord ExitLock;

	/// <summary>
	/// A second LockRecord, separate from ExitLock; each has its own fixed address, so code that
	/// takes both must always take them in the same order.
	/// </summary>
	[FixedAddressValueType]
	internal static LockRecord ExitGate;

	/// <summary>
	/// Three HandleRecord statics share one type but are separate storage; CurrentHandle holds its
	/// own value, so writing one of the other two does not change it.
	/// </summary>
	[FixedAddressValueType]
	internal static HandleRecord PrimaryHandle;

	[FixedAddressValueType]
	internal static HandleRecord SecondaryHandle;

	[FixedAddressValueType]
	internal static HandleRecord CurrentHandle;

	/// <summary>
	/// Progress.State fields all start at the type's default value; nothing here moves values
	/// between PendingState, ActiveState, StoredState and ResultState, so any such transfer is up
	/// to their callers.
	/// </summary>
	[FixedAddressValueType]
	internal static NativeRuntime.Progress.State PendingState;

	/// <summary>
	/// Starts false, since bool statics default to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool StateFlag;

	[FixedAddressValueType]
	internal static NativeRuntime.Progress.State ActiveState;

	[FixedAddressValueType]
	internal static NativeRuntime.Progress.State StoredState;

	/// <summary>
	/// Both counters start at zero and, as signed ints, wrap to negative on overflow in unchecked
	/// code.
	/// </summary>
	[FixedAddressValueType]
	internal static int RetryCount;

	[FixedAddressValueType]
	internal static int LastErrorCode;

	[FixedAddressValueType]
	internal static NativeRuntime.Progress.State ResultState;

	/// <summary>
	/// Stored apart from the begin/end pointers that follow; being unsigned, decrementing it from
	/// zero in unchecked code wraps to the largest UInt64 rather than going negative.
	/// </summary>
	[FixedAddressValueType]
	internal static UInt64 __exit_list_size_app_domain;

	/// <summary>
	/// Points at an array of parameterless unmanaged function pointers and starts null, so it must
	/// be checked or set before it is read through.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// If this and the begin pointer bound one contiguous array, end - begin counts elements, not
	/// bytes: two pointers 24 bytes apart in a 64-bit process differ by 3, because each element is
	/// 8 bytes.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Starts at zero, like the other int statics.
	/// </summary>
	[FixedAddressValueType]
	internal static int FlagCount;

	/// <summary>
	/// C# allows no arithmetic on void*, so code stepping through this buffer must first cast it to
	/// a typed pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* BufferPointer;

#pragma warning disable 1591
	/// <summary>
	/// Reverses EncodePointer for the current process; it must get a value that EncodePointer
	/// produced, since a raw pointer passed here decodes to an unrelated address.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public static extern unsafe void* DecodePointer(void* Ptr);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Gives the encoded form of a null pointer, so an encoded slot can be tested for "empty" by
	/// comparing against this result rather than against zero.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* _encoded_null();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Encodes a pointer with a per-process secret; the result is meaningful only after
	/// DecodePointer in the same process, which makes encoded values unfit to store or share
	/// elsewhere.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* EncodePointer(void* Ptr);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes a byte count and returns raw memory; the size is an unsigned 64-bit value, so a
	/// negative int cast to it becomes a huge request.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(ulong p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// After this call the critical section may not be entered again until it is set up anew, and
	/// it must not be held by any thread when it is deleted.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Gives the byte length of a BSTR without its terminator; a string allocated with
	/// SysAllocStringByteLen from 6 bytes reports 6.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SysStringByteLen(char* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Starts a native C++ throw: the first argument is the exception object and the ThrowInfo
	/// describes its type for catch matching.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// The last step of the resource sequence: FindResourceW or FindResourceExW, then LoadResource,
	/// then this call to get a pointer to the data, whose length SizeofResource gives.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LockResource(void* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Parameters run destination, destination capacity in bytes, source, count; a nonzero result
	/// means nothing usable was copied, for instance when count exceeds the capacity.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int memcpy_s(void* p0, ulong p1, void* p2, ulong p3);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes and returns a matrix pointer; PreserveSig means the native return value comes back as
	/// is rather than being turned into an exception.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXMatrix4x4* CloneMatrix4x4(IFXMatrix4x4* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Accepts an untyped pointer, so the compiler cannot check that the buffer came from a
	/// matching allocator.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseBuffer(void* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Needs the same module handle and resource handle that were passed to and returned by
	/// FindResourceW; the result is the data length in bytes.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes buffer, buffer size in wide characters, format and argument list; the size must count
	/// the terminator, so text of 4 characters needs a size of at least 5.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int vswprintf_s(char* p0, ulong p1, char* p2, sbyte* p3);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Three string builders share one shape: the IFXString pointer passed first is also the
	/// returned pointer, and they differ only in taking wide chars, narrow bytes or nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXString* CreateStringFromChars(IFXString* p0, char* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXString* CreateStringFromBytes(IFXString* p0, sbyte* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXString* CreateString(IFXString* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes a single IFXString pointer and returns nothing, so any failure inside stays invisible
	/// to the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseString(IFXString* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Compares two IFXString objects and returns an int; CompareStringToChars below compares
	/// against a raw wide-char string instead.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CompareStrings(IFXString* p0, IFXString* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Allocates a BSTR holding the given number of bytes; the length is separate from the data, so
	/// embedded zero bytes are kept.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes destination first and source second; the destination's old contents are cleared before
	/// the copy, so it must hold a valid VARIANT, not raw memory.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Counts here are in wide characters, not bytes, unlike memcpy_s: copying 10 chars needs a
	/// capacity of at least 10.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wmemcpy_s(char* p0, ulong p1, char* p2, ulong p3);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Turns the resource handle from FindResourceW into a handle that LockResource accepts; it
	/// must come after the find step and before the lock.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Module handle, resource name, resource type; FindResourceExW adds a language id as an
	/// unsigned 16-bit value.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HRSRC__* FindResourceExW(HINSTANCE__* p0, char* p1, char* p2, ushort p3);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Returns the module handle from an ATL base module; its HINSTANCE__ type matches the first
	/// parameter of the resource functions, so it can feed them directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HINSTANCE__* GetResourceInstance(ATL.CAtlBaseModule* p0, int p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Copies between two untyped pointers, so neither side's object layout is checked here.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Returns how many wide characters the formatted text needs without its terminator; callers
	/// add one before sizing the buffer for vswprintf_s.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _vscwprintf(char* p0, sbyte* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes two transform pointers and returns one; since matrix products do not commute, swapping
	/// the arguments can change the result.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXTransform* MultiplyTransforms(IFXTransform* p0, IFXTransform* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// The overlap-tolerant form of memcpy_s, with the same destination, capacity, source, count
	/// order and nonzero result on error.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int memmove_s(void* p0, ulong p1, void* p2, ulong p3);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes no arguments and returns an int, which callers have to test themselves because
	/// PreserveSig passes it through unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int IFXSetDefaultLocale();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Pairs by name with IFXCOMInitialize below; both take no arguments and return an int.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int IFXCOMUninitialize();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Receives a descriptor pointer; the descriptor must stay valid for as long as the native side
	/// may read it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IFXRegisterComponent(IFXComponentDescriptor* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes only the node, so list membership comes from the node itself rather than from a
	/// separate list argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void RemoveListNode(IFXListNode* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes two IFXString pointers and returns one, following the pointer-in, pointer-out shape of
	/// the string builders.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXString* CopyString(IFXString* p0, IFXString* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// ClearList and DestroyList both take only the list pointer; neither returns a result that
	/// shows success.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ClearList(IFXCoreList* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyList(IFXCoreList* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// List first, node second, and an int back, which callers must inspect since no exception is
	/// raised.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InsertListNode(IFXCoreList* p0, IFXListNode* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes no arguments; callers relying on IFX components need it to have run before
	/// IFXCreateComponent.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int IFXCOMInitialize();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Works on _Container_base0, while the functions below take _Container_base12; the two types
	/// are not interchangeable.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseContainer(_Container_base0* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// The C++ exception helpers below all use raw pointers, so the runtime cannot check the
	/// objects they pass.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes three pointers and an int and returns an int result used to decide whether a handler
	/// applies.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes an unsigned 64-bit byte count; IFXReallocate below takes an existing pointer plus a
	/// new size of the same type.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* AllocateMemory(ulong p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// FreeBytes and FreeString share the same narrow sbyte pointer shape, so the compiler cannot
	/// tell which allocation each expects.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeBytes(sbyte* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeString(sbyte* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Both chain functions take and return exception pointers; the second takes a pointer to a
	/// narrow-string pointer instead of another exception.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception* ChainException(exception* p0, exception* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception* ChainExceptionMessage(exception* p0, sbyte** p1);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseException(exception* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Handler reached when a pure virtual function is called; it takes no arguments.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _purecall();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes two GUID pointers and a void** that receives the created object; the int result must
	/// be checked before that output is used.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IFXCreateComponent(IFXGUID* p0, IFXGUID* p1, void** p2);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Allows overlapping regions but has no capacity check, unlike memmove_s; its result is the
	/// destination pointer.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes and returns a _Container_base12 pointer; ResetContainer and ReleaseContainerBase take
	/// the same type and return nothing.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _Container_base12* GetContainerBase(_Container_base12* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ResetContainer(_Container_base12* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseContainerBase(_Container_base12* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes two _Container_base0 pointers and returns nothing.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SwapContainers(_Container_base0* p0, _Container_base0* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Code page, flags, source, source length, output, output length; passing 0 as output length
	/// returns the size needed, and a source length of -1 counts the terminator, so "abc" gives 4.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Stops at the limit when no terminator comes first: "abc" with a limit of 2 gives 2.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ulong wcsnlen(char* p0, ulong p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes the array and a new element count as uint, so a negative int cast to it becomes a very
	/// large count.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IFXCoreArray* ResizeArray(IFXCoreArray* p0, uint p1);
#pragma warning restore 1591

#pragma warning disable 1591
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CompareStringToChars(IFXString* p0, char* p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Native dynamic cast: for a pointer cast, failure yields null; with the last argument
	/// nonzero, failure throws instead.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Quaternion, one float, and an axis id from IFXAxisID, so each call sets a rotation about a
	/// single named axis.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetQuaternionRotation(IFXQuaternion* p0, float p1, IFXAxisID p2);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Gets the quaternion plus a float pointer and a vector pointer, both of which must point to
	/// writable memory.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ConvertQuaternionToVector(IFXQuaternion* p0, float* p1, IFXVector3* p2);
#pragma warning restore 1591

#pragma warning disable 1591
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* IFXReallocate(void* p0, ulong p1);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Returns an untyped pointer and takes nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Receives an int code and returns nothing.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Sets up the stack-buffer security cookie; it must run before any native code that checks the
	/// cookie.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Takes a delay in milliseconds; 0 gives up the rest of the thread's time slice.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Runs the runtime's exit-time cleanup without ending the process.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Receives the exception record and context pair and returns an int decision for the unwind.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
#pragma warning restore 1591

#pragma warning disable 1591
	/// <summary>
	/// Ends the program abnormally; control does not come back to the caller.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();
#pragma warning restore 1591
}
