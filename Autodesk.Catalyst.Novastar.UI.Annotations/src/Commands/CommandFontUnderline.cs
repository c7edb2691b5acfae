/*
 * Ribbon command that toggles underline on the rich text of selected annotations, relying on
 * CommandForFontBIUStyle for the pressed state and for rewriting the RTF.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;

using Properties = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandFontUnderline: CommandForFontBIUStyle
    {
        public CommandFontUnderline(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Properties.Resources.FontUnderlineCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Annotations.PlugIn.Globals.CommandFontUnderline; }
        }

        protected override System.Drawing.FontStyle CommandFontStyle
        {
            // Underline is a single flag bit, so the base class can add or remove it with bitwise
            // operations and leave bold and italic as they are.
            get { return System.Drawing.FontStyle.Underline; }
        }
    }
}
