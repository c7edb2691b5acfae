namespace Autodesk.Catalyst.Components.Model.Settings
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using SettingNames = Autodesk.Catalyst.Components.Interfaces.Names.Settings;

    /// <summary>
    /// The rendering style settings of a document: the style last set on its instances, kept with
    /// the document.
    /// </summary>
    public class RenderingStyleSettings : DocumentSettings
    {
        private StorageObjectHandle<RenderingStyleHandle> mLatestSetStyle;

        public RenderingStyleSettings(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public RenderingStyleSettings(Document document)
            : base(document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return SettingNames.RenderingSettings.UniqueIdentifier; }
        }

        /// <summary>
        /// The style last set from the rendering styles.
        /// </summary>
        public RenderingStyleHandle LatestSetStyle
        {
            get { return mLatestSetStyle; }
            set
            {
                mLatestSetStyle = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Marks the settings changed, so that the document saves them again.
        /// </summary>
        public void SetDirty()
        {
            _StorageChangeState(StorageObjectStates.Dirty);
        }

        /// <summary>
        /// The rendering style settings of the document, made and added to its settings the first
        /// time they are asked for.
        /// </summary>
        public static RenderingStyleSettings GetFor(Document document)
        {
            if (document == null)
                return null;
            RenderingStyleSettings settings = document.Settings[SettingNames.RenderingSettings.UniqueIdentifier] as RenderingStyleSettings;
            if (settings == null)
            {
                settings = new RenderingStyleSettings(document);
                document.Settings.Add(settings);
            }
            return settings;
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Settings");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("LatestSetStyle", mLatestSetStyle);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Settings");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("LatestSetStyle", out mLatestSetStyle);
        }
    }
}
