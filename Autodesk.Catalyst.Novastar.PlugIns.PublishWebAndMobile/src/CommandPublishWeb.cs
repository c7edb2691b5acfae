/*
 * Runs the web publish. It clears earlier outcomes, shows the publish dialog over a new
 * WebPublishOptions, refuses an empty model with an error, asks for an output folder and hands the
 * options to DoPublish. Cancelling either dialog ends the command quietly. Exceptions from
 * publishing are collected as outcomes rather than thrown, and any error outcome ends the run with
 * a failed-to-publish outcome shown in the outcome dialog.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    /// <summary>
    /// The Command element of the Web Publisher implementation: the web package of the content
    /// chosen in the publish dialog, into a folder the user chooses.
    /// </summary>
    public class CommandPublishWeb : CommandPublish
    {
        private WebPublisher mWebPublisher;

        public CommandPublishWeb(Application application) :
            base(application)
        {
            // One publisher is created per command and returned by Publisher for every run.
            mWebPublisher = new WebPublisher(Application);
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishWeb; }
        }

        public override Publisher Publisher
        {
            get { return mWebPublisher; }
        }

        public override bool Enabled
        {
            // Enabled whenever any document is active; the empty-model check happens only after
            // the dialog closes.
            get { return null != Application.ActiveDocument; }
        }

        protected override void OnExecute()
        {
            OutcomeManager outcomeManager = OutcomeManager.Instance;
            // Cleared first so that the error check at the end sees only this run's outcomes.
            outcomeManager.ClearOutcomes();

            WebPublishOptions options = new WebPublishOptions();
            CommonPublishDialog dialog = new CommonPublishDialog(options);
            dialog.Text = PlugIn.Resources.GetString("WebPublishDialogTitle");
            dialog.OnShowHelp += new EventHandler(HelpHandlers.mPublishWeb_OnShowHelp);
            if (dialog.ShowDialog(Application.MDIParent.Window) != DialogResult.OK)
            {
                return;
            }

            // An empty model is reported and nothing is published.
            ModelSheet3D activeSheet3d = Application.ActiveDocument.ActiveSheet as ModelSheet3D;
            // The active sheet must be a 3D model sheet whose component definition references at
            // least one component instance.
            if (activeSheet3d == null || activeSheet3d.Model.ComponentDefinition.ReferencedComponentInstances.Count <= 0)
            {
                new Autodesk.Catalyst.UI.Controls.Dialog.ErrorMessageDialog(PlugIn.Resources.GetString("WebPublishDialogTitle"), PlugIn.Resources.GetString("ErrorExportEmptyDocument")).ShowDialog(Application);
                return;
            }

            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            folderBrowser.ShowNewFolderButton = true;
            if (folderBrowser.ShowDialog(Application.MDIParent.Window) != DialogResult.OK)
            {
                return;
            }
            options.OutputDirectory = folderBrowser.SelectedPath;
            try
            {
                DoPublish(options);
            }
            catch (Exception ex)
            {
                // Caught so the failure is reported below through the outcome dialog instead of
                // leaving the command as an exception.
                outcomeManager.AddExceptioin(ex);
            }

            if (outcomeManager.HasErrorOutcomes())
            {
                FailedToPublishOutcome failedToPublish = new FailedToPublishOutcome(PlugIn.Resources.GetString("WebPublisherType"));
                outcomeManager.PushOutcome(failedToPublish);
                new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog().ShowDialog(failedToPublish);
            }
        }
    }
}
