using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Materials.Objects
{
    /// <summary>
    /// A material of the library: its internal name, the name shown, its colours and a swatch.
    /// </summary>
    public class MaterialDefinition
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public Color DiffuseColor { get; set; }
        public Color SpecularColor { get; set; }
        public double Glossiness { get; set; }
        public double Opacity { get; set; } = 1.0;

        /// <summary>
        /// A swatch of the material's colour for galleries.
        /// </summary>
        public Image Thumbnail
        {
            get { return MaterialPreview.Get(this); }
        }

        /// <summary>
        /// The document's material for this definition: a similar material the document holds
        /// already, or a new one that the document then holds.
        /// </summary>
        public Material GetMaterialForDocument(Document document)
        {
            Material material = new Material(document.Materials);
            material.InternalName = Name;
            material.AmbientColor = DiffuseColor;
            material.DiffuseColor = DiffuseColor;
            material.SpecularColor = SpecularColor;
            material.Glossiness = Glossiness;
            material.Opacity = Opacity;
            return document.Materials.UseSimilar(material);
        }
    }

    /// <summary>
    /// The swatches shown for material definitions, each made once.
    /// </summary>
    public static class MaterialPreview
    {
        private static Dictionary<MaterialDefinition, Image> sPreviews = new Dictionary<MaterialDefinition, Image>();

        public static Image Get(MaterialDefinition definition)
        {
            Image preview;
            if (!sPreviews.TryGetValue(definition, out preview))
            {
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics graphics = Graphics.FromImage(swatch))
                {
                    graphics.Clear(definition.DiffuseColor);
                }
                preview = swatch;
                sPreviews.Add(definition, preview);
            }
            return preview;
        }

        /// <summary>
        /// Drops the swatches, as the definitions they were made for are read anew.
        /// </summary>
        public static void Clear()
        {
            sPreviews.Clear();
        }
    }

    public class MaterialDefinitions : List<MaterialDefinition>
    {
        /// <summary>
        /// The definition of the internal name, or null when the library has none.
        /// </summary>
        public MaterialDefinition Find(string name)
        {
            return base.Find(definition => definition.Name == name);
        }
    }

    /// <summary>
    /// The global material library, read from the library file that ships with the assembly.
    /// </summary>
    public class MaterialLibrary
    {
        private static readonly MaterialLibrary sInstance = new MaterialLibrary();
        private readonly MaterialDefinitions mMaterialDefinitions = new MaterialDefinitions();

        private MaterialLibrary()
        {
            ReadGlobalMaterials(true);
        }

        public static MaterialLibrary Instance
        {
            get { return sInstance; }
        }

        public MaterialDefinitions MaterialDefinitions
        {
            get { return mMaterialDefinitions; }
        }

        /// <summary>
        /// Reads the library file; when it was read already, only if asked to read it again.
        /// </summary>
        public void ReadGlobalMaterials(bool reload)
        {
            if (mMaterialDefinitions.Count > 0 && !reload)
            {
                return;
            }
            mMaterialDefinitions.Clear();
            XmlDocument library = new XmlDocument();
            library.XmlResolver = null;
            using (var stream = typeof(MaterialLibrary).Assembly.GetManifestResourceStream("Autodesk.Catalyst.Components.Materials.Objects.Materials.xml"))
            {
                library.Load(stream);
            }
            foreach (XmlElement element in library.DocumentElement.GetElementsByTagName("Material"))
            {
                MaterialDefinition definition = new MaterialDefinition();
                definition.Name = element.GetAttribute("Name");
                definition.DisplayName = element.GetAttribute("DisplayName");
                definition.DiffuseColor = ColorTranslator.FromHtml(element.GetAttribute("Diffuse"));
                definition.SpecularColor = ColorTranslator.FromHtml(element.GetAttribute("Specular"));
                definition.Glossiness = double.Parse(element.GetAttribute("Glossiness"), CultureInfo.InvariantCulture);
                if (element.HasAttribute("Opacity"))
                {
                    definition.Opacity = double.Parse(element.GetAttribute("Opacity"), CultureInfo.InvariantCulture);
                }
                mMaterialDefinitions.Add(definition);
            }
        }
    }
}
