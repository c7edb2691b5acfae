using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents a document of the application.
    /// </summary>
    public interface IDocument : IStorageObject
    {
        /// <summary>
        /// The unique identifier of the document.
        /// </summary>
        Guid UniqueIdentifier
        {
            // A Guid, unlike the string identifiers used by plug-ins, settings and translators.
            get;
        }

        /// <summary>
        /// The active trait system of the document.
        /// </summary>
        TraitSystem ActiveTraitSystem
        {
            // Trait system and evaluation network are per document, so switching documents
            // switches both.
            get;
        }

        /// <summary>
        /// The evaluation network of the document.
        /// </summary>
        Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork.EvaluationNetwork EvaluationNetwork
        {
            get;
        }

        /// <summary>
        /// Activates the document.
        /// </summary>
        void Activate();
    }
}
