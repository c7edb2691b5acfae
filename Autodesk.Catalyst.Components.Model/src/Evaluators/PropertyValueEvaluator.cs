using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Evaluators
{
    /// <summary>
    /// Base of the evaluators that keep a text (a callout's) in step with a property value of the
    /// object it points at.
    /// </summary>
    public abstract class PropertyValueEvaluator : Evaluator
    {
        protected PropertyValueEvaluator(IRegisteredTypeActivationContext ctx)
            : base(ctx)
        {
        }

        protected PropertyValueEvaluator(IDocument document, PathedStorageObject evaluatee, PathedStorageObject evaluated)
            : base(document, evaluatee, evaluated)
        {
        }
    }
}
