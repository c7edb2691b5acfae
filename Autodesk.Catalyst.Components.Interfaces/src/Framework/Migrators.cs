using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// This class is used to maintain list of migrators that can perform modifications
    /// on a storage object.  The order migrations occur is done in the order whed added
    /// to the migrators class.
    /// </summary>
    public class Migrators : IEnumerable<Migrator>
    {
        /// <summary>
        /// Creates a new migrators object with the specified ability to turn on/off migration features.
        /// </summary>
        /// <param name="bEnableMigratorsWhenAdded">The boolean value on if the migrator should be enabled when added</param>
        public Migrators(bool bEnableMigratorsWhenAdded)
        {
            mMigrators = new List<Migrator>();
            mEnableMigratorsWhenAdded = bEnableMigratorsWhenAdded;
        }

        /// <summary>
        /// The indexor returning specific migrator based on index
        /// </summary>
        public Migrator this[int index] { get { return mMigrators[index]; } }

        /// <summary>
        /// This method appends the specified migrator into the migrators list, causing it to be executed
        /// after any previously added migrators.
        /// </summary>
        /// <param name="migrator">The migrator to append</param>
        public void Add(Migrator migrator)
        {
            // The order equals the index at append time; for example, the third migrator added
            // gets 2.
            migrator.MigrationOrder = mMigrators.Count;
            // The OR keeps an already enabled migrator enabled. A false setting on the list never
            // disables it.
            migrator.MigrationEnabled |= mEnableMigratorsWhenAdded;
            mMigrators.Add(migrator);
        }

        /// <summary>
        /// This method removes the specified migrator from the migrator list.
        /// </summary>
        /// <param name="migrator">The migrator to remove</param>
        public void Remove(Migrator migrator)
        {
            mMigrators.Remove(migrator);
            // A removed migrator gets order 0. It is disabled only when this list enables
            // migrators on add.
            migrator.MigrationOrder = 0;
            if (mEnableMigratorsWhenAdded)
            {
                migrator.MigrationEnabled = false;
            }

            // The remaining migrators are renumbered so orders stay 0..Count-1 without gaps.
            // Removing order 1 from 0,1,2 leaves 0,1.
            int iNewOrder = 0;
            foreach (Migrator item in mMigrators)
            {
                item.MigrationOrder = iNewOrder++;
            }
        }

        /// <summary>
        /// This method returns the number of migrator in the migrators
        /// </summary>
        public int Count
        {
            get
            {
                return mMigrators.Count;
            }
        }

        #region IEnumerable<Migrator> Members

        IEnumerator<Migrator> IEnumerable<Migrator>.GetEnumerator()
        {
            // The cast boxes the List enumerator. Modifying the list during enumeration throws
            // InvalidOperationException.
            return (IEnumerator<Migrator>)mMigrators.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mMigrators.GetEnumerator();
        }

        #endregion

        #region Private Data Members...
        private List<Migrator> mMigrators;
        private bool mEnableMigratorsWhenAdded;
        #endregion
    }
}
