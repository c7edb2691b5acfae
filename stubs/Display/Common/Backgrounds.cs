// Stand-in for the renderer: the backgrounds a view is drawn over. They keep their colours, image
// and environment name; nothing is drawn.

using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class SolidBackground : StorageObject, ISolidBackground
    {
        public SolidBackground(IStorageProvider provider, Color color)
            : base(provider)
        {
            Color = color;
        }

        public SolidBackground(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Color Color { get; set; }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveColor("Color", Color);
        }

        public override void Load(IStorageContext context)
        {
            Color color;
            context.CurrentStream.LoadColor("Color", out color);
            Color = color;
        }

        public void Accept(IBackgroundVisitor visitor)
        {
            visitor.Visit(this);
        }

        public bool IsEqualTo(IBackground backGround)
        {
            ISolidBackground other = backGround as ISolidBackground;
            return other != null && other.Color.ToArgb() == Color.ToArgb();
        }
    }

    public class GradientBackground : StorageObject, IGradientBackground
    {
        public GradientBackground(IStorageProvider provider, Color colorTop, Color colorBottom)
            : base(provider)
        {
            ColorTop = colorTop;
            ColorBottom = colorBottom;
        }

        public GradientBackground(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Color ColorTop { get; set; }

        public Color ColorBottom { get; set; }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveColor("ColorTop", ColorTop);
            context.CurrentStream.SaveColor("ColorBottom", ColorBottom);
        }

        public override void Load(IStorageContext context)
        {
            Color top, bottom;
            context.CurrentStream.LoadColor("ColorTop", out top);
            context.CurrentStream.LoadColor("ColorBottom", out bottom);
            ColorTop = top;
            ColorBottom = bottom;
        }

        public void Accept(IBackgroundVisitor visitor)
        {
            visitor.Visit(this);
        }

        public bool IsEqualTo(IBackground backGround)
        {
            IGradientBackground other = backGround as IGradientBackground;
            return other != null && other.ColorTop.ToArgb() == ColorTop.ToArgb() && other.ColorBottom.ToArgb() == ColorBottom.ToArgb();
        }
    }

    public class ImageBackground : StorageObject, IImageBackground
    {
        private readonly Texture mImage;

        public ImageBackground(IStorageProvider provider, Texture image)
            : base(provider)
        {
            mImage = image;
        }

        public ITexture Image
        {
            get { return mImage; }
        }

        public void Accept(IBackgroundVisitor visitor)
        {
            visitor.Visit(this);
        }

        public bool IsEqualTo(IBackground backGround)
        {
            IImageBackground other = backGround as IImageBackground;
            return other != null && other.Image == Image;
        }
    }

    public class EnvironmentBackground : StorageObject, IEnvironmentBackground
    {
        private Texture mImage;

        public EnvironmentBackground(IStorageProvider provider, string environmentId, Texture image)
            : base(provider)
        {
            EnvironmentId = environmentId;
            mImage = image;
        }

        public EnvironmentBackground(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public string EnvironmentId { get; set; }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveString("EnvironmentId", EnvironmentId);
            context.CurrentStream.SaveStorageObject<Texture>("Image", mImage);
        }

        public override void Load(IStorageContext context)
        {
            string environmentId;
            context.CurrentStream.LoadString("EnvironmentId", out environmentId);
            context.CurrentStream.LoadStorageObject<Texture>("Image", out mImage);
            EnvironmentId = environmentId;
        }

        public ITexture Image
        {
            get { return mImage; }
        }

        public void Accept(IBackgroundVisitor visitor)
        {
            visitor.Visit(this);
        }

        public bool IsEqualTo(IBackground backGround)
        {
            IEnvironmentBackground other = backGround as IEnvironmentBackground;
            return other != null && other.EnvironmentId == EnvironmentId;
        }
    }
}
