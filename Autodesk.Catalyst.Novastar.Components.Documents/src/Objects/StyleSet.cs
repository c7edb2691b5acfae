using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.PlugIn; // for Globals

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    ///  Style Set asset.  This interfaces a style set document, which is an illustration sheet
    ///  that is managed independently of any illustration documents that may reference it, which
    ///  allows multiple documents to edit and store the same style set document at once. Each style
    ///  available to this asset comes from a style in the style set document and is generated at request.
    /// </summary>
    public class StyleSet : KeyedAsset, IStyleAsset
    {
        /// <summary>
        /// Constructs as a default object, just need to call Load.
        /// </summary>
        /// <param name="context">The context ( use the default context from the plug in).</param>
        public StyleSet(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructor for use by this plug in
        /// </summary>
        /// <param name="doc">The document containing style set. </param>
        /// <param name="name">The name of the style set. </param>
        /// <param name="description">The description of the style set. </param>
        /// <param name="uniqueGuid"> The unique id of the style set. </param>
        public StyleSet(Document doc, string name, string description, Guid uniqueGuid) 
            : base (doc, name, description, uniqueGuid.ToString())
        {
             // The id doubles as the asset key passed to the base constructor, so both stay in
             // step from creation.
             mUniqueId = uniqueGuid;
             // Each new asset gets its own style set document; the name and description live
             // there, not in the asset.
             mStyleSetDocument =
                 (StorageObjectHandle<StyleSetDocument>)StyleSetDocument.CreateFromFactory(doc.Application, name, description);
        }
        
        #region IStyleAsset interface

        public override string Name
        {
            get
            {
                // Before Load has resolved the handle the document may be absent, so the getters
                // report an empty string instead of throwing.
                if (mStyleSetDocument == null || mStyleSetDocument.Target == null)
                {
                    return "";
                }

                return mStyleSetDocument.Target.DisplayName;
            }
            set
            {
                // Unlike the getter, the setter requires the document to exist; setting before
                // Load or the constructor has assigned it will fail.
                mStyleSetDocument.Target.DisplayName = value;
            }
        }

        public override string Description
        {
            get
            {
                if (mStyleSetDocument == null || mStyleSetDocument.Target == null)
                {
                    return "";
                }

                return mStyleSetDocument.Target.Description;
            }
            set
            {
                mStyleSetDocument.Target.Description = value;
            }

        }

        /// <summary>
        /// Returns the unique id of this style set.
        /// </summary>
        public Guid UniqueId
        {
            get { return mUniqueId; }
        }

        /// <summary>
        /// Returns the style set document containing the internal styles.
        /// </summary>
        public StyleSetDocument StyleSetDocument
        {
            // Every style operation below goes through this target, so they all need a loaded
            // document.
            get { return mStyleSetDocument.Target; }
        }

        /// <summary>
        /// Adds a given style to the style set, must use this to add a style
        /// because key/value pairs are only a display convenience.
        /// </summary>
        /// <param name="styleHandle">Handle of the style to add.</param>
        /// <param name="style">The corresponding style.</param>
        public void AddStyle(IStyleHandle styleHandle, Style style)
        {
            StyleSetDocument.AddStyle(styleHandle, style);
        }


        /// <summary>
        /// Removes a given style from the style set.
        /// </summary>
        /// <param name="styleHandle">Handle of the style to remove.</param>
        /// <returns>True if styleHandle was found.</returns>
        public bool RemoveStyle(IStyleHandle styleHandle)
        {
            return StyleSetDocument.RemoveStyle(styleHandle);
        }


        /// <summary>
        /// Determines if a given handle exists in this asset.
        /// </summary>
        /// <param name="styleHandle">The handle to look for.</param>
        /// <returns>True if the handle is found.</returns>
        public bool HasStyle(IStyleHandle styleHandle)
        {
            return StyleSetDocument.HasStyle(styleHandle);
        }

        /// <summary>
        /// Returns the style corresponding to a given handle if it is contained in the style set asset.
        /// </summary>
        /// <param name="styleHandle">The handle to look up.</param>
        /// <param name="style">The corresponding style, if found.</param>
        /// <returns>True if styleHandle is contained in this style set.  False if it is not</returns>
        public bool GetStyleFromHandle(IStyleHandle styleHandle, out Style style)
        {
            return StyleSetDocument.GetStyleFromHandle(styleHandle, out style);
        }
      
        #endregion

        #region Storage related methods
        /// <summary>
        /// Prepares the StyleSetAsset class after construction;
        /// </summary>
        public override void Prepare()
        {
            // Registers the shared document with this asset's storage provider; in the
            // initial-format load this runs before styles are added.
            mStyleSetDocument.Target.Added(_StorageProvider);
        }

        /// <summary>
        /// Cleans up the StyleSetAsset class prior to destruction.
        /// </summary>
        public override void CleanUp()
        {
            mStyleSetDocument.Target.Removed(_StorageProvider);
        }

        /// <summary>
        /// Saves to the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Save(IStorageContext context)
        {
            // Base data is written inside a "KeyedAsset" scope, matching the StyleSetDocument
            // branch of Load.
            context.CurrentStream.PushBase("KeyedAsset");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveGuid("UniqueId", mUniqueId);
            // Only a handle is stored, so the styles are saved with the shared document rather
            // than inside each referencing asset.
            context.CurrentStream.SaveHandle<StyleSetDocument>("StyleSetDocument", mStyleSetDocument);
        }

        /// <summary>
        /// Loads from the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Load(IStorageContext context)
        {
            // The stored version selects the file layout; a version matching neither case leaves
            // the id and document unset.
            switch ((Globals.RegisteredTypeVersions.StyleSet)context.CurrentObject.StorageObjectVersion)
            {
                case Globals.RegisteredTypeVersions.StyleSet.Initial:
                    // Older files wrote base data under "StorageObject", so the asset fields are
                    // read through LoadAsset rather than the KeyedAsset base.
                    context.CurrentStream.PushBase("StorageObject");
                    LoadAsset(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
                    // Older files had no separate key, so it is rebuilt from the id to keep key
                    // and id equal.
                    Key = mUniqueId.ToString();

                    Dictionary<IStyleHandle, Style> styleMap;
                    context.CurrentStream.LoadDictionary("Styles", out styleMap);

                    // Older files held the styles inline, so a fresh shared document is created
                    // and filled from them.
                    string loadedName = base.Name;
                    string loadedDescription = base.Description;
                    mStyleSetDocument = (StorageObjectHandle<StyleSetDocument>)StyleSetDocument.CreateFromFactory(Document.Application, loadedName, loadedDescription);
                    // Name and Description are taken from the asset fields loaded above (their
                    // overrides read the document, which is not assigned yet); afterwards they are
                    // copied into the document.
                    mStyleSetDocument.Target.DisplayName = loadedName;
                    mStyleSetDocument.Target.Description = loadedDescription;
                    // The document is registered with the provider before the styles are added to
                    // it.
                    Prepare();

                    // A missing "Styles" entry leaves the new document empty.
                    if (styleMap != null)
                    {
                        // Application Dependent Switches
                        foreach (KeyValuePair<IStyleHandle, Style> kvp in styleMap)
                        {
                            // Each style is repointed at this asset before joining the document,
                            // so it no longer refers to its previous owner.
                            kvp.Value.ChangeStyleAsset(this);
                            mStyleSetDocument.Target.AddStyle(kvp.Key, kvp.Value);
                        }
                    }
                    break;

                case Globals.RegisteredTypeVersions.StyleSet.StyleSetDocument:
                    context.CurrentStream.PushBase("KeyedAsset");
                    // Newer files share the KeyedAsset layout that Save writes.
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
                    // The document itself is loaded separately; only its handle is restored here.
                    context.CurrentStream.LoadHandle("StyleSetDocument", out mStyleSetDocument);
                    break;
            }
        }
        #endregion

        #region Doc May/Should Move Out of this Class
        /// <summary>
        /// The provider responsible for this style sets document.
        /// </summary>
        public IStorageProvider StorageProvider
        {
            get { return _StorageProvider; }
        }

        /// <summary>
        /// The provider responsible for this style set documents illustration sheet.
        /// </summary>
        public IStorageProvider StyleProvider
        {
            // This is the provider of the shared document, which can differ from the asset's own
            // provider.
            get { return StyleSetDocument._StorageProvider; }
        }

        /// <summary>
        /// The provider responsible for the style handles in the keyed asset style maps.
        /// </summary>
        public IStorageProvider StyleHandleProvider
        {
            get { return _StorageProvider; }
        }
        #endregion

        #region Private Data
        private StorageObjectHandle<StyleSetDocument> mStyleSetDocument;
        private Guid mUniqueId = Guid.Empty;
        #endregion
    }
}
