/*
 * Defines the request and reply objects passed to file translators for the open, import, save,
 * export and update operations. Each operation pairs a TranslatorOptions subclass, whose Operation
 * property returns a fixed TranslatorOperation, with a TranslatorResults subclass that carries
 * Succeeded plus that operation's outputs. The options share the application, a file name or
 * stream, and a ProgressAndAbort object. Results for open, import and update start with empty,
 * non-null lists for the translator to fill. TranslatorUpdateResults also classifies instance
 * paths as changed, added, removed or deleted by checking which of its lists hold them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Common input for every translator request. The file name starts as an empty string, and the
    /// stream, application and progress object start as null until a caller assigns them.
    /// </summary>
    public abstract class TranslatorOptions
    {
        private string mFileName = "";
        private Stream mStream = null;
        private IApplication mApplication = null;
        private ProgressAndAbort mProgressAndAbort = null;


        #region Abstract methods and properties
        /// <summary>
        /// Each concrete subclass returns a constant here, so code holding only a TranslatorOptions
        /// reference can tell which operation the request is for.
        /// </summary>
        public abstract TranslatorOperation Operation
        {
            get;
        }
        #endregion

        #region Properties
        public IApplication Application
        {
            get { return mApplication; }
            set { mApplication = value; }
        }

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        public Stream Stream
        {
            get { return mStream; }
            set { mStream = value; }
        }

        public ProgressAndAbort ProgressAndAbort
        {
            get { return mProgressAndAbort; }
            set { mProgressAndAbort = value; }
        }
        #endregion

        /// <summary>
        /// Options that hold resources release them here; these hold none.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Base of every translator reply. Succeeded is taken from the constructor argument but stays
    /// writable afterwards.
    /// </summary>
    public abstract class TranslatorResults
    {
        private bool mSucceeded = false;

        public TranslatorResults(bool succeeded)
        {
            mSucceeded = succeeded;
        }

        public bool Succeeded
        {
            get { return mSucceeded; }
            set { mSucceeded = value; }
        }

        /// <summary>
        /// Results that hold resources release them here; these hold none.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    #region Translator Open Options and Results

    /// <summary>
    /// Open request. By default the document opens visibly and writable, with no flags, without the
    /// structured BOM view, and with ImportPrecision 0.01.
    /// </summary>
    public class TranslatorOpenOptions : TranslatorOptions
    {
        private bool mOpenVisibly = true;
        private bool mOpenForReadOnly = false;
        private TranslatorOpenFlags mFlags = TranslatorOpenFlags.None;


        private bool mImportStructuredBOMView = false;

        private double mImportPrecision = 0.01;

        private bool mOpenForAssetImport = false;

        public TranslatorOpenFlags OpenFlags
        {
            get
            {
                return mFlags;
            }
            set
            {
                mFlags = value;
            }
        }

        public bool OpenVisibly
        {
            get { return mOpenVisibly; }
            set { mOpenVisibly = value; }
        }

        public bool OpenForReadOnly
        {
            get { return mOpenForReadOnly; }
            set { mOpenForReadOnly = value; }
        }

        public override TranslatorOperation Operation
        {
            get
            {
                return TranslatorOperation.Open;
            }
        }


        public bool ImportStructuredBOMView
        {
            get { return mImportStructuredBOMView; }
            set { mImportStructuredBOMView = value; }
        }

        public double ImportPrecision
        {
            get { return mImportPrecision; }
            set { mImportPrecision = value; }
        }

        public bool OpenForAssetImport
        {
            get { return mOpenForAssetImport; }
            set { mOpenForAssetImport = value; }
        }
        /// <summary>
        /// An auto-property with no initializer, so ViewName is null unless assigned.
        /// </summary>
        public string ViewName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply to an open request. Documents may hold several documents, and DefaultView and
    /// TopLevelCameraChanged stay null and false unless the translator sets them.
    /// </summary>
    public class TranslatorOpenResults : TranslatorResults
    {
        private List<IDocument> mDocumentList = null;
        private TraitLayer mDefaultView = null;

        private bool mbTopLevelCameraChanged = false;

        public TranslatorOpenResults(bool succeeded)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
        }

        /// <summary>
        /// The document is added as given, so a null argument yields a one-element list holding
        /// null.
        /// </summary>
        public TranslatorOpenResults(bool succeeded, IDocument document)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
            mDocumentList.Add(document);
        }

        /// <summary>
        /// Assigning replaces the list object itself, not its contents.
        /// </summary>
        public List<IDocument> Documents
        {
            get { return mDocumentList; }
            set { mDocumentList = value; }
        }

        public TraitLayer DefaultView
        {
            get { return mDefaultView; }
            set { mDefaultView = value; }
        }

        public bool TopLevelCameraChanged
        {
            get { return mbTopLevelCameraChanged; }
            set { mbTopLevelCameraChanged = value; }

        }
    }

    #endregion

    #region Translator Import Options and Results

    /// <summary>
    /// Import request; Target and TargetComponentNode are null until assigned.
    /// </summary>
    public class TranslatorImportOptions : TranslatorOptions
    {
        private TranslatorImportFlags mFlags = TranslatorImportFlags.None;
        private IDocument mDocument = null;
        PathedObject mTargetComponentNode = null;

        public TranslatorImportFlags ImportFlags
        {
            get
            {
                return mFlags;
            }
            set
            {
                mFlags = value;
            }
        }

        public IDocument Target
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        public override TranslatorOperation Operation
        {
            get
            {
                return TranslatorOperation.Import;
            }
        }
        public PathedObject TargetComponentNode
        {
            get { return mTargetComponentNode; }
            set { mTargetComponentNode = value; }
        }
    }

    /// <summary>
    /// Reply to an import. The singular Document and ComponentInstance and the Documents and
    /// ComponentInstances lists are separate fields, so changing one later does not update the
    /// other.
    /// </summary>
    public class TranslatorImportResults : TranslatorResults
    {
        private IDocument mDocument = null;
        private List<IDocument> mDocumentList = null;
        private IComponentInstance mComponentInstance = null;
        private List<IComponentInstance> mInstanceList = null;

        public TranslatorImportResults(bool succeeded)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
            mInstanceList = new List<IComponentInstance>();
        }

        /// <summary>
        /// Fills both views at once: the singular fields, and one-element lists holding the same
        /// instance and document.
        /// </summary>
        public TranslatorImportResults(bool succeeded, IComponentInstance componentInstance, IDocument document)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
            mInstanceList = new List<IComponentInstance>();

            mComponentInstance = componentInstance;
            mDocument = document;
            mDocumentList.Add(document);
            mInstanceList.Add(componentInstance);
        }

        /// <summary>
        /// Instance-only form: Document stays null and Documents stays empty, while
        /// ComponentInstances holds the one instance.
        /// </summary>
        public TranslatorImportResults(bool succeeded, IComponentInstance componentInstance)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
            mInstanceList = new List<IComponentInstance>();

            mComponentInstance = componentInstance;
            mInstanceList.Add(componentInstance);
        }



        public IDocument Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        public IComponentInstance ComponentInstance
        {
            get { return mComponentInstance; }
            set { mComponentInstance = value; }
        }

        public List<IDocument> Documents
        {
            get { return mDocumentList; }
            set { mDocumentList = value; }
        }

        public List<IComponentInstance> ComponentInstances
        {
            get { return mInstanceList; }
            set { mInstanceList = value; }
        }

    }

    #endregion

    #region Translator Save Options and Results

    /// <summary>
    /// Save request for Document, with SaveFlags defaulting to None; the matching reply carries
    /// only Succeeded.
    /// </summary>
    public class TranslatorSaveOptions : TranslatorOptions
    {
        private TranslatorSaveFlags mFlags = TranslatorSaveFlags.None;
        private IDocument mDocument = null;

        public TranslatorSaveFlags SaveFlags
        {
            get
            {
                return mFlags;
            }
            set
            {
                mFlags = value;
            }
        }

        public IDocument Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        public override TranslatorOperation Operation
        {
            get
            {
                return TranslatorOperation.Save;
            }
        }
    }

    public class TranslatorSaveResults : TranslatorResults
    {
        public TranslatorSaveResults(bool succeeded)
            : base(succeeded)
        {
        }
    }
    #endregion

    #region Translator Export Options and Results

    /// <summary>
    /// Export request, shaped like the save request: a document plus ExportFlags defaulting to
    /// None, answered by a results object that carries only Succeeded.
    /// </summary>
    public class TranslatorExportOptions : TranslatorOptions
    {
        private TranslatorExportFlags mFlags = TranslatorExportFlags.None;
        private IDocument mDocument = null;

        public TranslatorExportFlags ExportFlags
        {
            get
            {
                return mFlags;
            }
            set
            {
                mFlags = value;
            }
        }

        public IDocument Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        public override TranslatorOperation Operation
        {
            get
            {
                return TranslatorOperation.Export;
            }
        }
    }

    public class TranslatorExportResults : TranslatorResults
    {
        public TranslatorExportResults(bool succeeded)
            : base(succeeded)
        {
        }
    }

    #endregion

    /// <summary>
    /// Update request for Document. The three LOD and design-view strings start as null.
    /// </summary>
    public class TranslatorUpdateOptions : TranslatorOptions
    {
        private IDocument mDocument = null;
        private string mLastSavedLOD = null;
        private string mLastSavedDesignView = null;
        private string mLastImportedLOD = null;

        public IDocument Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        public string LastSavedLOD
        {
            get { return mLastSavedLOD; }
            set { mLastSavedLOD = value; }
        }

        public string LastImportedLOD
        {
            get { return mLastImportedLOD; }
            set { mLastImportedLOD = value; }
        }

        public string LastSavedDesignView
        {
            get { return mLastSavedDesignView; }
            set { mLastSavedDesignView = value; }
        }

        public bool UseLastSavedInfo
        {
            get
            {
                // True only when both LastSavedLOD and LastSavedDesignView are set;
                // LastImportedLOD plays no part. Empty strings count as set, since only null is
                // tested.
                if (mLastSavedLOD != null && mLastSavedDesignView != null)
                {
                    return true;
                }

                return false;
            }
        }

        public override TranslatorOperation Operation
        {
            get
            {
                return TranslatorOperation.Update;
            }
        }
    }

    /// <summary>
    /// Reply to an update, grouping instance paths by how the update affected them. The lists are
    /// created empty in the constructor and are read by GetInstanceUpdateState and the Is...
    /// helpers.
    /// </summary>
    public class TranslatorUpdateResults : TranslatorResults
    {
        /// <summary>
        /// This enum specifys the change state of a component instance after a file update
        /// </summary>
        [Flags]
        public enum UpdateState : short
        {
            None = 0,               ///<the instance did not change
            Removed = 0x01,         ///<the instance has been removed from the update document
            Changed = 0x02,         ///<the instance has been changed in the update document
            Added = 0x04,           ///<the instance has been added to the update document
            Deleted = 0x08,    ///<the instance has been deleted from the document
            /// <summary>
            /// The last four names are aliases sharing the values above: NoChange equals None,
            /// HasChange equals Changed, Gone equals Removed and DanglingReference equals Deleted.
            /// </summary>
            NoChange = None,
            HasChange = Changed,
            Gone = Removed,
            DanglingReference = Deleted,
        }

        /// <summary>
        /// Every list here is created in the constructor. The setters below may swap in other
        /// lists, but the lookup methods call Contains on them, so they expect non-null lists.
        /// </summary>
        private List<IDocument> mDocumentList = null;
        private List<PathedStorageObject> mAddedInstanceList = null;
        private List<PathedStorageObject> mRemovedInstanceList = null; // shows instances, that were removed from the update file
        private List<PathedStorageObject> mChangedInstanceList = null;
        private List<PathedStorageObject> mDeletedBodiesList = null; // shows bodies that were deleted from the update file
        private List<PathedStorageObject> mCDChangedInstanceList = null;

        private List<IComponentInstance> mDeletedInstanceList = null; // instance, that were removed from the design - through update or user prompt
        /// <summary>
        /// These are plain flags; none of the lookup methods below read them.
        /// </summary>
        private bool mbReplaceFromDifferentFile = false;
        private bool mbUpdateingFromDifferentFile = false;

        public TranslatorUpdateResults(bool succeeded)
            : base(succeeded)
        {
            mDocumentList = new List<IDocument>();
            mAddedInstanceList = new List<PathedStorageObject>();
            mRemovedInstanceList = new List<PathedStorageObject>();
            mChangedInstanceList = new List<PathedStorageObject>();
            mDeletedInstanceList = new List<IComponentInstance>();
            mDeletedBodiesList = new List<PathedStorageObject>();
            mCDChangedInstanceList = new List<PathedStorageObject>();
        }

        public List<IDocument> Documents
        {
            get { return mDocumentList; }
            set { mDocumentList = value; }
        }

        public List<PathedStorageObject> AddedInstances
        {
            get { return mAddedInstanceList; }
            set { mAddedInstanceList = value; }
        }

        public List<PathedStorageObject> RemovedInstances
        {
            get { return mRemovedInstanceList; }
            set { mRemovedInstanceList = value; }
        }

        public List<PathedStorageObject> ChangedInstances
        {
            get { return mChangedInstanceList; }
            set { mChangedInstanceList = value; }
        }

        public List<IComponentInstance> DeletedInstances
        {
            get { return mDeletedInstanceList; }
            set { mDeletedInstanceList = value; }
        }

        public List<PathedStorageObject> RemovedBodies
        {
            get { return mDeletedBodiesList; }
            set { mDeletedBodiesList = value; }
        }

        public List<PathedStorageObject> CDChangedInstances
        {
            get { return mCDChangedInstanceList; }
            set { mCDChangedInstanceList = value; }
        }

        /// <summary>
        /// Returns one state, never a combination of flags, by checking the lists in a fixed order:
        /// changed, then added, then removed. A path present in several lists takes the first
        /// match, so a path in both ChangedInstances and RemovedInstances reports Changed.
        /// Membership uses List.Contains, so it depends on how PathedStorageObject defines Equals.
        /// </summary>
        public UpdateState GetInstanceUpdateState(PathedStorageObject instancePath)
        {
            if (null == instancePath)
            {
                // A null path is treated like an unknown one and reports None instead of throwing.
                return UpdateState.None; // shouldn't happen
            }

            if (mChangedInstanceList.Contains(instancePath))
            {
                // this instance was changed in the update document
                return UpdateState.Changed;
            }

            if (mAddedInstanceList.Contains(instancePath))
            {
                return UpdateState.Added;
            }

            if (mRemovedInstanceList.Contains(instancePath))
            {
                // A removed path reports Deleted only when its Object is an IComponentInstance
                // that is also listed in DeletedInstances. Otherwise, including when Object is not
                // an instance, it reports Removed.
                IComponentInstance iRemovedInstance = instancePath.Object as IComponentInstance;
                if (iRemovedInstance != null &&
                    mDeletedInstanceList.Contains(iRemovedInstance))
                {
                    return UpdateState.Deleted;
                }
                else
                {
                    return UpdateState.Removed;
                }
            }

            // Paths in none of the three lists, including paths found only in CDChangedInstances
            // or RemovedBodies, report None.
            return UpdateState.None;
        }

        /// <summary>
        /// This check is separate from GetInstanceUpdateState, which never consults
        /// CDChangedInstances.
        /// </summary>
        public bool IsCDChangedInstance(PathedStorageObject instancePath)
        {
            return mCDChangedInstanceList.Contains(instancePath);
        }

        public bool IsDeletedInstance(IComponentInstance iInstance)
        {
            // A null instance returns false without searching the list.
            if (iInstance != null && mDeletedInstanceList.Contains(iInstance))
            {
                return true;
            }

            return false;
        }

        public bool ReplaceFromDifferentFile
        {
            get
            {
                return mbReplaceFromDifferentFile;
            }
            set
            {
                mbReplaceFromDifferentFile = value;
            }
        }

        public bool UpdatingFromDifferentFile
        {
            get
            {
                return mbUpdateingFromDifferentFile;
            }
            set
            {
                mbUpdateingFromDifferentFile = value;
            }
        }
    }

    public class CustomTranslationArguments
    {
    }
}
