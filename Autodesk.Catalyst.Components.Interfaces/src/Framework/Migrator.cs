using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// This class serves as a base utility class to allow for instancing of classes
    /// with similar interfaces and well-defined method signatures.
    /// </summary>
    public abstract class Migrator
    {
        /// <summary>
        /// The Migrator constructor, which performs common initialization.
        /// </summary>
        public Migrator()
        {
            // -1 marks a migrator not yet added to a Migrators list. Add replaces it with the list
            // index.
            mMigrationOrder = -1;
        }

        /// <summary>
        /// This method performs the migration on the provided storage object.
        /// </summary>
        /// <param name="storageObject">The object to migrate</param>
        abstract public void Migrate(IStorageObject storageObject);

        #region Public/Internal Methods...
        /// <summary>
        /// Set by Migrators. It stays false until a list created with enabling turned on adds this
        /// migrator.
        /// </summary>
        internal bool MigrationEnabled
        {
            get
            {
                return mMigrationEnabled;
            }
            set
            {
                mMigrationEnabled = value;
            }
        }

        internal int MigrationOrder
        {
            get
            {
                return mMigrationOrder;
            }
            set
            {
                mMigrationOrder = value;
            }
        }
        #endregion

        #region Member Variables...
        private int mMigrationOrder;
        private bool mMigrationEnabled;
        #endregion
    }
}
