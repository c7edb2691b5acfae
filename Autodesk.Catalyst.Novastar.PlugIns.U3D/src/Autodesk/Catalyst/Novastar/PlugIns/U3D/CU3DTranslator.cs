/*
 * Plugs U3D support into the application's translator framework. It reports the file filter and
 * identifier, and offers itself for import and export while open, save and update report null. The
 * real work goes to CU3DImporter and CU3DExporter. OnActivate and OnDeactivate bracket the SDK
 * component system's lifetime through ModuleGlobals, and m_bActivated keeps initialize and
 * uninitialize paired. All Read, Write and Display option hooks are empty, so the options objects
 * reach Import and Export exactly as the Create methods built them.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Novastar.PlugIns.U3D
{
    public class CU3DTranslator : ITranslator, ITranslatorOpen, ITranslatorSave, ITranslatorImport, ITranslatorExport 
    {
	/// <summary>
	/// Set on each OnActivate call. The as-cast yields null if the host passes an IApplication that
	/// is not an Application, and that null is then handed to the importer and exporter.
	/// </summary>
	private Application mApp;
	private Boolean m_bActivated;

	public CU3DTranslator()
	{
        m_bActivated = false;
	}

	/// <summary>
	/// The SDK's component system is initialized once the translator is activated; a failed
	/// initialization leaves it not activated.
	/// </summary>
	public virtual void OnActivate(IApplication application)
    {
        mApp = application as Application;
        // Short-circuit evaluation means initialization runs only while not yet activated, and a
        // return of 0 counts as success. Any other value leaves the flag false, so OnDeactivate
        // will not uninitialize.
        if (!m_bActivated && ModuleGlobals.IFXCOMInitialize() == 0)
        {
            m_bActivated = true;
        }
    }

	public virtual void OnDeactivate()
    {
        if (m_bActivated)
        {
            ModuleGlobals.IFXCOMUninitialize();
            m_bActivated = false;
        }
    }

	public virtual String UniqueIdentifier
    {
        get
        {
            return Autodesk.Catalyst.Components.Interfaces.Names.Translators.U3D.UniqueIdentifier;
        }
    }

	public virtual String FileFilterDescription
    {
        get
        {
            return "U3D Files (*.u3d)";
        }
    }

	public virtual String FileFilterExtensions
    {
        get
        {
            return "*.u3d";
        }
    }

	public virtual TranslatorCapabilities Capabilities
    {
        get
        {
            return (TranslatorCapabilities)0xc0;
        }
    }

	public virtual ITranslatorOpen TranslatorForOpen
    {
        get
        {
            return null;
        }
    }

	public virtual ITranslatorSave TranslatorForSave
    { 
        get
        {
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
            return this;
        }
    }

	public virtual ITranslatorUpdate TranslatorForUpdate
    {
        get
        {
            return null;
        }
    }

	/// <summary>
	/// Writing this flag does not initialize or uninitialize anything. OnDeactivate calls
	/// IFXCOMUninitialize only when the flag is true, so setting it by hand changes whether that
	/// call happens.
	/// </summary>
	public Boolean Activated
    {
        get 
        {
            return m_bActivated;
        }
        set 
        {
            m_bActivated = value;
        }
    }

	public virtual TranslatorOpenOptions CreateOpenOptions()
    {
        return new TranslatorOpenOptions();
    }

	public virtual void ReadOpenOptions(TranslatorOpenOptions options )
    {
    }

	public virtual void WriteOpenOptions(TranslatorOpenOptions options )
    {
    }

	public virtual void DisplayOpenOptions(TranslatorOpenOptions options )
    {
    }

	/// <summary>
	/// Open is not offered (TranslatorForOpen is null): it always fails.
	/// </summary>
	public virtual TranslatorOpenResults Open(TranslatorOpenOptions options )
    {
        return new TranslatorOpenResults(false);
    }

	public virtual TranslatorSaveOptions CreateSaveOptions() 
    {
        return new TranslatorSaveOptions();
    }

	public virtual void ReadSaveOptions(TranslatorSaveOptions options )
    {
    }

	public virtual void WriteSaveOptions(TranslatorSaveOptions options )
    {
    }

	public virtual void DisplaySaveOptions(TranslatorSaveOptions options )
    {
    }

	/// <summary>
	/// Save is not offered (TranslatorForSave is null): it always fails.
	/// </summary>
	public virtual TranslatorSaveResults Save(TranslatorSaveOptions options )
    {
        return new TranslatorSaveResults(false);
    }

	public virtual TranslatorImportOptions CreateImportOptions()
    {
        return new TranslatorImportOptions();
    }

	public virtual void ReadImportOptions(TranslatorImportOptions options )
    {
    }

	public virtual void WriteImportOptions(TranslatorImportOptions options )
    {
    }

	public virtual void DisplayImportOptions(TranslatorImportOptions options )
    {
    }

	public virtual TranslatorImportResults Import(TranslatorImportOptions options )
    {
        // Results start as failed. The importer is given this same object, so any success must be
        // recorded by it before the object is returned.
        TranslatorImportResults results = new TranslatorImportResults(false);
        new CU3DImporter(mApp, options, results).Import();
        return results;
    }

	public virtual TranslatorExportOptions CreateExportOptions()
    {
        return new TranslatorExportOptions();
    }

	public virtual void ReadExportOptions(TranslatorExportOptions options )
    {
    }

	public virtual void WriteExportOptions(TranslatorExportOptions options )
    {
    }

	public virtual void DisplayExportOptions(TranslatorExportOptions options )
    {
    }

	public virtual TranslatorExportResults Export(TranslatorExportOptions options )
    {
        // Built as the U3D-specific results type so callers may cast the returned base reference
        // back to it. Success is simply the exporter's return value.
        U3DTranslatorExportResults results = new U3DTranslatorExportResults(false);
        results.Succeeded = new CU3DExporter(mApp, options).Export();
        return results;
    }
    }
}
