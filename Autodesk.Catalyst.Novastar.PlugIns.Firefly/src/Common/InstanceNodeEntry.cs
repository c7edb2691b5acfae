/*
 * Pairs a scene Instance with native mesh and material pointers for publishing.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using Autodesk.Catalyst.Components.Display.Scene;

    using System;
    using Autodesk.Catalyst.Components.Core.Utility;

    internal partial class InstanceNodeEntry : IDisposable
    {
        /// <summary>
        /// Stores the three references as given, with no null checks; only the pointers are kept,
        /// not the mesh or material they point to.
        /// </summary>
        public unsafe InstanceNodeEntry(Instance instance, firefly_publish.SMesh* mesh, firefly_publish.SMaterial* material)
        {
            this.Instance = instance;
            this.Mesh = mesh;
            this.Material = material;
        }

        /// <summary>
        /// Dispose(true) passes cleanup to ReleaseNativeResources, and a false argument releases
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

      
        public unsafe firefly_publish.SMesh* Mesh;
        public unsafe firefly_publish.SMaterial* Material;
        public Instance Instance;
    }
}
