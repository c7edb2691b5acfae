using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Body.Migrators
{
    /// <summary>
    /// Bodies of files made before the coalesced line lists: their meshes are drawn anew, so the
    /// lines of their edges are made again from the edges they hold.
    /// </summary>
    public class CoalescedLineListsDynamicMigrator : Migrator
    {
        public static CoalescedLineListsDynamicMigrator Instance = new CoalescedLineListsDynamicMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            Objects.Body body = storageObject as Objects.Body;
            if (body == null)
                return;
            foreach (Mesh mesh in body.MeshAndFaceEnumerator)
            {
                mesh.GraphicsCache = null;
            }
            body.Edges.GraphicsCache = null;
            body.Lines.GraphicsCache = null;
        }
    }

    /// <summary>
    /// A second sweep of the same: the meshes a first one left (files saved between the two
    /// versions) are drawn anew too.
    /// </summary>
    public class CoalescedLineListsDynamicRemover : CoalescedLineListsDynamicMigrator
    {
        public static new CoalescedLineListsDynamicRemover Instance = new CoalescedLineListsDynamicRemover();
    }

    /// <summary>
    /// The migrators of stored forms that the bodies of this program never hold (edge flags of
    /// sketch bodies, acceleration structures of area selections, object ids with string
    /// separators, coalesced edge visibility, visibility stamps of bodies without meshes): a body
    /// read is left as it is.
    /// </summary>
    public abstract class BodyFormMigrator : Migrator
    {
        public override void Migrate(IStorageObject storageObject)
        {
        }
    }

    public class EdgeFlagMigrator : BodyFormMigrator
    {
        public static EdgeFlagMigrator Instance = new EdgeFlagMigrator();
    }

    public class AreaSelectionAcceleratedMigrator : BodyFormMigrator
    {
        public static AreaSelectionAcceleratedMigrator Instance = new AreaSelectionAcceleratedMigrator();
    }

    public class BodyObjectIdMigrator : BodyFormMigrator
    {
        public static BodyObjectIdMigrator Instance = new BodyObjectIdMigrator();
    }

    public class CoalescedEdgeVisibilityMigrator : BodyFormMigrator
    {
        public static CoalescedEdgeVisibilityMigrator Instance = new CoalescedEdgeVisibilityMigrator();
    }

    public class BodyVisibilityMigrator : BodyFormMigrator
    {
        public static BodyVisibilityMigrator Instance = new BodyVisibilityMigrator();
    }
}
