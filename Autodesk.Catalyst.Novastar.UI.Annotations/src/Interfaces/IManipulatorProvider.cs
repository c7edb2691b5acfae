/*
 * Contract exposing an IAnnotationManipulator through a method and a Manipulator through a
 * property.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces
{
    public interface IManipulatorProvider
    {
        IAnnotationManipulator AnnotationtManipulator();

        Manipulator Manipulator { get;  }
    }
}
