/*
 * Defines an action over a component instance together with its action type, which is kept as a
 * single shared instance. The action type's constructor registers the transformation and
 * trail-points trait types. When asked for a new action, the type binds it to a component
 * instance: either the owner itself or, for a trail annotation, the annotation's target instance.
 * The action counts as valid only if one of its action traits currently holds a transformation
 * trait and the base validity check also passes.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    public class ComponentInstanceChangeTransformationAction : Interfaces.Actions.Action
    {
        #region Constructors

        public ComponentInstanceChangeTransformationAction(
            Interfaces.Actions.IActionOwner owner)
            : base (owner)
        {
        }

        #endregion

        #region Public methods
        #endregion

        #region Public properties

        /// <summary>
        /// Returns the shared type object, so every action of this class reports the same type
        /// instance.
        /// </summary>
        public override ActionType Type
        {
            get
            {
                return (ComponentInstanceChangeTransformationActionType.Instance);
            }
        }

        public override Bitmap DisplayImage
        {
            get
            {
                return (Statics.IconMove);
            }
        }

        public override bool Valid
        {
            get
            {
                // Scans the action traits and stops at the first whose current trait is a
                // transformation trait; with no action traits, or none of that kind, the action is
                // invalid.
                bool valid = false;
                foreach (ActionTrait trait in ActionTraits)
                {
                    if (trait.CurrentTrait is TransformationTrait)
                    {
                        valid = true;
                        break;
                    }
                }
                // Both conditions must hold, so a transformation trait alone does not make the
                // action valid if the base check fails.
                return (valid && base.Valid);
            }
        }

        #endregion
    }

    public class ComponentInstanceChangeTransformationActionType : ActionType
    {
        #region Constructors

        /// <summary>
        /// Internal so that only the static Instance below is created; the two trait types are
        /// registered on that single object.
        /// </summary>
        internal ComponentInstanceChangeTransformationActionType() : 
            base(
            Interfaces.Names.ActionTypes.ComponentInstance.ChangeTransformationActionType,
            "ChangeTransformation")
        {
            RegisterTraitType(TransformationTraitType.Instance);
            RegisterTraitType(TrailPointsTraitType.Instance);
        }
        internal static ComponentInstanceChangeTransformationActionType Instance =
            new ComponentInstanceChangeTransformationActionType();
        #endregion

        #region Public methods

        public override Interfaces.Actions.Action NewInstance(
            Interfaces.Actions.IActionOwner owner)
        {
            // Only component instances and trail annotations can own this action; any other owner
            // gets null, so callers must check the result.
            if (owner is ComponentInstance)
            {
                return ( new ComponentInstanceChangeTransformationAction(owner) );
            }
            else if (owner is TrailAnnotation)
            {
                TrailAnnotation annotation = owner as TrailAnnotation;
                // The action is bound to the annotation's target component instance rather than to
                // the annotation.
                return (new ComponentInstanceChangeTransformationAction(annotation.TargetComponentInstance) );
            }
            return null;
        }

        #endregion

        #region Public properties
        #endregion
    }
}
