/*
 * Empty abstract root of the heads-up display context types.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public abstract class HeadsUpDisplayContext
    {
        #region Constructors
        protected HeadsUpDisplayContext()
        {
        }
        #endregion
    }
}
