/*
 * Runs the "update all" command, which reloads component instances from their source files through
 * the translator whose supported extensions match each file. OnExecute chooses a base instance
 * from the selection or the execute context, then runs the update inside a multi-transaction. If
 * the base is the active top instance, UpdateDocument updates every top-level instance; otherwise
 * UpdateComponent updates just the base. Updates that the translator reports as coming from a
 * different file are recorded in a shared dictionary. A second transaction then deletes each
 * recorded instance and re-inserts its file, and an asset-added handler is attached only while
 * that insert runs.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Catalyst.Novastar.UI.Update.Commands
{
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Migrators;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
    using Autodesk.Catalyst.Novastar.UI.Update.Objects;
    using Autodesk.Catalyst.Novastar.UI.Update.Plugin;
    using Autodesk.Catalyst.Novastar.UI.Update.Properties;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using System.Drawing;
    using DisplayNodeGraphicsFactoryDetachRequest = Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryDetachRequest;
    using EventContextTiming = Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming;
    using IDisplayNode = Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode;
    using TaskDialogCommonButtons = Autodesk.Catalyst.Components.Interfaces.Controls.Objects.TaskDialogCommonButtons;
    using TaskDialogResult = Autodesk.Catalyst.Components.Interfaces.Controls.Objects.TaskDialogResult;

    /// <summary>
    /// Command that updates component instances from their source files. The Enabled property and
    /// OnExecute accept different document types: Enabled needs an IllustrationDocument with
    /// updatable assets, and OnExecute needs a ModelDocument.
    /// </summary>
    public class CommandUpdate : Command
    {
        /// <summary>
        /// Application passed to the constructor; it is kept here and used for the active document,
        /// the controls and the main window handle.
        /// </summary>
        private Application mApplication;
        /// <summary>
        /// Maps a source file name to the instance whose translator update reported
        /// ReplaceFromDifferentFile. UpdateComponent fills it, ProcessReplacedComponentInstances
        /// consumes it, and OnExecute clears it at the start of each run. A second instance with
        /// the same file name overwrites the first entry, so only the last one is replaced.
        /// </summary>
        private Dictionary<string, ComponentInstance> mReplacedInstancesDic;

        public CommandUpdate(Application application)
            : base(application)
        {
            mApplication = application;
            mReplacedInstancesDic = new Dictionary<string, ComponentInstance>();
        }

        /// <summary>
        /// Identifier that the command is registered under, taken from Globals.CommandUpdateAll.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandUpdateAll; }
        }

        /// <summary>
        /// Returning true lets the command be repeated.
        /// </summary>
        public override bool Repeatable
        {
            get { return true; }
        }

        /// <summary>
        /// Validates the document, fires a cancelable "before update" event and chooses the base
        /// instance. It then updates inside one multi-transaction, shows any error outcomes, and
        /// processes deferred replacements in a second multi-transaction before it redraws.
        /// </summary>
        protected override void OnExecute()
        {
            Document doc = mApplication.ActiveDocument;
            if (doc == null)
            {
                return;
            }
            // Updating needs a ModelDocument; any other document type ends the command silently.
            ModelDocument modelDoc = doc as ModelDocument;
            if (modelDoc == null)
            {
                return;
            }


            // Listeners can cancel the whole update by setting EventCanceled on this Before-timed
            // context.
            DocumentUpdateEventContext duec = new DocumentUpdateEventContext(Application, this, doc,
                EventContextTiming.Before);
            Application.EventManager.DocumentEvents.FireDocumentUpdated(duec);
            if (duec.EventCanceled)
            {
                return;
            }

            ComponentInstance updateBaseCI = null;
            // The first selected ComponentInstance becomes the base if it is the active top
            // instance or if its source path is not FilePathInvalid. For example, a selection of
            // [body, instance A with an invalid path, instance B] skips the body and A, and picks
            // B. Non-instance entries are always ignored.
            foreach (TypedPathedObject<object, object> pathedObj in modelDoc.SelectionSet)
            {
                ComponentInstance tempCI = pathedObj.Object as ComponentInstance;
                if (tempCI != null)
                {
                    if (tempCI == modelDoc.ActiveComponentInstance)
                    {
                        updateBaseCI = tempCI;
                    }
                    else
                    {
                        if (tempCI.SourceFileState != SourceFileState.FilePathInvalid)
                        {
                            updateBaseCI = tempCI;
                        }
                    }

                    if (updateBaseCI != null)
                    {
                        break;
                    }
                }
            }

            // With no usable selected instance, the command falls back to whatever object it was
            // executed on, if that object is a ComponentInstance.
            if (updateBaseCI == null)
            {
                updateBaseCI = base.ExecuteContext as ComponentInstance;
            }

            if (updateBaseCI == null)
            {
                return;
            }

            // Replacements and outcomes from a previous run are discarded, so the replacement pass
            // and the error check below only see this run's results.
            mReplacedInstancesDic.Clear();
            OutcomeManager.Instance.ClearOutcomes();
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, Resources.TransactionUpdate, null);
            // Choosing the active top instance means updating the whole document. The selection is
            // cleared first because the selected objects may be rebuilt by the update.
            if (modelDoc.ActiveComponentInstance == updateBaseCI)
            {
                doc.SelectionSet.Clear();
                UpdateDocument(modelDoc);
            }
            else
            {
                UpdateComponent(updateBaseCI);
            }

            Application.TransactionManager.EndMultiTransaction();

            // Any error outcome raised during the update is gathered under one summary outcome,
            // which is shown in a modal OutcomeDialog before replacements are processed.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                Outcome outcome = new Outcome(Resources.TransactionUpdate, OutcomeSeverity.Error);
                OutcomeManager.Instance.PushOutcome(outcome);
                OutcomeDialog dlg = new OutcomeDialog();
                dlg.ActiveCommandName = Resources.TransactionUpdate;
                dlg.ShowDialog(outcome, false);
            }

            // Replacements run in their own multi-transaction, after the update transaction has
            // ended. This is because they delete instances and insert files through other
            // commands.
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, Resources.TransactionUpdate, null);
            ProcessReplacedComponentInstances();
            Application.TransactionManager.EndMultiTransaction();
            // Calls RemoveTransactions on the active document once both multi-transactions have
            // finished.
            Application.TransactionManager.RemoveTransactions(Application.ActiveDocument);

            doc.DrawLater();

            base.Application.StatusBarText = Resources.Ready;
        }

        /// <summary>
        /// Returning true reports that this command uses the selection, which OnExecute reads to
        /// choose its base instance.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// True only if the base command is enabled and the active document is an
        /// IllustrationDocument with at least one DocumentAsset. That asset's IllustrationDocument
        /// must have a top definition with a referenced instance whose provider reports
        /// SupportUpdate. The search stops at the first match.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                Document doc = mApplication.ActiveDocument;
                if (doc == null)
                {
                    return false;
                }

                IllustrationDocument illustrationDoc = doc as IllustrationDocument;
                if (illustrationDoc == null)
                {
                    return false;
                }

                Assets assets = illustrationDoc.Assets;
                // A null or empty asset collection disables the command before any iteration.
                if (assets == null || assets.Count == 0)
                {
                    return false;
                }

                bool enabled = false;
                foreach (Asset asset in assets)
                {
                    DocumentAsset docAsset = asset as DocumentAsset;
                    if (docAsset != null)
                    {
                        IllustrationDocument doc2 = docAsset.Document as IllustrationDocument;
                        if (doc2 != null)
                        {
                            ComponentInstance topCI = doc2.ActiveComponentInstance;
                            if (topCI != null)
                            {
                                ComponentDefinition topComponent = topCI.Child;
                                if (topComponent != null)
                                {
                                    foreach (ComponentInstance ci in topComponent.ReferencedComponentInstances)
                                    {
                                        if (ci.Child != null && ci.Child.ProviderInformation != null
                                            && ci.Child.ProviderInformation.SupportUpdate)
                                        {
                                            enabled = true;
                                            break;
                                        }
                                    }

                                    // The inner break only leaves the instance loop, so this check
                                    // also stops the scan of the remaining assets.
                                    if (enabled)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return enabled;
            }
        }

        /// <summary>
        /// Updates every instance referenced by the top definition of the active 3D sheet's model.
        /// It returns without doing anything if any link in that chain is null or there are no
        /// instances.
        /// </summary>
        public void UpdateDocument(ModelDocument topDoc)
        {
            if (topDoc == null)
            {
                return;
            }

            ModelSheet3D sheet3D = topDoc.ActiveModelSheet as ModelSheet3D;
            if (sheet3D == null)
            {
                return;
            }

            ModelBlock model = sheet3D.Model;
            if (model == null)
            {
                return;
            }

            ComponentDefinition topDef = model.ComponentDefinition;
            if (topDef == null)
            {
                return;
            }

            ComponentInstances instances = topDef.ReferencedComponentInstances;
            if (instances == null)
            {
                return;
            }

            if (instances.Count <= 0)
            {
                return;
            }

            // Prompts at most once: the first instance that supports update but has an invalid
            // file path shows a Yes/No dialog. Yes aborts the whole update, and No (the default)
            // ends the check and continues, so later invalid instances raise no further prompt.
            foreach (ComponentInstance instance in instances)
            {
                UpdatePath updatePath = new UpdatePath(instance);
                if (updatePath != null &&
                      updatePath.IsUpdateSupport &&
                      !updatePath.IsFilePathValid)
                {
                    // The path of the source file is resolved but its path invalid.
                    TaskDialog taskDialog = new TaskDialog("Prompt Change Update Paths");
                    taskDialog.CommonButtons = TaskDialogCommonButtons.Yes |
                        TaskDialogCommonButtons.No;
                    taskDialog.DefaultButton = (int)TaskDialogResult.No;
                    // The dialog cannot be dismissed without choosing, so the only possible
                    // results are Yes or No.
                    taskDialog.AllowDialogCancellation = false;
                    taskDialog.MainInstruction = Resources.ChangeUpdatePathsPrompt;
                    taskDialog.CustomMainIcon = SystemIcons.Warning;
                    taskDialog.WindowTitle = Resources.CmdUpdateAll;
                    taskDialog.PositionRelativeToWindow = true;

                    // The main MDI window owns the dialog, so the dialog appears modal over it.
                    IntPtr owner = mApplication.MDIParent.Window.Handle;
                    TaskDialogResult result = (TaskDialogResult)taskDialog.Show(owner);
                    if (result == TaskDialogResult.Yes)
                    {
                        // Stop updating as long as finding that user chooses to change path.
                        return;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // The progress bar is shown only for the update loop. Each instance goes through
            // UpdateComponent, which skips instances that are unsupported or have invalid paths,
            // and then its updated table is added to the document.
            mApplication.ControlManager.ProgressBar.Visible = true;
            foreach (ComponentInstance instance in instances)
            {
                UpdateComponent(instance);
                (topDoc as IllustrationDocument).AddUpdatedTableToDocument(instance.Child, instance.Name);
            }

            mApplication.ControlManager.ProgressBar.Visible = false;
        }

        /// <summary>
        /// Re-reads one instance's source file through a translator and applies the results. It
        /// rebinds occurrence traits, detaches graphics of removed bodies, notifies changed
        /// definitions, purges deleted instances and refreshes the stored timestamp and file state.
        /// It returns early, with no event fired, when the instance is null, unsupported, has an
        /// invalid path, lacks recognized provider information or has no matching translator.
        /// </summary>
        public void UpdateComponent(ComponentInstance instance)
        {
            if (instance == null)
            {
                return;
            }

            UpdatePath updatePath = new UpdatePath(instance);

            if (updatePath == null)
            {
                return;
            }

            if (!updatePath.IsUpdateSupport)
            {
                return;
            }

            if (!updatePath.IsFilePathValid)
            {
                return;
            }

            ComponentDefinition def = instance.Child;
            if (def == null)
            {
                return;
            }

            // The update options are filled from the provider information. Assembly information
            // also carries the last saved design view, the last saved level of detail and the last
            // imported level of detail. Model-space information supplies only the file name. Any
            // other provider type ends the update.
            TranslatorUpdateOptions updateOptions = new TranslatorUpdateOptions();
            if (def.ProviderInformation is ComponentDefinitionInformation)
            {
                updateOptions.FileName = (def.ProviderInformation as ComponentDefinitionInformation).FullFileName;
                if (def.ProviderInformation is AssemblyComponentDefinitionInformation)
                {
                    updateOptions.LastSavedDesignView = (def.ProviderInformation as AssemblyComponentDefinitionInformation).LastActiveDesignViewRepresentation;
                    updateOptions.LastSavedLOD = (def.ProviderInformation as AssemblyComponentDefinitionInformation).LastActiveLevelOfDetailRepresentation;
                    updateOptions.LastImportedLOD = (def.ProviderInformation as AssemblyComponentDefinitionInformation).LastImportedLevelOfDetailRepresentation;
                }
            }
            else if (def.ProviderInformation is ModelSpaceInformation)
            {
                updateOptions.FileName = (def.ProviderInformation as ModelSpaceInformation).FullFileName;
            }
            else
            {
                return;
            }

            // The status bar shows the bare file name followed by the full path.
            Application.StatusBarText = "Update " + Path.GetFileName(updateOptions.FileName) + " from " + updateOptions.FileName;

            Translator translator = GetTranslator(updateOptions.FileName);
            if (translator == null)
            {
                return;
            }

            // Heartbeats are enabled only after every early return above, and each exit from here
            // on disables them again.
            Application.EnableHeartbeats();

            // This Before event carries the update options but is not checked for cancellation, so
            // the translator update always follows it.
            DocumentUpdateEventContext duec = new DocumentUpdateEventContext(Application, this, null,
                EventContextTiming.Before, updateOptions, null);
            Application.EventManager.DocumentEvents.FireDocumentUpdated(duec);

            // The translator receives the definition's document together with the file name and
            // representation settings gathered above.
            updateOptions.Document = def.Document;
            TranslatorUpdateResults updateResults = translator.Update(updateOptions);
            // When the translator reports that the content comes from a different file, the
            // instance is only recorded. The delete and re-insert happen later in
            // ProcessReplacedComponentInstances, under a separate transaction.
            if (updateResults.ReplaceFromDifferentFile)
            {
                mReplacedInstancesDic[updateOptions.FileName] = instance;
                Application.DisableHeartbeats();
                return;
            }

            // Once the instance content has been updated, its name is recomputed by the active
            // IllustrationDocument.
            IllustrationDocument doc3 = Application.ActiveDocument as IllustrationDocument;
            instance.Name = doc3.GetInstanceName(instance);

            if (def.ProviderInformation is ComponentDefinitionInformation)
            {
                // Before Update (Rebind Occurrences):
                //        CI0
                // ComponentInstanceOccurrence_1
                //     ↑ref       ↑earliestRefer
                // ComponentInstanceOccurrence_2          ← CI   (CI1)
                // Update (Rebind Occurrences):
                //        CI0
                // ComponentInstanceOccurrence_1
                //     ↑ref         ↑xxx
                // ComponentInstanceOccurrence_2          ← CI
                //                  ↑move                 ← CI1

                IComponentInstanceOccurrenceManager manager = instance.Document.ActiveComponentInstance.Child.ComponentInstanceOccurrenceManager;
                if (manager != null)
                {
                    // referDict maps each ComponentInstance below the updated instance to the
                    // paths at which it is referenced. The paths are collected from a path that
                    // starts at the active top instance followed by the updated instance.
                    Dictionary<ComponentInstance, List<PathedObject>> referDict = new Dictionary<ComponentInstance, List<PathedObject>>();
                    PathedObject pathObj1 = new PathedObject(instance.Document.ActiveComponentInstance);
                    pathObj1.Push(instance);
                    ComponentInstanceOccurrenceManager.CollectComponentInstances(instance.Child.ReferencedComponentInstances, ref pathObj1, ref referDict);
                    foreach (PathedStorageObject ps in updateResults.AddedInstances)
                    {
                        if (manager.IsOccurrenceNecessary(ps))
                        {
                            // Builds the path of the added instance. The first ComponentInstance
                            // in ps is not pushed, because pathObj2 is already seeded with the
                            // active component instance.
                            PathedObject pathObj2 = new PathedObject(instance.Document.ActiveComponentInstance);
                            bool jump1 = true;
                            foreach (IStorageObjectIdentified item in ps)
                            {
                                if (item is ComponentInstance)
                                {
                                    if (jump1)
                                    {
                                        jump1 = false;
                                    }
                                    else
                                    {
                                        pathObj2.Push(item);
                                    }
                                }
                            }

                            // Every recorded path to the same instance that differs from the newly
                            // added path gets its traits moved from the instance to an occurrence.
                            // The entry is then removed so that a later added path to the same
                            // instance does not transfer them again.
                            if (referDict.ContainsKey(ps.Object as ComponentInstance))
                            {
                                foreach (PathedObject pathObj3 in referDict[ps.Object as ComponentInstance])
                                {
                                    if (pathObj3 != pathObj2)
                                    {
                                        ComponentInstanceMigrator.Instance.TransferTraitsFromCIToCIO(instance.Document as IllustrationDocument, pathObj3);
                                    }
                                }

                                referDict.Remove(ps.Object as ComponentInstance);
                            }
                        }
                    }
                }
            }

            // Each removed-body path ends in the Bodies. Popping it leaves the owning
            // ComponentInstance as the path's last object, and that instance is read next.
            foreach (PathedStorageObject ps in updateResults.RemovedBodies)
            {
                Bodies bodies = ps.Pop() as Bodies;
                ComponentInstance ci = ps.Object as ComponentInstance;
                if (bodies.GraphicsCache != null)
                {
                    // it is possible that there were various snapshots in the scene graph that contained this body in order to
                    // pass shared graphics thru. make sure that we remove all instances and allow graphics to shut down.
                    IllustrationSheet sheet = Application.ActiveDocument.ActiveSheet as IllustrationSheet;
                    // Matching traits are first collected and then removed, so that no snapshot is
                    // changed while its traits are being enumerated. A trait matches when its
                    // value is the very same Bodies object.
                    List<Snapshot> snapshots = sheet.CollectAllSnapshots();
                    foreach (Snapshot snapshot in snapshots)
                    {
                        List<ITrait> remove = new List<ITrait>();
                        foreach (ITrait trait in snapshot)
                        {
                            if (trait.Value is Bodies)
                            {
                                if (bodies == trait.Value as Bodies)
                                {
                                    remove.Add(trait);
                                }
                            }
                        }

                        foreach (ITrait trait in remove)
                        {
                            snapshot.Remove(trait);
                        }
                    }

                    // and shut down on the body instance itself.
                    TypedPathedObject<IDisplayNode, IDisplayNode> typedPathObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(ci.Child);
                    TypedPathedObject<IDisplayNode, IDisplayNode> typedPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(bodies);
                    DisplayNodeGraphicsFactoryDetachRequest detachRequest = new DisplayNodeGraphicsFactoryDetachRequest(typedPathObj, typedPath);
                    typedPathObj.Object.GraphicsFactory.Detach(detachRequest);
                }
            }

            // The After event carries both the options and the translator results, so listeners
            // can see what was added, removed and changed.
            DocumentUpdateEventContext duec3 = new DocumentUpdateEventContext(Application, this, null,
                EventContextTiming.After, updateOptions, updateResults);
            Application.EventManager.DocumentEvents.FireDocumentUpdated(duec3);

            // Each changed path is popped back to its last ComponentInstance. The definitions of
            // those instances are gathered without duplicates, so FireUpdated runs once per
            // definition even when several changes share it.
            List<ComponentDefinition> components = new List<ComponentDefinition>();
            foreach (PathedStorageObject ps in updateResults.ChangedInstances)
            {
                ps.PopToLast(typeof(ComponentInstance), true);
                ComponentInstance changedInstance = ps.Object as ComponentInstance;
                if (changedInstance != null)
                {
                    ComponentDefinition parent = changedInstance.Child;
                    if (parent != null && !components.Contains(parent))
                    {
                        components.Add(parent);
                    }
                }
            }

            foreach (ComponentDefinition comp in components)
            {
                comp.FireUpdated();
            }

            // Instances that the translator reports as deleted are put into the TransientPurged
            // storage state.
            foreach (IComponentInstance ci in updateResults.DeletedInstances)
            {
                ComponentInstance deletedInstance = ci as ComponentInstance;
                deletedInstance._StorageChangeState(StorageObjectStates.TransientPurged);
            }

            // Only vault paths refresh the stored modification time. It is saved as a UTC Windows
            // file time (100-nanosecond ticks since 1601) on whichever provider information type
            // the definition has.
            if (updatePath.CurrentPathType == UpdatePathType.PathOfVault)
            {
                ComponentDefinitionInformation compDefInfo = def.ProviderInformation as ComponentDefinitionInformation;
                if (compDefInfo != null)
                {
                    compDefInfo.SourceFileLastModifyTimeUtc = updatePath.LastModifyTime.ToFileTimeUtc();
                }

                ModelSpaceInformation modInfo = def.ProviderInformation as ModelSpaceInformation;
                if (modInfo != null)
                {
                    modInfo.SourceFileLastModifyTimeUtc = updatePath.LastModifyTime.ToFileTimeUtc();
                }
            }

            // Update source file state of the updated instance.
            CommandCheckFileStatus.CheckFileState(instance);

            Application.DisableHeartbeats();
        }

        /// <summary>
        /// Handler attached only while ProcessReplacedComponentInstances re-inserts a file. On the
        /// After timing, it adds the new DocumentAsset to the active illustration document and
        /// marks that document dirty.
        /// </summary>
        private void AssetEvents_OnAssetAdded(Autodesk.Catalyst.Novastar.Components.Documents.Events.AssetEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                DocumentAsset asset = context.Asset as DocumentAsset;
                IllustrationDocument doc = base.Application.ActiveDocument as IllustrationDocument;
                if (doc == null)
                {
                    return;
                }

                if (asset != null && base.Application.ActiveDocument != null)
                {
                    doc.AddAssetToDocument(asset);
                    doc.Dirty();
                }
            }
        }

        /// <summary>
        /// Finds a translator by file extension: the leading dot is stripped, and each translator's
        /// supported extensions are compared case-insensitively. For example, "Bracket.IPT" yields
        /// "IPT", which matches "ipt". The first translator in enumeration order that matches is
        /// returned, and null is returned if none matches.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Translator GetTranslator(string strFileName)
        {
            string fileExt = System.IO.Path.GetExtension(strFileName).Substring(1);
            Autodesk.Catalyst.Components.Framework.Objects.Translator translator = null;

            foreach (Autodesk.Catalyst.Components.Framework.Objects.Translator trans in base.Application.Translators)
            {
                foreach (string ext in trans.SupportedExtensions)
                {
                    if (string.Compare(ext, fileExt, true) == 0)
                    {
                        translator = trans;
                        break;
                    }
                }

                if (translator != null)
                {
                    return translator;
                }
            }

            return null;
        }

        /// <summary>
        /// For each recorded file, deletes the recorded instance through the delete-component
        /// command and inserts the file again with a translator chosen by extension. The whole pass
        /// stops if the delete command is not registered.
        /// </summary>
        private void ProcessReplacedComponentInstances()
        {
            if (mReplacedInstancesDic == null || mReplacedInstancesDic.Count < 1)
            {
                return;
            }

            foreach (string fileName in mReplacedInstancesDic.Keys)
            {
                ComponentInstance deleteFromCI = mReplacedInstancesDic[fileName];
                if (deleteFromCI != null)
                {
                    Command cmdDel = Application.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandDeleteComponent];
                    if (cmdDel == null)
                    {
                        return;
                    }

                    // The delete command gets the full path from the scene's top node through the
                    // sheet, the active top instance, its definition and its referenced instances,
                    // down to the instance being deleted.
                    PathedObject pathObj = new PathedObject();
                    IllustrationSheet ilsSheet = base.Application.ActiveDocument.ActiveSheet as IllustrationSheet;
                    IllustrationDocument ilsDoc = Application.ActiveDocument as IllustrationDocument;
                    pathObj.Push(ilsSheet.Scene.TopNode);
                    pathObj.Push(ilsSheet);
                    pathObj.Push(ilsDoc.ActiveComponentInstance);
                    pathObj.Push(ilsDoc.ActiveComponentInstance.Child);
                    pathObj.Push(ilsDoc.ActiveComponentInstance.Child.ReferencedComponentInstances);
                    pathObj.Push(deleteFromCI);
                    cmdDel.Execute(pathObj);
                    Translator translator = GetTranslator(fileName);
                    TranslatorOpenOptions openOptions = translator.CreateOpenOptions();
                    openOptions.FileName = fileName;
                    // The asset-added handler is attached only for this one insert and detached
                    // right after it, so assets added at other times are not handled here.
                    ilsDoc.AssetEvents.OnAssetAdded += AssetEvents_OnAssetAdded;
                    CommandFileInsert.InsertFile(Application, ilsDoc, translator, openOptions, string.Empty, 0);
                    ilsDoc.AssetEvents.OnAssetAdded -= AssetEvents_OnAssetAdded;
                }
            }
        }
    }
}
