/*
 * Keeps at most one style handle collection per style owner type and stores them as a counted
 * sequence. Add and Load both key each collection by its StyleOwnerType, so a later collection for
 * the same type replaces the earlier one. Save writes a Count followed by each collection under
 * the keys '0', '1' and so on, and Load reads them back under the same keys.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public class StyleHandleCollectionDictionary : StorageObject, IEnumerable<IStyleHandleCollection>
    {       
        private Dictionary<Type, IStyleHandleCollection> mDict = new Dictionary<Type, IStyleHandleCollection>();

        #region Constructors

        internal StyleHandleCollectionDictionary (IRegisteredTypeActivationContext context) : base (context)
        {
        }

        public StyleHandleCollectionDictionary(IDocument owner) : base(owner.StorageProvider)
        {

        }

        #endregion

        #region Methods

        public void Add(IStyleHandleCollection styleHandleCollection)
        {
            // Uses indexer assignment rather than Dictionary.Add, so adding a second collection
            // for the same owner type replaces the first instead of throwing.
            mDict[styleHandleCollection.StyleOwnerType] = styleHandleCollection;
        }

        /// <summary>
        /// Returns null for an owner type with no collection instead of throwing
        /// KeyNotFoundException.
        /// </summary>
        public IStyleHandleCollection this[Type type]
        {
            get
            {            
                if (Contains(type) == false)
                {
                    return null;
                }
                return mDict[type];
            }
        }

        public bool Contains(Type type)
        {
            return mDict.ContainsKey(type);
        }

        public bool TryGetValue(Type type, out IStyleHandleCollection styleHandleCollection)
        {
            return mDict.TryGetValue(type, out styleHandleCollection);            
        }

        public void Clear()
        {
            mDict.Clear();
        }

        #endregion

        #region Serialization
        
        public override void Save(IStorageContext context)
        {
            // Count is written first because Load needs it to know how many numbered entries to
            // read; the numbers follow the dictionary's enumeration order, which is not guaranteed
            // to match insertion order.
            context.CurrentStream.SaveInt32("Count", mDict.Count);
            Int32 n = 0;
            foreach (IStyleHandleCollection styleHandleCollection in mDict.Values)
            {
                context.CurrentStream.SaveUnknownObject(n++.ToString(), styleHandleCollection);
            }
        }

        public override void Load(IStorageContext context)
        {
            Int32 nCount = 0;
            context.CurrentStream.LoadInt32("Count", out nCount);
            // Replaces the whole dictionary, so anything held before Load is dropped; the count
            // serves only as a capacity hint.
            mDict = new Dictionary<Type, IStyleHandleCollection>(nCount);
            for (Int32 i = 0; i < nCount; i++)
            {
                Object obj = null;
                context.CurrentStream.LoadUnknownObject(i.ToString(), out obj);
                IStyleHandleCollection styleHandleCollection = obj as IStyleHandleCollection;
                mDict[styleHandleCollection.StyleOwnerType] = styleHandleCollection;
            }
        }

        #endregion
        #region IEnumerable<IStyleHandleCollection> Members

        /// <summary>
        /// Both enumerators yield only the collections, not their owner types.
        /// </summary>
        IEnumerator<IStyleHandleCollection> IEnumerable<IStyleHandleCollection>.GetEnumerator()
        {
            return mDict.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mDict.Values.GetEnumerator();
        }

        #endregion
    }
}
