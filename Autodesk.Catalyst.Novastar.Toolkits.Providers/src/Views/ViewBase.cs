/*
 * Holds the drawing style shared by view objects (colour, line width, line scale and line type)
 * and persists it after the identified-storage base data. Save writes all four style fields. Load
 * restores them only for stored version 0.
 */
using Autodesk.Catalyst.Components.Interfaces.Providers;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

using DrawingColor = System.Drawing.Color;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class ViewBase : StorageObjectIdentified
    {
        protected DrawingColor mColor;
        protected double mLineWidth;
        /// <summary>
        /// The defaults of 1.0 and "Continuous" apply in both constructors, because field
        /// initializers run before either body. Only a version 0 load overwrites them.
        /// </summary>
        protected double mLineScale = 1.0;
        protected string mLineType = "Continuous";

        public ViewBase(IStorageProvider provider, DrawingColor color, double lineWidth)
            : base(provider)
        {
            mColor = color;
            mLineWidth = lineWidth;
        }

        /// <summary>
        /// Used when the object is rebuilt from storage. Colour and width stay at their default
        /// values until Load runs.
        /// </summary>
        public ViewBase(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // do nothing
        }

        public DrawingColor Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        /// <summary>
        /// Exposes the field that is saved and loaded under the key "LineWidth", so renaming either
        /// the property or the field must keep that key unchanged.
        /// </summary>
        public double LineWeight
        {
            get { return mLineWidth; }
            set { mLineWidth = value; }
        }

        public double LineScale
        {
            get { return mLineScale; }
            set { mLineScale = value; }
        }

        public string LineType
        {
            get { return mLineType; }
            set { mLineType = value; }
        }

        /// <summary>
        /// Saving
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            // Base data goes under the "StorageObject" section, matching the name Load pushes
            // before calling base.Load.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveColor("Color", mColor);
            context.CurrentStream.SaveDouble("LineWidth", mLineWidth);
            context.CurrentStream.SaveDouble("LineScale", mLineScale);
            context.CurrentStream.SaveString("LineType", mLineType);
        }

        /// <summary>
        /// load
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            // An unknown version skips everything, including the base data, so the object keeps
            // its constructor defaults.
            switch (version)
            {
                case 0:
                {
                    // load data
                    context.CurrentStream.PushBase("StorageObject");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadColor("Color", out mColor);
                    context.CurrentStream.LoadDouble("LineWidth", out mLineWidth);
                    context.CurrentStream.LoadDouble("LineScale", out mLineScale);
                    context.CurrentStream.LoadString("LineType", out mLineType);
                }
                    break;

                default:
                    break;
            }
        }
    }
}
