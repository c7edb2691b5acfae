// Stand-in for the renderer's factories: the registered-type factory that rebuilds the renderer's
// stored objects, and the renderer factory, whose renderers draw nothing.

using System;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using DisplayRenderer = Autodesk.Catalyst.Components.Display.Renderer.Renderer;
using DisplayScene = Autodesk.Catalyst.Components.Display.Scene.Scene;

namespace Autodesk.Catalyst.Components.Display.PlugIn
{
    public class Factory : RegisteredTypeFactory, IRendererFactory
    {
        private const uint _kScene = 1;
        private const uint _kView = 2;
        private const uint _kText = 3;
        private const uint _kTexture = 4;
        private const uint _kSolidBackground = 5;
        private const uint _kGradientBackground = 6;
        private const uint _kEnvironmentBackground = 7;
        private const uint _kStdMaterial = 8;
        private const uint _kStdProteinMaterial = 9;
        private const uint _kLineAppearance = 10;
        private const uint _kDisplayNodeGraphicsCache = 11;

        public static Factory Instance = new Factory();

        private readonly RegisteredTypes mRegisteredTypes;

        public Factory()
        {
            mRegisteredTypes = new RegisteredTypes();
            mRegisteredTypes.Register(this, typeof(DisplayScene), 0UL, Globals.RegisteredTypes.Scene, _kScene);
            mRegisteredTypes.Register(this, typeof(View), 0UL, Globals.RegisteredTypes.View, _kView);
            mRegisteredTypes.Register(this, typeof(Text), 0UL, Globals.RegisteredTypes.Text, _kText);
            mRegisteredTypes.Register(this, typeof(Texture), 0UL, Globals.RegisteredTypes.Texture, _kTexture);
            mRegisteredTypes.Register(this, typeof(SolidBackground), 0UL, Globals.RegisteredTypes.SolidBackground, _kSolidBackground);
            mRegisteredTypes.Register(this, typeof(GradientBackground), 0UL, Globals.RegisteredTypes.GradientBackground, _kGradientBackground);
            mRegisteredTypes.Register(this, typeof(EnvironmentBackground), 0UL, Globals.RegisteredTypes.EnvironmentBackground, _kEnvironmentBackground);
            mRegisteredTypes.Register(this, typeof(StdMaterial), 0UL, Globals.RegisteredTypes.StdMaterial, _kStdMaterial);
            mRegisteredTypes.Register(this, typeof(StdProteinMaterial), 0UL, Globals.RegisteredTypes.StdProteinMaterial, _kStdProteinMaterial);
            mRegisteredTypes.Register(this, typeof(LineAppearance), 0UL, Globals.RegisteredTypes.LineAppearance, _kLineAppearance);
            mRegisteredTypes.Register(this, typeof(DisplayNodeGraphicsCache), 0UL, Globals.RegisteredTypes.DisplayNodeGraphicsCache, _kDisplayNodeGraphicsCache);
        }

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            switch (registeredType.FactoryTypeIdentifier)
            {
            case _kScene: return new DisplayScene(context);
            case _kView: return new View(context);
            case _kText: return new Text(context);
            case _kTexture: return new Texture(context);
            case _kSolidBackground: return new SolidBackground(context);
            case _kGradientBackground: return new GradientBackground(context);
            case _kEnvironmentBackground: return new EnvironmentBackground(context);
            case _kStdMaterial: return new StdMaterial(context);
            case _kStdProteinMaterial: return new StdProteinMaterial(context);
            case _kLineAppearance: return new LineAppearance(context);
            case _kDisplayNodeGraphicsCache: return new DisplayNodeGraphicsCache(context);
            default: return null;
            }
        }

        #region IRendererFactory

        /// <summary>
        /// The name of the graphics system in use.
        /// </summary>
        public string ActiveSystemUID
        {
            get { return "Stand-in (draws nothing)"; }
        }

        public IRenderer CreateRenderer(int iType, IWindow window)
        {
            return new DisplayRenderer(iType);
        }

        public void ShutDown()
        {
        }

        public IntPtr GetUsedDeviceMemory()
        {
            return IntPtr.Zero;
        }

        public IntPtr GetUsedSystemMemory()
        {
            return IntPtr.Zero;
        }

        #endregion
    }
}
