namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;

    /// <summary>
    /// The label migrator that raises line weights below one to one.
    /// </summary>
    public class LabelMigratorRemoveHalfWidthLine : Migrator
    {
        /// <summary>
        /// Initializes a new instance of the LabelMigratorRemoveHalfWidthLine class.
        /// </summary>
        public LabelMigratorRemoveHalfWidthLine() : base()
        {
        }

        /// <summary>
        /// The instance
        /// </summary>
        public static LabelMigratorRemoveHalfWidthLine Instance = new LabelMigratorRemoveHalfWidthLine();

        /// <summary>
        /// Migrate shall be implemented by all derivative migrators
        /// </summary>
        /// <param name="storageObject">The Storage Object</param>
        public override void Migrate(IStorageObject storageObject)
        {
            // Objects other than labels pass through unchanged.
            var label = storageObject as Label;

            if (label == null)
            {
                return;
            }

            // Any weight below 1, including zero and negative values, becomes 1; weights of 1 or
            // more are left as they are.
            if (label.LineWeight < 1.0f)
            {
                label.LineWeight = 1.0f;
            }
        }
    }
}
