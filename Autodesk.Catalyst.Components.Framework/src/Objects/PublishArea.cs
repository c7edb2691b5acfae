/*
 * A storable publish area belonging to a document. Its size and PPI are held in traits, so changes
 * go through the trait system, and a separate option records whether the size was defined in
 * pixels or print units. An instance is either activated by storage and then filled by Load, or
 * built from a document, size and dpi. Save and Load use the same named fields in the same form.
 * After the size trait changes, a size-changed event is fired through the application's event
 * manager.
 */
#region

using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using static Autodesk.Catalyst.Components.Framework.Traits.PublishAreaTraits;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

#endregion

namespace Autodesk.Catalyst.Components.Framework.Objects {
    public class PublishArea : StorageObjectIdentified, ITraitOwner, IStorageObject {
        /// <summary>
        /// Inches has the same value as Print, so both names store and compare as 2.
        /// </summary>
        public enum SizeOptions {
            Pixels = 1,
            Print = 2,
            // A print size is given in inches.
            Inches = Print,
        }

        private StorageObjectHandle<Document> mDocument;
        private TraitDictionary mTraits;

        private PublishAreaSizeTrait mSize;
        private PublishAreaDPITrait mPPI;

        private SizeOptions mDefinedSizeOption = SizeOptions.Pixels;

        /// <summary>
        /// Storage activation path: the document, the traits and the trait dictionary stay unset
        /// until Load runs, and the dictionary is then built on first access through
        /// ITraitOwner.Traits.
        /// </summary>
        public PublishArea(IRegisteredTypeActivationContext context)
            : base(context) {
                // Nothing in the ctor
        }

        /// <summary>
        /// The dpi argument becomes the PPI trait, and a new area always starts with its size
        /// defined in pixels.
        /// </summary>
        public PublishArea(Document document, Size publishAreaSize, int dpi)
            : base(document._StorageProvider) {
            mTraits = new TraitDictionary(this);
            mDocument = document;
            mSize = new PublishAreaSizeTrait(this, publishAreaSize);
            mPPI = new PublishAreaDPITrait(this, dpi);
            mDefinedSizeOption = SizeOptions.Pixels;
        }

        public Document Document {
            get { return mDocument; }
        }

        public Size Size {
            get { return mSize.ActiveValue; }
            set { mSize.ActiveValue = value; }
        }

        public int PPI {
            get { return mPPI.ActiveValue; }
            set { mPPI.ActiveValue = value; }
        }

        public SizeOptions DefinedSizeOption {
            get { return mDefinedSizeOption; }
            set { mDefinedSizeOption = value; }
        }

        public void FireDefaultPublishAreaCreated() {
            PublishAreaEventContext createdContext = new PublishAreaEventContext(Document, this, this, EventContextTiming.AfterOperation);
            Application.ApplicationInstance.EventManager.PublishAreaEvents.FireDefaultPublishAreaCreated(createdContext);
        }

        /// <summary>
        /// The base fields go inside a pushed StorageObject scope, followed by the document handle,
        /// both traits and the size option as a 16-bit value; Load reads them back under the same
        /// names.
        /// </summary>
        public override void Save(IStorageContext context) {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveTrait("Size", mSize);
            context.CurrentStream.SaveTrait("PPI", mPPI);
            context.CurrentStream.SaveUInt16("SizeOptions", (ushort)mDefinedSizeOption);
        }

        public override void Load(IStorageContext context) {
            // Only version 0 is read; any other version leaves the fields as the activation
            // constructor set them.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version) {
                case (0):
                    context.CurrentStream.PushBase("StorageObject");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadHandle("Document", out mDocument);
                    context.CurrentStream.LoadTrait("Size", out mSize);
                    context.CurrentStream.LoadTrait("PPI", out mPPI);
                    ushort optionsUshort;
                    context.CurrentStream.LoadUInt16("SizeOptions", out optionsUshort);
                    // The stored number maps straight back to the enum, e.g. 2 loads as Print,
                    // which is the same value as Inches.
                    mDefinedSizeOption = (SizeOptions)optionsUshort;
                    break;
            }
        }

        #region ITraitOwner Members

        /// <summary>
        /// Built lazily so that a loaded object, whose traits come from Load and not from a
        /// constructor, still gets both traits registered once.
        /// </summary>
        TraitDictionary ITraitOwner.Traits {
            get {
                if (mTraits == null) {
                    mTraits = new TraitDictionary(this);
                    mTraits.Add(mSize);
                    mTraits.Add(mPPI);
                }

                return mTraits;
            }
        }

        TraitSystem ITraitOwner.TraitSystem {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        void ITraitOwner.OnTraitChanged(TraitChangedContext context) {
            ITraitType traitType = context.Trait.Type;

            // Reacts only after the value has changed and only to the size trait; PPI changes fire
            // nothing here, and the null check covers traits that are not loaded yet.
            if (context.Timing == ValueChangedTiming.AfterChange &&
                mSize != null && mSize.Type == traitType) {
                PublishAreaEventContext startContext = new PublishAreaEventContext(Document, this, this, EventContextTiming.BeforeOperation);

                PublishAreaEventContext endContext = new PublishAreaEventContext(Document, this, this, EventContextTiming.AfterOperation);
                Application.ApplicationInstance.EventManager.PublishAreaEvents.FireSizeChanged(endContext);
            }
        }

        #endregion
    }
}
