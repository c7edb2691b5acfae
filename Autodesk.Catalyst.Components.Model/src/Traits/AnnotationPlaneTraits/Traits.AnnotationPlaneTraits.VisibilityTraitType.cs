using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Interfaces.Framework;
namespace Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits
{
    /// <summary>
    /// Type class for specialized BoolTrait.
    /// </summary>
    public class VisibilityTraitType : BoolTraitType
    {
        /// <summary>
        /// Instance of this AnnotationPlane Visibility BoolTraitType.
        /// </summary>
        internal static VisibilityTraitType Instance = new VisibilityTraitType();

        /// <summary>
        /// Constructor for VisibilityTraitType.
        /// </summary>
        internal VisibilityTraitType()
            : base("Components-AnnotationPlane-Visibility","Visibility")
        {
        }
    } // class VisibilityTraitType
}
