/*
 * Selection filter mode that lets through only Annotation objects: IsAllowed tests each path entry
 * with an as-cast, and GetSupportedTypes returns a fresh one-element list holding
 * typeof(Annotation), ignoring the passed filter. Null entries are rejected.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    public class AnnotationSelectionMode : FilterSelectionMode
    {
        public static AnnotationSelectionMode Instance = new AnnotationSelectionMode();

        public AnnotationSelectionMode()
        {
        }

        public override Boolean IsAllowed(Object pathEntry)
        {
            Objects.Annotation annotation = pathEntry as Objects.Annotation;
            return (null != annotation);
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            List<Type> supportedTypes = new List<Type>();
            supportedTypes.Add(typeof(Objects.Annotation));

            return supportedTypes;
        }
    }
}
