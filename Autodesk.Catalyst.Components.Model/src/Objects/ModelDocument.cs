using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A document that holds a 3D model: its sheets show the model through cameras, its component
    /// definitions and instances make up the assembly tree, and its table views list the parts.
    /// </summary>
    public class ModelDocument : Document, ITranslationSupport
    {
        #region Fields

        private StorageObjectHandle<TableViews> mTableViews;
        private StorageObjectHandle<ProteinMaterials> mProteinMaterials;
        private StorageObjectHandle<Resources> mResources;
        private readonly SelectionSet mSelectionSet;
        private readonly HighlightSet mHighlightSet;
        private bool mIsOpening;
        private bool mWorldOriginVisible = true;
        private TranslatorOptions mTranslatorOptions;
        private bool mUpdating;

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading, and by the document type when a new document is made.
        /// </summary>
        public ModelDocument(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mSelectionSet = new ModelSelectionSet(Application, this);
            mHighlightSet = new ModelHighlightSet(Application, this);
        }

        /// <summary>
        /// What the user selected in the document.
        /// </summary>
        public override SelectionSet SelectionSet
        {
            get { return mSelectionSet; }
        }

        /// <summary>
        /// What is highlighted in the document's windows.
        /// </summary>
        public override HighlightSet HighlightSet
        {
            get { return mHighlightSet; }
        }

        #endregion

        #region Sheets and windows

        /// <summary>
        /// The active sheet when it is a model sheet, else null.
        /// </summary>
        public ModelSheet ActiveModelSheet
        {
            get { return ActiveSheet as ModelSheet; }
        }

        /// <summary>
        /// The default window when it shows the model, else null.
        /// </summary>
        public ModelWindow DefaultModelWindow
        {
            get { return DefaultWindow as ModelWindow; }
        }

        /// <summary>
        /// The top instance of the active 3D sheet's model, the one the browser shows as the root.
        /// </summary>
        public ComponentInstance ActiveComponentInstance
        {
            get
            {
                ModelSheet3D sheet = ActiveModelSheet as ModelSheet3D;
                if (sheet == null || sheet.Model == null)
                    return null;
                return sheet.Model.ComponentInstance;
            }
        }

        /// <summary>
        /// The definition that holds the active 3D sheet's model.
        /// </summary>
        public ComponentDefinition GetTopLevelComponentDefinition()
        {
            ModelSheet3D sheet = ActiveModelSheet as ModelSheet3D;
            if (sheet == null || sheet.Model == null)
                return null;
            return sheet.Model.ComponentDefinition;
        }

        /// <summary>
        /// The sheet a new document shows its model on: a 3D sheet. Documents of a kind that shows
        /// more make their own kind.
        /// </summary>
        public virtual Sheet CreateSheet()
        {
            return new ModelSheet3D(this);
        }

        /// <summary>
        /// A new document gets one sheet, which becomes the active one.
        /// </summary>
        protected override void OnInitializeNew()
        {
            AddSheet(CreateSheet());
        }

        /// <summary>
        /// The model is shown in a model window.
        /// </summary>
        protected override Window CreateWindow(bool visible)
        {
            return new ModelWindow(Application, this, visible);
        }

        /// <summary>
        /// Makes a new, empty component definition of this document. Documents of a kind that
        /// keeps more with each definition make their own kind.
        /// </summary>
        public virtual ComponentDefinition CreateComponentDefinition()
        {
            return new ComponentDefinition(this);
        }

        #endregion

        #region Materials and resources

        public ProteinMaterials ProteinMaterials
        {
            get
            {
                if (mProteinMaterials == null || mProteinMaterials.Target == null)
                    mProteinMaterials = new ProteinMaterials(this);
                return mProteinMaterials;
            }
        }

        /// <summary>
        /// The images the document keeps, such as textures and canvases.
        /// </summary>
        public Resources Resources
        {
            get
            {
                if (mResources == null || mResources.Target == null)
                    mResources = new Resources(this);
                return mResources;
            }
        }

        /// <summary>
        /// A new instance placing the child definition in the parent, not yet added to the
        /// parent's instances.
        /// </summary>
        public ComponentInstance CreateComponentInstance(ComponentDefinition parent, ComponentDefinition child)
        {
            return new ComponentInstance(parent, child, Autodesk.Catalyst.Components.Core.Math.Matrix3d.Identity);
        }

        #endregion

        #region State

        /// <summary>
        /// True while the document is being opened from a file.
        /// </summary>
        public bool IsOpening
        {
            get { return mIsOpening; }
            set { mIsOpening = value; }
        }

        /// <summary>
        /// Shows or hides the marker of the world origin of every 3D sheet and returns whether it
        /// was shown before.
        /// </summary>
        public bool HideShowWorldOrigin(bool show)
        {
            bool wasShown = mWorldOriginVisible;
            mWorldOriginVisible = show;
            foreach (Sheet sheet in Sheets)
            {
                ModelSheet3D sheet3D = sheet as ModelSheet3D;
                if (sheet3D != null && sheet3D.ActiveGrid != null)
                {
                    sheet3D.ActiveGrid.Axis = show;
                }
            }
            return wasShown;
        }

        #endregion

        #region Table views

        /// <summary>
        /// The table views of the document, such as parts lists, in the order they were added.
        /// The collection is made on first use.
        /// </summary>
        public TableViews TableViews
        {
            get
            {
                if (mTableViews == null || mTableViews.Target == null)
                {
                    mTableViews = new TableViews(this);
                }
                return mTableViews;
            }
        }

        #endregion

        #region Overridable behaviour

        /// <summary>
        /// Marks an object whose source went missing. The plain model document highlights it.
        /// </summary>
        public virtual void HighlightSickObject(PathedObject pathedobj)
        {
            HighlightSet.Add(pathedobj);
        }

        public virtual void UnHighlightSickObject(PathedObject pathedobj)
        {
            HighlightSet.Remove(pathedobj);
        }

        /// <summary>
        /// The style new objects of the given type take. The plain model document has no styles.
        /// </summary>
        public virtual IStyleHandle GetDefaultStyleHandle(Type styleOwnertype)
        {
            return null;
        }

        /// <summary>
        /// The bodies that replace those of the instance at the given path. The plain model
        /// document keeps no overrides.
        /// </summary>
        public virtual Bodies GetBodyOverridesForPath(PathedObject absolutePath)
        {
            return null;
        }

        #endregion

        #region Storage

        /// <summary>
        /// Called before the document is read; the document is opening until OnPostLoad.
        /// </summary>
        protected virtual void OnPreLoad()
        {
            mIsOpening = true;
        }

        /// <summary>
        /// Called once the document has been read.
        /// </summary>
        protected virtual void OnPostLoad()
        {
            mIsOpening = false;
        }

        protected virtual void OnPreSave()
        {
        }

        protected virtual void OnPostSave()
        {
        }

        /// <summary>
        /// Called around a translation into the document, and around an update of it from its
        /// sources; kinds of documents set their trait systems up for it.
        /// </summary>
        protected virtual void OnBeginTranslation(TranslatorOptions translationOptions)
        {
        }

        #region ITranslationSupport

        public void BeginTranslation(TranslatorOptions translatorOptions)
        {
            mTranslatorOptions = translatorOptions;
            OnBeginTranslation(translatorOptions);
        }

        public bool Translating
        {
            get { return mTranslatorOptions != null; }
        }

        public void EndTranslation()
        {
            TranslatorOptions translatorOptions = mTranslatorOptions;
            mTranslatorOptions = null;
            OnEndTranslation(translatorOptions);
        }

        public void BeginUpdate()
        {
            mUpdating = true;
            OnBeginUpdate();
        }

        public bool Updating
        {
            get { return mUpdating; }
        }

        public void EndUpdate()
        {
            mUpdating = false;
            OnEndUpdate();
        }

        #endregion

        protected virtual void OnEndTranslation(TranslatorOptions translationOptions)
        {
        }

        protected virtual void OnBeginUpdate()
        {
        }

        protected virtual void OnEndUpdate()
        {
        }

        public override void Save(IStorageContext context)
        {
            OnPreSave();
            context.CurrentStream.PushBase("Document");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("TableViews", mTableViews);
            context.CurrentStream.SaveHandle("ProteinMaterials", mProteinMaterials);
            context.CurrentStream.SaveHandle("Resources", mResources);
            OnPostSave();
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            OnPreLoad();
            context.CurrentStream.PushBase("Document");
            base.Load(context);
            context.CurrentStream.PopBase();

            if (version == 0)
            {
                context.CurrentStream.LoadHandle("TableViews", out mTableViews);
                context.CurrentStream.LoadHandle("ProteinMaterials", out mProteinMaterials);
                context.CurrentStream.LoadHandle("Resources", out mResources);
            }
            OnPostLoad();
        }

        #endregion
    }

    /// <summary>
    /// The selection of a model document.
    /// </summary>
    public class ModelSelectionSet : SelectionSet
    {
        public ModelSelectionSet(Application application, Document document)
            : base(application, document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-SelectionSet-Model"; }
        }
    }

    /// <summary>
    /// The highlights of a model document.
    /// </summary>
    public class ModelHighlightSet : HighlightSet
    {
        public ModelHighlightSet(Application application, Document document)
            : base(application, document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-HighlightSet-Model"; }
        }
    }
}
