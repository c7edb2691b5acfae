/*
 * Inventor file translator for the framework. OnActivate keeps the framework application object,
 * starts the Inventor server and registers one ClippingPlaneResiliencyService with the service
 * manager; OnDeactivate unregisters it, so OnActivate must run first. The same instance answers as
 * its own open, import and update translator, and has no save or export translator. For opening,
 * DisplayOpenOptions sets up a lazily created options dialog from the file's extension and shows
 * it. It then copies the project file, structured BOM view and precision settings into
 * CInventorTranslatorOpenOptions.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Inventor
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// This class implements all methods that relate to the Autodesk Inventor
    /// translator.
    /// </summary>
    public partial class CInventorTranslator : ITranslator, ITranslatorOpen, ITranslatorImport, ITranslatorUpdate, ITranslatorRetrieveThumbnail, IDisposable
    {
        /// <summary>
        /// The Autodesk NovaStar framework application object.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Application m_application;

        /// <summary>
        /// Contains the options form used by this translator.
        /// </summary>
        private InventorOptionsForm m_optionsDlg;

        /// <summary>
        /// Supplies the ClippingPlaneService which provides the SectionSettings to the Translator
        /// </summary>
        private ClippingPlaneResiliencyService m_ClippingResiliencySrv;

        // --------------------------------------------------------------------------
        // Construction, destruction & finalization.
        // --------------------------------------------------------------------------
        private void InitializeObject()
        {
            // The clipping service field is left as it is here, so its null state alone decides
            // whether OnActivate registers a service.
            this.m_application = null;
            this.m_optionsDlg = null;
        }

        private void TerminateObject()
        {
        }

        public virtual void OnActivate(IApplication application)
        {
            // The cast uses 'as', so an IApplication of any other type leaves this field null, and
            // the RegisterService call below then throws a NullReferenceException.
            m_application = application as Autodesk.Catalyst.Components.Framework.Objects.Application;

            InventorOnlyModule.InventorServerAuthor.StartInventorServer();

            // A second activation without a deactivation in between reuses the registered service
            // instead of registering another.
            if (m_ClippingResiliencySrv == null)
            {
                m_ClippingResiliencySrv = new ClippingPlaneResiliencyService();

                m_application.ServiceManager.RegisterService(m_ClippingResiliencySrv);
            }
        }

        public virtual void OnDeactivate()
        {
            // OnDeactivate does nothing if no service is registered. Otherwise it relies on the
            // m_application stored by OnActivate.
            if (m_ClippingResiliencySrv != null)
            {
                m_application.ServiceManager.UnregisterService(m_ClippingResiliencySrv);
                m_ClippingResiliencySrv = null;
            }
        }

        // --------------------------------------------------------------------------
        // ITranslator Implementation
        // --------------------------------------------------------------------------
        // ReSharper disable ReturnTypeCanBeNotNullable
        public virtual string UniqueIdentifier
        {
            get
            {
                // This is the translator's identifier from the framework name table. It is
                // separate from the plug-in identifier, which PlugIn takes from the assembly name
                // in Globals.
                return Autodesk.Catalyst.Components.Interfaces.Names.Translators.Inventor.UniqueIdentifier;
            }
        }

        public virtual ITranslatorOpen TranslatorForOpen
        {
            get
            {
                // Returning this makes one object, with one shared options dialog, serve every
                // open request.
                return this;
            }
        }

        public virtual ITranslatorSave TranslatorForSave
        {
            get
            {
                // Null tells the framework this translator offers no save support; export below is
                // handled the same way.
                return null;
            }
        }

        public virtual ITranslatorImport TranslatorForImport
        {
            get
            {
                return this;
            }
        }

        public virtual ITranslatorExport TranslatorForExport
        {
            get
            {
                return null;
            }
        }

        public virtual ITranslatorUpdate TranslatorForUpdate
        {
            get
            {
                return this;
            }
        }

        public virtual InventorOptionsForm OptionsDialog
        {
            get
            {
                // The dialog is created on first use and then kept, so values chosen in one open
                // carry into the next unless WriteOpenOptions clears them.
                if (null == m_optionsDlg)
                {
                    m_optionsDlg = new InventorOptionsForm();
                }

                return m_optionsDlg;
            }
        }

        /// <summary>
        /// ITranslatorOpen::CreateOpenOptions
        /// </summary>
        public virtual TranslatorOpenOptions CreateOpenOptions()
        {
            return new CInventorTranslatorOpenOptions();
        }

        /// <summary>
        /// ITranslatorOpen::ReadOpenOptions
        /// </summary>
        public virtual void ReadOpenOptions(TranslatorOpenOptions options)
        {
            if (null != options)
            {
                // Any flags the caller set are replaced with Read alone.
                options.OpenFlags = TranslatorOpenFlags.Read;
            }
        }

        /// <summary>
        /// ITranslatorOpen::WriteOpenOptions
        /// </summary>
        public virtual void WriteOpenOptions(TranslatorOpenOptions options)
        {
            // Only Inventor-specific options clear the dialog's project file; other option objects
            // leave it as it was.
            if (null != (options as CInventorTranslatorOpenOptions))
            {
                var dialog = OptionsDialog;
                // OptionsDialog creates a dialog when none exists, so this check always passes.
                if (null != dialog)
                {
                    dialog.ProjectFile = string.Empty;
                }
            }
        }

        /// <summary>
        /// ITranslatorOpen::DisplayOpenOptions
        /// </summary>
        public virtual void DisplayOpenOptions(TranslatorOpenOptions options)
        {
            var inventorOptions = options as CInventorTranslatorOpenOptions;
            if (null != inventorOptions)
            {
                var dialog = OptionsDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;

                var fileName = options.FileName;
                // InitialDirectory gets the path up to the last backslash, e.g.
                // "C:\models\car.iam" gives "C:\models". A name with no backslash makes
                // LastIndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
                dialog.InitialDirectory = fileName.Substring(0, fileName.LastIndexOf("\\", StringComparison.Ordinal));
                // Lowercasing makes the test case-insensitive, so ".IAM" also takes the assembly
                // branch with all three flags true. Every other extension passes only the third
                // flag as true.
                if (Path.GetExtension(fileName).ToLower() == ".iam")
                {
                    dialog.ConfigureUI(true, true, true);
                }
                else
                {
                    dialog.ConfigureUI(false, false, true);
                }
                // After a first true result, the dialog is shown again for as long as
                // ShowOpenOptions returns true. A false first result skips the loop.
                var ret = ShowOpenOptions(dialog);
                if (ret)
                {
                    while (ShowOpenOptions(dialog))
                    {
                    }
                }

                // Translate the parameters from the dialog into the open options.
                inventorOptions.ProjectFilePath = dialog.ProjectFile;
                // Like the project path above, these values are copied from the dialog once
                // showing ends, whatever ShowOpenOptions returned.
                inventorOptions.ImportStructuredBOMView = dialog.ImportStructuredBOMView;
                inventorOptions.ImportPrecision = dialog.ImportPrecision;
            }
        }

        /// <summary>
        /// ITranslatorImport::CreateImportOptions
        /// </summary>
        public virtual TranslatorImportOptions CreateImportOptions()
        {
            // Import options are the plain base type, and the Read, Write and Display import
            // methods below are empty, so these options keep their defaults.
            return new TranslatorImportOptions();
        }

        /// <summary>
        /// ITranslatorImport::ReadImportOptions
        /// </summary>
        public virtual void ReadImportOptions(TranslatorImportOptions options)
        {
        }

        /// <summary>
        /// ITranslatorImport::WriteImportOptions
        /// </summary>
        public virtual void WriteImportOptions(TranslatorImportOptions options)
        {
        }

        /// <summary>
        /// ITranslatorImport::DisplayImportOptions
        /// </summary>
        public virtual void DisplayImportOptions(TranslatorImportOptions options)
        {
        }

        /// <summary>
        /// ITranslatorUpdate::CreateUpdateOptions
        /// </summary>
        public virtual TranslatorUpdateOptions CreateUpdateOptions()
        {
            // Update options follow the same pattern as import, with empty Read, Write and Display
            // methods.
            return new TranslatorUpdateOptions();
        }

        /// <summary>
        /// ITranslatorUpdate::ReadUpdateOptions
        /// </summary>
        public virtual void ReadUpdateOptions(TranslatorUpdateOptions options)
        {
        }

        /// <summary>
        /// ITranslatorUpdate::WriteUpdateOptions
        /// </summary>
        public virtual void WriteUpdateOptions(TranslatorUpdateOptions options)
        {
        }

        /// <summary>
        /// ITranslatorUpdate::DisplayUpdateOptions
        /// </summary>
        public virtual void DisplayUpdateOptions(TranslatorUpdateOptions options)
        {
        }

        /// <summary>
        /// ITranslatorRetrieveThumbnail::RetrieveThumbnail
        /// </summary>
        public virtual System.Drawing.Image RetrieveThumbnail(string fullPathName)
        {
            // Null is returned for every path, so callers get no thumbnail from this translator.
            return null;
        }

        /// <summary>
        /// Handle the clean up of all resources associated with this instance.
        /// </summary>
        /// <param name="disposing">True if called by an explicit call to
        /// Dispose(), False if called by the garbage collector</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the references are dropped. The clipping service stays registered until
            // OnDeactivate removes it.
            if (disposing)
            {
                // Perform any code necessary to clean up the managed resources on
                // Dispose.  This may include dereferencing managed objects and
                // detaching events.
                this.m_application = null;
                this.m_optionsDlg = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The explicit Dispose has already done the cleanup, so finalization is suppressed to
            // keep it from running a second time.
            System.GC.SuppressFinalize(this);
        }
    }
}
