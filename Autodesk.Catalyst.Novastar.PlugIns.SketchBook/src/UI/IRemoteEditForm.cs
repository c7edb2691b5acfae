/*
 * Form operations for a remote edit, including showing the form for a given EditWatcher.
 */
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.UI
{
    public interface IRemoteEditForm
    {
        void CloseForm();
        bool IsVisble();
        void ShowWindow(EditWatcher watcher);
        void ShowEditApplication();
    }
}
