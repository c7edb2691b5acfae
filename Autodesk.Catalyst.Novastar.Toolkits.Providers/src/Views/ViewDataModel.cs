/*
 * Models one imported drawing file: its name, path and last-write time, a set of layers keyed by
 * name, one block and an optional parent, all persisted through the storage stream. The stored
 * timestamp is compared with the file on disk to report whether the import is current, newer or
 * older, and that status maps to an icon. Layers are merged by name through AddLayer or replaced
 * wholesale through UpdateBlock, and CleanLayers prunes the unused ones a single time. Load
 * accepts version 0, which stored blocks as a dictionary, and version 1, which stores the single
 * block handle that Save writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Providers;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class ViewDataModel : StorageObject
    {
        protected string mFilePath;

        /// <summary>
        /// Keyed by layer name with the default ordinal string comparer, so names that differ only
        /// in case are separate layers.
        /// </summary>
        Dictionary<string, ViewLayerData> mLayers = new Dictionary<string, ViewLayerData>();

        string mName;
        DateTime mTimeStamp;

        StorageObjectHandle<ViewBlockData> mBlock;
        StorageObjectHandle<StorageObjectIdentified> mParent;
        /// <summary>
        /// Not saved, so a loaded model starts uncleaned. Nothing shown resets it once it is set.
        /// </summary>
        bool mCleaned = false;

        public ViewDataModel(IStorageProvider provider, string filePath)
            : base(provider)
        {
            mFilePath = filePath;

            // get the latest update date..
            FileInfo f = new FileInfo(filePath);
            // A missing file gets DateTime.MinValue, so any later check against a real file
            // reports Newer.
            mTimeStamp = f.Exists ? f.LastWriteTimeUtc : DateTime.MinValue;

            // file name..
            mName = Path.GetFileName(filePath);
        }

        public ViewDataModel(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // do nothing
        }

        public void CleanLayers()
        {
            // Runs only once per instance. Layers added after the first call are never pruned by
            // later calls.
            if (mCleaned)
            {
                return;
            }

            // Keys are collected first and removed in a second pass, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<String> toRemove = new List<string>();
            foreach (var layerKV in mLayers)
            {
                if (!layerKV.Value.IsUsed)
                {
                    toRemove.Add(layerKV.Key);
                }
            }

            foreach (var keyToRemove in toRemove)
            {
                mLayers.Remove(keyToRemove);
            }

            mCleaned = true;
        }

        public void UpdateFileStatus(FileInfo file)
        {
            // Path, timestamp and name are refreshed together. A following GetStorageStatus on the
            // same file then finds equal names and judges only the time difference.
            mFilePath = file.FullName;
            mTimeStamp = file.Exists ? file.LastWriteTimeUtc : DateTime.MinValue;
            mName = Path.GetFileName(file.Name);
        }

        public DateTime TimeStamp
        {
            get { return mTimeStamp; }
        }

        public void UpdateLayers(IEnumerable<ViewLayerData> newLayers)
        {
            foreach (var newLayer in newLayers)
            {
                AddLayer(newLayer);
            }
        }

        public void AddLayer(ViewLayerData newLayer)
        {
            // An existing layer object is updated in place rather than replaced, so handles to it
            // held elsewhere, such as by entity data, see the new style. Properties not copied
            // here, such as IsUsed, keep their old values.
            if (mLayers.ContainsKey(newLayer.Name))
            {
                var layer = mLayers[newLayer.Name];
                layer.LineType = newLayer.LineType;
                layer.LineScale = newLayer.LineScale;
                layer.LineWeight = newLayer.LineWeight;
                layer.Color = newLayer.Color;
                layer.Description = newLayer.Description;
                layer.Visible = newLayer.Visible;
                return;
            }

            mLayers.Add(newLayer.Name, newLayer);
        }

        public bool HasLayer(string key)
        {
            return mLayers.ContainsKey(key);
        }


        public StorageStatus GetStorageStatus(System.IO.FileInfo fileInfo)
        {
            // A different file name, compared ignoring case, gives None whatever the times are.
            if (!fileInfo.Name.Equals(mName, StringComparison.InvariantCultureIgnoreCase))
            {
                // in case of mismatch, always say None,
                // next operation will reassign
                return StorageStatus.None;
            }

            // allow some margin
            double diffMilliSeconds = (fileInfo.LastWriteTimeUtc - mTimeStamp).TotalMilliseconds;
            // A 300 ms tolerance in either direction counts as current. For example, a file
            // written 500 ms after the stored stamp is Newer, 200 ms after is Current, and 1000 ms
            // before is Older. NotFound is never returned here.
            if (diffMilliSeconds > 300d)
            {
                return StorageStatus.Newer;
            }

            if (diffMilliSeconds < (-300d))
            {
                return StorageStatus.Older;
            }

            return StorageStatus.Current;
        }

        public static Bitmap GetStorageStatusImage(StorageStatus status)
        {
            // Newer and Older both show the needs-update image. None and any unlisted value show
            // the not-imported image.
            switch (status)
            {
                case StorageStatus.Current:
                    return Providers.PlugIn.Globals.FileUptoDate;

                case StorageStatus.Newer:
                    return Providers.PlugIn.Globals.FileNeedsUpdate;

                case StorageStatus.NotFound:
                    return Providers.PlugIn.Globals.FileNotPresent;

                case StorageStatus.Older:
                    return Providers.PlugIn.Globals.FileNeedsUpdate;

                case StorageStatus.None:
                default:
                    return Providers.PlugIn.Globals.FileNotImported;
            }
        }

        public ViewLayerData GetLayer(string key)
        {
            return mLayers.ContainsKey(key) ? mLayers[key] : null;
        }

        /// <summary>
        /// Access all layers.
        /// </summary>
        public IEnumerable<ViewLayerData> Layers
        {
            // Lazily yields the live dictionary values, so adding or removing layers while a
            // caller iterates throws InvalidOperationException. GetCopyOfLayers gives a snapshot
            // instead.
            get
            {
                foreach (KeyValuePair<string, ViewLayerData> kv in mLayers)
                {
                    yield return kv.Value;
                }
            }
        }

        /// <summary>
        /// Returns a list disconnected from the dictionary so it can be consulted safely 
        /// from another thread without locking the composite.
        /// </summary>
        public IList<ViewLayerData> GetCopyOfLayers()
        {
            // The list is new, but the layer objects in it are the same instances held by the
            // dictionary.
            IList<ViewLayerData> copyList = new List<ViewLayerData>();
            foreach (KeyValuePair<string, ViewLayerData> kv in mLayers)
            {
                copyList.Add(kv.Value);
            }

            return copyList;
        }

        public string FilePath
        {
            get { return mFilePath; }
        }

        public string Name
        {
            get { return mName; }
        }

        public ViewBlockData Block
        {
            get { return mBlock == null ? null : mBlock.Target; }
            private set { mBlock = value; }
        }

        public void UpdateBlock(ViewBlockData updatedBlock, IList<ViewLayerData> updatedLayers, String filePath, DateTime timeStamp)
        {
            // A null block ignores the whole call, leaving path, timestamp and layers unchanged.
            if (updatedBlock == null)
            {
                return;
            }

            Block = updatedBlock;

            mFilePath = filePath;
            mTimeStamp = timeStamp;

            // A null layer list keeps the current layers, although block, path and timestamp have
            // already been updated. The name is not refreshed by this method.
            if (updatedLayers == null)
            {
                return;
            }

            // Layers are replaced, not merged. Add throws ArgumentException if the list holds two
            // layers with the same name.
            mLayers.Clear();
            foreach (ViewLayerData l in updatedLayers)
            {
                mLayers.Add(l.Name, l);
            }
        }

        public void SetBlock(ViewBlockData updatedBlock)
        {
            if (updatedBlock == null)
            {
                return;
            }

            Block = updatedBlock;
        }
        
        /// <summary>
        /// Parent node
        /// </summary>
        public StorageObjectIdentified Parent
        {
            get { return mParent == null ? null : mParent.Target; }
            set { 
                // clear the parent if it's null
                if (value != null)
                {
                    mParent = new StorageObjectHandle<StorageObjectIdentified>(value);
                }
                else
                {
                    mParent = null;
                }
            }
        }

        /// <summary>
        /// Saving
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            // Base data goes under "StorageObject". The fields after it are written in the version
            // 1 layout that Load reads back.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("FilePath", mFilePath);
            context.CurrentStream.SaveDateTime("TimeStamp", mTimeStamp);
            context.CurrentStream.SaveDictionary<string, ViewLayerData>("Layers", mLayers);

            context.CurrentStream.SaveHandle<ViewBlockData>("Block", mBlock);
            context.CurrentStream.SaveHandle<StorageObjectIdentified>("Parent", mParent);
        }

        /// <summary>
        /// load
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                {
                    // load data
                    context.CurrentStream.PushBase("StorageObject");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadString("Name", out mName);
                    context.CurrentStream.LoadString("FilePath", out mFilePath);
                    context.CurrentStream.LoadDateTime("TimeStamp", out mTimeStamp);

                    // Replaces the dictionary created by the field initializer with the loaded
                    // one.
                    context.CurrentStream.LoadDictionary<string, ViewLayerData>("Layers", out mLayers);
                    Dictionary<string, ViewBlockData> blocks;
                    context.CurrentStream.LoadDictionary<string, ViewBlockData>("Blocks", out blocks);
                    // Version 0 stored blocks in a dictionary. Only the first value enumerated is
                    // kept as the model's block, and an empty dictionary leaves no block.
                    foreach (var block in blocks)
                    {
                        mBlock = block.Value;
                        break;
                    }

                    context.CurrentStream.LoadHandle<StorageObjectIdentified>("Parent", out mParent);
                }
                    break;

                case 1:
                    {
                        // load data
                        context.CurrentStream.PushBase("StorageObject");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadString("Name", out mName);
                        context.CurrentStream.LoadString("FilePath", out mFilePath);
                        context.CurrentStream.LoadDateTime("TimeStamp", out mTimeStamp);
                        context.CurrentStream.LoadDictionary<string, ViewLayerData>("Layers", out mLayers);

                        // Version 1 reads the single block handle that Save writes.
                        context.CurrentStream.LoadHandle<ViewBlockData>("Block", out mBlock);
                        context.CurrentStream.LoadHandle<StorageObjectIdentified>("Parent", out mParent);
                    }
                    break;

                // Unknown versions load nothing, leaving the empty layer dictionary and null
                // references.
                default:
                    break;
            }
        }
    }
}
