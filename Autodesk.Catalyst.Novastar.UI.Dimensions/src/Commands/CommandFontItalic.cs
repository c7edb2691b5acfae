using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    /// <summary>
    /// Toggles italic on the text of the selected dimensions.
    /// </summary>
    public class CommandFontItalic : CommandForFontBIUStyle
    {
        public CommandFontItalic(Application application) : base(application)
        {
            // UserName also names the undo step.
            UserName = Resources.FontItalicCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFontItalic; }
        }

        protected override FontStyle CommandFontStyle
        {
            get { return FontStyle.Italic; }
        }
    }
}
