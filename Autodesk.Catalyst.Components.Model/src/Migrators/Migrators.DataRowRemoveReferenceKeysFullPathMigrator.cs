/*
 * Rewrites each reference key of a DataRow during migration so that its path segments keep only
 * their file names, and leaves other storage objects untouched. Each key is read as a prefix as
 * wide as folderKey, a colon, then path text. The rewritten keys replace the originals only after
 * every key has been processed without an exception.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using IStorageObject = Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject;
using Autodesk.Catalyst.Components.Model.Objects;
using DataRow = Autodesk.Catalyst.Components.Model.Objects.DataRow;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    using IO = System.IO;

    /// <summary>
    /// Removes the full path of the key [Bug:AX][Bug #579489]
    /// </summary>
    public class DataRowRemoveReferenceKeysFullPathMigrator : Migrator
    {
        /// <summary>
        /// Lazy instancing for this migrator
        /// </summary>
        public static DataRowRemoveReferenceKeysFullPathMigrator Instance = new DataRowRemoveReferenceKeysFullPathMigrator();

        /// <summary>
        /// DataRowRemoveReferenceKeysFullPathMigrator Constructor
        /// </summary>
        public DataRowRemoveReferenceKeysFullPathMigrator() { }

        /// <summary>
        /// A virtual method from InfrastructureMigrator.
        /// </summary>
        /// <param name="storageObject">An IStorageObject of StorageProvider.</param>
        public override void Migrate(IStorageObject storageObject)
        {
            DataRow dataRow = storageObject as DataRow;
            // Storage objects that are not a DataRow are skipped.
            if (dataRow == null)
            {
                return;
            }

            // Only the length of this string is used, as the width of the prefix cut from each key
            // segment.
            string folderKey = "{2f585a6d-4901-8870-2b00-54b100e42c50}";
            var tempList = new List<string>();
            try
            {
                foreach (string refKey in dataRow.ReferenceKeys)
                {
                    var keyHierarchy = refKey;
                    string fKey = string.Empty;
                    string fullPath_Temp = string.Empty;
                    // Each pass cuts a prefix and its colon, then either stops when the rest
                    // parses as a path with a directory or moves past the next colon. Example:
                    // "K:dir\sub\file.txt", with K as wide as folderKey, gives tempKey K; the rest
                    // has a directory, so the loop breaks and the key becomes "K:file.txt".
                    while (keyHierarchy.Contains(":"))
                    {
                        var tempKey = keyHierarchy.Substring(0, folderKey.Length);
                        keyHierarchy = keyHierarchy.Remove(0, folderKey.Length + 1);

                        try
                        {
                            var dirInfo = new IO.FileInfo(keyHierarchy);
                            if (dirInfo.Directory != null)
                            {
                                fullPath_Temp = tempKey;
                                break;
                            }
                        }
                        catch (NotSupportedException)
                        {
                        }

                        // Paths that FileInfo rejects with NotSupportedException reach here. A
                        // further colon closes one level, which is kept as its prefix plus the
                        // file name of its parent segment.
                        var last = keyHierarchy.IndexOf(":");
                        if (last != -1)
                        {
                            var oneLevelParentDictionaryName = keyHierarchy.Substring(0, last);
                            fKey += tempKey + ":" + IO.Path.GetFileName(oneLevelParentDictionaryName) + ":";
                            keyHierarchy = keyHierarchy.Remove(0, last + 1);
                        }
                        fullPath_Temp = tempKey;
                    }

                    // The last prefix seen, joined to the file name of what remains, ends the
                    // rewritten key.
                    fKey += fullPath_Temp + ":" + IO.Path.GetFileName(keyHierarchy);
                    tempList.Add(fKey);
                }
                // An empty list, as for a row with no keys, leaves ReferenceKeys unchanged. An
                // exception in the try block also leaves them unchanged, because they are assigned
                // only here.
                if (tempList.Count > 0)
                {
                    dataRow.ReferenceKeys = tempList;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
