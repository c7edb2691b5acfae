/*
 * Maps each user name to one access scope string, using the dictionary's default case-sensitive
 * string keys. The three methods wrap add, remove and lookup, and each throws a plain Exception on
 * a duplicate or missing user instead of returning a status. The inherited Dictionary members
 * remain public and bypass these checks.
 */
using System.Collections.Generic;
using System;


namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public class StorageItemAccessControlList : Dictionary<string, string>
    {
        public StorageItemAccessControlList()
        {
        }

        #region Methods

        /// <summary>
        /// Refuses to overwrite: adding a user who already has an entry throws, so callers must
        /// remove the old entry before changing a scope.
        /// </summary>
        public void AddAccessControl(string userName, string accessScope)
        {
            if (ContainsKey(userName) == true)
            {
                throw new Exception("Access control for the user already exists");
            }

            Add(userName, accessScope);
        }

        /// <summary>
        /// Removes the entry and returns at once; reaching the throw below means the user had no
        /// entry.
        /// </summary>
        public void RemoveAccessControl(string userName)
        {
            if (ContainsKey(userName) == true)
            {
                Remove(userName);
                return;
            }

            throw new Exception("Access Control does not exist for the specified user");
        }

        /// <summary>
        /// Returns the stored scope, which may itself be null. It throws when the user name is not
        /// a key.
        /// </summary>
        public string GetAccessScope(string userName)
        {
            if (ContainsKey(userName) == true)
            {
                return this[userName];
            }

            throw new Exception("Access contorl for the username requested does not exist");
        }

        #endregion Methods

    }
}
