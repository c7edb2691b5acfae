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

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveColor("DiffuseColor", DiffuseColor);
            stream.SaveColor("AmbientColor", AmbientColor);
            stream.SaveColor("SpecularColor", SpecularColor);
            stream.SaveColor("EmissiveColor", EmissiveColor);
            stream.SaveFloat("Glossiness", Glossiness);
            stream.SaveFloat("Opacity", Opacity);
            stream.SaveFloat("Refraction", Refraction);
            stream.SaveStorageObject<Texture>("DiffuseTexture", DiffuseTexture);
            stream.SaveStorageObject<Texture>("BumpTexture", BumpTexture);
            stream.SaveFloat("BumpAmount", BumpAmount);
            stream.SaveBoolean("UseColorBlend", UseColorBlend);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            Color diffuse, ambient, specular, emissive;
            float glossiness, opacity, refraction, bumpAmount;
            Texture diffuseTexture, bumpTexture;
            bool useColorBlend;
            stream.LoadColor("DiffuseColor", out diffuse);
            stream.LoadColor("AmbientColor", out ambient);
            stream.LoadColor("SpecularColor", out specular);
            stream.LoadColor("EmissiveColor", out emissive);
            stream.LoadFloat("Glossiness", out glossiness);
            stream.LoadFloat("Opacity", out opacity);
            stream.LoadFloat("Refraction", out refraction);
            stream.LoadStorageObject<Texture>("DiffuseTexture", out diffuseTexture);
            stream.LoadStorageObject<Texture>("BumpTexture", out bumpTexture);
            stream.LoadFloat("BumpAmount", out bumpAmount);
            stream.LoadBoolean("UseColorBlend", out useColorBlend);
            DiffuseColor = diffuse;
            AmbientColor = ambient;
            SpecularColor = specular;
            EmissiveColor = emissive;
            Glossiness = glossiness;
            Opacity = opacity;
            Refraction = refraction;
            DiffuseTexture = diffuseTexture;
            BumpTexture = bumpTexture;
            BumpAmount = bumpAmount;
            UseColorBlend = useColorBlend;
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

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveString("AssetDefinitionName", AssetDefinitionName);
            stream.SaveString("LibraryName", LibraryName);
            stream.SaveString("GenericName", GenericName);
            stream.SaveColor("DiffuseColor", DiffuseColor);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            string assetDefinitionName, libraryName, genericName;
            Color diffuse;
            stream.LoadString("AssetDefinitionName", out assetDefinitionName);
            stream.LoadString("LibraryName", out libraryName);
            stream.LoadString("GenericName", out genericName);
            stream.LoadColor("DiffuseColor", out diffuse);
            AssetDefinitionName = assetDefinitionName;
            LibraryName = libraryName;
            GenericName = genericName;
            DiffuseColor = diffuse;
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
