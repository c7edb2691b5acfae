/*
 * Lists the update paths of every component instance referenced by the active 3D model sheet and
 * applies the ones the user changes. Enabled only when the active document is a ModelDocument
 * whose active sheet is a ModelSheet3D with at least one referenced instance. OnExecute builds one
 * UpdatePath per distinct supported original path, plus one per unsupported instance, and shows
 * them in ShowAllUpdatePaths. On OK with changes, it walks every referenced instance again and,
 * between StartMultiTransaction and EndMultiTransaction with drawing suspended, applies the
 * changed path to each instance whose file matches a changed original path. The status bar is
 * reset to Ready on the normal exit.
 */
#region Using Directives

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Properties;
using Autodesk.Catalyst.Novastar.UI.Update.Transactions;
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.UI.Update.UI;
using Autodesk.Catalyst.Components.Model;
using System.Collections.Generic;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Update.Commands
{
    class CommandSetUpdatePaths : Command
    {
        private Application mApplication;

        public CommandSetUpdatePaths(Application application)
            : base(application)
        {
            mApplication = application;
        }

        public override string UniqueIdentifier
        {
            get { return Plugin.Globals.CommandSetUpdatePaths; }
        }

        public override bool Enabled
        {
            get
            {            
                if (!base.Enabled)
                {                    
                    return false;
                }

                ModelDocument activeDocument = mApplication.ActiveDocument as ModelDocument;
                if (activeDocument == null)
                {
                    return false;
                }

                ModelSheet3D modelSheet = activeDocument.ActiveModelSheet as ModelSheet3D;

                if (modelSheet == null)
                {
                    return false;
                }
                
                    
                    // A sheet whose model references no instances has nothing to list, so the
                    // command is greyed out.
                    ComponentDefinition component = modelSheet.Model.ComponentDefinition;
                    if (component.ReferencedComponentInstances.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                       
                        return true;
                    }
            }
        }

        protected override void OnExecute()
        {
            Document activeDocument = mApplication.ActiveDocument;
            if (activeDocument == null)
            {
                return;
            }

            ModelDocument mActiveDocument = activeDocument as ModelDocument;
            if (mActiveDocument == null)
            {
                return;
            }

            activeDocument.SelectionSet.Clear();

            ModelSheet modelSheet = mActiveDocument.ActiveModelSheet;
            var activeSheet = modelSheet as ModelSheet3D;
            if (activeSheet == null)
            {
                // Unlike the earlier exits, this one also resets the status bar.
                Application.StatusBarText = Resources.Ready;
                return;
            }

            ComponentDefinition component = activeSheet.Model.ComponentDefinition;
            List<UpdatePath> updatePathes = new List<UpdatePath>();            

            // Keyed by OriginalPath with the default case-sensitive comparer, so instances sharing
            // one file give a single row; unsupported paths are never deduplicated and each gets
            // its own row.
            Dictionary<string, UpdatePath> visitedPath = new Dictionary<string,UpdatePath>();

            foreach (ComponentInstance componentInstance in component.ReferencedComponentInstances)
            {                
                UpdatePath updatePath = new UpdatePath(componentInstance);
                if (updatePath != null)
                {
                    if (!updatePath.IsUpdateSupport)
                    {
                        updatePathes.Add(updatePath);
                    }
                    else if (!visitedPath.ContainsKey(updatePath.OriginalPath))
                    {
                        visitedPath[updatePath.OriginalPath] = updatePath;
                        updatePathes.Add(updatePath);
                    }
                }
            }

            ShowAllUpdatePaths showAllUpdatePathsForm = new ShowAllUpdatePaths(updatePathes);
            // Changes are applied only on OK with at least one entry in ChangedUpdatePaths.
            if (DialogResult.OK == showAllUpdatePathsForm.ShowDialog() && showAllUpdatePathsForm.ChangedUpdatePaths.Count > 0)
            {
                // A ModelDocument that is not an IllustrationDocument returns here without
                // applying anything or resetting the status bar.
                var drawingDocument = activeDocument as IllustrationDocument;
                if (drawingDocument == null)
                {
                    return;
                }
                                           
                Dictionary<string, UpdatePath> changedUpdatePaths = showAllUpdatePathsForm.ChangedUpdatePaths;

                // Drawing stays suspended until all instance updates are recorded, and every
                // per-instance transaction runs inside the multi-transaction opened below.
                activeDocument.DrawSuspend();
                TransactionManager transactionManager = mActiveDocument.Application.TransactionManager;
                transactionManager.StartMultiTransaction(activeDocument,UserName);

                // Iterates all instances rather than the deduplicated list, so every instance of a
                // changed file is updated, not just the one the row was built from.
                foreach (ComponentInstance componentInstance in component.ReferencedComponentInstances)
                {
                    ComponentDefinition child = componentInstance.Child;
                    if (child == null)
                    {
                        continue;
                    }

                    FilePathProvider provider = new FilePathProvider(child);
                    if (!provider.HasFilePath)
                    {
                        continue;
                    }
                    
                    // The dictionary keys are OriginalPath values, compared case-sensitively
                    // against this instance's file path.
                    if (!changedUpdatePaths.ContainsKey(provider.FilePath))
                    {
                        continue;
                    }

                    UpdatePath changedUpdatePath = changedUpdatePaths[provider.FilePath];

                    // Skips instances whose file already equals the new path, ignoring case.
                    if (String.Compare(provider.FilePath, changedUpdatePath.CurrentPath, true) == 0)
                    {
                        continue;
                    }

                    TransactionForSetUpdatePath transaction =
                            new TransactionForSetUpdatePath(transactionManager, activeDocument, changedUpdatePath);
                    // Update runs before the transaction starts, and the same UpdatePath object is
                    // reused for every instance that shares the file.
                    changedUpdatePath.Update();
                    transactionManager.StartTransaction(activeDocument, transaction);
                    transaction.Commit();
                }
                
                // Closes the multi-transaction before drawing resumes and the document is marked
                // dirty.
                transactionManager.EndMultiTransaction();
                activeDocument.DrawResume(true);
                activeDocument.Dirty();
                
            }

            Application.StatusBarText = Resources.Ready;
        }       
    }
}
