/*
 * Defines the action that moves a component instance occurrence. It reports the shared
 * CIOChangeTransformationActionType singleton and the move icon. It counts as valid only when one
 * of its action traits currently holds an OccurrenceTransformationTrait.
 */
namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    using System;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Annotations.PlugIn;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Actions;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;

    public class CIOChangeTransformationAction : Autodesk.Catalyst.Components.Interfaces.Actions.Action
    {
        #region Constructors

        public CIOChangeTransformationAction(
            IActionOwner owner
            )
            : base(owner)
        {
        }

        #endregion

        #region Properties

        public override ActionType Type
        {
            get
            {
                // Every instance returns the same singleton that the PlugIn registers with the
                // ActionTypeManager.
                return CIOChangeTransformationActionType.Instance;
            }
        }

        public override Bitmap DisplayImage
        {
            get
            {
                return Statics.IconMove;
            }
        }

        public override bool Valid
        {
            get
            {
                bool hasMovableTrait = false;
                // The loop stops at the first trait whose CurrentTrait is an
                // OccurrenceTransformationTrait; with no traits, or none of that kind, the flag
                // stays false.
                foreach (ActionTrait actionTrait in ActionTraits)
                {
                    if (actionTrait.CurrentTrait is OccurrenceTransformationTrait)
                    {
                        hasMovableTrait = true;
                        break;
                    }
                }
                // Because of the short-circuit, base.Valid is checked only after a matching trait
                // was found.
                return hasMovableTrait && base.Valid;
            }
        }

        #endregion
    }
}
