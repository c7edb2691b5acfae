namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;

    /// <summary>
    /// This migrator is used to try and update old files so
    /// that their internal alignment is properly set.
    /// </summary>
    public class TextBlockInternalAlignmentMigrator : Migrator
    {
        /// <summary>
        /// Singleton for the migrator.
        /// </summary>
        public static TextBlockInternalAlignmentMigrator Instance = new TextBlockInternalAlignmentMigrator();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBlockInternalAlignmentMigrator" /> class.
        /// </summary>
        public TextBlockInternalAlignmentMigrator()
        {
        }

        /// <summary>
        /// Called once for every storage object in the document to potentially
        /// migrate it to the most recent version.  This method will also be invoked when new
        /// objects are added to an existing document (though components are expected to only
        /// migrate themselfs once during the life of the document).
        /// </summary>
        /// <param name="storageObject">The bject to be updated as part of the migration process.</param>
        public override void Migrate(IStorageObject storageObject)
        {
            // Every storage object passes through here, so anything that is not a TextBlock
            // returns immediately.
            TextBlock textBlock = storageObject as TextBlock;

            if (textBlock == null)
            {
                return;
            }

            // The size is recomputed without a renderer because migration runs during load, before
            // any display exists.
            textBlock.RecomputeSizeWithoutRenderer();

            // A non-null TextBlock converted to IDisplayNode is never null, so this check always
            // passes.
            IDisplayNode displayNode = textBlock;

            if (displayNode != null)
            {
                // Only geometry is refreshed, because the migration changes size and layout but
                // not appearance.
                DisplayNodeGraphicsFactoryUpdateRequest updateRequest =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        new TypedPathedObject<IDisplayNode, IDisplayNode>(textBlock),
                        UpdateFlags.Geometry);

                displayNode.GraphicsFactory.Update(updateRequest);
            }
        }
    }
}
