/*
 * Holds a named style set as a map from style handles to styles, together with the storage
 * providers of the documents that use it. It is built on the global storage provider rather than
 * on a document's, so several documents can point to the same set; they report taking or dropping
 * it through Added and Removed. Save and Load handle the base identity under its own scope, then
 * the name, the description and the styles.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// The styles of a style set, by their handles. It is made apart from any document, so that
    /// the documents that take the set (Added) share one copy; each saves it with itself.
    /// </summary>
    public class StyleSetDocument : StorageObjectIdentified
    {
        private string mDisplayName = string.Empty;
        private string mDescription = string.Empty;
        /// <summary>
        /// At most one style per handle; AddStyle replaces an existing one.
        /// </summary>
        private Dictionary<IStyleHandle, Style> mStyles = new Dictionary<IStyleHandle, Style>();
        private List<IStorageProvider> mProviders = new List<IStorageProvider>();

        public StyleSetDocument(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Null names and descriptions become empty strings, as in the setters below, so neither is
        /// null after construction or assignment.
        /// </summary>
        private StyleSetDocument(IStorageProvider provider, string displayName, string description)
            : base(provider)
        {
            mDisplayName = displayName ?? string.Empty;
            mDescription = description ?? string.Empty;
        }

        /// <summary>
        /// The set is always made on GlobalStorageProvider.Instance.
        /// </summary>
        public static StyleSetDocument CreateFromFactory(Application application, string displayName, string description)
        {
            return new StyleSetDocument(GlobalStorageProvider.Instance, displayName, description);
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value ?? string.Empty; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value ?? string.Empty; }
        }

        /// <summary>
        /// The providers of the documents that share the set.
        /// </summary>
        public IEnumerable<IStorageProvider> Providers
        {
            get { return mProviders; }
        }

        /// <summary>
        /// A provider added twice is listed twice; Removed takes out one entry per call, the first
        /// match.
        /// </summary>
        public void Added(IStorageProvider provider)
        {
            mProviders.Add(provider);
        }

        public void Removed(IStorageProvider provider)
        {
            mProviders.Remove(provider);
        }

        public void AddStyle(IStyleHandle styleHandle, Style style)
        {
            mStyles[styleHandle] = style;
        }

        public bool RemoveStyle(IStyleHandle styleHandle)
        {
            return mStyles.Remove(styleHandle);
        }

        public bool HasStyle(IStyleHandle styleHandle)
        {
            return mStyles.ContainsKey(styleHandle);
        }

        /// <summary>
        /// On a missing handle it returns false and style is left at its default value.
        /// </summary>
        public bool GetStyleFromHandle(IStyleHandle styleHandle, out Style style)
        {
            return mStyles.TryGetValue(styleHandle, out style);
        }

        public override void Save(IStorageContext context)
        {
            // The base class's data is written under its own scope between PushBase and PopBase;
            // Load must push the same name in the same order to read it back.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("DisplayName", mDisplayName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveDictionary("Styles", mStyles);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadString("DisplayName", out mDisplayName);
            context.CurrentStream.LoadString("Description", out mDescription);
            // When the stream gives no dictionary, an empty one takes its place so the style
            // lookups never meet a null map.
            context.CurrentStream.LoadDictionary("Styles", out mStyles);
            if (mStyles == null)
                mStyles = new Dictionary<IStyleHandle, Style>();
        }
    }
}
