using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Novastar.Components.Application.Objects
{
    /// <summary>
    /// The program's names and versions; the settings folders are named by Name.
    /// </summary>
    public class NovastarApplicationInformation : ApplicationInformation
    {
        public override string Name { get { return "Novastar"; } }
        public override string ShortName { get { return "Novastar"; } }
        public override string CopyrightName { get { return string.Empty; } }
        public override string Trademarks { get { return string.Empty; } }
        public override int MajorVersion { get { return 2013; } }
        public override int MinorVersion { get { return 0; } }
        public override int BuildVersion { get { return 0; } }
        public override int RevisionVersion { get { return 0; } }
        public override string ProductReleaseVersion { get { return "2013"; } }
        public override string ProductNameInRegistry { get { return "Novastar"; } }
        public override string ProductVersionInRegistry { get { return "2013"; } }
        public override string ProductOnlineHelpAppID { get { return string.Empty; } }
        public override string ProductOnlineSearchAppID { get { return string.Empty; } }

        /// <summary>
        /// No splash or about image ships with the program; the dialogs show none.
        /// </summary>
        public override Image SplashScreen { get { return null; } }
        public override Image AboutImage { get { return null; } }
    }
}
