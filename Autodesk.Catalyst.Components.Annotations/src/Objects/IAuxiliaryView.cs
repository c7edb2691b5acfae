/*
 * Declares a contract for a stored display node tied to a model document and a detail view
 * snapshot. It can be activated or return to the main snapshot, and it exposes a filled texture,
 * update and aspect-ratio settings.
 */
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public interface IAuxiliaryView : IStorageObject, IDisplayNode
    {
        void ActivateDetailView();
        void ReturnToMainSnapshot();
        ModelDocument Document { get; }
        DetailViewSnapshot DetailViewSnapshot { get; }
        Autodesk.Catalyst.Components.Display.Common.Texture FilledImage { get; }
        bool DelayUpdate { get; set; }
        bool LockAspectRatio { get; set; }
        float AspectRatio { get; }
    }
}
