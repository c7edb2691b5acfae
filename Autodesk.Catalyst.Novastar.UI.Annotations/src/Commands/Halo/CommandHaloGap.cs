/*
 * Sets the halo gap of annotations through CommandForAnnotationAppearance. It supplies an Apply
 * override that sets the gap on one annotation and reports whether it could.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Halo
{
    using Autodesk.Catalyst.Components.Annotations.Interface;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;

    /// <summary>
    /// Sets the gap between the selected annotations and their halo to the width chosen.
    /// </summary>
    internal class CommandHaloGap : CommandForAnnotationAppearance
    {
        public CommandHaloGap(Application application)
            : base(application)
        {
            UserName = Properties.Resources.HaloGap;
        }

        public override string UniqueIdentifier
        {
            get { return Novastar.UI.Annotations.PlugIn.Globals.CommandHaloGap; }
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            // The value must be a boxed float; a boxed int or double, such as 2 or 2.0, fails this
            // test, and nothing is changed.
            if (!(value is float))
            {
                return false;
            }
            float gap = (float)value;
            // Billboards are tested first, then arrows, then tables; any other annotation is left
            // unchanged, and Apply returns false for it.
            if (annotation is IBillboardAnnotation) ((IBillboardAnnotation)annotation).HaloGap = gap;
            else if (annotation is Arrow) ((Arrow)annotation).HaloGap = gap;
            else if (annotation is TableAnnotation) ((TableAnnotation)annotation).HaloGap = gap;
            else return false;
            return true;
        }
    }
}
