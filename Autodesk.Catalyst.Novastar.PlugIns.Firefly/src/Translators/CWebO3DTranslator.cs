/*
 * Export-only translator for the WebO3D target, built like the mobile one. Capabilities reports
 * export alone, and TranslatorForExport returns this object while the other views are null. Export
 * creates a CFireflyPublish and passes it, with the options, to ExportWebO3DTranslatorDesign, a
 * member of this partial class. It then stores the boolean outcome.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
	public partial class CWebO3DTranslator : ITranslator, ITranslatorExport
	{
		public CWebO3DTranslator()
		{
		}

		public virtual string UniqueIdentifier
		{
			get
			{
				return Autodesk.Catalyst.Components.Interfaces.Names.Translators.WebO3D.UniqueIdentifier;
			}
		}

		public virtual void OnActivate(IApplication application)
		{
		}

		public virtual void OnDeactivate()
		{
		}

		public virtual string FileFilterDescription
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string FileFilterExtensions
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual TranslatorCapabilities Capabilities
		{
			get
			{
				return TranslatorCapabilities.TranslatorCapabilityExport;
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
				return null;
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

		public virtual TranslatorExportOptions CreateExportOptions()
		{
			return new CWebO3DTranslatorExportOptions();
		}

		/// <summary>
		/// Reading, writing and displaying options do nothing, so the options hold only what
		/// CreateExportOptions and the caller put in them.
		/// </summary>
		public virtual void ReadExportOptions(TranslatorExportOptions options)
		{
		}

		public virtual void WriteExportOptions(TranslatorExportOptions options)
		{
		}

		public virtual void DisplayExportOptions(TranslatorExportOptions options)
		{
		}

		public virtual TranslatorExportResults Export(TranslatorExportOptions options)
		{
			// The result is created before the export runs. Its Succeeded flag is then set from
			// the boolean that the export returns.
			TranslatorExportResults translatorExportResults = new TranslatorExportResults(false);
			CFireflyPublish publish = new CFireflyPublish();
			bool succeeded = ExportWebO3DTranslatorDesign(publish, options);
			translatorExportResults.Succeeded = succeeded;
			return translatorExportResults;
		}
	}
}
