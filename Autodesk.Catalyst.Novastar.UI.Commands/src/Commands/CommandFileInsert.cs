/*
 * Inserts a file into the active illustration document as one undoable command. OnExecute takes
 * the file from the execute context or from a cached insert dialog, and picks a translator; when
 * several translators accept a file name, the dialog's current filter decides. It then calls
 * InsertFile while listening for added assets. InsertFile opens the file through the translator,
 * once per view name if the translator supplies any. It then folds the insert, default-view and
 * camera changes into a single multi-transaction. mTopDocument holds the target document only
 * while OnExecute runs, and the material library utility follows the application's ready and close
 * events.
 */
namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Autodesk.Catalyst.Components.Framework.Objects;
	using Autodesk.Catalyst.Components.Framework.Services;

	using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
	using Autodesk.Catalyst.Components.Interfaces.Framework;
	using Autodesk.Catalyst.Components.ProteinMaterialUtility;
	using Autodesk.Catalyst.Components.Framework.Events;
	using Autodesk.Catalyst.Components.Interfaces.Names;
	using Autodesk.Catalyst.Components.Framework.Transactions;
	using TransactionForInsert =
		Autodesk.Catalyst.Novastar.Components.Documents.Transactions.TransactionForInsert;
	using Autodesk.Catalyst.Components.Interfaces.Outcomes;
	using OutcomeDialog = Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog;
	using Autodesk.Catalyst.Components.Controls.Objects;
	using Autodesk.Catalyst.Components.Model.Objects;
	using Autodesk.Catalyst.Components.Model;
	using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
	using Autodesk.Catalyst.Components.Interfaces.Traits;
	using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
	using Autodesk.Catalyst.Components.Annotations.Objects;

	public class CommandFileInsert : Command
	{
		#region Primary Methods

		/// <summary>
		/// Constructs a new instance of CommandFileInsert within the specified application.
		/// </summary>
		///
		/// <param name="application">
		/// The application that the command is launched from.
		/// </param>
		public CommandFileInsert(Application application) : base(application)
		{
			// Both handlers are registered in the constructor. The material library utility is
			// initialized when the application reports ready at After timing, and uninitialized
			// during close.
			application.ApplicationEvents.OnApplicationClose +=
				new ApplicationEventContextHandler(this.ApplicationEvents_OnApplicationClose);
			application.ApplicationEvents.OnApplicationEventReady +=
				new Autodesk.Catalyst.Components.Framework.Events.ApplicationEventContextHandler(
				    ApplicationEvents_OnApplicationEventReady);
		}

		/// <summary>
		/// True only when the last OnExecute ended at a dismissed dialog. It is false when the file
		/// came from the execute context or the dialog returned OK, and it starts out false.
		/// </summary>
		public bool Cancelled
		{
			get { return mCmdCancelled; }
		}

		public override string UniqueIdentifier
		{
			get { return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileInsert; }
		}

		/// <summary>
		/// This command is exclusive during execution.
		/// </summary>
		public override bool IsExclusive()
		{
			return true;
		}

		/// <summary>
		/// Command is always repeatable.
		/// </summary>
		public override bool Repeatable
		{
			get { return true; }
		}

		public override bool Enabled
		{
			get
			{
				// OnExecute further needs the active document to be an IllustrationDocument, and
				// otherwise returns without doing anything.
				return base.Enabled && this.Application.ActiveDocument != null;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Built lazily by the InsertDialog property and reused by every later execution, so its
		/// file name, filter and translator choice carry over between runs.
		/// </summary>
		private Autodesk.Catalyst.Novastar.UI.Commands.Dialog.InsertDialog m_Dialog;
		/// <summary>
		/// Collects snapshots depth first, in sequence order, descending into storyboard entries
		/// and ignoring other entry kinds. For example, [A, storyboard{B, C}, D] yields [A, B, C,
		/// D]. A snapshot reached twice is added twice.
		/// </summary>
		private static void RecursiveVisitSnapshot(Sequence seq, List<Snapshot> snapshotNeedUpdated)
		{
			foreach (SequenceEntry sequenceEntry in seq)
			{
				if (sequenceEntry is SnapshotSequenceEntry)
				{
					snapshotNeedUpdated.Add((sequenceEntry as SnapshotSequenceEntry).Snapshot);
				}
				else if (sequenceEntry is StoryboardSequenceEntry)
				{
					RecursiveVisitSnapshot(
						(sequenceEntry as StoryboardSequenceEntry).Storyboard.Sequence,
						snapshotNeedUpdated);
				}
			}
		}

		protected override void OnExecute()
		{
			// Check memory before opening a new file
			if (!Autodesk.Catalyst.Components.Framework.Utilities.LowMemoryWarning.CheckMemoryPressure("LINK_ID_CAPACITY.htm"))
			{
				return;
			}

			// Kept in a field because AssetEvents_OnAssetAdded receives only an event context and
			// needs the target document. It is cleared at the end of OnExecute.
			mTopDocument = this.Application.ActiveDocument as IllustrationDocument;
			if (null == mTopDocument)
			{
				return;
			}

			// From here no path returns early, so the Draw and DrawResume calls at the end always
			// follow this suspend unless an exception escapes.
			mTopDocument.DrawSuspend();

			Autodesk.Catalyst.Novastar.UI.Commands.Dialog.InsertDialog insertDialog = this.InsertDialog;
			bool isSuccessful = false;
			// The filename can either come from the ExecuteContext or by initializing the InsertDialog with
			// the filename
			string filename = base.ExecuteContext as string;

			// A string context naming an existing file skips the dialog. Its name is copied into
			// the dialog so that the FileName and Translator reads below use it. A missing file or
			// a non-string context falls through to the dialog, since File.Exists returns false
			// for null.
			if (System.IO.File.Exists(filename))
			{
				insertDialog.FileName = filename;
				isSuccessful = true;
				mCmdCancelled = false;
			}
			else
			{
				//show the load dialog and let the user chose what to load

				if (DialogResult.OK == insertDialog.ShowDialog())
				{
					isSuccessful = true;
					mCmdCancelled = false;
				}
				else
				{
					mCmdCancelled = true;
				}
			}

			if (isSuccessful)
			{
				OutcomeManager om = OutcomeManager.Instance;
				// Cleared first, so that HasErrorOutcomes after InsertFile reflects only this
				// insert.
				om.ClearOutcomes();

				Translator translator = null;
				//execute the translator with the given options

				TranslatorOpenOptions translatorOptions = null;
				bool translateSuccessful = true;

				// When the file name fits more than one translator, the translator comes from the
				// dialog's filter. A null result marks failure and skips the insert.
				if (IsMultiTranslatorsNeeded(insertDialog.FileName))
				{
					translator = HandleMultiTranslators(insertDialog.FileName);
					if (translator == null)
					{
						translateSuccessful = false;
					}
				}
				else
				{
					translator = insertDialog.Translator;
				}

				translatorOptions = insertDialog.GetTranslatorOptions(translator);

				if (translateSuccessful)
				{
					// Subscribed only around InsertFile, so each asset this insert adds is
					// registered with mTopDocument as soon as it arrives. Removing a new delegate
					// with the same target and method detaches the one added here.
					mTopDocument.AssetEvents.OnAssetAdded += new Novastar.Components.Documents.Events.AssetEventHandler(AssetEvents_OnAssetAdded);
					InsertFile(this.Application, mTopDocument, translator, translatorOptions, null, 0);
					mTopDocument.AssetEvents.OnAssetAdded -= new Novastar.Components.Documents.Events.AssetEventHandler(AssetEvents_OnAssetAdded);

					// Any error outcome from the insert, including FileFormatNotSupportOutcome for
					// a null translator or null options, gets InsertCommandFailed pushed on top,
					// and that outcome is shown in a dialog.
					if (OutcomeManager.Instance.HasErrorOutcomes())
					{
						Outcome outcome = new InsertCommandFailed();
						om.PushOutcome(outcome);

						OutcomeDialog outcomeDialog = new OutcomeDialog();
						outcomeDialog.HelpTopic = "LINK_ID_CADDATA.htm";
						outcomeDialog.ActiveCommandName = base.UserName;
						outcomeDialog.ShowDialog(outcome);
					}
				}
			}

			mTopDocument.Draw();
			mTopDocument.DrawResume(true);
			mTopDocument = null;
		}

		// FB20479 - update asset information as soon as they are available.
		// In insert mode it is too late to wait until the end when we
		// also swap their alias name.
		void AssetEvents_OnAssetAdded(Autodesk.Catalyst.Novastar.Components.Documents.Events.AssetEventContext context)
		{
			// Only the After timing is handled, so each asset is registered once, after it exists.
			if (context.Timing != EventContextTiming.After)
				return;

			// Handle adding the new asset with new alias name to the document.
			DocumentAsset newAsset = context.Asset as DocumentAsset;
			if (null != newAsset)
			{
				// The asset is registered and the document marked dirty only while mTopDocument is
				// set, which is during OnExecute.
				if (null != mTopDocument)
				{
					mTopDocument.AddAssetToDocument(newAsset);
					mTopDocument.Dirty();
				}
			}
		}

		private void ApplicationEvents_OnApplicationClose(ApplicationEventContext context)
		{
			System.Diagnostics.Debug.Assert(context != null);

			if (context.Timing == EventContextTiming.During)
			{
				MaterialLibraryUtil.Uninitialize();
			}
		}

		private void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
		{
			System.Diagnostics.Debug.Assert(context != null);
			if (context.Timing == EventContextTiming.After)
			{
				MaterialLibraryUtil.Initialize();
			}
		}

		/// <summary>
		/// Call this to open a new file into the application. Also, use this method followed by
		/// file import, default camera updates, etc. to import a new component into the top
		/// level side of the 'illustration' document.
		/// </summary>
		/// <param name="application">the app object to open, this is needed for</param>
		/// <param name="xlator"></param>
		/// <param name="opts"></param>
		/// <returns></returns>
		protected static Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults OpenFile(
			Application application,
			Autodesk.Catalyst.Components.Framework.Objects.Translator xlator,
			Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenOptions opts)
		{
			// The status text shows the file name and the progress bar stays visible for the
			// duration of Translator.Open. Both are reset afterwards.
			Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults results = null;

			application.StatusBarText = string.Format(
				Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.InsertStatusBarText,
				opts.FileName);

			application.ControlManager.ProgressBar.Visible = true;

			// The static warning flag is switched off only for the duration of Open. If Open
			// throws, the lines after it do not run.
			IllustrationComponentDefinition.WarningIfNotUsingOccurrence = false;
			results = xlator.Open(opts);
			IllustrationComponentDefinition.WarningIfNotUsingOccurrence = true;

			application.ControlManager.ProgressBar.Visible = false;
			application.StatusBarText =
				Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.Ready;
			return results;
		}

		private bool IsMultiTranslatorsNeeded(string fileName)
		{
			// Under automation, OnExecute skips filter-based resolution and uses
			// insertDialog.Translator directly.
			if (IsRunAutomation())
			{
				return false;
			}
			
			return InsertDialog.IsPrtFile(fileName) || InsertDialog.IsAsmFile(fileName);
		}

		private Translator HandleMultiTranslators(string fileName)
		{
			// Filters are compared in the order UGNX, ProE, SWX, and the first match wins. For
			// example, a prt name with the dialog filter set to the ProE description returns the
			// ProE translator. A filter matching none of the three defers to GetTranslatorForPrt.
			if (InsertDialog.IsPrtFile(fileName))
			{
				string ugnxDescription = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.UGNX.UniqueIdentifier].FileFilterDescription;
				string proEDescription = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier].FileFilterDescription;
				string swxDescription = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.SWX.UniqueIdentifier].FileFilterDescription;
				if (InsertDialog.CurrentFilter.Equals(ugnxDescription))
				{
					return Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.UGNX.UniqueIdentifier];
				}
				
				if (InsertDialog.CurrentFilter.Equals(proEDescription))
				{
					return Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier];
				}
				
				if (InsertDialog.CurrentFilter.Equals(swxDescription))
				{
					return Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.SWX.UniqueIdentifier];
				}
				
				return InsertDialog.GetTranslatorForPrt();
			}

			// The asm branch compares only the ProE and SWX descriptions before deferring to
			// GetTranslatorForAsm.
			if (InsertDialog.IsAsmFile(fileName))
			{
				string proEDescription = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier].FileFilterDescription;
				string swxDescription = Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.SWX.UniqueIdentifier].FileFilterDescription;
				if (InsertDialog.CurrentFilter.Equals(proEDescription))
				{
					return Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier];
				}
				
				if (InsertDialog.CurrentFilter.Equals(swxDescription))
				{
					return Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.SWX.UniqueIdentifier];
				}
				
				return InsertDialog.GetTranslatorForAsm();
			}
			
			// Reached only when neither name test passes. OnExecute calls this method only after
			// IsMultiTranslatorsNeeded has already required one of them.
			return null;
		}

		private bool IsRunAutomation()
		{
			ApplicationService appService = this.Application.ServiceManager.GetService(ApplicationService.ApplicationServiceType) as ApplicationService;
			return appService.IsRunAutomation;
		}
		
		//This properties return existing InsertDialog, or create new one.
		//because we change whether the limits check box is show in
		//dialog, we can not reference the same dialog in different situation
		public Autodesk.Catalyst.Novastar.UI.Commands.Dialog.InsertDialog InsertDialog
		{
			get
			{
				// The translator ids are gathered and the dialog is built only on first access.
				// Later reads return the same m_Dialog.
				if (null == m_Dialog)
				{
					Autodesk.Catalyst.Components.Core.Utility.Set<string> translatorIds = new Autodesk.Catalyst.Components.Core.Utility.Set<string>();

					// Allow insert to 'guess' the correct translator
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.Inventor.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWF.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.ProE.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.CATIAV4Import.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.CATIAV5Import.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.IGES.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.SAT.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.STEP.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.JTOpen.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.SWX.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.ParasolidBinary.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.ParasolidText.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.UGNX.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.FBX.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.SketchUp.UniqueIdentifier);
					translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.OBJ.UniqueIdentifier);
				    translatorIds.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.OneTwoThreeD.UniqueIdentifier);

					m_Dialog = new Autodesk.Catalyst.Novastar.UI.Commands.Dialog.InsertDialog(
						Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.InsertTitle,
						"",
						"dwf",
						translatorIds);
				}

				return m_Dialog;
			}
		}

		#region Static Public Methods

		/// <summary>
		/// Call this to open a new file into the application. Also, use this method followed by
		/// file import, default camera updates, etc. to import a new component into the top
		/// level side of the 'illustration' document.
		/// </summary>
		/// <param name="application">the app object to open, this is needed</param>
		/// <param name="topDoc"></param>
		/// <param name="translator"></param>
		/// <param name="options"></param>
		/// <param name="vaultFilePath"></param>
		/// <param name="lvaultFileModifyTime"></param>
		public static void InsertFile(
			Application application,
			IllustrationDocument topDoc,
			Translator translator,
			Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenOptions options,
			string vaultFilePath,
			long lvaultFileModifyTime = 0)
		{
			OutcomeManager om = OutcomeManager.Instance;

			// Nothing is opened in this case. The outcome added here makes OnExecute show the
			// insert-failed dialog.
			if (options == null || translator == null)
			{
				Outcome outcome = new FileFormatNotSupportOutcome();
				om.AddOutcome(outcome);
				return;
			}

			// Read before anything is imported: no assets means the document held none, so this
			// insert is treated as the first and the camera is later copied to every snapshot.
			bool addDefaultView = topDoc.Assets.Count < 1;

			// Taken before the open, so UpdateCamera later updates only snapshots that existed in
			// the active sheet's storyboard before this insert.
			List<Snapshot> snapshotUpdated = new List<Snapshot>();
			RecursiveVisitSnapshot(topDoc.ActiveModelSheet.StoryboardSequenceEntry.Storyboard.Sequence, snapshotUpdated);

			TransactionManager transMgr = application.TransactionManager;

			// multi transaction for creating links
			TransactionForInsert transForInsert = new TransactionForInsert(application.TransactionManager, topDoc);

			// The documents that end up hidden are the ones whose renderer resources the final
			// loop releases.
			options.OpenVisibly = false;
			// A translator implementing ITranslatorExtension may rewrite the options and return
			// view names, and each returned name gets its own open.
			ITranslatorExtension defaultView = translator.ITranslator as ITranslatorExtension;
			TranslatorOpenResults openRes = null;
			if (defaultView != null)
			{
				string[] viewNames = defaultView.CustomProcessingOfOptions(options) as string[];
				// Outcomes raised while preprocessing are shown here and then cleared, so
				// OnExecute does not also add InsertCommandFailed.
				if ( om.HasErrorOutcomes())
				{
					OutcomeDialog outcomeDialog = new OutcomeDialog();
					outcomeDialog.ShowDialog(om.GetOutcomes().First());
					om.ClearOutcomes();
					return;
				}
				if ( viewNames != null )
				{
					// An empty array ends the insert with nothing opened. A null array, or a
					// result that is not a string array, falls through to a single open below.
					if ( viewNames.Length == 0 )
					{
						return;
					}	 
					// ViewName is reset after each open so it does not reach the next open or
					// WriteOpenOptions. For example, with views A, B and C where B fails, A and B
					// are opened, C is skipped, and openRes holds B's failed result, so nothing is
					// committed.
					foreach (string vn in viewNames) 
					{
						options.ViewName = vn;
						openRes = OpenFile(application, translator, options);
						options.ViewName = string.Empty;
						if (!openRes.Succeeded)
						{
							break;
						}
					}
				}
				if ( null == openRes )
				{
					openRes = OpenFile(application, translator, options);
				}
			}
			else
			{
				openRes = OpenFile(application, translator, options);
			}

			// On failure, transForInsert is never added or committed.
			if (openRes.Succeeded)
			{
				// If the caller already opened a multi-transaction, this insert joins it.
				// Otherwise one is opened and closed here, so the insert and its view and camera
				// changes undo as a single step.
				bool isMultiTrans = transMgr.IsMultiTransaction();
				if (!isMultiTrans)
				{
					application.TransactionManager.StartMultiTransaction(
						topDoc, Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.UndoInsertFile, null);
				}
				transMgr.AddToMultiTransaction(transForInsert, false);

				// The insert transaction is committed before UpdateDefaultView and UpdateCamera
				// add their own transactions to the same multi-transaction.
				transForInsert.Commit();

				translator.WriteOpenOptions(options);
				UpdateDefaultView(application, topDoc, openRes);
				if (addDefaultView)
				{
					UpdateCamera( application, topDoc, snapshotUpdated);
				}
				UpdateVaultFilePath(openRes, vaultFilePath);
				UpdateFileLastModifyTime(openRes, lvaultFileModifyTime);

				if (!isMultiTrans)
				{
					application.TransactionManager.EndMultiTransaction();
				}

				// Opened illustration documents that stay hidden have their resolved graph shut
				// down and their renderer deinitialized. Visible documents are left as they are.
				foreach (Document document in openRes.Documents)
				{
					var illustrationDoc = document as IllustrationDocument;
					if (illustrationDoc == null)
					{
						continue;
					}

					// only release resolved graph for illu document open.
						// Safe to test illustrationDoc.DefaultModelWindow for null b/c it always be initialized if illustrationDoc.Visible == true
						if (!illustrationDoc.Visible
							&& illustrationDoc.ActiveModelSheet != null
							&& illustrationDoc.ActiveModelSheet.Scene != null
							&& illustrationDoc.DefaultModelWindow != null
							&& !illustrationDoc.DefaultModelWindow.Visible
							&& illustrationDoc.DefaultModelWindow.Renderer != null)
						{
							illustrationDoc.ActiveModelSheet.Scene.ShutdownResolvedGraph(
								illustrationDoc.DefaultModelWindow.Renderer);
							illustrationDoc.DefaultModelWindow.DeinitializeRenderer();
						}
				}
			}
		}

		private static void UpdateDefaultView(
			Application application,
			IllustrationDocument topDoc,
			TranslatorOpenResults result)
		{
			IllustrationSheet activeSheet = topDoc.ActiveModelSheet as IllustrationSheet;
			if (null == activeSheet)
				return;

			// Check to see if the translator has provided a default view to apply.
			TraitSystem traitSystem = activeSheet.TraitSystem;
			// The active trait layer must be a Snapshot. Otherwise no view or camera change is
			// made, but the asset-count and dirty steps at the end still run.
			Snapshot curTraitLayer = traitSystem.ActiveTraitLayer as Snapshot;
			if (null != traitSystem && null != curTraitLayer)
			{
				// With a translator default view, the current layer is popped, gets the default
				// view pushed onto its inherited layers, receives the camera traits, and is pushed
				// back. The inherited-layer transaction is committed before the pop.
				if (null != result.DefaultView)
				{
					// translator has default view to apply
					Snapshot defaultViewSnapshot = result.DefaultView as Snapshot;

					TransactionForInheritedTraitLayers transInheritedTraitLayers = new TransactionForInheritedTraitLayers(
						application.TransactionManager,
						curTraitLayer,
						defaultViewSnapshot);

					application.TransactionManager.AddToMultiTransaction(transInheritedTraitLayers, false);
					transInheritedTraitLayers.Commit();
					traitSystem.PopTraitLayer();
					curTraitLayer.InheritedTraitLayers.Push(defaultViewSnapshot);

					// Copy over the camera traits
					Camera activeCameraInCurLayer = activeSheet.ActiveCamera;
					ModelDocument cachedDefaultViewDocument = defaultViewSnapshot.Document as ModelDocument;
					Camera activeCameraInLinkedLayer = cachedDefaultViewDocument.ActiveModelSheet.ActiveCamera;

					List<Snapshot> snapshotNeedUpdated = new List<Snapshot>();
					snapshotNeedUpdated.Add(curTraitLayer);

					TransactionForTraitChange cameraTraitTransaction =
						new TransactionForTraitChange(application.TransactionManager, topDoc);

					// The list holds only the current layer, so this loop runs once.
					foreach (Snapshot targetedSnapshot in snapshotNeedUpdated)
					{
						cameraTraitTransaction.Changes.Add(targetedSnapshot, new TraitChanges());
						// Only traits owned by the default view document's active camera are
						// copied, each cloned onto the current sheet's active camera. A trait
						// already in the layer becomes a BeforeChanged and AfterChanged pair; a
						// missing one becomes Added.
						foreach (ITrait desSdlCoreTrait in defaultViewSnapshot)
						{
							if (null != desSdlCoreTrait && desSdlCoreTrait.Owner == activeCameraInLinkedLayer)
							{
								ITrait foundTrait = null;
								if (targetedSnapshot.TryGetValue(desSdlCoreTrait, out foundTrait))
								{
									cameraTraitTransaction.Changes[targetedSnapshot].BeforeChanged.Add(foundTrait);
									ITrait cloneTrait = desSdlCoreTrait.Clone(activeCameraInCurLayer);
									cameraTraitTransaction.Changes[targetedSnapshot].AfterChanged.Add(cloneTrait);
								}
								else
								{
									ITrait cloneTrait = desSdlCoreTrait.Clone(activeCameraInCurLayer);
									cameraTraitTransaction.Changes[targetedSnapshot].Added.Add(cloneTrait);
								}
							}
						}
					}

					application.TransactionManager.AddToMultiTransaction(cameraTraitTransaction, false);
					cameraTraitTransaction.Commit();

					// Restores the current layer as the active trait layer after the changes.
					traitSystem.PushTraitLayer(curTraitLayer);
				}
				else if (activeSheet.Model.ComponentDefinition.ReferencedComponentInstances.Count == 1 && !result.TopLevelCameraChanged)
				{
					// Create a transaction for when there is no default view.  Since we will be using the same current heirarchy.
					TransactionForTraitSystemState transTraitSystemState = new TransactionForTraitSystemState(
						application.TransactionManager,
						topDoc,
						traitSystem);

					// This branch runs with exactly one referenced component instance and a
					// top-level camera the translator left unchanged. Both transactions are
					// created before Fit and committed after it.
					TransactionForSnapshot transSnapshot = new TransactionForSnapshot(
						application.TransactionManager,
						curTraitLayer);

					activeSheet.ActiveCamera.Fit();

					application.TransactionManager.AddToMultiTransaction(transTraitSystemState, false);
					transTraitSystemState.Commit();

					application.TransactionManager.AddToMultiTransaction(transSnapshot, false);
					transSnapshot.Commit();
				}
			}

			// Runs only when the document holds exactly one asset after the insert.
			if (topDoc.Assets.Count == 1)
			{
				// Save camera traits after initial insert so they can be recalled later
				activeSheet.ActiveCamera.SaveCameraTraitValues();
			}

			activeSheet.StoryboardSequenceEntry.Storyboard.Dirty = true;
		}

		/// <summary>
		/// Copies the active snapshot's camera-owned traits into every other collected snapshot.
		/// Unlike UpdateDefaultView, the traits are added as they are, without cloning.
		/// </summary>
		private static void UpdateCamera(
			Application application,
			IllustrationDocument topDoc,
			List<Snapshot> snapshotNeedUpdated)
		{
			// apply camera traits to all snapshot
			IllustrationSheet activeSheet = topDoc.ActiveModelSheet as IllustrationSheet;
			if (null == activeSheet)
				return;

			// if there is no active snapshot, done
			SnapshotSequenceEntry activeSnapshot = activeSheet.ActiveSnapshotSequenceEntry;
			if (null == activeSnapshot)
			{
				return;
			}

			TransactionForTraitChange cameraTraitTransaction = new TransactionForTraitChange(application.TransactionManager, topDoc);
			foreach (Snapshot targetedSnapshot in snapshotNeedUpdated)
			{
				// The active snapshot is the source, so it is skipped as a target.
				if (targetedSnapshot != activeSnapshot.Snapshot)
				{
					cameraTraitTransaction.Changes.Add(targetedSnapshot, new TraitChanges());
					foreach (ITrait desSdlCoreTrait in activeSnapshot.Snapshot)
					{
						if (desSdlCoreTrait.Owner is Autodesk.Catalyst.Components.Model.Objects.Camera)
						{
							ITrait foundTrait = null;
							if (targetedSnapshot.TryGetValue(desSdlCoreTrait, out foundTrait))
							{
								cameraTraitTransaction.Changes[targetedSnapshot].BeforeChanged.Add(foundTrait);
								cameraTraitTransaction.Changes[targetedSnapshot].AfterChanged.Add(desSdlCoreTrait);
							}
							else
							{
								cameraTraitTransaction.Changes[targetedSnapshot].Added.Add(desSdlCoreTrait);
							}
						}
					}
				}
			}

			application.TransactionManager.AddToMultiTransaction(cameraTraitTransaction, false);
			cameraTraitTransaction.Commit();

			activeSheet.StoryboardSequenceEntry.Storyboard.Dirty = true;
		}

		/// <summary>
		/// Skipped when no path is given, so documents opened without a path keep whatever value
		/// they already hold.
		/// </summary>
		private static void UpdateVaultFilePath(
			TranslatorOpenResults result,
			string vaultFilePath)
		{
			if (null == result)
			{
				return;
			}

			if(string.IsNullOrEmpty(vaultFilePath))
			{
				return;
			}

			foreach (Document document in result.Documents)
			{
				IllustrationDocument iDoc = document as IllustrationDocument;
				if (null == iDoc)
				{
					continue;
				}
				iDoc.SetVaultFilePath(vaultFilePath);
			}
		}

		private static void UpdateFileLastModifyTime(
			TranslatorOpenResults result,
			long lvaultFileModifyTime)
		{
			if (null == result)
			{
				return;
			}

			// Zero is the InsertFile default and means no time was given, so nothing is set.
			if (lvaultFileModifyTime == 0)
			{
				return;
			}

			foreach (Document document in result.Documents)
			{
				IllustrationDocument iDoc = document as IllustrationDocument;
				if (null == iDoc)
				{
					continue;
				}
				iDoc.SetFileLastModifyTime(lvaultFileModifyTime);
			}
		}
		#endregion

		#endregion

		#region Private Fields

		/// <summary>
		/// Non-null only between the start of OnExecute and its end.
		/// </summary>
		private IllustrationDocument mTopDocument;

		/// <summary>
		/// Set only by OnExecute and read through Cancelled.
		/// </summary>
		private bool mCmdCancelled;

		#endregion
	}
}
