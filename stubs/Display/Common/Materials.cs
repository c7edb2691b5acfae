// Stand-in for the renderer: the appearances a node is drawn with. They keep the colours, textures
// and names they are given; nothing is shaded with them.

using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public abstract class Appearance : StorageObject
    {
        protected Appearance(IStorageProvider provider)
            : base(provider)
        {
        }

        protected Appearance(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    public class StdMaterial : Appearance
    {
        /// <summary>
        /// A plain grey material, made anew on each read.
        /// </summary>
        public static StdMaterial Default
        {
            get { return new StdMaterial(GlobalStorageProvider.Instance, Color.LightGray); }
        }

        public StdMaterial(IStorageProvider provider)
            : this(provider, Color.LightGray)
        {
        }

        public StdMaterial(IStorageProvider provider, Color diffuseColor)
            : base(provider)
        {
            DiffuseColor = diffuseColor;
            AmbientColor = diffuseColor;
            SpecularColor = Color.White;
            EmissiveColor = Color.Black;
            Opacity = 1.0f;
        }

        public StdMaterial(IRegisteredTypeActivationContext context)
            : base(context)
        {
            Opacity = 1.0f;
        }

        public Color DiffuseColor { get; set; }

        public Color AmbientColor { get; set; }

        public Color SpecularColor { get; set; }

        public Color EmissiveColor { get; set; }

        public float Glossiness { get; set; }

        public float Opacity { get; set; }

        public float Refraction { get; set; }

        public Texture DiffuseTexture { get; set; }

        public Texture BumpTexture { get; set; }

        public float BumpAmount { get; set; }

        public bool UseColorBlend { get; set; }
    }

    /// <summary>
    /// A material given by an asset of a material library.
    /// </summary>
    public class StdProteinMaterial : Appearance
    {
        public StdProteinMaterial(IStorageProvider provider)
            : base(provider)
        {
        }

        public StdProteinMaterial(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public string AssetDefinitionName { get; set; }

        public string LibraryName { get; set; }

        public string GenericName { get; set; }

        public IntPtr AssetInstance { get; set; }

        public Color DiffuseColor { get; set; }
    }

    /// <summary>
    /// An appearance that fills faces with a hatch pattern.
    /// </summary>
    public class HatchAppearance : Appearance
    {
        public HatchAppearance(IStorageProvider provider)
            : base(provider)
        {
        }
    }
}
