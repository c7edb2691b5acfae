/*
 * Stores a Word document's link data in one custom XML part of that document: linked file paths,
 * snapshot ids mapped to those paths by list position, and table annotation ids. BackendData holds
 * this data in memory. Each static method of BackendContext loads a fresh BackendData from the
 * part, reads or changes it, and on a change rewrites the whole part. Files are loaded before the
 * snapshot map because map values are positions in the file list, and removed files are blanked
 * rather than deleted so those positions stay lined up. With no matching part, reads return null,
 * false or an empty list, while adds start from empty data.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Properties;
using System.Collections.Generic;
using System.Xml;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
	/// <summary>
	/// In-memory form of the stored data; the fields are public so BackendContext writes them out
	/// directly, and a position in the file list is the file id stored by the snapshot map.
	/// </summary>
	public class BackendData
	{
	    public List<string> mLinkedPublisherFiles = null;
        public Dictionary<string, int> mSnapshotsMap = null; // map<uniqueId, index of mLinkedPublisherFiles>
        /// <summary>
        /// Table annotation ids in insertion order; a position here is the index that
        /// AddTableAnnotation returns and GetTableAnnotation takes.
        /// </summary>
        public List<string> mTableAnnotations = null; 

        public BackendData()
        {
            mLinkedPublisherFiles = new List<string>();
            mSnapshotsMap = new Dictionary<string, int>(); 
            mTableAnnotations = new List<string>();
        }

        /// <summary>
        /// Appends without a duplicate check and returns the new slot's position, e.g. with two
        /// files already linked the call returns 2.
        /// </summary>
        public int AddLinkedPublisherFile(string filePath)
        {
            int index = mLinkedPublisherFiles.Count;
            mLinkedPublisherFiles.Add(filePath);
            return index;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when uniqueId is already mapped, so each
        /// snapshot id is linked once; fileId is not range-checked here.
        /// </summary>
        public void AddSnapshot(string uniqueId, int fileId)
        {
            mSnapshotsMap.Add(uniqueId, fileId);
        }

        public bool IsContainsSnapshot(string uniqueId)
        {
            return mSnapshotsMap.ContainsKey(uniqueId);
        }

        /// <summary>
        /// Reuses the slot of an already linked path and appends otherwise. Example: files [a, b];
        /// adding (s1, c) appends c at 2 and maps s1 to 2, then adding (s2, a) maps s2 to 0.
        /// Matching is exact, case-sensitive string equality through List.IndexOf.
        /// </summary>
        public void AddToUniqueIdToFilePathMap(string uniqueId, string filePath)
        {
            int fileId = GetLinkedPublisherFileId(filePath);
            if (fileId < 0)
                fileId = AddLinkedPublisherFile(filePath);

            AddSnapshot(uniqueId, fileId); 
        }

        /// <summary>
        /// Builds a new list that skips null and blank slots, so it holds only live paths and its
        /// positions are not file ids.
        /// </summary>
        public List<string> GetLinkedPublisherFileList()
        {
            List<string> retFileList = new List<string>();
            foreach (string file in mLinkedPublisherFiles)
            {
                if (null != file && file != string.Empty)
                    retFileList.Add(file);
            }

            return retFileList;
        }

        /// <summary>
        /// Drops every snapshot that points at the file, then blanks its slot rather than removing
        /// it so other indices stay valid. A file that is not linked changes nothing.
        /// </summary>
        public void RemoveLinkedPublisherFile(string fileName)
        {
            int fileId = GetLinkedPublisherFileId(fileName);
            if (fileId < 0)
                return;

            List<string> removeSnapshotsList = new List<string>();
            foreach (KeyValuePair<string, int> kvp in mSnapshotsMap)
            {
                if (kvp.Value == fileId)
                {
                    removeSnapshotsList.Add(kvp.Key); 
                }
            }

            foreach(string uniqs in removeSnapshotsList)
            {
                mSnapshotsMap.Remove(uniqs);
            }

            mLinkedPublisherFiles[fileId] = string.Empty; 
        }

        /// <summary>
        /// Overwrites the slot in place, so every snapshot mapped to the old path now resolves to
        /// the new one; returns the slot index, or -1 if the old path is not linked.
        /// </summary>
        public int ReplaceLinkedPublisherFile(string oldFilePath, string newFilePath)
        {
            int fileId = GetLinkedPublisherFileId(oldFilePath);
            if (fileId < 0)
                return fileId;
                
            mLinkedPublisherFiles[fileId] = newFilePath; 
            return fileId; 
        }

        /// <summary>
        /// Null for an unknown snapshot id, an empty string for a stored -1, and otherwise the path
        /// in the mapped slot, which is itself empty once that file has been removed.
        /// </summary>
        public string GetLinkedPublisherFilePath(string uniqueId)
        {
            if (!IsContainsSnapshot(uniqueId))
                return null;

            int index = mSnapshotsMap[uniqueId];
            if (index == -1)
                return string.Empty;

            return mLinkedPublisherFiles[index]; 
        }

        #region TableAnnotations Methods
        /// <summary>
        /// Adds an id only once, and a repeat returns the existing position, e.g. adding x, y, x
        /// returns 0, 1, 0.
        /// </summary>
        public int AddTableAnnotation(string uniqueId)
        {
            int index = FindTableAnnotation(uniqueId);
            if (index < 0)
            {
                mTableAnnotations.Add(uniqueId); 
                return mTableAnnotations.Count - 1;
            }

            return index;
        }

        public int FindTableAnnotation(string uniqueId)
        {
            return mTableAnnotations.IndexOf(uniqueId);
        }

        /// <summary>
        /// An index at or past the end yields null rather than an exception.
        /// </summary>
        public string GetTableAnnotation(int index)
        {
            if (index >= mTableAnnotations.Count)
                return null;

            return mTableAnnotations[index]; 
        }
        #endregion

        /// <summary>
        /// Returns the first slot that holds exactly this path, or -1.
        /// </summary>
        private int GetLinkedPublisherFileId(string filePath)
        {
            return mLinkedPublisherFiles.IndexOf(filePath);
        }
    }


	/// <summary>
	/// Static access to a Word document's backend part. Every call reloads the data from the
	/// document, so nothing is cached between calls and each change is written back before the call
	/// returns.
	/// </summary>
	public class BackendContext
	{
	    /// <summary>
	    /// Element names of the stored XML; loading and saving must use the same names, or saved
	    /// data is not found again.
	    /// </summary>
	    static string mBackendContextXmlRootTag = "InventorPublisherBackendData";
        static string mLinkedPublisherFilesTag = "LinkedPublisherFiles";
        static string mLinkedPublisherFileTag = "LinkedPublisherFile";
        static string mSnapshotsTag = "Snapshots";
        static string mSnapshotTag = "Snapshot";
        static string mUniqueIdNodeTag = "uniqueId";
        static string mPathNodeTag = "Path";
        static string mPublisherFileIdNodeTag = "PublisherFileId";
        static string mTableAnnotationsTag = "TableAnnotations";
        static string mTableAnnotationTag = "TableAnnotation";

        /// <summary>
        /// False both when the document has no backend part and when the id is not mapped.
        /// </summary>
        public static bool IsContainsSnapshot(Microsoft.Office.Interop.Word.Document wordDoc, string uniqueId)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                return false;

            return backendData.IsContainsSnapshot(uniqueId); 
        }

        public static string GetLinkedPublisherFilePath(Microsoft.Office.Interop.Word.Document wordDoc, string uniqueId)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                return null;

            return backendData.GetLinkedPublisherFilePath(uniqueId); 
        }

        /// <summary>
        /// Creates the part on first use: with no part yet, empty data receives the mapping and
        /// SaveBackendData adds a new part.
        /// </summary>
        public static void AddToUniqueIdToFilePathMap(Microsoft.Office.Interop.Word.Document wordDoc, string uniqueId, string filePath)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                backendData = new BackendData();

            backendData.AddToUniqueIdToFilePathMap(uniqueId, filePath);

            SaveBackendData(wordDoc, backendData); 
        }

        /// <summary>
        /// Returns the annotation's position in the stored list, which is the earlier position if
        /// the id was added before.
        /// </summary>
        public static int AddTableAnnotation(Microsoft.Office.Interop.Word.Document wordDoc, string uniqueId)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                backendData = new BackendData();

            int index = backendData.AddTableAnnotation(uniqueId);

            SaveBackendData(wordDoc, backendData);
            return index;
        }

        public static string GetTableAnnotation(Microsoft.Office.Interop.Word.Document wordDoc, int index)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                return null;

            return backendData.GetTableAnnotation(index); 
        }

		public static List<string> GetLinkedPublisherFileList(Microsoft.Office.Interop.Word.Document wordDoc)
		{
			BackendData backendData = LoadBackendData(wordDoc);
			if (null == backendData)
				return new List<string>();

			return backendData.GetLinkedPublisherFileList();
		}

		/// <summary>
		/// True when the document holds a part whose root element has the backend root name, even
		/// if all its sections are empty.
		/// </summary>
		public static bool IsValid(Microsoft.Office.Interop.Word.Document wordDoc)
		{
			BackendData backendData = LoadBackendData(wordDoc);
			return (null != backendData);
		}

        /// <summary>
        /// Saves even when the file was not linked, which rewrites the part unchanged; returns
        /// false only when no part exists.
        /// </summary>
        public static bool RemoveLinkedPublisherFile(Microsoft.Office.Interop.Word.Document wordDoc, string fileName)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                return false;

            backendData.RemoveLinkedPublisherFile(fileName);
            SaveBackendData(wordDoc, backendData);
            return true;
        }

        /// <summary>
        /// Returns -1 without writing when there is no part or the old path is not linked;
        /// otherwise saves and returns the reused slot index.
        /// </summary>
        public static int ReplaceLinkedPublisherFile(Microsoft.Office.Interop.Word.Document wordDoc, string oldFilePath, string newFilePath)
        {
            BackendData backendData = LoadBackendData(wordDoc);
            if (null == backendData)
                return - 1;

            int index =  backendData.ReplaceLinkedPublisherFile(oldFilePath, newFilePath);
            if(index < 0)
                return index;
                
            SaveBackendData(wordDoc, backendData); 
            return index; 
        }
		#region Load & Save
		/// <summary>
		/// Rebuilds in dependency order: file paths first so their positions match the saved ids,
		/// then the snapshot map whose values point into them, then table annotations, which pass
		/// through AddTableAnnotation and so drop repeated ids.
		/// </summary>
		private static BackendData LoadBackendData(Microsoft.Office.Interop.Word.Document wordDoc)
		{
			XmlDocument xmlDoc = LoadBackendDataXml(wordDoc);
			if (null == xmlDoc)
				return null;

			BackendData backendData = new BackendData();

			XmlNode linkedPublisherFilesNode = FindLinkedPublisherFilesNode(xmlDoc);
			List<string> linkedPublisherFileList = LoadLinkedPublisherFileList(linkedPublisherFilesNode);

			// Blank paths from removed files are added too, which keeps every later position
			// unchanged.
			foreach (string file in linkedPublisherFileList)
			{
				backendData.AddLinkedPublisherFile(file);
			}

			XmlNode snapshotsNode = FindSnapshotsNode(xmlDoc);
			Dictionary<string, int> indexMap = LoadSnapshotsMap(snapshotsNode);
			foreach (KeyValuePair<string, int> kvp in indexMap)
			{
				backendData.AddSnapshot(kvp.Key, kvp.Value); 
			}

            XmlNode tableAnnoNode = FindMajorNode(xmlDoc, mTableAnnotationsTag);
            List<string> uniqueIdList = LoadTableAnnotatins(tableAnnoNode);
            foreach (string uniqueId in uniqueIdList)
            {
                backendData.AddTableAnnotation(uniqueId);
            }
            return backendData;
		}

        /// <summary>
        /// Writes everything from scratch: a fresh skeleton, the three sections filled from the
        /// data, then the old part replaced, so elements outside these sections do not survive a
        /// save.
        /// </summary>
        private static void SaveBackendData(Microsoft.Office.Interop.Word.Document wordDoc, BackendData backendData)
        {
            XmlDocument xmlDoc = CreateDefaultBackendDataXml();

            SaveLinkedPublisherFilesNode(xmlDoc, backendData);
            SaveSnapshotsNode(xmlDoc, backendData);
            SaveTableAnnotations(xmlDoc, backendData);  

            SaveBackendDataXml(wordDoc, xmlDoc);
        }

		private static void SaveLinkedPublisherFilesNode(XmlDocument xmlDoc, BackendData backendData)
		{
			XmlNode linkedPublisherFilesNode = FindLinkedPublisherFilesNode(xmlDoc);

			// Every slot is written, blank ones included, because a slot's position in this list
			// is the file id that snapshots store.
			foreach(string filePath in backendData.mLinkedPublisherFiles)
			{
				XmlNode linkedPublisherFileNode = xmlDoc.CreateElement( mLinkedPublisherFileTag );
				linkedPublisherFilesNode.AppendChild(linkedPublisherFileNode); 

				XmlNode pathNode = xmlDoc.CreateElement( mPathNodeTag );
				linkedPublisherFileNode.AppendChild(pathNode);

				XmlText pathNode_Text = xmlDoc.CreateTextNode(filePath);
				pathNode.AppendChild(pathNode_Text);  
			}
		}

        private static void SaveSnapshotsNode(XmlDocument xmlDoc, BackendData backendData)
		{
		XmlNode snapshotsNode = FindSnapshotsNode(xmlDoc);

		// Each entry becomes a Snapshot element with uniqueId and PublisherFileId children, and
		// the file id is written as decimal text, e.g. 2 becomes "2".
		foreach (KeyValuePair<string, int> kvp in backendData.mSnapshotsMap)
		{
			XmlNode snapshotNode = xmlDoc.CreateElement(mSnapshotTag);
			snapshotsNode.AppendChild(snapshotNode);

			XmlNode uniqueIdNode = xmlDoc.CreateElement(mUniqueIdNodeTag);
			snapshotNode.AppendChild(uniqueIdNode);

			XmlText uniqueIdNode_Text = xmlDoc.CreateTextNode(kvp.Key);
			uniqueIdNode.AppendChild(uniqueIdNode_Text);

			XmlNode pubFileIdNode = xmlDoc.CreateElement(mPublisherFileIdNodeTag);
			snapshotNode.AppendChild(pubFileIdNode);

			XmlText pubFileIdNode_Text = xmlDoc.CreateTextNode(kvp.Value.ToString());
			pubFileIdNode.AppendChild(pubFileIdNode_Text);
		}
	}

        private static void SaveTableAnnotations(XmlDocument xmlDoc, BackendData backendData)
        {
            XmlNode tableAnnoNode = FindMajorNode(xmlDoc, mTableAnnotationsTag);
            // Written in list order, so the positions returned by AddTableAnnotation are the same
            // after a reload.
            foreach(string uniqueId in backendData.mTableAnnotations)
            {
                XmlNode tableAnnotationNode = xmlDoc.CreateElement(mTableAnnotationTag);
                tableAnnoNode.AppendChild(tableAnnotationNode);

                XmlNode uniqueIdNode = xmlDoc.CreateElement(mUniqueIdNodeTag);
                tableAnnotationNode.AppendChild(uniqueIdNode);

                XmlText uniqueIdNode_Text = xmlDoc.CreateTextNode(uniqueId);
                uniqueIdNode.AppendChild(uniqueIdNode_Text);
            }
        }
	    

	/// <summary>
	/// Same lookup as FindMajorNode, fixed to the snapshots section.
	/// </summary>
	private static XmlNode FindSnapshotsNode(XmlDocument xmlDoc)
	{
	    XmlNode rootNode = xmlDoc.SelectSingleNode(mBackendContextXmlRootTag);
	    if (null == rootNode)
		return null;

	    XmlNode snapshotsNode = rootNode.SelectSingleNode(mSnapshotsTag);
	    if (null == snapshotsNode)
		return null;

	    return snapshotsNode;
	}

        /// <summary>
        /// Selects the root element by name, then the named section under it; returns null when
        /// either one is missing.
        /// </summary>
        private static XmlNode FindMajorNode(XmlDocument xmlDoc, string tag)
        {
            XmlNode rootNode = xmlDoc.SelectSingleNode(mBackendContextXmlRootTag);
            if (null == rootNode)
                return null;

            XmlNode majorNode = rootNode.SelectSingleNode(tag);
            if (null == majorNode)
               return null;

            return majorNode; 
        }

        private static Dictionary<string, int> LoadSnapshotsMap(XmlNode snapshotsNode)
		{
			Dictionary<string, int> map = new Dictionary<string, int>(); 
			// Child elements that lack either a uniqueId or a PublisherFileId child are skipped.
			foreach (XmlNode node in snapshotsNode)
			{
				XmlNode uniqueIdNode = node.SelectSingleNode(mUniqueIdNodeTag);
				if (null == uniqueIdNode)
					continue;

				XmlNode pubFileIdNode = node.SelectSingleNode(mPublisherFileIdNodeTag);
				if (null == pubFileIdNode)
					continue;

				string uniqueId = uniqueIdNode.InnerText;
				string pubFileId = pubFileIdNode.InnerText;

				// Int32.Parse throws FormatException on non-numeric text, and Add throws on a
				// repeated unique id; either one ends the load with an exception.
				map.Add(uniqueId, Int32.Parse(pubFileId));
			}
			return map;
		}

		private static List<string> LoadLinkedPublisherFileList(XmlNode linkedPublisherFilesNode)
		{
			List<string> retFileList = new List<string>();
			foreach (XmlNode node in linkedPublisherFilesNode)
			{
				XmlNode pathNode = node.SelectSingleNode(mPathNodeTag);
				if (null == pathNode)
					continue;

				// An empty Path element gives an empty string, which restores a blanked slot at
				// its old position.
				string txt = pathNode.InnerText;
                retFileList.Add(txt);
			}

			return retFileList;
		}

        private static List<string> LoadTableAnnotatins(XmlNode tableAnnotationsNode)
        {
            List<string> retUniqueIdList = new List<string>();
            foreach(XmlNode node in tableAnnotationsNode)
            {
                XmlNode uniqueIdNode = node.SelectSingleNode(mUniqueIdNodeTag);
                if (null == uniqueIdNode)
                    continue;

                string txt = uniqueIdNode.InnerText;
                retUniqueIdList.Add(txt);
            }

            return retUniqueIdList;
        }

		/// <summary>
		/// Same lookup as FindMajorNode, fixed to the linked-files section.
		/// </summary>
		private static XmlNode FindLinkedPublisherFilesNode(XmlDocument xmlDoc)
		{
			XmlNode rootNode = xmlDoc.SelectSingleNode(mBackendContextXmlRootTag);
			if (null == rootNode)
				return null;

			XmlNode linkedPublisherFilesNode = rootNode.SelectSingleNode(mLinkedPublisherFilesTag); 
			if (null == linkedPublisherFilesNode)
                return null;

			return linkedPublisherFilesNode;  
		}

		/// <summary>
		/// 只包含必须要的数据根节点，避免出问题
		/// </summary>
		/// <returns></returns>
		private static XmlDocument CreateDefaultBackendDataXml()
		{
			XmlDocument xmlDoc = new XmlDocument();

			// Builds the root with three empty sections, so the Find methods used while saving
			// always locate their section.
			string txt = "<" + mBackendContextXmlRootTag + ">" ;
			txt += "<" + mLinkedPublisherFilesTag + "/>";
			txt += "<" + mSnapshotsTag + "/>";
            txt += "<" + mTableAnnotationsTag + "/>";
			txt += "</" + mBackendContextXmlRootTag + ">" ;

			xmlDoc.LoadXml(txt); 
			return xmlDoc;
		}

		private static XmlDocument LoadBackendDataXml(Microsoft.Office.Interop.Word.Document wordDoc)
		{
			Microsoft.Office.Core.CustomXMLPart customXmlPart = FindBackendCustomXmlPart(wordDoc);
			if (null == customXmlPart)
				return null;

			string xmlData = customXmlPart.XML;
			if (null == xmlData || xmlData.Length <= 0)
				return null;

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external resources that the XML names, such as a DTD, are not
			// fetched during parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlData);
			return xmlDoc;
		}

		private static void SaveBackendDataXml(Microsoft.Office.Interop.Word.Document wordDoc, XmlDocument xmlDocument)
		{
			Microsoft.Office.Core.CustomXMLPart customXmlPart = FindBackendCustomXmlPart(wordDoc);
			// Deleting the old part before adding the new one leaves a single backend part, so
			// later lookups, which return the first match, read the new data.
			if (null != customXmlPart)
				customXmlPart.Delete();

			// Missing.Value fills the optional schema argument of CustomXMLParts.Add.
			wordDoc.CustomXMLParts.Add(
			   xmlDocument.OuterXml,
			   System.Reflection.Missing.Value);
		}

		/// <summary>
		/// Word Active Document 的自定义数据
		/// </summary>
		/// <param name="wordDoc"></param>
		/// <returns></returns>
		private static Microsoft.Office.Core.CustomXMLPart FindBackendCustomXmlPart(Microsoft.Office.Interop.Word.Document wordDoc)
		{
			// Parses each custom XML part in turn and returns the first whose root element has the
			// backend root name; null parts and parts with no XML text are skipped.
			foreach (Microsoft.Office.Core.CustomXMLPart customXmlPart in wordDoc.CustomXMLParts)
			{
				if (null == customXmlPart)
					continue;



			    string txt = customXmlPart.XML; 
			    if (txt == null || txt.Length <= 0)
				continue;

			    XmlDocument xmlDoc = new XmlDocument();
			    xmlDoc.XmlResolver = null;
			    xmlDoc.LoadXml(txt);

			    XmlNode rootNode = xmlDoc.SelectSingleNode(mBackendContextXmlRootTag);
			    if (null != rootNode)
				return customXmlPart; 
			}

			return null;
		}
		#endregion
	}
}
