/*
 * Contract for objects exposing a Manipulator, a TextBlock, and the flag from
 * OperatorWhenPreviewed.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Adorners
{
    public interface IManipulated
    {
        Manipulator GetManipulator();

        bool OperatorWhenPreviewed();

        TextBlock GetTextBlock();
    }
}
