/*
 * Export-only translator for the framework. Capabilities reports export alone, and
 * TranslatorForExport hands back this object while the other translator views are null. Export
 * passes the options to CFireflyPublish.ExportDesign and copies the boolean it returns into a
 * result object. CreateIPM is a separate helper that zips up to three given files into a package.
 */
using System.IO;
using System.IO.Compression;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
	public class CMobileTranslator : ITranslator, ITranslatorExport, IFireflyService
	{
		public CMobileTranslator()
		{
		}

		public virtual string UniqueIdentifier
		{
			get
			{
				return Autodesk.Catalyst.Components.Interfaces.Names.Translators.Mobile.UniqueIdentifier;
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
				// Returning this lets callers reach CreateExportOptions and Export through the
				// same instance. The open, save, import and update views stay null, which matches
				// Capabilities.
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
			return new CMobileTranslatorExportOptions();
		}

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
			TranslatorExportResults translatorExportResults = new TranslatorExportResults(false);
			CFireflyPublish publish = new CFireflyPublish();
			bool succeeded = publish.ExportDesign(options);
			translatorExportResults.Succeeded = succeeded;
			return translatorExportResults;
		}

		/// <summary>
		/// Packs the scene, its thumbnail and its description (meta.xml) into the .ipm, a zip; the
		/// package's name is taken in the working folder when it is not a full path.
		/// </summary>
		public virtual bool CreateIPM(string dir, string ipmFileName, string fyscFileName, string thumbnailFileName, string metaXML)
		{
			string ipm = Path.Combine(dir, ipmFileName);
			// Create mode refuses a file that already exists, so any earlier package is removed
			// first. Deleting a path that is not there does not throw.
			File.Delete(ipm);
			using (ZipArchive archive = ZipFile.Open(ipm, ZipArchiveMode.Create))
			{
				foreach (string file in new[] { fyscFileName, thumbnailFileName, metaXML })
				{
					// Null, empty or missing paths are skipped silently, so the package may hold
					// fewer than three entries. Each entry is named by its bare file name.
					if (!string.IsNullOrEmpty(file) && File.Exists(file))
						archive.CreateEntryFromFile(file, Path.GetFileName(file));
				}
			}
			// True is returned whenever no exception escapes, even if no entry was written.
			return true;
		}
	}
}
