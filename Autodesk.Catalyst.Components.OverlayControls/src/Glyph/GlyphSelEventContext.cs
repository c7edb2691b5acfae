using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Glyph
{
    /// <summary>
    /// An item picked in a glyph's menu, by its identifier.
    /// </summary>
    public class GlyphSelEventContext : EventContext
    {
        public GlyphSelEventContext(Application application, object sender, string id)
            : base(application, sender)
        {
            ID = id;
        }

        public string ID { get; private set; }
    }
}
