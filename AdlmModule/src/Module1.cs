/*
 * Native licensing entry points and the callbacks the licensing library invokes, which pass events
 * on to LicenseManager for logging and notification. The callbacks log each event and flush right
 * away, so entries reach the file even if the process ends soon after. ReleaseLicense tears down
 * in a fixed order: close, then the no-argument calls, then free the memory and clear the pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using AdlmModule;

internal partial class Module1
{
	/// <summary>
	/// Each Adlm import uses the C calling convention and returns an adlmSTATUS code.
	/// </summary>
	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS ontmlacinsigithergirnano(void* p0, adlmSTRING* p1);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS antmbigofronhechooc(void* p0, adlmPRODKEY* p1, adlmPRODKEY* p2, adlmBOOLEAN p3, adlmLICENSEINFO* p4);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS iclmbavddenantethacourt(void* p0, void** p1);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS argrgonglolivucedeyrthyet(void* p0, adlmSTRING* p1);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS odscliletsendecteathersea(void** p0);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS ydlwinolealony(adlmLICENSE_METHOD p0, adlmSTRING* p1, adlmSTRING* p2, adlmSTRING* p3);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern adlmSTATUS euwmvmkwkkqozxafwpje();

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern adlmSTATUS ecknslaysep();

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS osthlikimsitittumsirtefne(adlmSTRING* p0);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS jkndsandrenlose(void* p0);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS ofllligitserhachout(void* p0);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS ydlllicyndidonete(void* p0);

	[DllImport("Adlm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern adlmSTATUS intmsatsikeillumpid(void* p0);

	/// <summary>
	/// The C++ operator name is a C# keyword, so it needs the @ prefix; delete is its matching
	/// release call.
	/// </summary>
	[DllImport("msvcr100", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[DllImport("msvcr100", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	/// <summary>
	/// Blocks the calling thread for the given number of milliseconds.
	/// </summary>
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	internal unsafe static void DialogDisplayCallback(adlmDIALOG_STATE* state, void* pData)
	{
		// Reads the state as a raw int so it can be logged and compared without converting the
		// enum.
		AdlmModule.LicenseManager.Log("adlmDialogDisplayCB: ", *(int*)state);
		AdlmModule.LicenseManager.FlushLog();
		// Only state 2 sends a closing notification; every other value, including unknown ones, is
		// reported as not closing.
		if (*(int*)state == 2)
		{
			AdlmModule.LicenseManager.FireDialogNotification(isClosing: true);
		}
		else
		{
			AdlmModule.LicenseManager.FireDialogNotification(isClosing: false);
		}
	}

	internal unsafe static adlmBOOLEAN AppQuitCallback(void** pLicense)
	{
		// Logged before the close request so the flush below includes this entry.
		AdlmModule.LicenseManager.Log("adlmAppQuitCB: ");
		// The double pointer is handed over as-is, cast to void*, without being dereferenced.
		intmsatsikeillumpid((void*)pLicense);
		AdlmModule.LicenseManager.FireApplicationCloseRequest();
		AdlmModule.LicenseManager.FlushLog();
		// Always reports true, whatever happened in the calls above.
		return adlmBOOLEAN.adlmTRUE;
	}

	internal unsafe static void ReleaseLicense()
	{
		// The null check plus the reset at the end make repeated calls harmless: only the first
		// one does any work.
		if (m != null)
		{
			// Reads the first eight bytes at m as a pointer-sized value and passes that as the
			// handle. Status codes here and below are only logged, so a failed step does not stop
			// the later ones.
			adlmSTATUS closeStatus = jkndsandrenlose((void*)*(long*)m);
			AdlmModule.LicenseManager.Log("ReleaseLicense::adlmHandleClose: ", (int)closeStatus);
			euwmvmkwkkqozxafwpje();
			AdlmModule.LicenseManager.Log("ReleaseLicense::adlmOnCrash");
			adlmSTATUS cleanupStatus = ecknslaysep();
			AdlmModule.LicenseManager.Log("ReleaseLicense::adlmCleanup: ", (int)cleanupStatus);
			// The pointer is cleared right after freeing so no later call can use or free it
			// again.
			delete((void*)m);
			m = null;
		}
	}

	internal unsafe static adlmLICENSE_BEHAVIOR GetLicenseBehavior()
	{
		if (k == null)
		{
			// With no data, returns the zero-initialized struct rather than throwing.
			return default(adlmLICENSE_BEHAVIOR);
		}
		return *(adlmLICENSE_BEHAVIOR*)k;
	}
}
