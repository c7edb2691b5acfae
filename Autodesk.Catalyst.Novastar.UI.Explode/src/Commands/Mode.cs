namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    /// <summary>
    /// The modes of the pull interactor: pulling components, or setting the pull direction.
    /// </summary>
    internal enum Mode
    {
        Pull,
        SetDirection
    }

    /// <summary>
    /// How the build of an auto explode came out.
    /// </summary>
    internal enum ExplodeResult
    {
        Failed,
        Succeeded,
        Canceled,
        AlreadySeparated
    }
}
