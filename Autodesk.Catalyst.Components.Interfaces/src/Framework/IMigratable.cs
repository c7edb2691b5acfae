namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// An object notified around migrations.
    /// </summary>
    public interface IMigratable
    {
        /// <summary>
        /// Called before the migrations are applied.
        /// </summary>
        void OnBeforeMigrations(Migrators m);

        /// <summary>
        /// Called after the migrations are applied.
        /// </summary>
        void OnAfterMigrations(Migrators m);
    }
}
