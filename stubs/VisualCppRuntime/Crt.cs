// Stand-in for the C runtime and the COM support library (comsupp) that the C++/CLI folders (Novastar.Toolkits.CommonModule, InventorOnlyModule)
// call: memory, wide strings, errors raised from an HRESULT and late-bound property reads through
// IDispatch, done with the framework's own marshalling.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

public static unsafe class Crt
{
    public static void* New(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    public static void Delete(void* pointer)
    {
        if (pointer != null)
            Marshal.FreeHGlobal((IntPtr)pointer);
    }

    public static int MemMove(void* destination, ulong destinationSize, void* source, ulong count)
    {
        if (count > destinationSize)
            return 34; // ERANGE
        Buffer.MemoryCopy(source, destination, (long)destinationSize, (long)count);
        return 0;
    }

    public static int WideCompare(char* left, char* right)
    {
        return string.CompareOrdinal(new string(left), new string(right));
    }

    public static int WideLength(char* text)
    {
        return text == null ? 0 : new string(text).Length;
    }

    /// <summary>Raises the error of a failed HRESULT as the COM support library does.</summary>
    public static void IssueError(int hr)
    {
        Marshal.ThrowExceptionForHR(hr);
        throw new COMException(null, hr);
    }

    /// <summary>
    /// Calls the member with the given DISPID of a COM object through its IDispatch (flags 1 a
    /// method, 2 a property read) and writes its value into result as the variant type asks: 0
    /// nothing, 3 int, 5 double, 8 string (BSTR), 9 interface pointer, 11 VARIANT_BOOL. Returns the
    /// HRESULT of the call.
    /// </summary>
    public static int DispatchInvoke(void* dispatch, int dispid, int flags, int variantType, void* result)
    {
        try
        {
            object target = Marshal.GetObjectForIUnknown((IntPtr)dispatch);
            object value = target.GetType().InvokeMember("[DISPID=" + dispid + "]", flags == 1 ? BindingFlags.InvokeMethod : BindingFlags.GetProperty, null, target, null);
            switch (variantType)
            {
                case 0: break;
                case 3: *(int*)result = Convert.ToInt32(value); break;
                case 5: *(double*)result = Convert.ToDouble(value); break;
                case 8: *(IntPtr*)result = Marshal.StringToBSTR((string)value); break;
                case 9: *(IntPtr*)result = value == null ? IntPtr.Zero : Marshal.GetIDispatchForObject(value); break;
                case 11: *(short*)result = (short)(Convert.ToBoolean(value) ? -1 : 0); break;
                default: return -2147352571; // DISP_E_TYPEMISMATCH
            }
            return 0;
        }
        catch (Exception e)
        {
            return Marshal.GetHRForException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
    }
}
