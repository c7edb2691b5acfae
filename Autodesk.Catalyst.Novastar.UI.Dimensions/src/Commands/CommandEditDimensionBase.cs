/*
 * Shared base for dimension-editing commands: it resolves the active document as an
 * IllustrationDocument and derives, from its selection, the annotative dimensions that subclasses
 * act on. Every property here re-reads the selection when it is read, so nothing is cached between
 * calls.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public abstract class CommandEditDimensionBase : CommandForModel
    {
        public CommandEditDimensionBase(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Null when the model document is not an illustration document; Dimensions is then empty
        /// and IsDimensionSelected is false.
        /// </summary>
        public IllustrationDocument IllustrationDocument { get { return this.ModelDocument as IllustrationDocument; } }

        public List<AnnotativeDimension> Dimensions
        {
            get
            {
                // A new list is built on every read, so a caller reading Dimensions several times
                // rebuilds it each time.
                var dimensions = new List<AnnotativeDimension>();

                if (this.IllustrationDocument != null)
                {
                    foreach (var selectedObject in this.IllustrationDocument.SelectionSet)
                    {
                        var poppedObject = new PathedObject(selectedObject);
                        // A selected object counts when its path can be popped back to an
                        // AnnotativeDimension, and the object at that popped position is the one
                        // added.
                        if (poppedObject.PopToLast(typeof(AnnotativeDimension), true))
                        {
                            dimensions.Add(poppedObject.Object as AnnotativeDimension);
                        }
                    }
                }

                return dimensions;
            }
        }

        public AnnotativeDimension Dimension
        {
            get
            {
                // Yields the first selected dimension, or null when none is selected.
                var dimensions = this.Dimensions;
                if (dimensions != null && dimensions.Count > 0)
                {
                    return dimensions[0];
                }

                return null;
            }
        }

        public bool IsDimensionSelected
        {
            get
            {
                if (this.IllustrationDocument == null || this.IllustrationDocument.SelectionSet == null || this.IllustrationDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                foreach (var selectedObject in this.IllustrationDocument.SelectionSet)
                {
                    // Is this a dimension?
                    var poppedObject = new PathedObject(selectedObject);
                    // Stops at the first selected object that resolves to a dimension.
                    if (poppedObject.PopToLast(typeof(AnnotativeDimension), true))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsSameUnitTypeSelected
        {
            get
            {
                var dimensions = this.Dimensions;

                // An empty selection counts as not matching, which keeps CommandChangeUnit
                // disabled.
                if (dimensions.Count == 0)
                {
                    return false;
                }

                var firstIsAngle = dimensions[0] is AngularDimension;

                foreach (var dimension in dimensions)
                {
                    var isAngle = dimension is AngularDimension;

                    // Passes while each dimension is angular exactly when the first is: for linear
                    // then radius the result is true, for linear then angular it is false.
                    if (firstIsAngle && isAngle || !firstIsAngle && !isAngle)
                    {
                        continue;
                    }

                    return false;
                }

                return true;
            }
        }
    }
}
