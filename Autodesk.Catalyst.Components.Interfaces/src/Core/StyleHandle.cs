/*
 * Wraps a stored Style for owners of type T and records which owners use it. The handle keeps its
 * own copies of display name, description, unique id and default flag, and holds the style through
 * a storage handle. Setting DisplayName or Description writes through to the target style when
 * there is one. UpdateStyle and ChangeTarget alter the shared style and then call StyleUpdated on
 * every registered owner. The IStyleHandle members accept any IStyleOwner but pass on only owners
 * that are a T. Save and Load handle the base StorageObject section first and then each field
 * under a fixed key, so the two must keep the same names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public abstract class StyleHandle<T> : StorageObject, IStyleHandle where T : class, IStyleOwner
    {
        #region Members

        /// <summary>
        /// Each new handle gets a fresh id; Load or the UniqueId setter overwrites it, so a
        /// reloaded handle keeps the id it was saved with.
        /// </summary>
        private Guid mUniqueId = Guid.NewGuid();        
        /// <summary>
        /// Live list of owners; AddUser keeps duplicates out, and the public Users property hands
        /// out this same list rather than a copy.
        /// </summary>
        private List<T> mUserOjbects = new List<T>();        
        private StorageObjectHandle<Style> mStyle;
        string mDisplayName = String.Empty;
        string mDescription = String.Empty;
        #endregion       
        #region Constructors
        /// <summary>
        /// mStyle is left null here, so Style returns null until a style is given through the Style
        /// setter or by Load.
        /// </summary>
        public StyleHandle(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// The style is turned into a storage handle by cast, and its name and description are
        /// copied so the handle's own copies start equal to the style's.
        /// </summary>
        public StyleHandle(IStorageProvider provider, Style style)
            : base(provider)
        {            
            mStyle = (StorageObjectHandle<Style>)style;
            mDisplayName = style.DisplayName;
            mDescription = style.Description;
        }

        #endregion

        #region Properties

        public string DisplayName
        {
            get
            {
                return mDisplayName;
            }
            // The local copy always changes; the style's own name changes only when the handle
            // points at a live target, and Description below works the same way.
            set
            {
                mDisplayName = value;
                if (mStyle.Target != null)
                {
                    mStyle.Target.DisplayName = value;
                }
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                mDescription = value;
                if (mStyle.Target != null)
                {
                    mStyle.Target.Description = value;
                }
            }
        }
        public Guid UniqueId
        {
            get
            {
                return mUniqueId;
            }
            set
            {
                mUniqueId = value;
            }
        }
        public System.Type StyleOwnerType
        {
            get
            {
                return typeof(T);
            }
        }

        /// <summary>
        /// Returns null both when no handle is set and when the handle has no target.
        /// </summary>
        public Style Style
        {
            get 
            {                                          
                if (mStyle != null)
                {
                    return mStyle.Target;
                }
                return null;
            }          
            set
            {
                mStyle = (StorageObjectHandle<Style>)value;
            }
        }

        bool mIsDefault = false;
        public bool IsDefault
        {
            get
            {
                return mIsDefault;
            }
            set
            {
                mIsDefault = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds a new list from the users on each call, so changes to that list do not reach this
        /// handle; AddUser and RemoveUser are the way to change the users.
        /// </summary>
        IList<IStyleOwner> IStyleHandle.Users
        {
            get { return Users.Cast<IStyleOwner>().ToList(); }
        }

        /// <summary>
        /// Owners that are not a T are ignored without error, and RemoveUser below does the same.
        /// </summary>
        void IStyleHandle.AddUser(IStyleOwner styleOwner)
        {
            T typedUser = styleOwner as T;
            if (typedUser != null)
            {
                AddUser(typedUser);
            }
        }

        void IStyleHandle.RemoveUser(IStyleOwner styleOwner)
        {
            T typedUser = styleOwner as T;
            if (typedUser != null)
            {
                RemoveUser(typedUser);
            }
        }

        bool IStyleHandle.IsDefault
        {
            get { return IsDefault; }
            set { IsDefault = value; }
        }


        /// <summary>
        /// Contains uses the owner's equality, so an owner that is already present is not added a
        /// second time.
        /// </summary>
        public void AddUser(T obj)
        {
            if (mUserOjbects.Contains(obj) == false)
            {
                mUserOjbects.Add(obj);
            }
        }

        public void RemoveUser(T obj)
        {
            if (mUserOjbects.Contains(obj) == true)
            {
                mUserOjbects.Remove(obj);
            }
        }

        public List<T> Users
        {
            get
            {
                return mUserOjbects;
            }
        }

        /// <summary>
        /// Copies into the existing target rather than replacing it, so every user keeps the same
        /// Style object. Description is then re-read through its setter, which also writes it back
        /// into the target, while the cached DisplayName is left as it was.
        /// </summary>
        public void UpdateStyle(Style source)
        {                        
            mStyle.Target.CopyFrom(source);
            this.Description = this.Style.Description;
            NotifyUsers();
        }

        /// <summary>
        /// Swaps the style object inside this same handle, so owners reach the new style without
        /// being registered again; the cached name and description are not refreshed.
        /// </summary>
        public void ChangeTarget(Style source)
        {
            mStyle.Target = source;
            NotifyUsers();
        }
       
        //Clone the style object and create a new style handle which refers the 
        //style in the asset.
        public IStyleHandle Clone(IStyleAsset asset)
        {
            // The style is cloned into the asset first, so the handle built by the derived class
            // through NewInstance, using the asset's provider, refers to the copy. Name and
            // description are then copied from this handle, and this method carries over neither
            // users nor the default flag.
            Style style = this.Style.Clone(asset);
            IStyleHandle newStyleHandle = NewInstance(asset.StyleHandleProvider, style);
            newStyleHandle.DisplayName = this.DisplayName;
            newStyleHandle.Description = this.Description;
            return newStyleHandle;
        }

        /// <summary>
        /// Derived handles create their concrete type here; Clone relies on it to get a handle for
        /// the cloned style.
        /// </summary>
        protected abstract IStyleHandle NewInstance(IStorageProvider provider, Style style);
        #endregion

        #region Storage Methods
        /// <summary>
        /// The base section is nested under 'StorageObject' before the fields, and the fields
        /// follow under the same keys that Load reads.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveGuid("UniqueId", mUniqueId);
            context.CurrentStream.SaveListBase("UserObjects", mUserOjbects);
            context.CurrentStream.SaveHandle("Style", mStyle);
            context.CurrentStream.SaveString("DisplayName", mDisplayName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveBoolean("IsDefaultStyle", mIsDefault);
        }

        public override void Load(IStorageContext context)
        {
            // Only versions 0 and 1 are read; for any other version nothing is loaded and the
            // fields keep their constructed values. The two cases differ only in how the user list
            // is read: LoadList for version 0, and LoadListBase for version 1, which pairs with
            // the SaveListBase call in Save.
            UInt64 nVersion = context.CurrentObject.StorageObjectVersion;
            switch (nVersion)
            {
                case 0UL:
                    {
                        context.CurrentStream.PushBase("StorageObject");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
                        context.CurrentStream.LoadList("UserObjects", out mUserOjbects);
                        context.CurrentStream.LoadHandle("Style", out mStyle);
                        context.CurrentStream.LoadString("DisplayName", out mDisplayName);
                        context.CurrentStream.LoadString("Description", out mDescription);
                        context.CurrentStream.LoadBoolean("IsDefaultStyle", out mIsDefault);
                    }
                    break;
                case 1UL:
                    {
                        context.CurrentStream.PushBase("StorageObject");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
                        context.CurrentStream.LoadListBase("UserObjects", out mUserOjbects);
                        context.CurrentStream.LoadHandle("Style", out mStyle);
                        context.CurrentStream.LoadString("DisplayName", out mDisplayName);
                        context.CurrentStream.LoadString("Description", out mDescription);
                        context.CurrentStream.LoadBoolean("IsDefaultStyle", out mIsDefault);
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Calls StyleUpdated on each user in the order they were added. The loop enumerates the
        /// live list, so StyleUpdated must not add or remove users, or the List enumeration throws
        /// InvalidOperationException.
        /// </summary>
        private void NotifyUsers()
        {
            foreach (T user in this.mUserOjbects)
            {
                user.StyleUpdated();
            }
        }
       
    }
}
