/*
 * Keeps a document's sun direction, color and intensity and its shadow switch and amount. The
 * defaults are a sun at π/4 azimuth and π/4 altitude (45 degrees each), white, intensity 1, and
 * shadows off with amount 0.5. Save writes the base settings inside a "Settings" section and then
 * the values. Load reads them back in the same order, but only for a record of version 0.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using SettingNames = Autodesk.Catalyst.Components.Interfaces.Names.Settings;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// How a document's model is lit by the sun and whether it casts shadows. The sun stands at an
    /// azimuth and an altitude, both in radians.
    /// </summary>
    public class VisualizationSettings : DocumentSettings
    {
        private double mSunAzimuth = Math.PI / 4;
        private double mSunAltitude = Math.PI / 4;
        private Color mSunColor = Color.White;
        private double mSunIntensity = 1.0;
        /// <summary>
        /// A bool field starts false, so shadows are off until set.
        /// </summary>
        private bool mShadowsEnabled;
        private double mShadowAmount = 0.5;

        public VisualizationSettings(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public VisualizationSettings(Document document)
            : base(document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return SettingNames.VisualizationSettings.UniqueIdentifier; }
        }

        public double SunAzimuth
        {
            get { return mSunAzimuth; }
            set { mSunAzimuth = value; }
        }

        public double SunAltitude
        {
            get { return mSunAltitude; }
            set { mSunAltitude = value; }
        }

        public Color SunColor
        {
            get { return mSunColor; }
            set { mSunColor = value; }
        }

        public double SunIntensity
        {
            get { return mSunIntensity; }
            set { mSunIntensity = value; }
        }

        public bool ShadowsEnabled
        {
            get { return mShadowsEnabled; }
            set { mShadowsEnabled = value; }
        }

        public double ShadowAmount
        {
            get { return mShadowAmount; }
            set { mShadowAmount = value; }
        }

        public override void Save(IStorageContext context)
        {
            // The base part goes inside a section named for it, so its keys stay apart from this
            // class's keys.
            context.CurrentStream.PushBase("Settings");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveDouble("SunAzimuth", mSunAzimuth);
            context.CurrentStream.SaveDouble("SunAltitude", mSunAltitude);
            context.CurrentStream.SaveDouble("SunIntensity", mSunIntensity);
            context.CurrentStream.SaveBoolean("ShadowsEnabled", mShadowsEnabled);
            context.CurrentStream.SaveDouble("ShadowAmount", mShadowAmount);
        }

        public override void Load(IStorageContext context)
        {
            // Only a version-0 record is read. For any other version nothing is read, neither the
            // base part nor the values, so every field keeps the default it was given at
            // construction.
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.PushBase("Settings");
                base.Load(context);
                context.CurrentStream.PopBase();

                // Keys are read in the order Save wrote them; renaming a key on one side only
                // would leave the two out of step.
                context.CurrentStream.LoadDouble("SunAzimuth", out mSunAzimuth);
                context.CurrentStream.LoadDouble("SunAltitude", out mSunAltitude);
                context.CurrentStream.LoadDouble("SunIntensity", out mSunIntensity);
                context.CurrentStream.LoadBoolean("ShadowsEnabled", out mShadowsEnabled);
                context.CurrentStream.LoadDouble("ShadowAmount", out mShadowAmount);
            }
        }
    }
}
