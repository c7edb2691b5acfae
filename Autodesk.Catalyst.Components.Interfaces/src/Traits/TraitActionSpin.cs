/*
 * Adds two spin settings, a count and a frequency, to a trait action and persists them after the
 * base object's data. Save and Load each write the base state inside a pushed
 * "StorageObjectIdentified" section, then the two doubles by name, so their order must stay
 * matched on both sides.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    public class TraitActionSpin : TraitAction
    {
        private double mNumberOfSpins;
        private double mFrequencyOfSpins;

        public TraitActionSpin(IRegisteredTypeActivationContext ctx) 
            : base(ctx)
        {
        }

        public TraitActionSpin(IStorageProvider provider)
            : base(provider)
        {
        }

        public double NumberOfSpins
        {
            get { return mNumberOfSpins; }
            set { mNumberOfSpins = value; }
        }

        public double FrequencyOfSpins
        {
            get { return mFrequencyOfSpins; }
            set { mFrequencyOfSpins = value; }
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Only version 0 data is read; for any other stored version neither the base state nor
            // the spin values are loaded, and both fields keep their defaults.
            if (version == 0)
            {
                context.CurrentStream.PushBase("StorageObjectIdentified");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadDouble("NumberOfSpins", out this.mNumberOfSpins);
                context.CurrentStream.LoadDouble("FrequencyOfSpins", out this.mFrequencyOfSpins);
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveDouble("NumberOfSpins", this.mNumberOfSpins);
            context.CurrentStream.SaveDouble("FrequencyOfSpins", this.mFrequencyOfSpins);
        }
    }
}
