/*
 * Plugs ProE part and assembly files into the host's translator framework for opening only. The
 * host reads the filter strings and capability flag, then asks for a per-operation translator:
 * open returns this object, whose reading work comes from the inherited BaseTranslatorOpen, while
 * save, import, export and update return null. The save, import and export interface methods exist
 * to satisfy their interfaces; they build default options, only assert on non-null arguments and
 * return results constructed with false. OnActivate must run before anything relies on the stored
 * application, and disposal goes through the sealed Dispose into the overridable Dispose(bool).
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.ProE
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using System;
    using System.Diagnostics;
    using System.Timers;
    using System.Windows.Forms;


    public unsafe class CProETranslator : BaseTranslator.BaseTranslatorOpen, ITranslator, ITranslatorSave, ITranslatorImport, ITranslatorExport, ITranslatorRetrieveDisplayName, IDisposable
    {
        // Private Variables.
        private Autodesk.Catalyst.Components.Framework.Objects.Application m_application;
        /// <summary>
        /// An unmanaged pointer, which requires the class to be declared unsafe.
        /// </summary>
        private HINSTANCE__* m_resInstance;

        //
        // ITranslator Methods.
        //
        #region ITranslator Methods.

        public virtual void OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            // The as cast yields null instead of throwing when the host passes an IApplication
            // that is not the concrete Application class, so m_application can be null afterwards.
            m_application = application as Autodesk.Catalyst.Components.Framework.Objects.Application;
        }

        /// <summary>
        /// Leaves m_application set, so the reference from the last activation outlives
        /// deactivation.
        /// </summary>
        public virtual void OnDeactivate()
        {
        }

        public virtual string UniqueIdentifier
        {
            // Taken from the shared translator names table so the host and other components
            // compare against the same value.
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorCapabilities Capabilities
        {
            // Only opening is offered, so the open and insert dialogs list it among the 3D files.
            get { return Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorCapabilities.FileOpen3D; }
        }

        public virtual string FileFilterDescription
        {
            // Label shown in file dialogs; keep its bracketed list in step with
            // FileFilterExtensions.
            get { return "ProE Files (*.prt;*.asm)"; }
        }

        public virtual string FileFilterExtensions
        {
            // Semicolon-separated wildcard patterns, matching both .prt and .asm files.
            get { return "*.prt;*.asm"; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorOpen TranslatorForOpen
        {
            // Returning this hands opening to the implementation inherited from
            // BaseTranslatorOpen.
            get { return this; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorSave TranslatorForSave
        {
            // Null agrees with Capabilities, which offers no save.
            get { return null; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorImport TranslatorForImport
        {
            get { return null; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorExport TranslatorForExport
        {
            get { return null; }
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }

        public virtual string RetrieveDisplayName()
        {
            // Short display name, distinct from the longer FileFilterDescription text.
            return "ProE";
        }

        #endregion

        //
        // ITranslatorSave Methods.
        //
        #region ITranslatorSave Methods
        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions CreateSaveOptions()
        {
            // A fresh default object each call; nothing here reads or fills it.
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions();
        }

        public virtual void ReadSaveOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions options)
        {
            // Debug.Assert only runs in debug builds; in release a null argument passes and the
            // method does nothing either way.
            Debug.Assert(options != null);
        }

        public virtual void WriteSaveOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual void DisplaySaveOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveResults
            Save(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions options)
        {
            // Built with false regardless of the options passed in.
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveResults(false);
        }
        #endregion

        //
        // ITranslatorImport Methods.
        //
        #region ITranslatorImport Methods
        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions CreateImportOptions()
        {
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions();
        }

        public virtual void ReadImportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual void WriteImportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual void DisplayImportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults
            Import(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions options)
        {
            // Same pattern as Save: a default-built result with false, options ignored.
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults(false);
        }
        #endregion

        //
        // ITranslatorExport Methods.
        //
        #region ITranslatorExport Methods
        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions CreateExportOptions()
        {
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions();
        }

        public virtual void ReadExportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual void WriteExportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual void DisplayExportOptions(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions options)
        {
            Debug.Assert(options != null);
        }

        public virtual Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportResults
            Export(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions options)
        {
            // Constructed with false like Save and Import; the options argument is never
            // consulted.
            return new Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportResults(false);
        }
        #endregion

        //
        // IDisposable.
        //
        #region IDisposable Members

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool h)
        {
        }

        /// <summary>
        /// Sealed override of the base class Dispose: subclasses change cleanup by overriding
        /// Dispose(bool), which receives true on this path.
        /// </summary>
        public override sealed void Dispose()
        {
            this.Dispose(true);
            // Called after cleanup so the runtime skips finalization for an object already
            // disposed.
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
