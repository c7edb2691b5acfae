using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
	// Token: 0x0200036C RID: 876
	public partial class CWebO3DTranslator : ITranslator, ITranslatorExport
	{
		// Token: 0x06001E55 RID: 7765 RVA: 0x0000626F File Offset: 0x0000446F
		public CWebO3DTranslator()
		{
		}

		// Token: 0x17000A5A RID: 2650
		// (get) Token: 0x06001E57 RID: 7767 RVA: 0x0000627C File Offset: 0x0000447C
		public virtual string UniqueIdentifier
		{
			get
			{
				// Identifies this translator to the host; it must stay distinct from the mobile
				// translator's identifier or the two would clash.
				return Autodesk.Catalyst.Components.Interfaces.Names.Translators.WebO3D.UniqueIdentifier;
			}
		}

		// Token: 0x06001E58 RID: 7768 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void OnActivate(IApplication application)
		{
		}

		// Token: 0x06001E59 RID: 7769 RVA: 0x0000625C File Offset: 0x0000445C
		public virtual void OnDeactivate()
		{
		}

		// Token: 0x17000A5B RID: 2651
		// (get) Token: 0x06001E5A RID: 7770 RVA: 0x0000625E File Offset: 0x0000445E
		public virtual string FileFilterDescription
		{
			get
			{
				// With no filter description or extensions, no file type is offered for this
				// export-only translator.
				return string.Empty;
			}
		}

		// Token: 0x17000A5C RID: 2652
		// (get) Token: 0x06001E5B RID: 7771 RVA: 0x0000625E File Offset: 0x0000445E
		public virtual string FileFilterExtensions
		{
			get
			{
				return string.Empty;
			}
		}

		// Token: 0x17000A5D RID: 2653
		// (get) Token: 0x06001E5C RID: 7772 RVA: 0x00006265 File Offset: 0x00004465
		public virtual TranslatorCapabilities Capabilities
		{
			get
			{
				// Export is the sole capability, which matches TranslatorForExport being the only
				// accessor that returns an object.
				return TranslatorCapabilities.TranslatorCapabilityExport;
			}
		}

		// Token: 0x17000A5E RID: 2654
		// (get) Token: 0x06001E5D RID: 7773 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorOpen TranslatorForOpen
		{
			get
			{
				// Null tells the host that opening is not supported, and the same holds for save,
				// import and update.
				return null;
			}
		}

		// Token: 0x17000A5F RID: 2655
		// (get) Token: 0x06001E5E RID: 7774 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorSave TranslatorForSave
		{
			get
			{
				return null;
			}
		}

		// Token: 0x17000A60 RID: 2656
		// (get) Token: 0x06001E5F RID: 7775 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorImport TranslatorForImport
		{
			get
			{
				return null;
			}
		}

		// Token: 0x17000A61 RID: 2657
		// (get) Token: 0x06001E60 RID: 7776 RVA: 0x0000626C File Offset: 0x0000446C
		public virtual ITranslatorExport TranslatorForExport
		{
			get
			{
				// Returns itself because this class implements ITranslatorExport directly.
				return this;
			}
		}

		// Token: 0x17000A62 RID: 2658
		// (get) Token: 0x06001E61 RID: 7777 RVA: 0x00006212 File Offset: 0x00004412
		public virtual ITranslatorUpdate TranslatorForUpdate
		{
			get
			{
				return null;
			}
		}

		// Token: 0x06001E68 RID: 7784 RVA: 0x00006284 File Offset: 0x00004484
		public virtual TranslatorExportOptions CreateExportOptions()
		{
			// Returns options of the web type, which the export step below receives back
			// unchanged.
			return new CWebO3DTranslatorExportOptions();
		}

		// Token: 0x06001E69 RID: 7785 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void ReadExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E6A RID: 7786 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void WriteExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E6B RID: 7787 RVA: 0x0000625A File Offset: 0x0000445A
		public virtual void DisplayExportOptions(TranslatorExportOptions options)
		{
		}

		// Token: 0x06001E6C RID: 7788 RVA: 0x0000B1C4 File Offset: 0x000093C4
		public virtual TranslatorExportResults Export(TranslatorExportOptions options)
		{
			// Results start as failed and take their Succeeded value from the export outcome.
			TranslatorExportResults translatorExportResults = new TranslatorExportResults(false);
			CFireflyPublish publish = new CFireflyPublish();
			// Unlike the mobile path, the work is handed to ExportWebO3DTranslatorDesign, declared
			// in another part of this partial class, along with a new publisher.
			bool succeeded = ExportWebO3DTranslatorDesign(publish, options);
			translatorExportResults.Succeeded = succeeded;
			// Exceptions are not caught, so a throwing export yields no result object.
			return translatorExportResults;
		}
	}
}
