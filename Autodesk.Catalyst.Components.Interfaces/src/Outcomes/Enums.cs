namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    /// <summary>
    /// Kinds of argument and state checks an outcome can report.
    /// </summary>
    public enum CheckType
    {
        NullObject,

        NullParameter,

        UnexpectedType,

        InvalidValue,

        /// <summary>
        /// Catch-all when a failure fits none of the above.
        /// </summary>
        UnknownError,

        /// <summary>
        /// A parameter, or the state a command needs, is missing or wrong.
        /// </summary>
        PARAM_CHECK,

        /// <summary>
        /// An object that another refers to is missing or of another kind.
        /// </summary>
        RDI_REFERENCE_CHECK,

        /// <summary>
        /// The operation is not done for this input.
        /// </summary>
        NON_IMPLEMENTED
    }

    /// <summary>
    /// Defines the different ways in which the outcome can access help
    /// </summary>
    public enum HyperTextReferenceType
    {
        /// <summary>
        /// The help acccessed through a HelpManager
        /// </summary>
        HelpKeyword = 0,

        /// <summary>
        /// The help defined by a URL for retrieving files
        /// </summary>
        FilesOnDisk = 1,

        HTML = HelpKeyword,

        URL = FilesOnDisk
    }

    /// <summary>
    /// Defines the severity of an outcome
    /// </summary>
    public enum OutcomeSeverity : byte
    {
        /// <summary>
        /// An error
        /// </summary>
        Error = 0x1,

        /// <summary>
        /// A warning
        /// </summary>
        Warning = 0x2,

        /// <summary>
        /// An information
        /// </summary>
        Information = 0x4,

        kError = Error
    }
}
