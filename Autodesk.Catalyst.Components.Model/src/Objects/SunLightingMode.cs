/*
 * Lighting mode that adds a single directional light named "SunLight" to a 3D model sheet. The
 * light's direction, colour, intensity and shadow settings come from that sheet's visualization
 * settings. Save and Load wrap the base state in a "SunLightingMode" section, and storage version
 * 0 is the only one read.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Math=System.Math;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class SunLightingMode : LightingMode
    {
        public SunLightingMode(IStorageProvider provider)
            : base(provider)
        {
        }
        public SunLightingMode(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void ApplyLights(ModelSheet3D modelSheet3D)
        {
            // A null sheet is ignored and no light is added.
            if (modelSheet3D != null)
            {
                VisualizationSettings visualizationSettings = modelSheet3D.GetVisualizationSettings();

                // The light lives in this mode's storage provider. The instance wraps it and
                // carries the direction, while the light itself carries type, colour and shadow
                // settings.
                Light light = new Light(_StorageProvider);
                LightInstance lightInstance = new LightInstance(light);
                light.Type = Light.TypeEnum.Directional;
                double azimuth = visualizationSettings.SunAzimuth;
                double altitude = visualizationSettings.SunAltitude;
                // Azimuth and altitude are passed to Math.Cos and Math.Sin, so they are used as
                // radians. The result is a unit vector pointing away from the sun. For example,
                // altitude 0 and azimuth 0 give (-1, 0, 0), and altitude pi/2 gives roughly (0, 0,
                // -1), straight down.
                Vector3d direction = new Vector3d(-Math.Cos(altitude) * Math.Cos(azimuth), -Math.Cos(altitude) * Math.Sin(azimuth), -Math.Sin(altitude));
                lightInstance.Direction = direction;
                light.Color = visualizationSettings.SunColor;
                light.Intensity = visualizationSettings.SunIntensity;
                light.Shadow = visualizationSettings.ShadowsEnabled;
                light.ShadowAmount = visualizationSettings.ShadowAmount;
                modelSheet3D.AddLight("SunLight",lightInstance );
            }
        }

        public override void Save(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            context.CurrentStream.PushBase("SunLightingMode");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // Only version 0 is handled; any other version skips loading the base state.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("SunLightingMode");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    break;
            }
        }
    }
}
