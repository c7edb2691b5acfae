using Autodesk.Catalyst.Components.Core.Utility;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Controls.Utility.AboutDlg;
using System;

namespace Autodesk.Catalyst.UI.Common.Commands.Help
{
    internal class CommandAbout : Components.Framework.Objects.Command
    {
        #region Constructors

        public CommandAbout(Components.Framework.Objects.Application application) : base(application)
        {
        }

        #endregion Constructors

        #region Properties

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandAbout; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        #endregion Properties

        #region Methods

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            ApplicationInformation applicationInformation = Application.ApplicationInformation;

            AboutDialog dialog = new AboutDialog();
            dialog.ProductName = applicationInformation.CopyrightName;
            dialog.Version = applicationInformation.MajorVersion + @"." +
                             applicationInformation.MinorVersion + @"." +
                             applicationInformation.BuildVersion + @"." +
                             applicationInformation.RevisionVersion;

            // Falls back to the splash screen image when no about image is set.
            dialog.MainImage = (applicationInformation.AboutImage != null)
                                   ? applicationInformation.AboutImage
                                   : applicationInformation.SplashScreen;

            // Parents the dialog to the main MDI window through its native handle.
            dialog.Owner = Application.MDIParent.Window.Handle;
            dialog.Trademarks = applicationInformation.Trademarks;

            Command licenseInfoUICommand = null;
            // TryGetValue leaves the variable null when no license command is registered. In that
            // case the button is hidden and no click action is set.
            Application.CommandManager.Commands.TryGetValue(Names.Commands.CommandShowLicenseInfo, out licenseInfoUICommand);
            dialog.ShowLicenseButton = licenseInfoUICommand != null;
            // The cast gives the conditional a delegate type, so the method group Execute converts
            // to System.Action.
            dialog.OnShowLicenseClick = licenseInfoUICommand != null ? licenseInfoUICommand.Execute : (System.Action)null;

            dialog.ShowDialog();
        }

        #endregion Methods
    }
}
