/*
 * Opens the asset form for the active illustration document, pre-filtered to the image asset
 * shared by the selected raster annotations. OnExecute hashes each raster annotation's bitmap with
 * ImageAsset.GetHash and keeps the hash only while all of them agree. Enabled turns false while
 * the active interactor is creating something.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.UI;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
	class CommandShowAssetForm : CommandForModel
	{
		public CommandShowAssetForm(Application application) : base(application)
		{
		}

		public override string UniqueIdentifier
		{
			get { return CommandShowAssetForm.ID; }
		}

		public override bool IsExclusive()
		{
			return false;
		}

		public override bool IsSelectionUsed()
		{
			return false;
		}

		public override bool Repeatable
		{
			get
			{
				return false;
			}
		}

		protected override void OnExecute()
		{
			IllustrationDocument document = this.ModelDocument as IllustrationDocument;
			if (document == null)
			{
				return;
			}

			// An empty filter means no asset is preselected; it stays empty when no raster
			// annotation is selected or when their hashes differ.
			string assetFiler = string.Empty;
			foreach (TypedPathedObject<object, object> po in document.SelectionSet)
			{
				IRasterAnnotation ra = po.Object as IRasterAnnotation;
				if (ra != null)
				{
					string assetID = ImageAsset.GetHash(ra.GetTexture().Bitmap);
					if (assetFiler == string.Empty)
					{
						assetFiler = assetID;
					}
					else
					{
						// Example: hashes A, A, B keep A for two items, then the mismatch with B
						// clears the filter and stops the scan.
						if (assetFiler != assetID) 
						{
							assetFiler = string.Empty;
							break;
						}
					}
				}
			}
			
			FormForAssets.ShowAssetForm(document, assetFiler);
		}

		public override bool Enabled
		{
			get
			{
				if (this.ModelDocument == null)
				{
					return false;
				}

				if ((this.ModelDocument.Interactors != null) && (this.ModelDocument.Interactors.ActiveInteractor != null))
				{
					CommandForModelInteractor interactor = this.ModelDocument.Interactors.ActiveInteractor as CommandForModelInteractor;
					if (interactor != null)
					{
						// Blocks the command while a CommandForModelInteractor reports it is
						// creating; other interactors fall through to the base rule.
						return !interactor.IsCreating;
					}
				}

				return base.Enabled;
			}
		}

		/// <summary>
		/// UniqueIdentifier returns this value, taken from Globals.
		/// </summary>
		public static string ID = Globals.CommandShowAssetForm;
	}
}
