/*
 * U3D export options that carry which content to publish, defaulting to the active document, and
 * follow the dispose pattern with nothing to release yet.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.U3D
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using System;
    using System.Runtime.InteropServices;

    public class CU3DTranslatorExportOptions : TranslatorExportOptions, IDisposable
    {
        private PublishContent m_PublishObject;

        public CU3DTranslatorExportOptions()
        {
            this.m_PublishObject = PublishContent.ActiveDocument;
        }

        private void ReleaseResources()
        {
        }

        public PublishContent PublishObject
        {
            get
            {
                return this.m_PublishObject;
            }
            set
            {
                this.m_PublishObject = value;
            }
        }

        /// <summary>
        /// With disposing true it calls the empty ReleaseResources. There is no finalizer here, so
        /// this class itself never passes false.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
