// The parts of the automation server's module (Novastar.Automation) that ModuleGlobals.cs calls and does not hold: the state
// the C++ runtime kept for the module, the lock object behind its handle, the document of a snapshot object,
// the transition a transition object keeps, and ATL's throw. The ATL object creators, the registry update and
// the C++ runtime's native start and end were native code that no file holds and no library serves: they stay
// declared only, and nothing runs them (the objects are the classes of Objects/, see README, Left out).
internal partial class ModuleGlobals
{
	/// <summary>
	/// Pointer to the module's ATL module object, of the type that UpdateRegistryFromResource and
	/// DestroyAtlModule take.
	/// </summary>
	internal static unsafe ATL.CAtlModule* atlModule;
	internal static int initializedCount;
	/// <summary>
	/// Both reasons start at uint.MaxValue, not at the zero that a static field would otherwise
	/// get.
	/// </summary>
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	/// <summary>
	/// Starts as __uninitialized, the enum's zero member, because static fields begin zeroed.
	/// </summary>
	internal static __enative_startup_state __native_startup_state;
	internal static bool nativeStartupOwned;
	/// <summary>
	/// These flags start false, the default for a static bool.
	/// </summary>
	internal static bool perProcessInitialized;
	internal static bool perAppDomainInitialized;
	internal static bool entryInitialized;
	/// <summary>
	/// onExitBegin and onExitEnd are pointers into storage of parameterless static function
	/// pointers, the type that _atexit_m accepts. exitListSize sits beside them as an unsigned
	/// 64-bit value.
	/// </summary>
	internal static unsafe delegate*<void>* onExitBegin;
	internal static unsafe delegate*<void>* onExitEnd;
	internal static System.UInt64 exitListSize;

	/// <summary>
	/// The object the module's lock enters, kept by the GCHandle that lockHandle points at; null
	/// when no lock exists.
	/// </summary>
	internal static object GetLockObject ()
	{
		// GetLockHandle returns the GCHandle boxed as a ValueType, so null means there is no
		// handle, and a non-null result must be unboxed to GCHandle before use.
		System.ValueType handle = GetLockHandle();
		if (handle == null)
			return null;
		// Target is the object that the handle keeps alive, and it reads null if
		// SetLockObject(null) cleared it.
		return ((System.Runtime.InteropServices.GCHandle)handle).Target;
	}

