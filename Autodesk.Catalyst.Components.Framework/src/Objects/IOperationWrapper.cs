namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Brackets an operation made of many steps (a camera animation): begun before the first
    /// step and ended after the last.
    /// </summary>
    public interface IOperationWrapper
    {
        void BeginOperation();

        void EndOperation();
    }
}
