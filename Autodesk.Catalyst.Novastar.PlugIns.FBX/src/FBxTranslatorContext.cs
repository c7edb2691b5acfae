#region

using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;

#endregion

namespace Autodesk.Catalyst.Novastar.PlugIns.FBX {
    /// <summary>
    /// Translator context for a single FBX import. The importer that creates it also disposes it.
    /// </summary>
    public class FBxTranslatorContext : TranslatorContext, IDisposable {
        public FBxTranslatorContext(Application application, TranslatorOpenOptions openOptions, TranslatorOpenResults results)
            : base(application, openOptions, results) {}

        #region IDisposable Members

        /// <summary>
        /// use C# finalize pattern - 
        /// this one is called when it is safe to reference other managed objects
        ///   as the runtime may have already disposed of the other objects during shutdown.
        /// </summary>
        private void DisposeManaged() {}


        /// <summary>
        /// Only the public Dispose passes true. A false argument releases nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // release managed and unmanaged resources
                DisposeManaged();
            }
        }


        /// <summary>
        /// release our unmanaged resources.
        /// </summary>
        public sealed override void Dispose() {
            Dispose(true); //Called by user, release both managed and unmanaged resouces. 
            // After an explicit Dispose, this instance is removed from finalization.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
