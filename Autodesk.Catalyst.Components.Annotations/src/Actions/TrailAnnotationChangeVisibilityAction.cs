/*
 * Provides the toggle action for trail annotations, grouped under the component instance they
 * point at. The type's one-argument NewInstance returns null, so an action can only be built from
 * an existing trait collection. That builder sets the trail icon as the owner image and adds each
 * trait whose owner is a trail annotation targeting the given owner and whose current trait is a
 * VisibilityTrait. The action shows an enabled or disabled icon from its first trait's value and
 * reports cross selection as off.
 */
using System.Linq;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;

namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    public class TrailAnnotationChangeVisibilityAction : Autodesk.Catalyst.Components.Interfaces.Actions.Action
    {
        public TrailAnnotationChangeVisibilityAction(IActionOwner owner)
            : base(owner)
        {
        }

        public override ActionType Type
        {
            get
            {
                return TrailAnnotationChangeVisibilityActionType.Instance;
            }
        }

        public override Bitmap DisplayImage
        {
            get
            {
                Bitmap img = null;

                if (this.ActionTraits.Count > 0)
                {
                    //have at least one trait
                    Autodesk.Catalyst.Components.Interfaces.Actions.ActionTrait actionTrait = this.ActionTraits.First();

                    // The cast throws if CurrentValue is not a boxed bool. True gives the enabled
                    // icon and false the disabled one.
                    if ((bool)actionTrait.CurrentValue) //checked
                    {
                        img = Statics.IconVisibilityEnabled;
                    }
                    else
                    {
                        img = Statics.IconVisibilityDisabled;
                    }
                }

                return img;
            }
        }

        public override bool CrossSelectionEnabled
        {
            get
            {
                // This always returns false, whatever the base class would report.
                return false;
            }
        }
    }

    public class TrailAnnotationChangeVisibilityActionType : ActionType
    {
        internal TrailAnnotationChangeVisibilityActionType()
            : base(Autodesk.Catalyst.Components.Interfaces.Names.ActionTypes.Annotation.TrailChangeVisibilityActionType, "ChangeVisibility")
        {            
            RegisterTraitType(TrailVisibleTraitType.Instance);
        }

        #region ActionType Members

        public override Action NewInstance(IActionOwner owner)
        {
            // No action can be made without a trait collection. Callers get null here and must use
            // the overload below.
            return null;
        }

        public override Action NewInstance(IActionOwner owner, ActionTraits actionTraits)
        {
            // If no trait matches the owner, this action is still returned, with no traits, and
            // its DisplayImage is then null.
            Action action = new TrailAnnotationChangeVisibilityAction(owner);
            action.OwnerImage = Statics.IconTrail;

            //find traits for specified owner
            foreach (ActionTrait actionTrait in actionTraits)
            {
                if (actionTrait.ActionOwner is TrailAnnotation)
                {
                    if (actionTrait.CurrentTrait is VisibilityTrait)
                    {
                        TrailAnnotation ta = actionTrait.ActionOwner as TrailAnnotation;

                        // Both sides are cast to object, so this is a reference comparison that
                        // bypasses any overloaded ==. For example, with trails targeting instances
                        // A and B and owner A, only the trait of A's trail is added.
                        if ((object)ta.TargetComponentInstance == (object)owner)
                        {
                            // The same trait object is added, so the action and the source
                            // collection hold one shared reference.
                            action.ActionTraits.Add(actionTrait);
                        }
                    }
                }
            }

            return action;
        }

        #endregion

        internal static TrailAnnotationChangeVisibilityActionType Instance = new TrailAnnotationChangeVisibilityActionType();
    }
}
