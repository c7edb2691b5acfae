/*
 * Abstract heads-up display context that carries one untyped client object, which callers may set
 * and read at any time.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public abstract class HeadsUpDisplayDrawContext : HeadsUpDisplayContext
    {
        #region Declarations
        /// <summary>
        /// Starts null and is never checked; it holds whatever reference the last setter stored.
        /// </summary>
        private object mClientContext;
        #endregion
        #region Constructors
        protected HeadsUpDisplayDrawContext()
        {
        }
        #endregion

        #region ClientContext Property
        public object ClientContext
        {
            get
            {
                return this.mClientContext;
            }
            set
            {
                this.mClientContext = value;
            }
        }
        #endregion
    }
}
