#region

using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;

using fbxsdk_2011_3_1;
#endregion

namespace Autodesk.Catalyst.Novastar.PlugIns.FBX {
    /// <summary>
    /// Keeps the options and results of one import and owns the translator context built from them.
    /// </summary>
    internal class CFBXImporter : IDisposable {
        private Application m_application;
        private unsafe KFbxSdkManager* m_pFBXSdkManager = null;
        private unsafe KFbxScene* m_Scene = null;
        private ModelDocument m_TargetDocument;
        private TranslatorOpenOptions m_openOptions;
        private TranslatorOpenResults m_openResults;

        public CFBXImporter(Application application, TranslatorOpenOptions openOptions, TranslatorOpenResults results) {
            m_application = application;
            m_openOptions = openOptions;
            m_openResults = results;
            // The context is created here and released only through Dispose, so each importer must
            // be disposed after use.
            mpContext = new FBxTranslatorContext(application, openOptions, results);
        }


        public void Dispose() {
            Dispose(true); //Called by user, release both managed and unmanaged resouces. 
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // Only the explicit Dispose path reaches this branch, so it is the only path that
            // releases the context.
            if (disposing) { 
                // release managed and unmanaged resources
                DisposeManaged();
            }
        }

        //
        // Use C# finalize pattern.
        // This one is called when it is safe to reference other managed objects as the runtime may have already disposed of the other objects during shutdown.
        //
        private void DisposeManaged() {
            // Disposes the context through IDisposable, which reaches its sealed public Dispose.
            if (mpContext != null) {
                ((IDisposable) mpContext).Dispose();
            }
        }

        private FBxTranslatorContext mpContext = null;
    }
}
