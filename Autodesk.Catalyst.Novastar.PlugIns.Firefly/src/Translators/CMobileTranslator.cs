using System.IO;
using System.IO.Compression;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
	// Token: 0x0200036B RID: 875
	public class CMobileTranslator : ITranslator, ITranslatorExport, IFireflyService
	{
		// Token: 0x06001E3D RID: 7741 RVA: 0x00006241 File Offset: 0x00004441
		public CMobileTranslator()
		{
		}

		// Token: 0x17000A51 RID: 2641
		// (get) Token: 0x06001E3F RID: 7743 RVA: 0x0000624E File Offset: 0x0000444E
		public virtual string UniqueIdentifier
		{
			// Identifies this translator to the host; it comes from the shared names table, so any
			// change must keep it matching that entry.
			get
			{
				return Autodesk.Catalyst.Components.Interfaces.Names.Translators.Mobile.UniqueIdentifier;
			}
		}

		// Token: 0x06001E40 RID: 7744 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void OnActivate(IApplication application)
		{
		}

		// Token: 0x06001E41 RID: 7745 RVA: 0x0000625C File Offset: 0x0000445C
		public virtual void OnDeactivate()
		{
		}

		// Token: 0x17000A52 RID: 2642
		// (get) Token: 0x06001E42 RID: 7746 RVA: 0x0000625E File Offset: 0x0000445E
		public virtual string FileFilterDescription
		{
			get
			{
				// An empty filter description and extension list give this export-only translator
				// no file type to offer in a file dialog.
				return string.Empty;
			}
		}

		// Token: 0x17000A53 RID: 2643
		// (get) Token: 0x06001E43 RID: 7747 RVA: 0x0000625E File Offset: 0x0000445E
		public virtual string FileFilterExtensions
		{
			get
			{
				return string.Empty;
			}
		}

		// Token: 0x17000A54 RID: 2644
		// (get) Token: 0x06001E44 RID: 7748 RVA: 0x00006265 File Offset: 0x00004465
		public virtual TranslatorCapabilities Capabilities
		{
			get
			{
				// Export is the only capability reported, which matches the single non-null
				// translator accessor below.
				return TranslatorCapabilities.TranslatorCapabilityExport;
			}
		}

		// Token: 0x17000A55 RID: 2645
		// (get) Token: 0x06001E45 RID: 7749 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorOpen TranslatorForOpen
		{
			get
			{
				// Null signals that opening is not supported; callers must check before use.
				return null;
			}
		}

		// Token: 0x17000A56 RID: 2646
		// (get) Token: 0x06001E46 RID: 7750 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorSave TranslatorForSave
		{
			get
			{
				return null;
			}
		}

		// Token: 0x17000A57 RID: 2647
		// (get) Token: 0x06001E47 RID: 7751 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorImport TranslatorForImport
		{
			get
			{
				return null;
			}
		}

		// Token: 0x17000A58 RID: 2648
		// (get) Token: 0x06001E48 RID: 7752 RVA: 0x0000626C File Offset: 0x0000446C
		public virtual ITranslatorExport TranslatorForExport
		{
			get
			{
				// Returns itself because this class implements ITranslatorExport directly.
				return this;
			}
		}

		// Token: 0x17000A59 RID: 2649
		// (get) Token: 0x06001E49 RID: 7753 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorUpdate TranslatorForUpdate
		{
			get
			{
				return null;
			}
		}

		// Token: 0x06001E50 RID: 7760 RVA: 0x0000626C File Offset: 0x0000446C
		public virtual TranslatorExportOptions CreateExportOptions()
		{
			// Each call builds a new options object; the read, write and display hooks below leave
			// it unchanged.
			return new CMobileTranslatorExportOptions();
		}

		// Token: 0x06001E51 RID: 7761 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void ReadExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E52 RID: 7762 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void WriteExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E53 RID: 7763 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void DisplayExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E54 RID: 7764 RVA: 0x0000AD48 File Offset: 0x00008F48
		public virtual TranslatorExportResults Export(TranslatorExportOptions options)
		{
			// Results begin as failed, so the Succeeded flag is set only from the outcome of the
			// publish step.
			TranslatorExportResults translatorExportResults = new TranslatorExportResults(false);
			CFireflyPublish publish = new CFireflyPublish();
			// A fresh publisher is used for each export, and the whole job, including the options,
			// goes to ExportDesign.
			bool succeeded = publish.ExportDesign(options);
			translatorExportResults.Succeeded = succeeded;
			// An exception thrown by the publisher is not caught here and reaches the caller in
			// place of a result.
			return translatorExportResults;
		}

		/// <summary>
		/// Packs the scene, its thumbnail and its description (meta.xml) into the .ipm, a zip; the
		/// package's name is taken in the working folder when it is not a full path.
		/// </summary>
		public virtual bool CreateIPM(string dir, string ipmFileName, string fyscFileName, string thumbnailFileName, string metaXML)
		{
			string ipm = Path.Combine(dir, ipmFileName);
			File.Delete(ipm);
			using (ZipArchive archive = ZipFile.Open(ipm, ZipArchiveMode.Create))
			{
				foreach (string file in new[] { fyscFileName, thumbnailFileName, metaXML })
				{
					if (!string.IsNullOrEmpty(file) && File.Exists(file))
						archive.CreateEntryFromFile(file, Path.GetFileName(file));
				}
			}
			return true;
		}
	}
}
