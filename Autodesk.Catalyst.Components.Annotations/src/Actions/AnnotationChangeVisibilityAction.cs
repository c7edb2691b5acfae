/*
 * Provides a toggle action for annotations and its single shared type object. The type registers
 * one trait type and builds actions through NewInstance. Each action returns that shared type,
 * picks its icon from the boolean value of its first trait, and reports itself invalid when its
 * owner is a trail annotation or a detail view.
 */
using System.Linq;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;

namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    public class AnnotationChangeVisibilityAction : Autodesk.Catalyst.Components.Interfaces.Actions.Action
    {
        public AnnotationChangeVisibilityAction(IActionOwner owner)
            : base(owner)
        {
        }

        public override ActionType Type
        {
            get
            {
                return AnnotationChangeVisibilityActionType.Instance;
            }
        }

        public override Bitmap DisplayImage
        {
            get
            {
                Bitmap img = null;

                // With no traits the getter returns null. Otherwise only the first trait is read,
                // whatever else the collection holds.
                if (this.ActionTraits.Count > 0)
                {
                    //have at least one trait
                    Autodesk.Catalyst.Components.Interfaces.Actions.ActionTrait actionTrait = this.ActionTraits.First();

                    // The cast throws if CurrentValue is not a boxed bool, including when it is
                    // null. For example, true gives the enabled icon and false the disabled one.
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

        public override bool Valid
        {
            get
            {
                // These two owner kinds are refused whatever the base class decides. Every other
                // owner defers to base.Valid.
                if (this.Owner is TrailAnnotation ||
                    this.Owner is DetailView)
                {
                    return false;
                }

                return base.Valid;
            }
        }
    }

    public class AnnotationChangeVisibilityActionType : ActionType
    {
        internal AnnotationChangeVisibilityActionType()
            : base(Autodesk.Catalyst.Components.Interfaces.Names.ActionTypes.Annotation.ChangeVisibilityActionType, "ChangeVisibility")
        {                        
            RegisterTraitType(VisibilityTraitType.Instance);
        }

        #region ActionType Members
        public override Action NewInstance(IActionOwner owner)
        {
            return new AnnotationChangeVisibilityAction(owner);
        }
        #endregion

        /// <summary>
        /// This field is created once, on first use of the class, so every action of this kind
        /// reports the same type object.
        /// </summary>
        internal static AnnotationChangeVisibilityActionType Instance = new AnnotationChangeVisibilityActionType();
    }
}
