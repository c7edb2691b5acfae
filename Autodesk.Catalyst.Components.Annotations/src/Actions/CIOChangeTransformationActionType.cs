/*
 * Describes the ChangeTransformation action type through one shared instance. Its constructor
 * registers the occurrence transformation trait type, and NewInstance builds
 * CIOChangeTransformationAction objects only for ComponentInstanceOccurrence owners.
 */
namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    using System;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Actions;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using ActionTypes = Autodesk.Catalyst.Components.Interfaces.Names.ActionTypes;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

    public class CIOChangeTransformationActionType : ActionType
    {
        #region Static Methods and Properties

        /// <summary>
        /// Singleton value.
        /// </summary>
        internal static CIOChangeTransformationActionType Instance = new CIOChangeTransformationActionType();

        #endregion

        #region Constructors

        /// <summary>
        /// Registering OccurrenceTransformationTraitType ties this type to the trait that
        /// CIOChangeTransformationAction.Valid looks for.
        /// </summary>
        internal CIOChangeTransformationActionType()
            : base(ActionTypes.ComponentInstanceOccurrence.ChangeTransformationActionType, "ChangeTransformation")
        {
            RegisterTraitType(OccurrenceTransformationTraitType.Instance);
        }

        #endregion

        #region Methods

        public override Autodesk.Catalyst.Components.Interfaces.Actions.Action NewInstance(
            IActionOwner owner
            )
        {
            // Owners of any other kind get null, so callers must check the result before using it.
            if (owner is ComponentInstanceOccurrence)
            {
                return new CIOChangeTransformationAction(owner);
            }
            return null;
        }

        #endregion
    }
}
