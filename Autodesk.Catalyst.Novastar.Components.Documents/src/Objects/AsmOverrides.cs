/*
 * Holds the changes an illustration document makes to one part of an inserted assembly, and writes
 * them to and reads them from the current storage stream under fixed keys. Save and Load use the
 * same keys in the same order, so a field added to one must be added to the other with the same
 * key.
 */
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// What an illustration document changes on one part of an inserted assembly, kept by the
    /// path of instance names: shown, enabled, suppressed, moved (flexible), its material and
    /// its bodies. The defaults change nothing.
    /// </summary>
    public class AsmOverrides : StorageObject
    {
        /// <summary>
        /// Visible and enabled start true and the other flags false, so a new object leaves the
        /// part as it is.
        /// </summary>
        public bool bVisible = true;
        public bool bEnabled = true;
        public bool bSuppressed;
        public bool bFlexible;
        /// <summary>
        /// The identity matrix leaves the part where its assembly places it.
        /// </summary>
        public Matrix3d transform = Matrix3d.Identity;
        public ProteinMaterial proteinMat;
        public Bodies overridebodies;

        public AsmOverrides(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public AsmOverrides(IStorageProvider provider)
            : base(provider)
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveBoolean("Visible", bVisible);
            context.CurrentStream.SaveBoolean("Enabled", bEnabled);
            context.CurrentStream.SaveBoolean("Suppressed", bSuppressed);
            context.CurrentStream.SaveBoolean("Flexible", bFlexible);
            context.CurrentStream.SaveMatrix3d("Transform", transform);
            context.CurrentStream.SaveStorageObject("ProteinMaterial", proteinMat);
            context.CurrentStream.SaveStorageObject("OverrideBodies", overridebodies);
        }

        /// <summary>
        /// Every field is overwritten with what the stream holds under its key, including the
        /// defaults set above.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.LoadBoolean("Visible", out bVisible);
            context.CurrentStream.LoadBoolean("Enabled", out bEnabled);
            context.CurrentStream.LoadBoolean("Suppressed", out bSuppressed);
            context.CurrentStream.LoadBoolean("Flexible", out bFlexible);
            context.CurrentStream.LoadMatrix3d("Transform", out transform);
            context.CurrentStream.LoadStorageObject("ProteinMaterial", out proteinMat);
            context.CurrentStream.LoadStorageObject("OverrideBodies", out overridebodies);
        }
    }
}
