namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Defines the time an event occurs relative to some other event, the types of which depend upon the
    /// consumer of this type.
    /// </summary>
    public enum EventTiming
    {
        /// <summary>
        /// The event is to occur "before" some other event.
        /// </summary>
        kBefore = 1,

        /// <summary>
        /// The event occurs within some other event.
        /// </summary>
        kMiddle = 2,

        /// <summary>
        /// The event is to occur "after" some other event.
        /// </summary>
        kAfter = 3,

        /// <summary>
        /// The event has no deterministic order relative to some other event.
        /// </summary>
        kNone = 4,

        // The names callers use for the same times.
        Before = kBefore,
        During = kMiddle,
        On = kMiddle,
        After = kAfter,
    }

    /// <summary>
    /// Defines properties specific to plugins.
    /// </summary>
    [System.Flags]
    public enum PlugInFlags : uint
    {
        /// <summary>
        /// PlugIn defines no special properties.
        /// </summary>
        None = 0,

        /// <summary>
        /// PlugIn preferes to be loaded on startup of the host.
        /// </summary>
        LoadOnStartUp = 0x01,

        // Names under which plug-ins ask to be loaded and activated when the application starts.
        AutoLoad = LoadOnStartUp,
        AlwaysLoad = LoadOnStartUp,
        AutoActivate = LoadOnStartUp,
        Activatable = LoadOnStartUp,
        Active = LoadOnStartUp,
        AppInit = LoadOnStartUp,
        CreateWhenApplicationStarts = LoadOnStartUp,
        AutoLoadCommands = LoadOnStartUp,

        // Names of plug-ins with no special handling.
        Default = None,
        Standard = None,

        /// <summary>The plug-in runs on every platform the application runs on.</summary>
        CrossPlatform = 0x02,
        /// <summary>The plug-in provides a translator.</summary>
        Translator = 0x04,
        /// <summary>The plug-in creates user interface.</summary>
        SupportsUICreation = 0x08,
        /// <summary>The plug-in belongs to the components framework.</summary>
        CatalystPlugin = 0x10,
        FrameworkPlugIn = CatalystPlugin,
        /// <summary>The plug-in is installed and removed as a package.</summary>
        PackageManaged = 0x20,
        /// <summary>The plug-in stores data in documents.</summary>
        Saveable = 0x40,
        /// <summary>The plug-in offers options.</summary>
        Options = 0x80,
        /// <summary>The plug-in keeps settings.</summary>
        HasSettings = 0x100,
        /// <summary>The plug-in is loaded on first use.</summary>
        Smart = 0x200,
        /// <summary>The plug-in is disposed when the application shuts down.</summary>
        DisposeAtShutdown = 0x400
    }

    /// <summary>
    /// Defines the type of Abort with respect to some operation.
    /// </summary>
    [System.Flags]
    public enum ProgressAbortType
    {
        /// <summary>
        /// The type of Abort is not specified.
        /// </summary>
        Unknown = 0x1,

        /// <summary>
        /// The Abort is the results of a user interaction or explicit cancel.
        /// </summary>
        UserCancel = 0x2,

        /// <summary>
        /// The type of Abort is the results of an exceptional event.
        /// </summary>
        Exception = 0x4
    }

    /// <summary>
    /// A enumeration of the abilities of an IUserOperationProgress.
    /// </summary>
    [System.Flags]
    public enum ProgressAndAbortAbility
    {
        /// <summary>
        /// The object has no progress or abort ability.
        /// </summary>
        None = 0x1,

        /// <summary>
        /// The object can report progress.
        /// </summary>
        ProgressReporting = 0x2,

        /// <summary>
        /// The object can have an external abort against it.
        /// </summary>
        AbortHandling = 0x4,

        /// <summary>
        /// The progress will use messages that are strings from UStrings.
        /// </summary>
        StringsAsIDs = 0x10,

        /// <summary>
        /// The progress uses a start step, steps and an end step. The total number of steps including the start and end steps
        /// are equally distributed across the progress.
        /// </summary>
        StepProgress = 0x20
    }

    /// <summary>
    /// Defines the capabilities of some classes of translator with regard to some concept of a file type. This is
    /// represented as an enumeration bit-field so many capabilities can be queried at one time, but must be considered
    /// in the context of a single translator instance.
    /// Acceptance of a particular filetype is defined by the TranslatorCapabilities as
    /// a combination of the link of the type:
    ///     1. 2d Capbilities
    ///     2. 3d Capbilities
    ///     3. Image Capbilities
    ///     4. Other Capbilities
    /// and the link of operator: Open, Save, Import, Export.
    /// For instance, Select Image File, which means one would select any file that has a capability to open an image.
    /// Another example to select a 3d Assembly that you must Import, which means the file contains assembly information.
    /// </summary>
    [System.Flags]
    public enum TranslatorCapabilities
    {
        /// <summary>
        /// There are no capabilities.
        /// </summary>
        None = 0,

        /// <summary>
        /// Is able to open a file with defined 2d drawing information.
        /// </summary>
        FileOpen2D = 0x0001,

        /// <summary>
        /// Is able to save a file with defined 2d drawing information.
        /// </summary>
        FileSave2D = 0x0002,

        /// <summary>
        /// Is able to import a file with defined 2d drawing information into an existing document.
        /// </summary>
        FileImport2D = 0x0004,

        /// <summary>
        /// Is able to export a file with defined 2d drawing information.
        /// </summary>
        FileExport2D = 0x0008,

        /// <summary>
        /// Supports the ability to save, open, import, or export a file with defined 2d drawing information.
        /// </summary>
        FileAll2D = 0x000F,

        /// <summary>
        /// Is able to open or merge a file with defined 3d drawing information.
        /// </summary>
        FileOpen3D = 0x0010,

        /// <summary>
        /// Is able to save a file with defined 3d drawing information.
        /// </summary>
        FileSave3D = 0x0020,

        /// <summary>
        /// Is able to import a file with defined 3d drawing information into an existing document.
        /// </summary>
        FileImport3D = 0x0040,

        /// <summary>
        /// Is able to export a file with defined 3d drawing information.
        /// </summary>
        FileExport3D = 0x0080,

        /// <summary>
        /// Supports the ability to save, open, import, or export a file with defined 3d drawing information.
        /// </summary>
        FileAll3D = 0x00F0,

        /// <summary>
        /// Is able to open an image.
        /// </summary>
        FileOpenImage = 0x0100,

        /// <summary>
        /// Is able to save an image.
        /// </summary>
        FileSaveImage = 0x0200,

        /// <summary>
        /// Is able to import an image.
        /// </summary>
        FileImportImage = 0x0400,

        /// <summary>
        /// Is able to export an image.
        /// </summary>
        FileExportImage = 0x0800,

        /// <summary>
        /// Supports the ability to save, open, import, or export an image.
        /// </summary>
        FileAllImage = 0x0F00,

        /// <summary>
        /// Is able to open a file with unspecified information.
        /// </summary>
        FileOpenOther = 0x1000,

        /// <summary>
        /// Is able to save a file with unspecified information.
        /// </summary>
        FileSaveOther = 0x2000,

        /// <summary>
        /// Is able to import a file with unspecified information.
        /// </summary>
        FileImportOther = 0x4000,

        /// <summary>
        /// Is able to export a file with unspecified information.
        /// </summary>
        FileExportOther = 0x8000,

        /// <summary>
        /// Supports the ability to save, open, import, or export a file with unspecified information.
        /// </summary>
        FileAllOther = 0xF000,

        /// <summary>
        /// Supports one ore more aspects of opening files that were specified.
        /// </summary>
        FileOpenAny = FileOpen2D | FileOpen3D | FileOpenImage | FileOpenOther,

        /// <summary>
        /// Supports one ore more aspects of saving files that were specified.
        /// </summary>
        FileSaveAny = FileSave2D | FileSave3D | FileSaveImage | FileSaveOther,

        /// <summary>
        /// Supports one ore more aspects of importing files that were specified.
        /// </summary>
        FileImportAny = FileImport2D | FileImport3D | FileImportImage | FileImportOther,

        /// <summary>
        /// Supports one ore more aspects of exporting files that were specified.
        /// </summary>
        FileExportAny = FileExport2D | FileExport3D | FileExportImage | FileExportOther,

        /// <summary>The translator exports mass properties.</summary>
        ExportMassProperties = 0x10000,
        /// <summary>The translator reads a thumbnail from a file.</summary>
        RetrieveThumbnail = 0x20000,

        // Names under which translators state what they do and dialogs ask for it.
        Import2D = FileImport2D,
        Export2D = FileExport2D,
        Import3D = FileImport3D,
        Export3D = FileExport3D,
        ImportImage = FileImportImage,
        ExportImage = FileExportImage,
        Open = FileOpen3D,
        TranslatorOpen = FileOpen3D,
        Import = FileImport3D,
        TranslatorImport = FileImport3D,
        Export = FileExport3D,
        TranslatorCapabilityExport = FileExport3D,
        CanExport = FileExport2D,
        CanExportExplicit = FileExport2D,
        ExportVisible = FileExportAny,
        ReadFile = FileOpenAny | FileImportAny,
        NewDocument = FileOpenAny,
        ExistentDocument = FileImportAny,
    }

    /// <summary>
    /// Defines flags for the an export operation.
    /// </summary>
    [System.Flags]
    public enum TranslatorExportFlags
    {
        /// <summary>
        /// If no other aspects of export are specified, no specific capbilities are supported.
        /// </summary>
        None = 0,

        /// <summary>
        /// The translator supports and has options to the Export operations.
        /// </summary>
        SupportsOptions = 0x01,
    }

    /// <summary>
    /// Defines flags for the an import operation.
    /// </summary>
    [System.Flags]
    public enum TranslatorImportFlags
    {
        /// <summary>
        /// If no other aspects of import are specified, no specific capbilities are supported.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// The translator supports and has options to the Import operations.
        /// </summary>
        SupportsOptions = 0x01,

        /// <summary>
        /// The import should supress the generation of body edges during the import operation. Edge data
        /// is used by certain operations to apply compute specific operations. 
        /// </summary>
        SupressBuildBodyEdges = 0x02,
    }

    /// <summary>
    /// Defines flags for the an open operation.
    /// </summary>
    [System.Flags]
    public enum TranslatorOpenFlags
    {
        /// <summary>
        /// If no other aspects of open are specified, no specific capbilities are supported.
        /// </summary>
        None = 0,

        /// <summary>
        /// The translator supports and has options to the Open operations.
        /// </summary>
        SupportsOptions = 0x01,

        /// <summary>
        /// The open should supress the generation of body edges during the open operation. Edge data
        /// is used by certain operations to apply compute specific operations. 
        /// </summary>
        SupressBuildBodyEdges = 0x02,

        /// <summary>
        /// The open should rebuild the underlying model from a potentially corrupted input file.
        /// </summary>
        Recover = 0x04,

        /// <summary>
        /// The open runs as a batch job, with no user interface.
        /// </summary>
        Batch = 0x08,

        /// <summary>
        /// The file opened is the primary document of the open.
        /// </summary>
        Primary = 0x10,

        /// <summary>
        /// The file is only read.
        /// </summary>
        Read = 0x20,
    }

    /// <summary>
    /// Defines the main operation type that is supported by the translator.
    /// </summary>
    public enum TranslatorOperation
    {
        /// <summary>
        /// The translator supports the open operation.
        /// </summary>
        Open = 1,

        /// <summary>
        /// The translator supports the save operation.
        /// </summary>
        Save = 2,

        /// <summary>
        /// The translator supports the import operation.
        /// </summary>
        Import = 3,

        /// <summary>
        /// The translator supports the export operation.
        /// </summary>
        Export = 4,

        /// <summary>
        /// The translator supports the update operation.
        /// </summary>
        Update = 5,
    }

    /// <summary>
    /// Defines flags for the an save operation.
    /// </summary>
    [System.Flags]
    public enum TranslatorSaveFlags
    {
        /// <summary>
        /// If no other aspects of save are specified, no specific capbilities are supported.
        /// </summary>
        None = 0,

        /// <summary>
        /// The translator supports and has options to the Save operations.
        /// </summary>
        SupportsOptions = 0x01,
    }

    /// <summary>
    /// Defines possible results of user interaction with regard to the result of some operation
    /// of some sort of progress described by IUserOperationProgress.
    /// </summary>
    [System.Flags]
    public enum UserOperationResult
    {
        /// <summary>
        /// The user did not intervene or specify some result of the operation, but supports
        /// resuming the operation.
        /// </summary>
        None = 1,

        /// <summary>
        /// The user confirmed cancellation of the operation.
        /// </summary>
        UserConfirmCancel = 2,

        /// <summary>
        /// The user chose to ignore the results of the operation.
        /// </summary>
        UserIgnore = 4,

        /// <summary>
        /// The user aborted the operation or decided not to wait for it complete.
        /// </summary>
        UserAbort = 8,

        /// <summary>
        /// The user wants to retry the operation and has decided not to wait for the previous one to complete.
        /// </summary>
        UserRetry = 16
    }
}
