/*
 * Wraps a TextBlock as a modifier on a document, keeping the block reference and reporting a
 * ModifierComponents instance that is created with the modifier and never replaced here.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    public class TextBlockModifier : Modifier
    {
        private TextBlock mTextBlock;
        private ModifierComponents mComponents = new ModifierComponents();

        public TextBlockModifier(Document document, TextBlock textBlock):base(document)
        {
            mTextBlock = textBlock;
        }

        public override ModifierComponents ModifierComponents
        {
            get { return mComponents; }
        }
    }
}
