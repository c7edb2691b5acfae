/*
 * Holds a document's annotation styles: style sets keyed by GUID, one default style set, and style
 * handle collections keyed by the annotation type that owns them. GetStyleHandleCollection is the
 * central lookup. It tries the exact owner type, then base types for some types, then a static
 * initialization event, and finally builds default handles from two XML files (handle definitions
 * and style data, matched by id). Handle changes raise events after they happen. Assigning a
 * different default set retargets every handle to that set. Save and Load persist all four parts
 * under fixed names, and Load branches on the stored version.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    public class StyleManager : StorageObject
    {
        #region members
        /// <summary>
        /// Handle to the owning document; Document reads through it, and it supplies the
        /// Application and document passed in every EventContext.
        /// </summary>
        StorageObjectHandle<IllustrationDocument> mOwner;
        /// <summary>
        /// Style sets keyed by their UniqueId; AddStyleSet rejects a second set with the same id,
        /// and PurgeUnusedStyles strips purged handles from every set here.
        /// </summary>
        Dictionary<Guid, StyleSet> mStyleSets;
        /// <summary>
        /// Style handle collections keyed by the annotation owner type; at most one collection per
        /// owner type, enforced by AddStyleHandleCollection.
        /// </summary>
        StyleHandleCollectionDictionary mStyleHandlesDic;
        /// <summary>
        /// Active style set; new handles added through AddStyleHandle and default handles built
        /// from XML attach their styles to it. It stays null after the owner constructor until
        /// assigned.
        /// </summary>
        StyleSet mDefaultStyleSet;

        /// <summary>
        /// Instance event source; created together with the owner in both the constructor and each
        /// Load branch, since it needs the owner document.
        /// </summary>
        Events.StyleManagerEvents mEvents;
        #endregion
        #region constructors
        
        /// <summary>
        /// Used when the object is created for loading: no field is set here, so Load must run
        /// before any member that touches the dictionaries or events.
        /// </summary>
        public StyleManager(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Creates an empty manager for a new document; the default style set is left null, so the
        /// first DefaultStyleSet assignment does not trigger a style switch.
        /// </summary>
        public StyleManager(IllustrationDocument owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;

            mStyleSets = new Dictionary<Guid, StyleSet>();
            mStyleHandlesDic = new StyleHandleCollectionDictionary(owner);

            mEvents = new Events.StyleManagerEvents(owner);
        }

        #endregion
        #region public functions

        public Events.StyleManagerEvents StyleManagerEvents
        {
            get
            {
                return mEvents;
            }
        }

        public IllustrationDocument Document
        {
            get
            {
                return mOwner;
            }
        }

        /// <summary>
        /// The setter replaces the whole dictionary reference; later AddStyleSet, RemoveStyleSet
        /// and PurgeUnusedStyles work on whatever dictionary was assigned.
        /// </summary>
        public Dictionary<Guid, StyleSet> StyleSets
        {
            get
            {
                return mStyleSets;
            }
            set
            {
                mStyleSets = value;
            }
        }

        public StyleSet DefaultStyleSet
        {
            get
            {
                return mDefaultStyleSet;
            }
            set
            {
                // Only a change from one existing set to another retargets handles; the first
                // assignment (from null) or reassigning the same set just stores the value. The
                // switch runs before the field is updated, so during SwitchActiveStyleSet the old
                // set is still the current default.
                if (mDefaultStyleSet != null && mDefaultStyleSet != value)
                    SwitchActiveStyleSet(mDefaultStyleSet, value);

                mDefaultStyleSet = value;
            }
        }

        /// <summary>
        /// Clear all the internal dictionaries
        /// </summary>
        public void Clear()
        {
            // Both dictionaries are emptied and then the fields set to null, so any later call
            // that reads them throws until new dictionaries are assigned through the StyleSets and
            // StyleHandleCollections setters.
            mStyleSets.Clear();
            mStyleSets = null;

            mStyleHandlesDic.Clear();
            mStyleHandlesDic = null;
        }

        /// <summary>
        /// add the StyleSet to StyleSets object
        /// </summary>
        public bool AddStyleSet(StyleSet styleSet)
        {
            bool bRet = false;
            // A null set returns false. A set whose UniqueId is already a key is not added and
            // also returns false, leaving the existing entry in place.
            if (styleSet != null)
            {
                Guid uniqueId = styleSet.UniqueId;
                if (!mStyleSets.ContainsKey(styleSet.UniqueId))
                {
                    mStyleSets.Add(styleSet.UniqueId, styleSet);

                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// remove the StyleSet from StyleSets object
        /// </summary>
        public bool RemoveStyleSet(StyleSet styleSet)
        {
            bool bRet = false;
            if (styleSet != null)
            {
                Guid uniqueId = styleSet.UniqueId;
                // Returns false for null or for an id that is not a key; removal is by the set's
                // UniqueId, so a different set object with the same id also removes the stored
                // one.
                if (mStyleSets.ContainsKey(styleSet.UniqueId))
                {
                    bRet = mStyleSets.Remove(styleSet.UniqueId);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Get list of all StyleHandleCollection objects mapping styleOwnerType
        /// </summary>
        public StyleHandleCollectionDictionary StyleHandleCollections
        {
            get
            {
                return mStyleHandlesDic;
            }
            set
            {
                mStyleHandlesDic = value;
            }
        }

        /// <summary>
        /// Add the styleHandleCollection into document style manager
        /// </summary>
        public bool AddStyleHandleCollection(IStyleHandleCollection collection)
        {
            // The collection is keyed by its StyleOwnerType; a null collection or one whose owner
            // type is already registered returns false and leaves the dictionary unchanged.
            if (collection != null && !mStyleHandlesDic.Contains(collection.StyleOwnerType))
            {
                mStyleHandlesDic.Add(collection);
                return true;
            }
            return false;
        }

        public IStyleHandleCollection CreateDefaultStyleHandles(Type styleOwnerType)
        {
            // Two XML files from the document are read on every call: the resource file defines
            // handles per owner type, and the data file holds each handle's style values by id.
            // XmlResolver is set to null so external resources referenced by the files are not
            // resolved.
            XmlDocument resourceXmlDoc = new XmlDocument();
            resourceXmlDoc.XmlResolver = null;
            resourceXmlDoc.Load(Document.PathOfAnnotationStylesName);
            XmlDocument dataXmlDoc = new XmlDocument();
            dataXmlDoc.XmlResolver = null;
            dataXmlDoc.Load(Document.PathOfAnnotationStylesData);
        
            XmlNode resourceNode = null;
            IStyleHandleCollection styleHandleCollection = null;

            // try to find the xml node
            foreach (XmlNode node in resourceXmlDoc.DocumentElement.ChildNodes)
            {
                // The resource section is a direct child of the root whose element name equals the
                // owner type's simple class name; the first match wins.
                if (node.Name == styleOwnerType.Name)
                {
                    resourceNode = node;
                    break;
                }
            }
            if (resourceNode == null)
            {
                // try again using base class
                foreach (XmlNode node in resourceXmlDoc.DocumentElement.ChildNodes)
                {
                    // Fallback goes one level only, to the direct base class name; for example a
                    // subclass of a type that has its own section in the file finds that section
                    // here. Deeper ancestors are not tried, and no match returns null.
                    if (node.Name == styleOwnerType.BaseType.Name)
                    {
                        resourceNode = node;
                        break;
                    }
                }

                if (resourceNode == null)
                    return null;
            }


            // Picks the collection class from the section name. DWG2DBlock and Balloon sections,
            // and any unlisted name, leave the collection null, so CreateDefaultStyles returns
            // false and the method returns null.
            if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameCallout)
            {
                styleHandleCollection = new CalloutStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameLabel)
            {
                styleHandleCollection = new LabelStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameArrow)
            {
                styleHandleCollection = new ArrowStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNamePartList)
            {
                styleHandleCollection = new TableStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDetailView)
            {
                styleHandleCollection = new DetailViewStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameImageLabel)
            {
                styleHandleCollection = new ImageLabelStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameImageCallout)
            {
                styleHandleCollection = new ImageCalloutStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDimension)
            {
                styleHandleCollection = new Dimensions.Objects.DimensionStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDWG2DBlock)
            {

            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameTrail)
            {
                styleHandleCollection = new TrailStyleHandleCollection(this);
            }
            else if (resourceNode.Name == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameBalloon)
            {

            }

            // Styles are created in the current default style set. The collection is registered
            // only when every handle was built and at least one exists. If creation stopped part
            // way, the unregistered collection is still returned to the caller.
            if (CreateDefaultStyles(this.DefaultStyleSet, resourceNode, dataXmlDoc, ref styleHandleCollection) && styleHandleCollection.Count > 0)
            {
                AddStyleHandleCollection(styleHandleCollection);
            }

            return styleHandleCollection;
        }

        /// <summary>
        /// Get StyleHandleCollection mapping styleOwnerType in document style manager
        /// </summary>
        public IStyleHandleCollection GetStyleHandleCollection(Type styleOwnerType)
        {
            /// find the stylehandles collection by exact styleOwnerType, and return if successful
            if (!(typeof(IStyleOwner)).IsAssignableFrom(styleOwnerType))
                return null;

            // After a failed TryGetValue the out value is null, which is what lets the later null
            // check route into InitializeStyles.
            IStyleHandleCollection styleHandleCollection = null;

            if (mStyleHandlesDic.TryGetValue(styleOwnerType, out styleHandleCollection))
            {
                return styleHandleCollection;
            }


            // Get the StyleHandles by check the base types.
            if (styleOwnerType.BaseType == typeof(Arrow) || styleOwnerType.BaseType == typeof(Dimensions.Objects.AnnotativeDimension))
            {
                Type type = styleOwnerType.BaseType;
                while (type != null)
                {
                    if (mStyleHandlesDic.TryGetValue(type, out styleHandleCollection))
                    {
                        return styleHandleCollection;
                    }
                    type = type.BaseType;
                }
            }

            if (styleHandleCollection == null)
            {
                // Reached only when nothing was found; InitializeStyles may return a registered
                // collection, one built from the XML defaults, or null.
                styleHandleCollection = InitializeStyles(styleOwnerType);
            }

            return styleHandleCollection;
        }

        /// <summary>
        /// Get the StyleHandle with the given id for mapping styleOwnerType in document style manager
        /// </summary>
        public IStyleHandle GetStyleHandleById(Type styleOwnerType, string id)
        {
            // Goes through GetStyleHandleCollection, so asking for an unregistered owner type may
            // create its default handles as a side effect.
            IStyleHandleCollection styleHandleCollection = GetStyleHandleCollection(styleOwnerType);

            if (styleHandleCollection == null)
                return null;

            foreach (IStyleHandle styleHandle in styleHandleCollection)
            {
                // Matching is by the GUID's default string form, compared case-insensitively; for
                // example an id of "0A1B…" with hyphens matches a handle whose UniqueId prints as
                // "0a1b…", but a braced or hyphen-free form does not.
                if (styleHandle.UniqueId.ToString().ToLower() == id.ToLower())
                    return styleHandle;
            }

            return null;
        }

        /// <summary>
        /// Get StyleHandle is default for mapping styleOwnerType in document style manager
        /// </summary>
        public IStyleHandle GetDefaultStyleHandle(Type styleOwnerType)
        {
            // Returns null when no collection exists or can be built for the owner type; otherwise
            // whatever the collection reports as its default, which may itself be null.
            IStyleHandleCollection styleHandleCollection = GetStyleHandleCollection(styleOwnerType);

            if (styleHandleCollection == null)
                return null;

            return styleHandleCollection.DefaultStyleHandle;
        }

        /// <summary>
        /// Set styleHandle is default for mapping styleOwnerType in document style manager
        /// </summary>
        public void SetDefaultStyleHandle(IStyleHandle styleHandle)
        {
            // The collection is found from the handle's own StyleOwnerType, with the same fallback
            // and initialization steps as GetStyleHandleCollection.
            IStyleHandleCollection styleHandleCollection = GetStyleHandleCollection(styleHandle.StyleOwnerType);
            styleHandleCollection.DefaultStyleHandle = styleHandle;

            EventContext eventContext = new EventContext(Document.Application, styleHandle, EventContextTiming.After, Document);
            // The event is raised after the new default is stored, with the handle as the event
            // subject.
            StyleManagerEvents.FireSetStyleHandleAsDefault(eventContext);
        }

        public bool AddStyleHandle(IStyleHandle styleHandle)
        {
            bool bRet = false;

            IStyleHandleCollection styleHandleCollection = null;
            // Only a collection registered under the handle's exact StyleOwnerType is used; no
            // base-type lookup or default creation happens here, so an unregistered owner type
            // returns false. The style is attached to the current default style set.
            if (mStyleHandlesDic.TryGetValue(styleHandle.StyleOwnerType, out styleHandleCollection))
            {
                    bRet = styleHandleCollection.Add(DefaultStyleSet, styleHandle);
            }

            // The added event fires only when the collection accepted the handle.
            if (bRet)
            {
                EventContext eventContext = new EventContext(Document.Application, styleHandle, EventContextTiming.After, Document);
                StyleManagerEvents.FireStyleHandleAdded(eventContext);
            }


            return bRet;
        }

        public bool RemoveStyleHandle(IStyleHandle styleHandle)
        {
            IStyleHandleCollection styleHandleCollection = null;
            // Returns false without an event when no collection exists for the handle's exact
            // owner type or the stored entry is null.
            if (!mStyleHandlesDic.TryGetValue(styleHandle.StyleOwnerType, out styleHandleCollection))
            {
                return false;
            }

            if (styleHandleCollection == null)
                return false;

            bool bRet = styleHandleCollection.Remove(styleHandle);

            // Once a collection is found, the removed event fires whatever Remove returned; the
            // return value tells the caller whether the handle was actually in the collection.
            EventContext eventContext = new EventContext(Document.Application, styleHandle, EventContextTiming.After, Document);
            StyleManagerEvents.FireStyleHandleRemoved(eventContext);

            return bRet;
        }

        /// <summary>
        /// Set style handle with new name provided
        /// </summary>
        public void SetStyleHandleName(IStyleHandle styleHandle, string name)
        {
            //set the new display name for the style handle
            styleHandle.DisplayName = name;

            // The rename event fires after DisplayName is set, so handlers see the new name.
            EventContext eventContext = new EventContext(Document.Application, styleHandle, EventContextTiming.After, Document);
            StyleManagerEvents.FireStyleHandleRename(eventContext);
        }

        /// <summary>
        /// Purge all unused style handles that is owned by style handle collection.
        /// All StyleHandleCollections are checked.
        /// </summary>
        public void PurgeUnusedStyles(ref List<UnusedStyleHandle> unusedHandles)
        {
            // Each collection is handled in two passes: unused handles are first gathered into a
            // separate dictionary and only then removed, since removing while enumerating the
            // collection itself would invalidate that enumeration.
            foreach (IStyleHandleCollection styleHandles in mStyleHandlesDic)
            {
                //1. Check for style handles with out users
                Dictionary<IStyleHandle, IStyleHandleCollection> removedHandles_col = new Dictionary<IStyleHandle, IStyleHandleCollection>();

                foreach (IStyleHandle sH in styleHandles)
                {
                    // A handle counts as unused when its Users list is null or empty.
                    if (sH.Users == null || sH.Users.Count <= 0)
                    {
                        removedHandles_col.Add(sH, styleHandles);
                    }
                }
                //2. Remove the style handles and their style objects
                foreach (KeyValuePair<IStyleHandle, IStyleHandleCollection> removedHandles in removedHandles_col)
                {
                    IStyleHandle styleHandle = removedHandles.Key;
                    IStyleHandleCollection styleHandleCollection = removedHandles.Value;
                    // The default handle of its owner type is never purged, even with no users.
                    if (IsDefaultStyleHandle(styleHandle))
                        continue;

                    // remove style handle
                    styleHandles.Remove(styleHandle);

                    //remove style objects
                    Dictionary<StyleSet, Style> inactiveStyles = new Dictionary<StyleSet,Style>();
                    foreach (StyleSet styleSet in mStyleSets.Values)
                    {
                        Style style = null;
                        if (styleSet.GetStyleFromHandle(styleHandle, out style))
                        {
                            inactiveStyles.Add(styleSet, style);

                            // remove style handles from style set
                            styleSet.RemoveStyle(styleHandle);
                        }
                    }
                    UnusedStyleHandle unusedHandle = new UnusedStyleHandle(styleHandle, styleHandleCollection, inactiveStyles);
                    unusedHandles.Add(unusedHandle);

                }
            }
            // fire event: PurgeUnusedStyleHandles
            {
                // One purge event fires after all collections are processed, whether or not any
                // handle was purged, with the manager itself as the subject.
                EventContext eventContext = new EventContext(Document.Application, this, EventContextTiming.After, Document);
                StyleManagerEvents.FirePurgeUnusedStyles(eventContext);
            }
        }

        /// <summary>
        /// Get an available custom display name for the style handle
        /// Naming convention: nameToSearch, name2, name3...
        /// </summary>
        public string GetAvailableCustomName(IStyleHandle styleHandle)
        {
            // The handle's current name is returned unchanged when its collection holds one handle
            // or fewer.
            string nameToSearch = styleHandle.DisplayName;
            IStyleHandleCollection styleHandles = GetStyleHandleCollection(styleHandle.StyleOwnerType);
            if (styleHandles.Count > 1)
            {
                int num = 0;
                // Otherwise numbered candidates are tried until one is free. For example, if the
                // name and the first numbered candidate are both taken, num goes 1 then 2, and the
                // custom-name prefix followed by " 2" is returned. Candidates use the global
                // custom-name prefix, not the handle's own name.
                while (styleHandles.Contains(nameToSearch))
                {
                    num++;
                    nameToSearch = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.AStyleCustomName + " " + Convert.ToString(num);
                }
            }
            return nameToSearch;
        }
        #endregion
        
        #region Impementation of StorageObject
        public override void Save( IStorageContext context ) 
        {
            // The base part is written inside a "StorageObject" scope so its entries do not clash
            // with this class's names; Load reads it back the same way.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Entry names here must match the names Load reads; a renamed key would leave the
            // field unloaded.
            context.CurrentStream.SaveHandle<IllustrationDocument>("ModelDocument", mOwner);
            context.CurrentStream.SaveDictionary<Guid, StyleSet>("StyleSet", mStyleSets);
            context.CurrentStream.SaveStorageObject<StyleHandleCollectionDictionary>("StyleHandles", mStyleHandlesDic);
            context.CurrentStream.SaveStorageObject<StyleSet>("DefaultSet", mDefaultStyleSet);
        }

        public override void Load(IStorageContext context) 
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();

            // The stored object version picks the loading path. A version matching neither case
            // loads only the base part, and every field stays unset.
            PlugIn.Globals.RegisteredTypeVersions.StyleManager storageVersion = (PlugIn.Globals.RegisteredTypeVersions.StyleManager)context.CurrentObject.StorageObjectVersion;
            switch (storageVersion)
            {
                // Initial-version data has no per-set styles stored for the default set, so they
                // are rebuilt below from the loaded handles.
                case (PlugIn.Globals.RegisteredTypeVersions.StyleManager.Initial):
                    {
                        context.CurrentStream.LoadHandle<IllustrationDocument>("ModelDocument", out mOwner);
                        // Events can only be created once the owner handle is loaded, since they
                        // take the owner.
                        mEvents = new Events.StyleManagerEvents(mOwner);

                        context.CurrentStream.LoadDictionary<Guid, StyleSet>("StyleSet", out mStyleSets);

                        context.CurrentStream.LoadStorageObject<StyleHandleCollectionDictionary>("StyleHandles", out mStyleHandlesDic);
                        context.CurrentStream.LoadStorageObject<StyleSet>("DefaultSet", out mDefaultStyleSet);

                        foreach (IStyleHandleCollection col in StyleHandleCollections)
                        {
                            foreach (IStyleHandle sH in col)
                            {
                                // A handle's style is treated as belonging to the default set when
                                // the style's storage provider has the same identifier as this
                                // manager's; those styles are registered in the default set and
                                // moved onto it.
                                if (sH.Style._StorageProvider.UniqueIdentifier == this._StorageProvider.UniqueIdentifier)
                                {
                                    mDefaultStyleSet.AddStyle(sH, sH.Style);
                                    // this is needed to properly handle the style's style asset
                                    sH.Style.ChangeStyleAsset(mDefaultStyleSet);
                                }
                            }
                        }

                        break;
                    }

                // DocumentStyleSets-version data already stores styles per set, so the fields are
                // read back as saved with no rebuild.
                case (PlugIn.Globals.RegisteredTypeVersions.StyleManager.DocumentStyleSets):
                    {
                        context.CurrentStream.LoadHandle<IllustrationDocument>("ModelDocument", out mOwner);
                        mEvents = new Events.StyleManagerEvents(mOwner);
                       
                        context.CurrentStream.LoadDictionary<Guid, StyleSet>("StyleSet", out mStyleSets);
                        context.CurrentStream.LoadStorageObject<StyleHandleCollectionDictionary>("StyleHandles", out mStyleHandlesDic);
                        context.CurrentStream.LoadStorageObject<StyleSet>("DefaultSet", out mDefaultStyleSet);

                        break;
                    }
            }
        }
        #endregion

        #region private functions

        private void SwitchActiveStyleSet(StyleSet sourceSet, StyleSet targetSet)
        {
            // Drawing is suspended so the document is not redrawn for every retargeted handle; it
            // is resumed and drawn once at the end.
            Document.DrawSuspend();

            foreach (IStyleHandleCollection handles in mStyleHandlesDic)
            {
                foreach (IStyleHandle handle in handles)
                {
                    Style style = null;
                    // If the target set already has a style for the handle, the handle is pointed
                    // at it; otherwise the source set's style is cloned into the target set and
                    // the clone is used. A handle with a style in neither set, or whose clone is
                    // not a Style, keeps its current target.
                    if (targetSet.GetStyleFromHandle(handle, out style))
                    {
                        // style from target exists, then use it
                        handle.ChangeTarget(style);
                    }
                    else
                    {
                        if (sourceSet.GetStyleFromHandle(handle, out style))
                        {
                            // need to clone the source style to target
                            Style style_new = style.Clone(targetSet) as Style;
                            if (style_new != null)
                            {
                                targetSet.AddStyle(handle, style_new);

                                handle.ChangeTarget(style_new);
                            }
                        }
                    }
                }
            }

            Document.DrawResume(true);
            Document.Draw();
        }

        private bool IsDefaultStyleHandle(IStyleHandle styleHandle)
        {
            // Compares by reference with the owner type's default handle; this goes through
            // GetStyleHandleCollection and can trigger its initialization path.
            IStyleHandle defaultStyleHandle = this.GetDefaultStyleHandle(styleHandle.StyleOwnerType);
            return defaultStyleHandle == styleHandle;
        }

        public bool CreateDefaultStyles(IStyleAsset styleAsset, XmlNode resourceXmlNode, XmlDocument dataDoc, ref IStyleHandleCollection styleHandleCollection)
        {
            // A null collection means the owner type had no matching collection class, so nothing
            // is created and false is returned.
            if (styleHandleCollection == null)
                return false;

            // Maps each id attribute string to its new handle so ReadStyleData can find the handle
            // for each data entry; a repeated id in the resource section throws on Add.
            Dictionary<string, IStyleHandle> dicStyles = new Dictionary<string, IStyleHandle>();

            // create the style handles
            foreach(XmlNode node in resourceXmlNode.ChildNodes)
            {
                // Non-element children such as comments or text are skipped.
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    string id = element.GetAttribute(Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameId);
                    string displayName = element.GetAttribute(Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDisplayName);
                    string isDefault = element.GetAttribute(Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameIsDefault);

                    IStyleHandle styleHandle = null;
                    Style style = null;

                    // create new style handle
                    CreateStyle(resourceXmlNode.Name, displayName, "", styleAsset, ref style, ref styleHandle);
                    // Returns false as soon as one element's type has no style class in
                    // CreateStyle; handles already added to the collection before that element
                    // stay in it.
                    if ((style == null) || (styleHandle == null))
                        return false;
                    // The id attribute must be a valid GUID string or the Guid constructor throws;
                    // the handle takes this id so data entries with the same id map to it.
                    styleHandle.UniqueId = new Guid(id);
                    styleHandleCollection.Add(styleAsset, styleHandle);

                    dicStyles.Add(id, styleHandle);

                    // if it is the default style handle
                    if (Convert.ToBoolean(isDefault))
                    {
                        // The isDefault attribute is parsed by Convert.ToBoolean, so it must read
                        // "True" or "False" (any case). Several elements marked true each get
                        // IsDefault set.
                        styleHandle.IsDefault = true;
                    }
                }
            }

            // load the data and retake ids in the xml file and style handle id
            ReadStyleData(dataDoc.DocumentElement.ChildNodes, resourceXmlNode.Name, dicStyles);

            // Reaching here means every element produced a handle and its data has been applied.
            return true;
        }

        /// <summary>
        /// Load default styles to document
        /// </summary>
        public void ReadStyleData(XmlNodeList nodeList, string styleName, Dictionary<string, IStyleHandle> dicStyles)
        {
            // for each style handle, find it in the style data file
            foreach (XmlNode node in nodeList)
            {
                // Only the first section of the data root whose name matches the style type is
                // read; the loop stops after it.
                if (node.Name == styleName)
                {
                    foreach (XmlNode dataNode in node)
                    {
                        XmlElement dataElement = dataNode as XmlElement;

                        if (dataElement != null)
                        {
                            // Every data entry's id must be one created from the resource section,
                            // since the dictionary indexer throws for an unknown id. Resource
                            // handles with no data entry keep the style's constructed values.
                            string id = dataElement.GetAttribute(Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameId);

                            // find the style
                            IStyleHandle styleHandle = dicStyles[id];
                            // The description is regenerated from the loaded data and then copied
                            // onto the handle, so the handle shows the same text as its style.
                            styleHandle.Style.LoadDataFromXML(dataElement);
                            styleHandle.Style.UpdateDescription();
                            styleHandle.Description = styleHandle.Style.Description;
                        }
                    }
                    break;
                }
            }
        }

        private void CreateStyle(string styleTypeName, string name, string description, IStyleAsset styleAsset, ref Style style, ref IStyleHandle styleHandle)
        {
            // Each known section name creates a matching style in the given asset and a handle
            // over it, using the asset's handle provider. Any other name leaves both out values
            // unchanged, which CreateDefaultStyles detects as null.
            if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameCallout)
            {
                style = new CalloutStyle(styleAsset, name, description);

                styleHandle = new CalloutStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameLabel)
            {
                style = new LabelStyle(styleAsset, name, description);

                styleHandle = new LabelStyleHandle(styleAsset.StyleHandleProvider, style);
            }
                
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameArrow)
            {
                style = new ArrowStyle(styleAsset, name, description);

                styleHandle = new ArrowStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDetailView)
            {
                style = new DetailViewStyle(styleAsset, name, description);

                styleHandle = new DetailViewStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameImageLabel)
            {
                style = new ImageLabelStyle(styleAsset, name, description);

                styleHandle = new ImageLabelStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameImageCallout)
            {
                style = new ImageCalloutStyle(styleAsset, name, description);

                styleHandle = new ImageCalloutStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameDimension)
            {
                style = new Dimensions.Objects.DimensionStyle(styleAsset, name, description);

                styleHandle = new Dimensions.Objects.DimensionStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNameTrail)
            {
                style = new TrailStyle(styleAsset, name, description);

                styleHandle = new TrailStyleHandle(styleAsset.StyleHandleProvider, style);
            }
            else if (styleTypeName == Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.StdAStyle_xmlNamePartList)
            {
                style = new TableStyle(styleAsset, name, description);

                styleHandle = new TableStyleHandle(styleAsset.StyleHandleProvider, style);
            }

        }

        /// <summary>
        /// Fired before looking up again so handlers of the static initialization event can
        /// register a collection; the dictionary is checked again afterward, and the exact owner
        /// type is used this time without base-type walking.
        /// </summary>
        private IStyleHandleCollection InitializeStyles(Type styleOwnerType)
        {
            // Fired when style manager is initialized
            Events.StaticStyleManagerEvents.Instance.FireManagerInitialized(new EventContext(Document.Application, styleOwnerType, Document));

            // Get the StyleHandles from mStyleHandlesDic again.
            IStyleHandleCollection styleHandleCollection = null;
            mStyleHandlesDic.TryGetValue(styleOwnerType, out styleHandleCollection);

            if (styleHandleCollection == null)
            {
                // if the style handle collection still not loaded
                // then create default style handles 
                styleHandleCollection = CreateDefaultStyleHandles(styleOwnerType);
                if (styleHandleCollection == null)
                {
                    // When no collection can be built, a message naming the owner type is written
                    // to debug output and null is returned instead of throwing.
                    string errorMsg = string.Format("The Style for annotation type of <{0}> is not implemented yet!",
                        styleOwnerType.Name);
                    System.Diagnostics.Debug.WriteLine(errorMsg);
                    return null;
                }
            }

            return styleHandleCollection;
        }

        #endregion
    }
}
