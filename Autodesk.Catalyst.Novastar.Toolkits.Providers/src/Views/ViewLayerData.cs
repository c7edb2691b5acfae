/*
 * Adds layer attributes to ViewBase: a name fixed at construction, a description, visibility,
 * opacity and a usage flag, while color, line width and line type go to the base class. Save
 * writes the base data inside a nested "ViewBase" scope, followed by the name, description,
 * visibility and opacity; the usage flag is never saved. Load reads version 0 without opacity and
 * version 1 with it.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Display;


namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class ViewLayerData : ViewBase
    {
        protected string mName;
        protected string mDescription;
        protected bool mVisible;
        /// <summary>
        /// The public field and the IsUsed property reach the same flag. The flag is not saved, so
        /// it is false after Load.
        /// </summary>
        public bool mIsUsed;
        /// <summary>
        /// The initializer also runs for the activation-context constructor, so data loaded as
        /// version 0, which has no opacity, keeps 1.0.
        /// </summary>
        protected float mOpacity = 1.0f;

        public ViewLayerData(IStorageProvider provider, string name, string description, System.Drawing.Color color, double lineWidth, string lineType, bool visible, float opacity)
            : base(provider, color, lineWidth)
        {
            mName = name;
            mVisible = visible;
            mDescription = description;
            // mLineType is declared in the base class, and the constructor stores the line type
            // there.
            mLineType = lineType;
            mOpacity = opacity;
        }

        public ViewLayerData(IRegisteredTypeActivationContext context)
            : base(context)
        { }

        /// <summary>
        /// There is no setter; only the constructor and Load assign the name.
        /// </summary>
        public string Name
        { get { return mName; } }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public bool IsUsed
        {
            get { return mIsUsed; }
            set { mIsUsed = value; }
        }

        public float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        /// <summary>Saves the instance to the specified context.</summary>
        /// <param name="context">Context in which the object is to be saved.</param>
        public override void Save(IStorageContext context)
        {
            // The scope name must match the one Load opens before calling base.Load.
            context.CurrentStream.PushBase("ViewBase");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveBoolean("Visible", mVisible);
            context.CurrentStream.SaveFloat("Opacity", mOpacity);
        }

        /// <summary>Loads the instance from the specified context.</summary>
        /// <param name="context">Context from which the object is to be loaded.</param>
        public override void Load(IStorageContext context)
        {
            // Version 1 adds Opacity after the fields that version 0 has. Any other version reads
            // nothing and leaves the fields at their defaults.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    context.CurrentStream.PushBase("ViewBase");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadString("Name", out mName);
                    context.CurrentStream.LoadString("Description", out mDescription);
                    context.CurrentStream.LoadBoolean("Visible", out mVisible);
                    break;
                case 1:
                    context.CurrentStream.PushBase("ViewBase");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadString("Name", out mName);
                    context.CurrentStream.LoadString("Description", out mDescription);
                    context.CurrentStream.LoadBoolean("Visible", out mVisible);
                    context.CurrentStream.LoadFloat("Opacity", out mOpacity);
                    break;
            }
        }
    }
}
