using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Annotation = Autodesk.Catalyst.Components.Model.Objects.Annotation;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// Turns an annotation into the entities that draw it in the window: callouts (detail views
    /// among them) with their leaders, labels and arrows. Other annotations give nothing.
    /// </summary>
    public class AnnotationConvertor
    {
        private readonly CalloutConvertor mCalloutConvertor = new CalloutConvertor();
        private readonly LabelConvertor mLabelConvertor = new LabelConvertor();
        private readonly ArrowConvertor mArrowConvertor = new ArrowConvertor();

        public IList<EntityContainer> Convert(Annotation annotation)
        {
            if (annotation is Callout)
                return mCalloutConvertor.Convert((Callout)annotation);
            if (annotation is Label)
                return mLabelConvertor.Convert((Label)annotation);
            if (annotation is Arrow)
                return mArrowConvertor.Convert((Arrow)annotation);
            return new List<EntityContainer>();
        }
    }

    /// <summary>
    /// Turns an annotation into the outline of its halo, for the same kinds as AnnotationConvertor.
    /// </summary>
    public class AnnotationHaloConvertor
    {
        private readonly CalloutHaloConvertor mCalloutConvertor = new CalloutHaloConvertor();
        private readonly LabelHaloConvertor mLabelConvertor = new LabelHaloConvertor();
        private readonly ArrowHaloConvertor mArrowConvertor = new ArrowHaloConvertor();

        public IList<EntityContainer> Convert(Annotation annotation)
        {
            if (annotation is Callout)
                return mCalloutConvertor.Convert((Callout)annotation);
            if (annotation is Label)
                return mLabelConvertor.Convert((Label)annotation);
            if (annotation is Arrow)
                return mArrowConvertor.Convert((Arrow)annotation);
            return new List<EntityContainer>();
        }
    }
}
