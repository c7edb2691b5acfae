/*
 * Bold toggle: supplies the display name, the identifier and the Bold flag that the shared bold,
 * italic and underline base uses to read and flip the style of selected dimension text.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public class CommandFontBold : CommandForFontBIUStyle
    {
        public CommandFontBold(Application application) : base(application)
        {
            UserName = Resources.FontBoldCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFontBold; }
        }

        protected override FontStyle CommandFontStyle
        {
            get { return FontStyle.Bold; }
        }
    }
}
