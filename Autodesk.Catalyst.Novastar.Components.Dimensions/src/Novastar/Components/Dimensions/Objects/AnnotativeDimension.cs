using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// A dimension of the model drawn on its own plane: a text that shows the measured value and
    /// the lines that point at what is measured. Its look comes from a dimension style; each
    /// property set on the dimension itself is marked overridden and no longer follows the style.
    /// </summary>
    public abstract class AnnotativeDimension : Dimension, IStyleOwner
    {
        #region Property names (keys of the overridden properties)
        public const string RTFStringProperty = "RTFString";
        public const string LineColorProperty = "LineColor";
        public const string ArrowheadStyleProperty = "ArrowheadStyle";
        public const string ArrowheadColorProperty = "ArrowheadColor";
        public const string LinearUnitTypeProperty = "LinearUnitType";
        public const string AngleUnitTypeProperty = "AngleUnitType";
        public const string UnitDisplayedProperty = "UnitDisplayed";
        public const string UnitPrecisionProperty = "UnitPrecision";
        public const string KeepOnTopProperty = "KeepOnTop";
        public const string LineThicknessProperty = "LineThickness";
        public const string HaloProperty = Annotation.HaloProperty;
        public const string HaloGapProperty = "HaloGap";
        #endregion

        #region Fields
        private string mDisplayName = string.Empty;
        private DimensionProperties mDimensionProperties;
        private DimensionPlane mDimensionPlane;
        private TextBlock mTextBlock;
        private bool mTextUserOverrided;
        private bool mTextUpdating;
        private IStyleHandle mStyleHandle;
        private Dictionary<string, bool> mOverriddenProperties = new Dictionary<string, bool>();
        #endregion

        #region Construction
        protected AnnotativeDimension(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected AnnotativeDimension(ComponentDefinition componentDefinition, BoundedPlane boundedPlane, Point3d textPosition, bool isTransient = false)
            : base(componentDefinition, isTransient)
        {
            mDimensionPlane = new DimensionPlane(_StorageProvider, boundedPlane);
            mTextBlock = new TextBlock(_StorageProvider, string.Empty);
            AttachStyleHandle(Document.GetDefaultStyleHandle(GetType()));
            mDimensionProperties = new DimensionProperties(this, textPosition);
        }

        /// <summary>
        /// A copy of source with the same plane, text state, style and property values; the
        /// derived class copies its own geometry.
        /// </summary>
        protected AnnotativeDimension(AnnotativeDimension source, bool isTransient)
            : base(source.ComponentDefinition, isTransient)
        {
            mDisplayName = source.DisplayName;
            mDimensionPlane = new DimensionPlane(_StorageProvider, source.DimensionPlane.Location);
            mTextBlock = new TextBlock(_StorageProvider, string.Empty);
            mTextUserOverrided = source.TextUserOverrided;
            mOverriddenProperties = new Dictionary<string, bool>(source.mOverriddenProperties);
            AttachStyleHandle(source.GetStyleHandle());
            mDimensionProperties = new DimensionProperties(this, source.DimensionProperties.TextPosition);
            CopyPropertyValues(source.DimensionProperties);
        }

        /// <summary>
        /// Only the values that the source holds on its own are copied: the others come from the
        /// same style. Without a style every value is the dimension's own.
        /// </summary>
        private void CopyPropertyValues(DimensionProperties source)
        {
            bool all = mStyleHandle == null;
            if (all || IsNonTraitPropertyOverridden(LineColorProperty)) mDimensionProperties.DimensionLineColor = source.DimensionLineColor;
            if (all || IsNonTraitPropertyOverridden(ArrowheadStyleProperty)) mDimensionProperties.ArrowHeadStyle = source.ArrowHeadStyle;
            if (all || IsNonTraitPropertyOverridden(ArrowheadColorProperty)) mDimensionProperties.ArrowHeadColor = source.ArrowHeadColor;
            if (all || IsNonTraitPropertyOverridden(LinearUnitTypeProperty) || IsNonTraitPropertyOverridden(AngleUnitTypeProperty)) mDimensionProperties.UnitType = source.UnitType;
            if (all || IsNonTraitPropertyOverridden(UnitDisplayedProperty)) mDimensionProperties.UnitDisplayed = source.UnitDisplayed;
            if (all || IsNonTraitPropertyOverridden(UnitPrecisionProperty)) mDimensionProperties.UnitPrecision = source.UnitPrecision;
            if (all || IsNonTraitPropertyOverridden(KeepOnTopProperty)) mDimensionProperties.KeepOnTop = source.KeepOnTop;
            if (all || IsNonTraitPropertyOverridden(LineThicknessProperty)) mDimensionProperties.LineThickness = source.LineThickness;
            if (all || IsNonTraitPropertyOverridden(HaloProperty)) mDimensionProperties.Halo = source.Halo;
            if (all || IsNonTraitPropertyOverridden(HaloGapProperty)) mDimensionProperties.HaloGap = source.HaloGap;
        }
        #endregion

        #region Properties
        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value ?? string.Empty; }
        }

        public override string Name
        {
            get { return mDisplayName; }
        }

        public DimensionProperties DimensionProperties
        {
            get { return mDimensionProperties; }
        }

        public DimensionPlane DimensionPlane
        {
            get { return mDimensionPlane; }
        }

        /// <summary>
        /// The text of the dimension as it is drawn and edited.
        /// </summary>
        public TextBlock TextBlock
        {
            get { return mTextBlock; }
        }

        public abstract DimensionLine DimensionLine { get; }

        /// <summary>
        /// True when the user typed the text: it then no longer shows the measured value.
        /// </summary>
        public bool TextUserOverrided
        {
            get { return mTextUserOverrided; }
            set { mTextUserOverrided = value; }
        }

        /// <summary>
        /// True while UpdateText writes the measured text, which is not an override by the user.
        /// </summary>
        public bool TextUpdating
        {
            get { return mTextUpdating; }
        }

        /// <summary>
        /// The kind of value measured; it picks the unit the text is shown in.
        /// </summary>
        public virtual UnitType UnitType
        {
            get { return UnitType.Length; }
        }

        public override Point3d ScreenPositioningPoint
        {
            get { return mDimensionProperties != null ? mDimensionProperties.TextPosition : Point3d.kOrigin; }
        }
        #endregion

        #region Text and graphics
        /// <summary>
        /// The plain text of the dimension: the value in the unit and precision given, or the
        /// user's text.
        /// </summary>
        public abstract string GenerateContent(byte precisionValue, byte unitValue);

        /// <summary>
        /// The RTF text of the dimension: its content in the formatting of the current text.
        /// </summary>
        public string GenerateText(byte precisionValue, byte unitValue)
        {
            return RTFConvertor.ApplyText(mDimensionProperties.TextRTFString, GenerateContent(precisionValue, unitValue));
        }

        /// <summary>
        /// Writes the measured value into the text (the user's text stays as it is).
        /// </summary>
        public void UpdateText()
        {
            if (mDimensionProperties == null)
                return;
            mTextUpdating = true;
            try
            {
                mDimensionProperties.TextRTFString = GenerateText(mDimensionProperties.UnitPrecision, mDimensionProperties.UnitType);
            }
            finally
            {
                mTextUpdating = false;
            }
        }

        public abstract void UpdateArrowHeadStyle();

        public abstract void UpdateArrowHeadSize();

        public abstract AnnotativeDimension NewInstance(bool isTransient = true);

        /// <summary>
        /// Measures the text again so that the gap the text leaves in the lines fits it.
        /// </summary>
        public virtual bool UpdateTextGap()
        {
            if (mTextBlock == null || mDimensionProperties == null)
                return false;
            mDimensionProperties.UpdateRTFText(mDimensionProperties.TextRTFString);
            return true;
        }

        public void Update()
        {
            UpdateGraphics(UpdateFlags.Geometry);
        }

        public void Update(UpdateFlags flags)
        {
            UpdateGraphics(flags);
        }

        protected void UpdateGraphics(UpdateFlags flags)
        {
            if (GraphicsCache == null || GraphicsFactory == null)
                return;
            var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, flags));
        }
        #endregion

        #region Style
        public IStyleHandle GetStyleHandle()
        {
            return mStyleHandle;
        }

        public void SetStyleHandle(IStyleHandle styleHandle)
        {
            AttachStyleHandle(styleHandle);
            StyleUpdated();
        }

        public bool HasOverride()
        {
            return mOverriddenProperties.Values.Any(overridden => overridden);
        }

        public Dictionary<string, bool> OverriddenProperties
        {
            get { return mOverriddenProperties; }
            set { mOverriddenProperties = value ?? new Dictionary<string, bool>(); }
        }

        /// <summary>
        /// The style changed: the arrowheads, the text and the graphics take its values again.
        /// </summary>
        public void StyleUpdated()
        {
            UpdateArrowHeadStyle();
            UpdateArrowHeadSize();
            UpdateText();
            Update();
        }

        /// <summary>
        /// A copy of the dimension's style with the dimension's own values (its overrides) in it.
        /// </summary>
        public virtual Style GenerateFlattenedStyle()
        {
            DimensionStyle source = mStyleHandle == null ? null : mStyleHandle.Style as DimensionStyle;
            IStyleAssetProvider assetProvider = Document as IStyleAssetProvider;
            if (source == null || assetProvider == null)
                return null;
            DimensionStyle style = (DimensionStyle)source.Clone(assetProvider.GetActiveStyleAsset());
            DimensionProperties properties = mDimensionProperties;
            style.TextRTFString = properties.TextRTFString;
            style.DimensionLineColor = properties.DimensionLineColor;
            style.ArrowHeadStyle = properties.ArrowHeadStyle;
            style.ArrowHeadColor = properties.ArrowHeadColor;
            if (UnitType == Autodesk.Catalyst.Components.Framework.Objects.UnitType.Angle)
                style.AngleUnitType = properties.UnitType;
            else
                style.LinearUnitType = properties.UnitType;
            style.UnitDisplayed = properties.UnitDisplayed;
            style.UnitPrecision = properties.UnitPrecision;
            style.KeepOnTop = properties.KeepOnTop;
            style.LineThickness = properties.LineThickness;
            style.Halo = properties.Halo;
            style.HaloGap = properties.HaloGap;
            style.UpdateDescription();
            return style;
        }

        public bool IsNonTraitPropertyOverridden(string propertyName)
        {
            bool overridden;
            return mOverriddenProperties.TryGetValue(propertyName, out overridden) && overridden;
        }

        public void SetNonTraitPropertyOverridden(string propertyName, bool overridden)
        {
            mOverriddenProperties[propertyName] = overridden;
        }

        private void AttachStyleHandle(IStyleHandle styleHandle)
        {
            if (mStyleHandle != null)
                mStyleHandle.RemoveUser(this);
            mStyleHandle = styleHandle;
            if (mStyleHandle != null)
                mStyleHandle.AddUser(this);
        }
        #endregion

        #region Storage
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            if (mStyleHandle != null)
                mStyleHandle.RemoveUser(this);
            mDimensionProperties._StorageChangeState(StorageObjectStates.Deleted);
            mDimensionPlane._StorageChangeState(StorageObjectStates.Deleted);
            mTextBlock._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            mTextBlock._StorageChangeState(StorageObjectStates.Normal);
            mDimensionPlane._StorageChangeState(StorageObjectStates.Normal);
            mDimensionProperties._StorageChangeState(StorageObjectStates.Normal);
            if (mStyleHandle != null)
                mStyleHandle.AddUser(this);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Dimension");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("DisplayName", mDisplayName);
            context.CurrentStream.SaveStorageObject("DimensionProperties", mDimensionProperties);
            context.CurrentStream.SaveStorageObject("DimensionPlane", mDimensionPlane);
            context.CurrentStream.SaveStorageObject("TextBlock", mTextBlock);
            context.CurrentStream.SaveBoolean("TextUserOverrided", mTextUserOverrided);
            context.CurrentStream.SaveStorageObject("StyleHandle", mStyleHandle as StorageObject);
            context.CurrentStream.SaveDictionary("OverriddenProperties", mOverriddenProperties);
        }

        /// <summary>
        /// Each version reads what the ones before it wrote and adds its own fields: the user's
        /// text from TextOverrided, the style from SupportStyle. Files written before
        /// RemoveWildDimension may hold dimensions that no collection owns, which a migrator
        /// removes.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            var version = (Globals.RegisteredTypeVersions.AnnotativeDimension)context.CurrentObject.StorageObjectVersion;

            context.CurrentStream.PushBase("Dimension");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadString("DisplayName", out mDisplayName);
            context.CurrentStream.LoadStorageObject("DimensionProperties", out mDimensionProperties);
            context.CurrentStream.LoadStorageObject("DimensionPlane", out mDimensionPlane);
            context.CurrentStream.LoadStorageObject("TextBlock", out mTextBlock);
            if (version >= Globals.RegisteredTypeVersions.AnnotativeDimension.TextOverrided)
                context.CurrentStream.LoadBoolean("TextUserOverrided", out mTextUserOverrided);
            if (version < Globals.RegisteredTypeVersions.AnnotativeDimension.RemoveWildDimension)
                context.RequiresMigration(RemoveWildAnnotativeDimensionMigrator.Instance);
            if (version >= Globals.RegisteredTypeVersions.AnnotativeDimension.SupportStyle)
            {
                StorageObject styleHandle;
                context.CurrentStream.LoadStorageObject("StyleHandle", out styleHandle);
                mStyleHandle = styleHandle as IStyleHandle;
                context.CurrentStream.LoadDictionary("OverriddenProperties", out mOverriddenProperties);
            }
            if (mOverriddenProperties == null)
                mOverriddenProperties = new Dictionary<string, bool>();
            if (mStyleHandle != null)
                mStyleHandle.AddUser(this);
        }
        #endregion
    }
}
