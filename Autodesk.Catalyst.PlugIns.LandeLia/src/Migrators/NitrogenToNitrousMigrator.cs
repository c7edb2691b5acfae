/*
 * Moves published documents from one storage area to another. It walks the whole folder tree under
 * the source service id and pairs each .fysc file with the .png of the same name and folder. Each
 * pair is packed with a generated meta.xml into one .ipm file, which is uploaded under the
 * matching folder path; the source files are then stamped with an internal version so later scans
 * skip them. IsMigrationNeeded fills the pending set that Migrate iterates and caches its answer,
 * and Migrate calls InitFireflyService first because CreateIPMFile uses the packing service it
 * sets. A shared progress dialog is advanced throughout, and its Interrupted flag is checked
 * between steps so stopping ends work early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Autodesk.Catalyst.PlugIns.LandeLia.Properties;
using Autodesk.Catalyst.PlugIns.LandeLia.UI;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Migrators
{
   class NitrogenToNitrousMigrator
   {
      /// <summary>
      /// Service id passed with every source-side call: the tree scan, the downloads and the
      /// metadata updates.
      /// </summary>
      private const string NirogenServiceId = "invtpub";
      /// <summary>
      /// Metadata key whose absence marks a source file as still pending; MigrateEachDoc writes it
      /// to both source files after the upload succeeds.
      /// </summary>
      private const string mInternalVersionAttr = "internalversion";
      /// <summary>
      /// This key and the next go onto the uploaded .ipm and record the folder id and item id of
      /// the source .png.
      /// </summary>
      private const string mThumbnailFolderId = "ipmthumbnailfolderid";
      private const string mThumbnailId = "ipmthumbnailid";
      /// <summary>
      /// Used as the version in the meta.xml declaration and as the value written under the
      /// internal version key.
      /// </summary>
      string mCurrentVersion = "1.0";
      
      IdentityAndStorageService mAutodeskWebService;
      /// <summary>
      /// Packing service that builds .ipm files; it stays null until InitFireflyService obtains it.
      /// </summary>
      IFireflyService mFireflyService;
      /// <summary>
      /// Shared progress dialog: its CurrentProgress is advanced by every stage and its Interrupted
      /// flag is polled between stages.
      /// </summary>
      ProgressDialogControler mProgressService;

      /// <summary>
      /// Cached result of IsMigrationNeeded; null means no scan has finished yet or the last one
      /// was interrupted.
      /// </summary>
      bool? mbMigrationNeeded = null;     
      /// <summary>
      /// Pending .fysc/.png pairs collected by IsMigrationNeeded and consumed by Migrate.
      /// </summary>
      PublishOnlineDocuments mAllPendingDocs = new PublishOnlineDocuments();
      Dictionary<string, string> mPathToPathId = new Dictionary<string, string>();

      public NitrogenToNitrousMigrator(IdentityAndStorageService A360Service, ProgressDialogControler progressService)
      {
         mAutodeskWebService = A360Service;
         mProgressService = progressService;
      }

      /// <summary>
      /// Fetches an item's bytes from the source service and writes them to a temporary file named
      /// after the item, returning its full path, or null when zero bytes came back.
      /// </summary>
      private string DownloadFile(StorageItem storageItem)
      {
         byte[] fileDataBytes = null;
         mAutodeskWebService.GetFile(NirogenServiceId, storageItem.Id, storageItem.parentId, out fileDataBytes);
         if (fileDataBytes.Length == 0)
         {
            return null;
         }

         var tempFile = TemporaryFile.AcquireByName(storageItem.Name);
         File.WriteAllBytes(tempFile.FullName, fileDataBytes);
         return tempFile.FullName;
      }

      /// <summary>
      /// Builds a document with one IPM root holding a MetaData element whose five attributes copy
      /// the source .fysc metadata, saves it as a temporary meta.xml and returns that path.
      /// </summary>
      private string CreateMetaXML(StorageItemMetaData storageItemMetaData)
      {
         XmlDocument xmlDocument = new XmlDocument();
         xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration(mCurrentVersion, "", ""));

         XmlElement ipmElement = xmlDocument.CreateElement("IPM");
         XmlElement metaDataElement = xmlDocument.CreateElement("MetaData");
         metaDataElement.SetAttribute("Title", storageItemMetaData.GetValue("title"));
         metaDataElement.SetAttribute("Description", storageItemMetaData.GetValue("description"));
         metaDataElement.SetAttribute("NumProtoTriangles", storageItemMetaData.GetValue("numprototriangles"));
         metaDataElement.SetAttribute("NumDrawTriangles", storageItemMetaData.GetValue("numdrawtriangles"));
         metaDataElement.SetAttribute("SizeRawVertexData", storageItemMetaData.GetValue("sizerawvertexdata"));
         ipmElement.AppendChild(metaDataElement);

         xmlDocument.AppendChild(ipmElement);

         string destinyPath = TemporaryFile.AcquireByName("meta.xml").FullName;
         xmlDocument.Save(destinyPath);
         return destinyPath;
      }

      /// <summary>
      /// Downloads the .fysc and .png of one document, writes meta.xml and has the packing service
      /// combine them into a temporary .ipm. It returns that file's path, or null on interruption,
      /// an empty download or a packing failure; progress gains 5 after the .fysc and 1 after the
      /// .png.
      /// </summary>
      private string CreateIPMFile(PublishOnlineDocument doc)
      {
         if (mProgressService.Interrupted)
            return null;

         string fyscPath = DownloadFile(doc.FYSC);
         if (string.IsNullOrEmpty(fyscPath))
            return null;
         if (mProgressService.Interrupted)
            return null;
         mProgressService.CurrentProgress += 5;

         string pngPath = DownloadFile(doc.PNG);
         if (string.IsNullOrEmpty(pngPath))
            return null;
         if (mProgressService.Interrupted)
            return null;
         mProgressService.CurrentProgress += 1;

         string metaPath = CreateMetaXML(doc.FYSC.MetaData);
         if (string.IsNullOrEmpty(metaPath))
            return null;
         if (mProgressService.Interrupted)
            return null;

         // The packing directory is the folder that holds meta.xml, with a trailing backslash
         // appended.
         string tempackingDirectory = System.IO.Path.GetDirectoryName(metaPath) + "\\";
         // Replace changes every lower-case occurrence, so demo.fysc becomes demo.ipm.
         var tempIPMFile = TemporaryFile.AcquireByName(doc.FYSC.Name.Replace("fysc", "ipm"));

         bool bSucced = mFireflyService.CreateIPM(tempackingDirectory, tempIPMFile.FullName, fyscPath, pngPath, metaPath);
         if (bSucced)
            return tempIPMFile.FullName;
         else
            return null;
      }

      private void GetAllStorageFileItems(string SerivceId, StorageItem Parent, StorageItems allstorageitems, int currentProgress, int progressRange)
      {
         if (mProgressService.Interrupted)
            return;

         string parentId = null;
         if (Parent == null)
         {
            parentId = "@root";
         }
         else
         {
            // A non-null parent here is always a folder, because only StorageFolder items recurse.
            parentId = (Parent as StorageFolder).Id;
         }

         mProgressService.CurrentProgress = currentProgress;
         StorageResponse storageResponse = mAutodeskWebService.GetStorageItems(SerivceId, parentId);
         StorageItems storageItems = storageResponse.ReturnedItems;

         int nNumOfFolder = 0;
         foreach (StorageItem iter in new List<StorageItem>(storageItems.Values))
         {
            if (iter is StorageFolder)
               ++nNumOfFolder;
         }
         // With no subfolders the step is zero, which avoids dividing by zero.
         int nProgrssStep = nNumOfFolder > 0 ? progressRange / nNumOfFolder : 0;
         int nTempProgress = currentProgress;

         foreach (StorageItem iter in new List<StorageItem>(storageItems.Values))
         {
            if (mProgressService.Interrupted)
               return;

            // ParentPaths must be set before the item is stored, because PublishOnlineDocuments
            // builds the document key from it.
            iter.ParentPaths = StorageItem.GetParentPath(iter, Parent);
            if (iter is StorageFolder)
            {
               // An exception while listing a subfolder is swallowed, so the walk continues with
               // the next sibling; that subfolder's step is then not added to nTempProgress.
               try
               {
                  GetAllStorageFileItems(SerivceId, iter, allstorageitems, nTempProgress, nProgrssStep);
                  nTempProgress = nTempProgress + nProgrssStep;
               }
               catch { }
            }
            else
               allstorageitems.AddItem(iter);
         }
         mProgressService.CurrentProgress = currentProgress + progressRange;
      }

      private string GetFolderIdThroughPath(string strPath)
      {
         if (strPath == "@root")
            return strPath;

         if (mPathToPathId.ContainsKey(strPath.ToLower()))
            return mPathToPathId[strPath.ToLower()];

         return null;
      }

      /// <summary>
      /// Dictionary.Add throws on a path already present; the catch keeps the first id stored for
      /// that path and returns false.
      /// </summary>
      private bool AddnewPathToDictionary(string Path, string PathId)
      {
         try
         {
            mPathToPathId.Add(Path.ToLower(), PathId);
            return true;
         }
         catch (Exception)
         {
            return false;
         }
      }

      /// <summary>
      /// Uploads a local file into the folder matching Paths, creating missing folders one level at
      /// a time. If a file with the same name already exists there, the user is asked whether to
      /// update it; otherwise the file is put new. Error in the returned response holds the service
      /// error, or "Skipped" when the user declines.
      /// </summary>
      private StorageResponse UploadFileToNitrous(StorageItem.ParentData[] Paths, string strlocalFullfileName, Dictionary<string, string> metaData)
      {
         StorageResponse ret = new StorageResponse();
         string strFileName = System.IO.Path.GetFileName(strlocalFullfileName);

         string strPath = "@root";
         int numOfParents = Paths.Length;
         string tempPath = strPath;
         // Paths is walked from its last entry down to index 1, skipping entry 0, the same order
         // GetFullPath uses; for entries X, Y, Z the path grows @root\Z, then @root\Z\Y.
         for (int i = numOfParents - 1; i > 0; --i)
         {
            // strPath trails one level behind tempPath and holds the parent of the folder being
            // resolved.
            strPath = tempPath;
            string strFolderName = Paths[i].Name;
            tempPath = tempPath + "\\" + strFolderName;

            // The parent is listed only on a cache miss, and all its subfolders are cached at
            // once, so siblings needed by later documents need no further listing.
            if (GetFolderIdThroughPath(tempPath) == null)
            {
               StorageResponse parent = mAutodeskWebService.GetStorageItems(GetFolderIdThroughPath(strPath));
               if (parent.Error != null && parent.Error != string.Empty)
               {
                  ret.Error = parent.Error;
                  return ret;
               }

               StorageItems items = parent.ReturnedItems;
               bool bFound = false;
               foreach (var iter in items.Values)
               {
                  if (iter is StorageFolder)
                  {
                     AddnewPathToDictionary(strPath + "\\" + iter.Name, iter.Id);
                     if (iter.Name.ToLower().CompareTo(strFolderName.ToLower()) == 0)
                        bFound = true;
                  }
               }

               if (bFound == false)
               {
                  // Creates the missing folder under the parent and caches the ids of the returned
                  // items under the parent path.
                  StorageResponse putRet = mAutodeskWebService.PutFolder(GetFolderIdThroughPath(strPath), strFolderName);
                  if (putRet.Error != null && putRet.Error != string.Empty)
                  {
                     ret.Error = putRet.Error;
                     return ret;
                  }

                  StorageItems items2 = putRet.ReturnedItems;
                  foreach (var iter in items2.Values)
                  {
                     AddnewPathToDictionary(strPath + "\\" + iter.Name, iter.Id);
                  }
               }
            }
         }

         // After the loop tempPath is the full folder path; zero or one entry in Paths leaves it
         // @root.
         string strParent = GetFolderIdThroughPath(tempPath);
         bool bFoundInNitrous = false;

         StorageResponse getRet = mAutodeskWebService.GetStorageItems(strParent);
         if (getRet.Error != null && getRet.Error != string.Empty)
         {
            ret.Error = getRet.Error;
            return ret;
         }

         foreach (var iter in getRet.ReturnedItems.Values)
         {
            // Only files are compared, and names are matched case-insensitively.
            if (iter is StorageFolder == false && iter.Name.ToLower().CompareTo(strFileName.ToLower()) == 0)
            {
               bFoundInNitrous = true;
               string strFile = System.IO.Path.GetFileNameWithoutExtension(iter.Name);

               TaskDialog alreadyExist = new TaskDialog("ThisInstructionAlreadyOnNitrous")
               {
                  MainIcon = TaskDialogIcon.Warning,
                  MainInstruction = String.Format(NitrogenToNitrousRes.LoadString("IDS_FILENAME_CONFLICT_MSG"), strFile),
                  ContentText = NitrogenToNitrousRes.LoadString("IDS_FILENAME_CONFLICT_OPTIONS"),
                  WindowTitle = "Inventor Publisher 2013",
                  CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                  DefaultButton = (int)System.Windows.Forms.DialogResult.OK,
               };
               // Yes replaces the existing file's content and metadata through UpdateFile; any
               // other answer marks the result Skipped, which MigrateEachDoc treats as failure.
               int answer = alreadyExist.Show(mProgressService.Window);

               if (answer == (int)System.Windows.Forms.DialogResult.Yes)
               {
                  ret = mAutodeskWebService.UpdateFile(strParent, strlocalFullfileName, iter.Id, metaData, null);
               }
               else
               {
                  ret.Error = "Skipped";
               }
               break;
            }
         }

         if (bFoundInNitrous == false)
         {
            ret = mAutodeskWebService.PutFile(strParent, strlocalFullfileName, metaData, null);
         }

         return ret;
      }

      /// <summary>
      /// Obtains the packing service once, by activating the mobile translator and casting its
      /// export translator, and reports whether a service is available.
      /// </summary>
      private bool InitFireflyService()
      {
         if (mFireflyService == null)
         {
            Translator mobileTranslator;
            Application.ApplicationInstance.Translators.TryGetValue(Names.Translators.Mobile.UniqueIdentifier, out mobileTranslator);
            mobileTranslator.Activate();
            mFireflyService = mobileTranslator.ITranslator.TranslatorForExport as IFireflyService;
         }

         if (mFireflyService == null)
            return false;
         else
            return true;
      }

      /// <summary>
      /// The first call scans the whole tree; later calls return the cached answer. An interrupted
      /// scan returns false and caches nothing, so the next call scans again.
      /// </summary>
      public bool? IsMigrationNeeded()
      {
         if (mbMigrationNeeded != null)
            return mbMigrationNeeded;

         // Stays false unless an unstamped file turns up below.
         mbMigrationNeeded = false;
         StorageItems allItems = new StorageItems();
         // The scan is given a progress range of 1000 units.
         GetAllStorageFileItems(NirogenServiceId, null, allItems, 0, 1000);

         if (mProgressService.Interrupted)
         {
            mbMigrationNeeded = null;
            return false;
         }

         foreach (var item in allItems.Values)
         {
            // Only .fysc and .png files lacking the internal version key are queued; AddDocItem
            // pairs them by folder and base name.
            if (item.FileType.ToLower().CompareTo(".fysc") == 0 || item.FileType.ToLower().CompareTo(".png") == 0)
            {
               if (item.MetaData.ContainsKey(mInternalVersionAttr) == false)
               {
                  mAllPendingDocs.AddDocItem(item);
                  mbMigrationNeeded = true;
               }
            }
         }
         return mbMigrationNeeded;
      }

      /// <summary>
      /// Migrates one pending document: it builds the .ipm, uploads it with the .fysc metadata and
      /// the .png location, then stamps the internal version onto the .png and then onto the .fysc.
      /// Returns false on interruption, a service error, a skipped upload or any exception. The
      /// finally block always sets progress to currentProgress + stepPerDoc, e.g. 28 + 14 = 42 for
      /// the third document, whatever partial steps ran.
      /// </summary>
      public bool MigrateEachDoc(PublishOnlineDocument doc, int currentProgress, int stepPerDoc)
      {
         try
         {
            string ipmfileFullName = CreateIPMFile(doc);
            if (string.IsNullOrEmpty(ipmfileFullName))
               return false;

            // A document lacking its .fysc or .png throws on first use here or in CreateIPMFile
            // and ends as false through the catch.
            StorageItemMetaData metaDataOfFYSC = doc.FYSC.MetaData;
            Dictionary<string, string> DICTMetaDataOfIPM = new Dictionary<string, string>();
            DICTMetaDataOfIPM.Add("Title", metaDataOfFYSC.GetValue("title"));
            DICTMetaDataOfIPM.Add("Description", metaDataOfFYSC.GetValue("description"));
            DICTMetaDataOfIPM.Add("NumProtoTriangles", metaDataOfFYSC.GetValue("numprototriangles"));
            DICTMetaDataOfIPM.Add("NumDrawTriangles", metaDataOfFYSC.GetValue("numdrawtriangles"));
            DICTMetaDataOfIPM.Add("SizeRawVertexData", metaDataOfFYSC.GetValue("sizerawvertexdata"));
            // The .ipm metadata carries the five display values plus where the source thumbnail
            // lives.
            DICTMetaDataOfIPM.Add(mThumbnailFolderId, doc.PNG.parentId);
            DICTMetaDataOfIPM.Add(mThumbnailId, doc.PNG.Id);
            
            if (mProgressService.Interrupted)
               return false;
            StorageResponse storageRes = UploadFileToNitrous(doc.FYSC.ParentPaths, ipmfileFullName, DICTMetaDataOfIPM);
            if (storageRes.Error != null && storageRes.Error != string.Empty)
               return false;
            mProgressService.CurrentProgress += 6;

            if (mProgressService.Interrupted)
               return false;
            Dictionary<string, string> increasedMetaData = new Dictionary<string, string>();
            increasedMetaData.Add(mInternalVersionAttr, mCurrentVersion);
            // The .png is stamped first; if the .fysc stamp then fails, IsMigrationNeeded still
            // queues the .fysc, because it lacks the key.
            storageRes = mAutodeskWebService.UpdateFileMetadata(NirogenServiceId, doc.PNG.Name, doc.PNG.Id, doc.PNG.parentId, increasedMetaData, null);
            if (storageRes.Error != null && storageRes.Error != string.Empty)
               return false;

            if (mProgressService.Interrupted)
               return false;
            mProgressService.CurrentProgress += 1;

            // increasedMetaData still holds the version key, so the .fysc receives it together
            // with the five values.
            increasedMetaData.Add("Title", metaDataOfFYSC.GetValue("title"));
            increasedMetaData.Add("Description", metaDataOfFYSC.GetValue("description"));
            increasedMetaData.Add("NumProtoTriangles", metaDataOfFYSC.GetValue("numprototriangles"));
            increasedMetaData.Add("NumDrawTriangles", metaDataOfFYSC.GetValue("numdrawtriangles"));
            increasedMetaData.Add("SizeRawVertexData", metaDataOfFYSC.GetValue("sizerawvertexdata"));
            storageRes = mAutodeskWebService.UpdateFileMetadata(NirogenServiceId, doc.FYSC.Name, doc.FYSC.Id, doc.FYSC.parentId, increasedMetaData, null);
            if (storageRes.Error != null && storageRes.Error != string.Empty)
               return false;
         }
         catch (System.Exception)
         {
            return false;
         }
         finally
         {
            mProgressService.CurrentProgress = currentProgress + stepPerDoc;
         }

         return true;
      }

      /// <summary>
      /// Returns false only when no packing service is available, and returns true at once when
      /// nothing is pending. Otherwise it migrates each pending document in turn and reports how
      /// many succeeded out of the total. An interrupted scan also returns false from
      /// IsMigrationNeeded, so Migrate then returns true without migrating anything.
      /// </summary>
      public bool Migrate()
      {
         if (InitFireflyService() == false)
            return false;

         bool? bNeeded = IsMigrationNeeded();
         if (bNeeded != null && bNeeded == false)
            return true;

         // Each document gets 14 units: the steps inside MigrateEachDoc add 13, and its finally
         // block fills the rest; with 3 documents the maximum is 42.
         int stepPerDoc = 14;
         mProgressService.Message = NitrogenToNitrousRes.LoadString("IDS_MIGRATE_DOCUMENT_MSG");
         mProgressService.ButtonText = NitrogenToNitrousRes.LoadString("IDS_STOP");
         mProgressService.Maximun = mAllPendingDocs.Count * stepPerDoc;
         mProgressService.ShowProgress = true;
         mProgressService.CurrentProgress = 0;

         int numOfAll = mAllPendingDocs.Count();
         int numOfMigrated = 0;
         int tempCurrentProgress = 0;
         // A failed document only lowers the success count; only interruption stops the loop.
         foreach (PublishOnlineDocument doc in mAllPendingDocs.Values)
         {
            bool bRet = MigrateEachDoc(doc, tempCurrentProgress, stepPerDoc);
            if (bRet == true)
               ++numOfMigrated;

            if (mProgressService.Interrupted)
               break;
            tempCurrentProgress = tempCurrentProgress + stepPerDoc;
         };

         // After a stop the progress dialog stays shown, and the report still appears with the
         // counts so far.
         if (mProgressService.Interrupted == false)
            mProgressService.ShowProgress = false;

         TaskDialog report = new TaskDialog("MigrationReportFromNitrogenToNitrous")
         {
            MainIcon = TaskDialogIcon.Information,
            MainInstruction = String.Format(NitrogenToNitrousRes.LoadString("IDS_MIGRATION_RESULT_REPORT_MSG"), numOfMigrated, numOfAll),
            WindowTitle = "Autodesk Inventor Publisher 2013",
            CommonButtons = TaskDialogCommonButtons.Ok,
            DefaultButton = (int)System.Windows.Forms.DialogResult.OK,
         };
         // The report is shown over the main window, or with a null owner when there is no MDI
         // parent.
         report.Show(Application.ApplicationInstance.MDIParent?.Window);

         return true;
      }
   }
}
