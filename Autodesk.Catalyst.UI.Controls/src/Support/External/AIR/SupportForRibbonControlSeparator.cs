/*
 * Mirrors a logical ribbon separator onto an Autodesk.Windows RibbonSeparator by copying its
 * identifier, text and style. CreateActualFromLogical builds the visual separator and adds it to
 * the logical separator's UnderlyingControls before filling it through Update. Update can also be
 * called again later on an existing pair to refresh it.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;
namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    internal class SupportForRibbonControlSeparator
    {
        /// <summary>
        /// The owning SupportForRibbon, exposed through the property; Update and
        /// CreateActualFromLogical do not read it.
        /// </summary>
        SupportForRibbon mSupportForRibbon;

        internal SupportForRibbonControlSeparator(SupportForRibbon supportForRibbon)
        {
            mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        internal void Update(Catalyst.Components.Controls.Objects.RibbonControlSeperator logicalSeparator, RibbonSeparator actualSeparator)
        {
            actualSeparator.Id = logicalSeparator.UniqueIdentifier;
            actualSeparator.Text = logicalSeparator.Text;
            // Tag keeps a back-reference so code holding the visual separator can reach its
            // logical source.
            actualSeparator.Tag = logicalSeparator;
            // Style values map one-to-one; any value outside the three listed cases falls back to
            // Line.
            switch (logicalSeparator.SeparatorStyle)
            {
                case RibbonControlSeparatorStyle.Etched:
                    actualSeparator.SeparatorStyle = Autodesk.Windows.RibbonSeparatorStyle.Etched;
                    break;
                case RibbonControlSeparatorStyle.Line:
                    actualSeparator.SeparatorStyle = Autodesk.Windows.RibbonSeparatorStyle.Line;
                    break;
                case RibbonControlSeparatorStyle.Spacer:
                    actualSeparator.SeparatorStyle = Autodesk.Windows.RibbonSeparatorStyle.Spacer;
                    break;
                default:
                    actualSeparator.SeparatorStyle = Autodesk.Windows.RibbonSeparatorStyle.Line;
                    break;
            }
        }

        internal RibbonSeparator CreateActualFromLogical(Catalyst.Components.Controls.Objects.RibbonControlSeperator logicalSeparator)
        {
            RibbonSeparator result = new RibbonSeparator();
            // The new separator is registered with its logical owner before its properties are
            // set.
            logicalSeparator.UnderlyingControls.Add(result);
            Update(logicalSeparator, result);
            return result;
        }
    }
}
