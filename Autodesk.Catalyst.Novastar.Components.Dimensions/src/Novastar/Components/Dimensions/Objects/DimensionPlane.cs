/*
 * Adds an association to an annotation plane: a flag and a stored path to the associated object,
 * both written by Save and restored by Load. Save wraps the base class state in an
 * "AnnotationPlane" section, then writes the flag and, only when it is true, the object path. Load
 * reads the same entries in the same order. The association can be read but not changed through
 * this class's public members.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    using System;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Events;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Annotations;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Shapes;
    using Plane = Autodesk.Catalyst.Components.Core.Math.Plane;

    public class DimensionPlane : AnnotationPlane
    {
        public DimensionPlane(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // INFO: Required constructor
        }

        public DimensionPlane(IStorageProvider provider, BoundedPlane boundedPlane)
            : base(provider, boundedPlane)
        {
            // INFO: Required constructor
        }

        /// <summary>
        /// Gets the Associative state of the dimension plane.
        /// </summary>
        public bool Associated
        {
            get { return this.mAssociated; }
        }

        /// <summary>
        /// Gets the object the dimension plane is associated with; setting it has no effect.
        /// </summary>
        public PathedObject AssociatedObject
        {
            get { return (PathedObject)this.mAssociatedObject; }
            set { }
        }

        /// <summary>
        /// Saves this object to a stream.
        /// </summary>
        /// <param name="context">Storage serialization context.</param>
        public override void Save(IStorageContext context)
        {
            // The base state sits between PushBase and PopBase in its own section, so Load must
            // push the same name before calling base.Load.
            context.CurrentStream.PushBase("AnnotationPlane");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBoolean("Associated", mAssociated);

            // When not associated, no "AssociatedObject" entry is written, so Load may read it
            // only after reading a true flag.
            if (mAssociated)
            {
                context.CurrentStream.SavePathedObject<IStorageObjectIdentified>("AssociatedObject", (TypedPathedStorageObject<IStorageObjectIdentified>)mAssociatedObject);
            }
        }

        /// <summary>
        /// Loads this object from a stream.
        /// </summary>
        /// <param name="context">Storage serialization context.</param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;

            // Only storage version 0 is read; for any other version the base state, flag and
            // object keep their constructed values.
            if (version == 0)
            {
                context.CurrentStream.PushBase("AnnotationPlane");
                base.Load(context);
                context.CurrentStream.PopBase();
                context.CurrentStream.LoadBoolean("Associated", out this.mAssociated);

                // Mirrors Save: the object entry exists only when the flag was saved as true.
                if (this.mAssociated)
                {
                    TypedPathedStorageObject<IStorageObjectIdentified> assocObj;
                    context.CurrentStream.LoadPathedObject<IStorageObjectIdentified>("AssociatedObject", out assocObj);
                    this.mAssociatedObject = assocObj;
                }
            }
        }

        /// <summary>
        /// False until Load reads true; no other member of this class changes it.
        /// </summary>
        private bool mAssociated;
        /// <summary>
        /// Set only by Load; Save casts it to the typed pathed form that SavePathedObject takes.
        /// </summary>
        private PathedStorageObject mAssociatedObject;
    }
}
