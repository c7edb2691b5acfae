/*
 * Implements the standard dispose pattern: the public Dispose runs the virtual Dispose(true),
 * which performs managed cleanup, and then tells the garbage collector to skip finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Novastar.Toolkits.CommonModule
{
    public class CInventorCommonModule : IDisposable
    {
        #region Constructor, Destructor and other standard overrides.

        /// <remarks>
        /// Initializes a new instance of the 
        /// <see cref="CInventorCommonModule"/> class.
        /// </remarks>
        public CInventorCommonModule()
        {
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Clean up resources.
        /// </summary>
        private void DisposeManagedResources()
        {
        }

        private void ReleaseNativeResources()
        {
        }

        #endregion

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only Dispose() in this class passes true, so managed cleanup happens only on an
            // explicit dispose; a subclass overriding this method should keep managed work under
            // the same guard.
            if (disposing)
            {
                this.DisposeManagedResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Called after cleanup so that a finalizer a subclass may add does not run the
            // disposal again.
            GC.SuppressFinalize(this);
        }
    }
}
