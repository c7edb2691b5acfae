using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    /// <summary>
    /// Outcome for Protein Library errors.
    /// </summary>
    public class ProteinLibraryErrorOutcome : Outcome
    {
        /// <summary>
        /// Protein library error enumeration.
        /// </summary>
        public enum ErrorType 
        {
            /// <summary>
            /// Library initialization error.
            /// </summary>
            InitializeFailed,
        
            /// <summary>
            /// File not found error.
            /// </summary>
            LibFileNotFound
        };

        /// <summary>
        /// Protein library error outcome. 
        /// </summary>
        public ProteinLibraryErrorOutcome() : base(string.Empty, OutcomeSeverity.Warning)
        {
            // With no path known, the not-found text is formatted with an empty string in place of
            // the path.
            Description = string.Format(Resource.ProteinLibraryNotFoundErrorText, string.Empty);
        }

        /// <summary>
        /// Protein library error outcome.
        /// </summary>
        /// <param name="libraryPath">Library path.</param>
        /// <param name="errorType">Error type.</param>
        public ProteinLibraryErrorOutcome(string libraryPath, ErrorType errorType) : base(string.Empty, OutcomeSeverity.Warning)
        {
            // The base gets an empty text, and Description is then set here from the error type.
            switch (errorType)
            {
                case ErrorType.InitializeFailed:
                    // This text takes no arguments, so any placeholder in the resource would be
                    // left unfilled.
                    Description = string.Format(Resource.ProteinLibraryInitializeFailedErrorText);
                    break;
                case ErrorType.LibFileNotFound:
                    // libraryPath fills the first placeholder of the not-found text; a null path
                    // formats as empty.
                    Description = string.Format(Resource.ProteinLibraryNotFoundErrorText, libraryPath);
                    break;
                default:
                    // Reached only for values cast outside the declared ErrorType members.
                    Description = string.Format(Resource.ProteinLibraryUnknownErrorText);
                    break;

            }
        }

    }
}
