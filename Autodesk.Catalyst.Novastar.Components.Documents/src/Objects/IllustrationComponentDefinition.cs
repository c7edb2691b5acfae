using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// The component definition of an illustration document's model.
    /// </summary>
    public class IllustrationComponentDefinition : ComponentDefinition
    {
        /// <summary>
        /// Off while a command places models whose instances have no occurrences of their own yet,
        /// so that setting their values warns of nothing.
        /// </summary>
        public static bool WarningIfNotUsingOccurrence { get; set; } = true;

        public IllustrationComponentDefinition(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public IllustrationComponentDefinition(IllustrationDocument document)
            : base(document)
        {
        }
    }
}
