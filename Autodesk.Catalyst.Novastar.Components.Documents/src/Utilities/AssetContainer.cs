using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Utilities
{
    /// <summary>
    /// Container class for holding the asset information (name, description and bitmap image) when importing asset library file
    /// </summary>
    [Serializable]
    public class AssetContainer
    {
        /// <summary>
        /// Construct an AssetContainer
        /// </summary>
        public AssetContainer()
        {
            // The list starts empty, so saving a document with no image assets writes an empty
            // library.
            List = new List<ImageAssetData>();
        }
        /// <summary>
        /// List of image asset data, including asset name, description and bitmap
        /// </summary>
        public List<ImageAssetData> List
        {
            get;
            set;
        }

        /// <summary>
        /// Save an AssetContainer from a list of image assets
        /// </summary>
        /// <param name="document">Image asset list to import from</param>
        /// <param name="fileName">Path of library file location</param>
        public static void SaveToXml(IllustrationDocument document, string fileName)
        {
            // create the container
            AssetContainer container = new AssetContainer();

            // get all the image assets
            ImageAsset[] images = document.GetKeyAssetArray<ImageAsset>();

            // go through the list of assets
            foreach (ImageAsset asset in images)
            {
                // convert the asset to image asset data
                // add it to our list
                container.List.Add(new ImageAssetData() { Description = asset.Description, Name = asset.Name, TextureImage = asset.Texture.Bitmap });
            }

            // write the library file
            using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // The file is written in binary despite the method name, and LoadFromXml reads it
                // the same way.
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, container);
            }
        }

        /// <summary>
        /// Load an AssetContainer from a library file
        /// </summary>
        /// <param name="document">Document to import from</param>
        /// <param name="fileName">Path of library file location</param>
        public static void LoadFromXml(IllustrationDocument document, string fileName)
        {
            // check to see if it exists
            if (!File.Exists(fileName))
                return;

            // Any failure while reading or adding ends the import silently; entries added before
            // the failure stay in the document.
            try
            {
                // set up the stream
                AssetContainer container;

                // read the assets
                IFormatter formatter = new BinaryFormatter();
                // The binder limits what the file may create to the container, its entries, their
                // bitmaps and byte arrays; any other type stops the read with a
                // SerializationException.
                formatter.Binder = new AssetContainerBinder();
                Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                // deserialize the container
                container = (AssetContainer)formatter.Deserialize(stream);
                // The stream is closed only when deserializing succeeds; if it throws, the stream
                // stays open until it is collected.
                stream.Close();

                // check to see if container exists
                if (container == null)
                    return;

                // go through all the assets
                foreach (ImageAssetData asset in container.List)
                {
                    // get the hash for the texture
                    string hash = ImageAsset.GetHash(asset.TextureImage);

                    // check to see if it exists in the document
                    ImageAsset existing = document.GetKeyedDocumentAsset<ImageAsset>(hash);
                    // Entries are matched by the hash of their bitmap, not by name, so an entry
                    // whose picture is already in the document adds nothing new.
                    if (existing != null)
                    {
                        // The existing asset keeps its own name and description; only its library
                        // mark is set.
                        existing.Library = true; // overwrite old versions to sync current library settings

                        // do nothing else since it exists
                        continue;
                    }

                    // create the asset
                    ImageAsset image = new ImageAsset(document, new Texture(document._StorageProvider, asset.TextureImage), ImageAsset.ValidateName(document, asset.Name), asset.Description);
                    // A new asset gets a name from ValidateName, so it may differ from the stored
                    // name.
                    image.Library = true; // mark the asset as a library asset

                    // add it to the document
                    document.Assets.Add(image);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Restricts the types that may be read from a library file.
        /// </summary>
        private sealed class AssetContainerBinder : SerializationBinder
        {
            private static readonly Type[] AllowedTypes = new Type[]
            {
                typeof(AssetContainer),
                typeof(ImageAssetData),
                typeof(ImageAssetData[]),
                typeof(Bitmap),
                typeof(byte[])
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in AllowedTypes)
                {
                    if (type.FullName == typeName)
                        return type;
                }

                // A generic list name carries the element's assembly after the type name, so only
                // the prefix up to the comma is compared.
                if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(ImageAssetData).FullName + ",", StringComparison.Ordinal))
                    return typeof(List<ImageAssetData>);

                throw new SerializationException("Unexpected type in asset library file: " + typeName);
            }
        }

        /// <summary>
        /// Container class for holding the name, description, and texture image information of assets.
        /// </summary>
        [Serializable]
        public class ImageAssetData
        {
            /// <summary>
            /// Name of the asset
            /// </summary>
            public string Name
            {
                get;
                set;
            }
            /// <summary>
            /// Description of the asset
            /// </summary>
            public string Description
            {
                get;
                set;
            }

            /// <summary>
            /// Texture bitmap of the asset
            /// </summary>
            public Bitmap TextureImage
            {
                get;
                set;
            }
        }
    }
}
