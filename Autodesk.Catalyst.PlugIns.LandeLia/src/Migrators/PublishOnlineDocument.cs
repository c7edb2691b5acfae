/*
 * Groups storage items into documents, each pairing a .fysc item and a .png item that share a
 * folder path and base name. The key is @root plus the folder names plus the base name,
 * lower-cased, so names that differ only in case fall into one document.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Migrators
{
   class PublishOnlineDocument
   {
      public string FullFileName {get; set;}
      public StorageItem FYSC {get; set;}
      public StorageItem PNG { get; set; }
   }

   class PublishOnlineDocuments : Dictionary<string, PublishOnlineDocument>
   {
      public PublishOnlineDocument GetDocumentByFullName(string strFullName)
      {
         if (ContainsKey(strFullName.ToLower()) == true)
            return this[strFullName.ToLower()];
         else
            throw new Exception("This document does not exist");
      }

      public void Add(PublishOnlineDocument doc)
      {
         if (ContainsKey(doc.FullFileName.ToLower()) == true)
            throw new Exception("This document already exists");
         else
            Add(doc.FullFileName.ToLower(), doc);
      }

      /// <summary>
      /// Other file types are ignored, and a later item of the same key and type replaces the
      /// earlier one; Gear.fysc and gear.png in one folder form a single document.
      /// </summary>
      public void AddDocItem(StorageItem docItem)
      {
         if (docItem.FileType.ToLower().CompareTo(".fysc") != 0 && docItem.FileType.ToLower().CompareTo(".png") != 0)
            return;

         string strFolder = GetFullPath(docItem.ParentPaths);
         string strFullFileName =  strFolder + "\\" + System.IO.Path.GetFileNameWithoutExtension(docItem.Name);
         PublishOnlineDocument doc;

         if (ContainsKey(strFullFileName.ToLower()))
            doc = this[strFullFileName.ToLower()];
         else
         {
            doc = new PublishOnlineDocument();
            doc.FullFileName = strFullFileName;
            Add(strFullFileName.ToLower(), doc);
         }

         if (docItem.FileType.ToLower().CompareTo(".fysc") == 0)
            doc.FYSC = docItem;
         else
            doc.PNG = docItem;
      }

      public static string GetFullPath(StorageItem.ParentData[] parents)
      {
         string strFolder = "@root";

         int numOfParents = parents.Length;
         for (int i = numOfParents - 1; i > 0; --i)
         {
            strFolder = strFolder + "\\" + parents[i].Name;
         }
         return strFolder;
      }
   }
}
