/// <summary>
/// The module's native globals that the release and behavior helpers read: the block whose first
/// word is the open licence handle, and the licence behavior. Both stay null until a licence is held.
/// </summary>
internal partial class Module1
{
	internal unsafe static void* m;

	internal unsafe static void* k;
}
