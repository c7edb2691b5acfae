/*
 * Defines the persisted state shared by every sheet of a document: name, description, trait
 * system, attribute sets and a storyboard sequence entry, with drawing, fitting, closing and
 * editing left to subclasses. The document constructor builds fresh child objects, while the
 * provider and activation constructors leave them for Load to fill. Save writes the base object's
 * state inside a "StorageObjectIdentified" scope and then each field under a fixed key. Load reads
 * the same keys in the same order, and only for stored version 0.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Storage.TableFramework;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public abstract class Sheet : StorageObjectIdentified
    {
        public Sheet(IStorageProvider provider)
            : base(provider)
        {
        }
        public Sheet(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
        /// <summary>
        /// Chains to the provider constructor with the document's storage provider, then creates a
        /// new trait system, empty attribute sets and a storyboard entry whose target number is
        /// "0".
        /// </summary>
        public Sheet(Document document)
            : this(document._StorageProvider)
        {
            mDocument = document;
            mTraitSystem = new SheetTraitSystem(this);
            mAttributeSets = new AttributeSets();
            mStoryboardSequenceEntry = new StoryboardSequenceEntry(new Storyboard(document), null);
            mStoryboardSequenceEntry.Target.Number = Convert.ToString(0);
        }
        public abstract void InitializeNew();
        public abstract void Close(EventTiming timing);
        public abstract void Draw(EventTiming timing);
        /// <summary>
        /// Reads the global application instance rather than going through the document.
        /// </summary>
        public Application Application
        {
            get 
            {
                return Application.ApplicationInstance;
            }
        }
        private string mName = "";
        public Document Document
        {
            get 
            {
                return mDocument;
            }
        }
        public string Name
        {
            get 
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }
        private string mDescription = "";
        public StoryboardSequenceEntry StoryboardSequenceEntry
        {
            get 
            {
                return mStoryboardSequenceEntry;
            }
        }
        public SheetTraitSystem TraitSystem
        {
            get
            {
                return mTraitSystem;
            }
            set
            {
                mTraitSystem = value;
            }
        }
        public AttributeSets AttributeSets
        {
            get
            {
                return mAttributeSets;
            }
        }
        public abstract DocumentEditContext EditContext { get;}

        /// <summary>
        /// Document, storyboard entry and trait system are held as storage handles so Save and Load
        /// write and read them as references.
        /// </summary>
        private StorageObjectHandle<Document> mDocument;
        private StorageObjectHandle<StoryboardSequenceEntry> mStoryboardSequenceEntry;
        private StorageObjectHandle<SheetTraitSystem> mTraitSystem;
        private AttributeSets mAttributeSets;

        public override void Save(IStorageContext context)
        {
            // The base state is wrapped in its own named scope, and PushBase must be paired with
            // PopBase before the sheet's own fields are written.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Keys and order here must match Load, or stored sheets no longer read back.
            context.CurrentStream.SaveHandle<Document>("Document", mDocument);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveHandle<SheetTraitSystem>("TraitSystem", mTraitSystem);
            context.CurrentStream.SaveHandle<StoryboardSequenceEntry>("StoryboardSequenceEntry", mStoryboardSequenceEntry);
            context.CurrentStream.SaveAttributeSets("AttributeSets", mAttributeSets);            
        }
        public override void Load(IStorageContext context)
        {
            // Only version 0 is read; for any other version no field is loaded and each keeps its
            // constructor value.
            ulong version = context.CurrentObject.StorageObjectVersion;

            if (0 == version)
            {                  
                context.CurrentStream.PushBase("StorageObjectIdentified");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadHandle<Document>("Document", out mDocument);
                context.CurrentStream.LoadString("Name", out mName);
                context.CurrentStream.LoadString("Description", out mDescription);
                context.CurrentStream.LoadHandle<SheetTraitSystem>("TraitSystem", out mTraitSystem);
                context.CurrentStream.LoadHandle<StoryboardSequenceEntry>("StoryboardSequenceEntry", out mStoryboardSequenceEntry);
                context.CurrentStream.LoadAttributeSets("AttributeSets", out mAttributeSets);                
            }
        }
        public abstract void Fit();
        public abstract void Update();
    }
}
