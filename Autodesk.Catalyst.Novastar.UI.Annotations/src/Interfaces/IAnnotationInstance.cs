/*
 * Contract for an annotation that supplies a ribbon page and category and can edit another
 * instance.
 */
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces
{
    public interface IAnnotationInstance
    {
        RibbonPage GetAnnotationContext();

        RibbonPageCategory GetAnnoationCategory();

        void EditInstance(IAnnotationInstance instance);

    }
}
