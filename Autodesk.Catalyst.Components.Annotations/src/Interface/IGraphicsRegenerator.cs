/*
 * Declares a contract with a single parameterless Regenerate method that returns nothing.
 */
namespace Autodesk.Catalyst.Components.Annotations.Interface
{
    public interface IGraphicsRegenerator
    {
        void Regenerate();
    }
}