	internal unsafe static void SetLockObject (object value)
	{
		System.ValueType handle = GetLockHandle();
		// The first call allocates a Normal GCHandle, which keeps value alive until
		// DestroyLockObject frees it, and stores the handle's IntPtr in lockHandle as a raw
		// pointer. Later calls reuse that handle and only swap its target, so the stored handle
		// value stays the same from one call to the next.
		if (handle == null)
			ModuleGlobals.lockHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value)).ToPointer();
		else
		{
			// Target is set through an unboxed copy of the struct. The copy carries the same
			// handle value, so the change lands in the runtime's handle table, and every reader of
			// that handle sees it.
			System.Runtime.InteropServices.GCHandle target = (System.Runtime.InteropServices.GCHandle)handle;
			target.Target = value;
		}
	}

	internal unsafe static void DestroyLockObject ()
	{
		// Free releases the handle, so it no longer keeps the object alive. lockHandle is then
		// nulled so the freed value is not held. With no handle nothing happens, so a repeated
		// call does nothing.
		System.ValueType handle = GetLockHandle();
		if (handle != null)
		{
			((System.Runtime.InteropServices.GCHandle)handle).Free();
			ModuleGlobals.lockHandle = null;
		}
	}

	/// <summary>
	/// The model document of the snapshot a snapshot object keeps in its root.
	/// </summary>
	internal unsafe static Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetSnapshotDocument (CSnapshot* t)
	{
		// The root is passed by address, so GetSnapshotRoot reads it in place inside the native
		// CSnapshot.
		Autodesk.Catalyst.Components.Framework.Objects.Snapshot snapshot = GetSnapshotRoot(&t->root);
		// The cast to object makes this a reference check that no == operator on Snapshot can
		// change.
		if (null == (object)snapshot)
			return null;
		// as gives null when the document has another type, so the caller gets null both for a
		// missing snapshot and for a document that is not a model document.
		return snapshot.Document as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
	}

	internal unsafe static TransitionRoot* SetTransitionRoot (TransitionRoot* t, Autodesk.Catalyst.Components.Framework.Objects.Transition value)
	{
		// The first pointer-sized word of *t is read as a GCHandle's IntPtr. Converting it throws
		// InvalidOperationException if that word is zero, so the root must already hold an
		// allocated handle.
		System.IntPtr handlePointer = new System.IntPtr(*(void**)t);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
		// Only the handle's target changes and the handle value in *t stays the same. t is
		// returned unchanged so the call can be chained.
		handle.Target = value;
		return t;
	}

	/// <summary>
	/// ATL's AtlThrow: the HRESULT as a COM exception.
	/// </summary>
	internal static void AtlThrow (System.Int32 hr)
	{
		// The message stays null and ErrorCode carries hr as given, so a catcher reads the failure
		// from ErrorCode. This method always throws and never returns.
		throw new System.Runtime.InteropServices.COMException(null, hr);
	}
	/// <summary>
	/// Unmanaged marks the body as native code, and PreserveSig hands back the Int32 HRESULT as is
	/// instead of raising it, so the caller must test it: a negative value is a failure, which
	/// AtlThrow can turn into a COMException.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 UpdateRegistryFromResource (ATL.CAtlModule* module, System.Int64 resourceId, System.Int32 bRegister, System.Int64 mapEntries);

	/// <summary>
	/// The plain creators take pv as a 64-bit integer and the Aggregated ones take it as a pointer.
	/// In each, riid points at the requested interface id and ppv receives the interface pointer,
	/// in COM's usual out-parameter form, beside the returned HRESULT.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateApplicationObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedApplicationObject (void* pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateDocumentObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedDocumentObject (void* pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateStoryboardObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedStoryboardObject (void* pv, _GUID* riid, void** ppv);

	/// <summary>
	/// The snapshot creators follow the same pair pattern as the others, and GetSnapshotDocument
	/// reads a CSnapshot pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateSnapshotObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedSnapshotObject (void* pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateTransitionObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedTransitionObject (void* pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreatePublishAreaObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedPublishAreaObject (void* pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateTableAnnotationObject (System.Int64 pv, _GUID* riid, void** ppv);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 CreateAggregatedTableAnnotationObject (void* pv, _GUID* riid, void** ppv);

	/// <summary>
	/// Both destroyers take the module by pointer, and atlModule has the type that DestroyAtlModule
	/// expects.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void DestroyExeModule (ATL.ExeModule* t);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void DestroyAtlModule (ATL.CAtlModule* t);

	/// <summary>
	/// InitializeModule gets the LanguageSupport object by pointer. The parameterless declarations
	/// that follow take nothing and return nothing, so only their side effects matter.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void InitializeModule (CrtImplementationDetails.LanguageSupport* t);

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void InitializeDefaultDomain ();

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void UninitializeNative ();

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void _exit_callback ();

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void _app_exit_callback ();

	/// <summary>
	/// These two return a bool each, so unlike the creators there is no HRESULT to test.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static bool IsPerProcessInitNeeded ();

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static bool IsPerAppDomainInitNeeded ();

	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static void ModuleCleanup ();

	/// <summary>
	/// _atexit_m takes a parameterless static function pointer, the element type that onExitBegin
	/// and onExitEnd point at, and returns an Int32 status.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute()]
	internal unsafe extern static System.Int32 _atexit_m (delegate*<void> function);
}

/// <summary>
/// The members count up from zero in order, so __uninitialized is the default value of any field of
/// this type.
/// </summary>
internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized,
}
