using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    /// <summary>
    /// The group of a layer's entities that are drawn in styles of their own.
    /// </summary>
    public class CustomGroup : Group
    {
        public CustomGroup(IStorageProvider provider)
            : base(provider)
        {
        }

        public CustomGroup(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// The group of a layer's texts.
    /// </summary>
    public class TextGroup : Group
    {
        public TextGroup(IStorageProvider provider)
            : base(provider)
        {
        }

        public TextGroup(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }
}
