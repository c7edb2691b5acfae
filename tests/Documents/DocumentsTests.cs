/*
 * Tests of an illustration document's own work, each using documents made from a headless
 * IllustrationApplication that is disposed after the test. Assembly builds a document whose top
 * model holds one instance named Asm with two child parts, Bolt and Nut. Visible reads an
 * instance's visibility trait at an occurrence path that begins with the active sheet's top
 * instance. The tests cover inserting a model as an asset and the order of its events, visibility
 * overrides across two passes, purging unused styles, and image assets shared by key and counted
 * per user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Xunit;

namespace Tests.Documents
{
    /// <summary>
    /// The illustration document's jobs: models added to it, their overrides, tables, styles and
    /// assets.
    /// </summary>
    [Collection("Framework")]
    public class DocumentsTests : IDisposable
    {
        readonly IllustrationApplication mProgram = new IllustrationApplication();

        public void Dispose()
        {
            mProgram.Dispose();
        }

        /// <summary>
        /// A document whose model is an assembly "Asm" of two parts, "Bolt" and "Nut".
        /// </summary>
        IllustrationDocument Assembly(string name)
        {
            IllustrationDocument document = mProgram.NewDocument();
            document.DisplayName = name;
            ComponentDefinition model = document.GetTopLevelComponentDefinition();
            // The Add call without an argument gives the instance a Child definition, and the two
            // parts are added into that definition.
            ComponentInstance assembly = model.ReferencedComponentInstances.Add();
            assembly.Name = "Asm";
            assembly.Child.ReferencedComponentInstances.Add(document.CreateComponentDefinition()).Name = "Bolt";
            assembly.Child.ReferencedComponentInstances.Add(document.CreateComponentDefinition()).Name = "Nut";
            return document;
        }

        [Fact]
        public void AddedModelsArePlacedNamedAndTheirTablesViewed()
        {
            IllustrationDocument illustration = mProgram.NewDocument();
            IllustrationDocument inserted = Assembly("Gear");
            TableMaster table = inserted.AddNewTable();
            // The first table added to the inserted document gets ID 0.
            Assert.Equal(0, table.TableID);

            List<string> events = new List<string>();
            // Each handler records the timing as a number; the placement handler also records
            // whether the instance exists yet at that timing.
            illustration.AssetEvents.OnAssetAdded += context => events.Add("added " + (int)context.Timing);
            illustration.AssetEvents.OnDocumentAssetInstanceInserted += context => events.Add("placed " + (int)context.Timing + " " + (context.ComponentInstance != null));

            DocumentAsset asset = new DocumentAsset(illustration, "Gear", "", inserted);
            illustration.Assets.Add(asset);
            // The same asset is placed twice with the identity transform, and both instances share
            // the inserted document's top definition as their child.
            ComponentInstance first = illustration.AddModelToDocument(asset, Matrix3d.Identity);
            ComponentInstance second = illustration.AddModelToDocument(asset, Matrix3d.Identity);

            ComponentDefinition top = illustration.GetTopLevelComponentDefinition();
            Assert.Equal(new[] { first, second }, top.ReferencedComponentInstances.ToArray());
            Assert.Same(inserted.GetTopLevelComponentDefinition(), first.Child);
            // Each placement is named after the asset with a running count: Gear:1, then Gear:2.
            Assert.Equal("Gear:1", first.Name);
            Assert.Equal("Gear:2", second.Name);
            // Before (1) and after (2) each addition of the asset and each placement of its model.
            Assert.Equal(new[] { "added 1", "added 2", "placed 1 False", "placed 2 True", "placed 1 False", "placed 2 True" }, events);

            // Each placement views the inserted document's tables, named after the instance.
            Assert.Equal(new[] { "Gear:1", "Gear:2" }, illustration.TableViews.Select(view => view.Name).ToArray());
            // Removing by asset takes away one of the two table views and leaves the other.
            illustration.RemoveTableViewFromDocument(asset);
            Assert.Equal(1, illustration.TableViews.Count);
        }

        /// <summary>
        /// Whether the occurrence reached from the top instance through the given instances is shown.
        /// </summary>
        static bool Visible(IllustrationDocument document, params ComponentInstance[] path)
        {
            // The active model sheet must be a ModelSheet3D. The occurrence is the sheet's top
            // instance followed by the given path, and the trait is read from the last instance in
            // that path, so the path must not be empty (Last throws on an empty path).
            ComponentInstance top = ((ModelSheet3D)document.ActiveModelSheet).Model.ComponentInstance;
            PathedObject occurrence = new PathedObject(new object[] { top }.Concat(path).ToArray());
            return (bool)path.Last().GetTraitValue(ComponentInstanceTraitName.Visibility, occurrence);
        }

        [Fact]
        public void PartOverridesAreAppliedAndTakenBackOnTheNextPass()
        {
            IllustrationDocument document = Assembly("Asm");
            ComponentInstance assembly = document.GetTopLevelComponentDefinition().ReferencedComponentInstances[0];
            ComponentInstance bolt = assembly.Child.ReferencedComponentInstances[0];
            ComponentInstance nut = assembly.Child.ReferencedComponentInstances[1];

            // An importer hides the part at its occurrence path, then applies the overrides.
            document.SaveVisibilityOverride(PathedStorageObject.FromPathedObject(new PathedObject(new object[] { assembly, bolt })), false);
            document.ProcessOverrides();
            Assert.False(Visible(document, bolt));
            Assert.True(Visible(document, nut));

            // The overrides of the next pass start empty; processing them takes back the last ones.
            document.CacheOverrides();
            document.ProcessOverrides();
            // No override has been saved since the cache, so this pass takes back the hidden state
            // and Bolt is shown again.
            Assert.True(Visible(document, bolt));
        }

        [Fact]
        public void UnusedStylesArePurgedButTheDefaultStays()
        {
            IllustrationDocument document = mProgram.NewDocument();
            StyleManager styles = document.StyleManager;
            // The default style for linear dimensions in a new document is expected to be named
            // Standard.
            IStyleHandle standard = document.GetDefaultStyleHandle(typeof(Autodesk.Catalyst.Novastar.Components.Dimensions.Objects.LinearDimension));
            Assert.NotNull(standard);
            Assert.Equal("Standard", standard.DisplayName);

            // The clone goes into the default style set and is given a name no other style has
            // taken, so adding it succeeds.
            IStyleHandle copy = standard.Clone(styles.DefaultStyleSet);
            copy.DisplayName = styles.GetAvailableCustomName(copy);
            Assert.True(styles.AddStyleHandle(copy));

            List<UnusedStyleHandle> purged = new List<UnusedStyleHandle>();
            // The list passed by ref is filled with the styles that were purged: only the unused
            // copy, since the default style stays in its collection.
            styles.PurgeUnusedStyles(ref purged);
            Assert.Equal(new[] { copy }, purged.Select(unused => unused.StyleHandle).ToArray());
            IStyleHandleCollection collection = styles.GetStyleHandleCollection(standard.StyleOwnerType);
            Assert.True(collection.Contains(standard));
            Assert.False(collection.Contains(copy));
        }

        [Fact]
        public void KeyedImageAssetsAreSharedByTheirUsersAndDroppedWithTheLast()
        {
            IllustrationDocument document = mProgram.NewDocument();
            Bitmap picture = new Bitmap(4, 4);
            // One red pixel makes this bitmap's hash differ from that of a blank bitmap of the
            // same size.
            picture.SetPixel(1, 1, Color.Red);
            string key = ImageAsset.GetHash(picture);
            // The hash follows the pixels: a copy of the bitmap hashes the same, and a blank
            // bitmap hashes differently.
            Assert.Equal(key, ImageAsset.GetHash(new Bitmap(picture)));
            Assert.NotEqual(key, ImageAsset.GetHash(new Bitmap(4, 4)));

            ModelSheet3D sheet = (ModelSheet3D)document.ActiveModelSheet;
            // The factory is passed to IncrementKeyedAsset, and the second call with the same key
            // returns the first asset rather than a second one. Each user, the sheet and then its
            // model, adds one to the asset's InstanceCount.
            Func<ImageAsset> create = () => new ImageAsset(document, new Texture(document._StorageProvider, picture), ImageAsset.ValidateName(document, ImageAsset.DefaultName()), "");
            ImageAsset first = document.IncrementKeyedAsset(key, create, sheet);
            ImageAsset second = document.IncrementKeyedAsset(key, create, sheet.Model);
            Assert.Same(first, second);
            Assert.Equal(2, first.InstanceCount);
            Assert.Equal("Image", first.Name);

            // Decrementing is done per user: the asset stays under its key until its last user,
            // the model, is removed.
            document.DecrementKeyedAsset<ImageAsset>(key, sheet);
            Assert.True(document.HasKeyedAsset<ImageAsset>(key));
            document.DecrementKeyedAsset<ImageAsset>(key, sheet.Model);
            Assert.False(document.HasKeyedAsset<ImageAsset>(key));
        }
    }
}
