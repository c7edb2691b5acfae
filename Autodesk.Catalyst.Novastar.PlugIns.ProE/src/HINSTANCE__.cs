/// <summary>
/// Four-byte sequential value type, used here only as the pointee of the translator's m_resInstance
/// field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct HINSTANCE__
{
   private int arg;
}
