#region Using directives

using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    /// <summary>
    /// Opens files through the translator chosen in the open dialog. It also handles reopening from
    /// the recent-files list.
    /// </summary>
    internal class CommandFileOpen : Command
    {
        #region Public Methods

        public CommandFileOpen(Application application)
            : base(application)
        {
        }

        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandFileOpen;
            }
        }

        /// <summary>
        /// Repeatable, so the command can be run again without reselecting it.
        /// </summary>
        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            OpenDialog dlg = new OpenDialog(base.Application);
            dlg.Title = Resources.Open;
            // DWF is only the preselected translator. The user can still pick another one in the
            // dialog.
            dlg.DefaultTranslator = Names.Translators.DWF.UniqueIdentifier;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                // The result is not checked here, so the environment-change event fires even if
                // the open fails.
                OpenFile(dlg.Translator, dlg.TranslatorOptions);
                // notify the rest of the application that the environment might have changed
                base.Application.ApplicationEvents.FireEnvironmentChange(new ApplicationEventContext(base.Application,
                    this, EventContextTiming.After));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handler for a recent-files entry. The sender is the file path as a string.
        /// </summary>
        private void SupportForMRUList_OnItemClicked(object sender, System.EventArgs e)
        {
            string filename = sender as string;
            FileInfo info = new FileInfo(filename);
            if (!info.Exists)
            {
                MruOpenError(Resources.MRUFileNotFoundErr, filename);
                return;
            }
            // FileInfo.Extension includes the leading dot, so it is stripped. For "part.DWF" the
            // result is "dwf". A file with no extension gives an empty string, which no
            // translator matches.
            string extension = info.Extension.TrimStart('.').ToLower();
            List<Translator> possibleXlators = new List<Translator>();
            // find translators that can handle this file
            foreach (Translator xlator in Application.Translators)
            {
                // Only translators whose capability flags overlap this mask are considered, and
                // they must also list the extension.
                if (((int)xlator.Capabilities & 4369) != 0)
                    if (xlator.SupportedExtensions.Contains(extension))
                        possibleXlators.Add(xlator);
            }
            // any translators found?
            if (possibleXlators.Count < 1)
            {
                MruOpenError(Resources.MRUUnsupportedErr, filename);
                return;
            }

            // until one of the available translators can handle the file without complaint
            bool bOpen = false;
            // Candidates are tried in the order the application lists them. The first successful
            // open wins, and later ones are never called.
            foreach (Translator xlator in possibleXlators)
            {
                TranslatorOpenOptions opts = xlator.CreateOpenOptions();
                opts.FileName = filename;
                TranslatorOpenResults results = OpenFile(xlator, opts);
                // A null result counts as a failure, so the loop moves on to the next translator.
                if (null != results && results.Succeeded)
                {
                    bOpen = true;
                    break;
                }
            }

            // if it didn't open, report that to the user
            if (!bOpen)
            {
                MruOpenError(Resources.MRUFailedOpenErr, filename);
            }
        }

        /// <summary>
        /// Display error message to the user for an MRU file open failure.
        /// </summary>
        /// <param name="errorMsg">The error message reported by the translator.</param>
        /// <param name="filename">The name of the file which could not be opened.</param>
        private void MruOpenError(string errorMsg, string filename)
        {
            // errorMsg is a format string. The file name fills placeholder {0}.
            MessageBox.Show(string.Format(errorMsg, filename), Resources.MRUErrorCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Performs the requested open action
        /// </summary>
        /// <Param name="xlator">The translator that does the job of opening the file</Param>
        /// <param name="opts">Specifies file being opened and results desired</param>
        /// <returns>The result of the translator's Open action</returns>
        private TranslatorOpenResults OpenFile(Translator xlator, TranslatorOpenOptions opts)
        {
            // The status text is restored only if Open returns. If the translator throws, the
            // "opening" text stays.
            TranslatorOpenResults result = null;
            // anounce to the component that might be interested
            base.Application.StatusBarText = string.Format(Resources.OpenFile, opts.FileName);
            // call the translator that supports the file type
            result = xlator.Open(opts);
            // restore text, now that we're done
            base.Application.StatusBarText = Resources.Ready;
            return result;
        }
        #endregion
    }
}
