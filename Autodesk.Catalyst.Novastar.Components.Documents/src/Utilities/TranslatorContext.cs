using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using DocumentsResources = Autodesk.Catalyst.Novastar.Components.Documents.Properties.Resources;
using DocumentsGlobals = Autodesk.Catalyst.Novastar.Components.Documents.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Utilities
{
    /// <summary>
    /// What an import translator reads a file into, and how far it has come. The file becomes a
    /// new illustration document (the embedded document), shown when the file is opened visibly;
    /// opened hidden into the active illustration (an insert), it becomes that illustration's
    /// asset, whose model the insert then places. The file's objects are built under a stack of
    /// component instances that starts at the top instance of the embedded document's model, and
    /// each is mapped to what was made of it, so that it is made once.
    /// </summary>
    public class TranslatorContext : IDisposable
    {
        private Application mApplication;
        private TranslatorOpenOptions mOpenOptions;
        private TranslatorOpenResults mOpenResults;
        private IllustrationDocument mTargetDocument;
        private IllustrationDocument mEmbedDoc;
        private Stack<ComponentInstance> mComponentInstances = new Stack<ComponentInstance>();
        private Dictionary<object, object> mCatalystEntities = new Dictionary<object, object>();
        private Dictionary<string, ResourceImage> mImages = new Dictionary<string, ResourceImage>(StringComparer.OrdinalIgnoreCase);
        private Stack<int> mStepLengths = new Stack<int>();
        private int mProgress;

        public TranslatorContext(Application application, TranslatorOpenOptions openOptions, TranslatorOpenResults results)
        {
            mApplication = application;
            mOpenOptions = openOptions;
            mOpenResults = results;
            // The illustration an insert goes into is the one active when the translator starts.
            mTargetDocument = (application != null) ? application.ActiveDocument as IllustrationDocument : null;
        }

        #region Progress

        /// <summary>
        /// Starts a share of the current step: each step taken under it advances the progress by
        /// the share's length. The first share is the whole budget shown on the progress bar.
        /// </summary>
        public void PushStepLength(int length)
        {
            if (mStepLengths.Count == 0)
            {
                mProgress = 0;
                if (mApplication != null)
                {
                    mApplication.ControlManager.ProgressBar.Count = Math.Max(length, 1);
                    mApplication.ControlManager.ProgressBar.Current = 0;
                }
            }
            mStepLengths.Push(length);
        }

        public void PopStepLength()
        {
            mStepLengths.Pop();
        }

        public int GetCurrentStepLength()
        {
            return (mStepLengths.Count > 0) ? mStepLengths.Peek() : 0;
        }

        public void TakeOneStep()
        {
            mProgress += GetCurrentStepLength();
            if (mApplication != null)
            {
                mApplication.ControlManager.ProgressBar.Current = Math.Min(mProgress, mApplication.ControlManager.ProgressBar.Count);
            }
        }

        #endregion

        public void ReportNoGeometryError()
        {
            OutcomeManager.Instance.AddOutcome(new Outcome(string.Format(DocumentsResources.NoGeometryErrorText, Path.GetFileName(mOpenOptions.FileName)), OutcomeSeverity.Error));
        }

        #region Translation

        /// <summary>
        /// The document the file is read into, made on first use and named after the file.
        /// </summary>
        public IllustrationDocument GetEmbedDoc()
        {
            if (mEmbedDoc == null)
            {
                mEmbedDoc = (IllustrationDocument)mApplication.Documents.Add(DocumentsGlobals.RegisteredTypes.IllustrationDocument, mOpenOptions.OpenVisibly);
                mEmbedDoc.DisplayName = Path.GetFileNameWithoutExtension(mOpenOptions.FileName);
                mOpenResults.Documents.Add(mEmbedDoc);
            }
            return mEmbedDoc;
        }

        /// <summary>
        /// Begins the translation under the top instance of the document's model: the file's
        /// objects go into the model's definition, named after the file, which an insert places
        /// under the illustration's model (its parts one level below, as its parts list and update
        /// paths read them).
        /// </summary>
        public void BeginTranslation()
        {
            IllustrationDocument document = GetEmbedDoc();
            document.BeginTranslation(mOpenOptions);
            ComponentInstance top = document.ActiveComponentInstance;
            top.Child.Name = document.DisplayName;
            mComponentInstances.Clear();
            mComponentInstances.Push(top);
        }

        /// <summary>
        /// Ends the translation; a file read hidden into an illustration becomes its asset.
        /// </summary>
        public void EndTranslation()
        {
            IllustrationDocument document = GetEmbedDoc();
            document.EndTranslation();
            if (!mOpenOptions.OpenVisibly && mTargetDocument != null && mTargetDocument != document)
            {
                mTargetDocument.PopulateAssetData(document);
            }
        }

        #endregion

        #region Component instances

        public ComponentInstance GetCurrentComponentInstance()
        {
            return (mComponentInstances.Count > 0) ? mComponentInstances.Peek() : null;
        }

        /// <summary>
        /// The definition the file's objects are added to: that of the current instance.
        /// </summary>
        public ComponentDefinition GetCurrentComponentDefinition()
        {
            ComponentInstance instance = GetCurrentComponentInstance();
            return (instance != null) ? instance.Child : null;
        }

        public void PushComponentInstace(ComponentInstance instance)
        {
            mComponentInstances.Push(instance);
        }

        public void PopComponentInstance()
        {
            mComponentInstances.Pop();
        }

        #endregion

        #region Entities

        public void CacheCatalystEntity(object key, object entity)
        {
            mCatalystEntities[key] = entity;
        }

        /// <summary>
        /// What was made of the file's object; null when nothing was.
        /// </summary>
        public object QueryCatalystEntity(object key)
        {
            object entity;
            return (key != null && mCatalystEntities.TryGetValue(key, out entity)) ? entity : null;
        }

        /// <summary>
        /// The image of the file as a resource of the embedded document, made once per file.
        /// Faces and instances share the images; the flag only tells which asks.
        /// </summary>
        public ResourceImage ObtainImage(string fileName, bool instanceTexture)
        {
            ResourceImage image;
            if (!mImages.TryGetValue(fileName, out image))
            {
                image = GetEmbedDoc().Resources.AddImage(fileName);
                mImages[fileName] = image;
            }
            return image;
        }

        #endregion

        public virtual void Dispose()
        {
            mCatalystEntities.Clear();
            mImages.Clear();
            mComponentInstances.Clear();
        }
    }
}
