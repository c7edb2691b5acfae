/*
 * Runs the vector publish command: it shows the common publish dialog with a vector option panel,
 * then a save-file dialog, and passes a filled VectorPublishOptions to DoPublish. The Publisher
 * property returns the VectorPublisher built in the constructor. The save dialog reopens until the
 * chosen name passes the length, read-only and in-use checks. The selected filter index is looked
 * up in a static extension table, and that extension is appended when the name lacks it. Panel
 * settings are copied into the options after both dialogs close. Errors gathered by the
 * OutcomeManager during publishing end in a failure outcome shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.UI;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.UI.Controls.Dialog;
using DialogResult = System.Windows.Forms.DialogResult;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Commands
{
    public class CommandPublishVector : CommandPublish
    {
        /// <summary>
        /// Built once per command instance with the same application. The Publisher property
        /// returns it.
        /// </summary>
        private VectorPublisher mVectorPublisher;
        /// <summary>
        /// Passed to the publish dialog together with the option panel. As a field, it lasts across
        /// every OnExecute call on this instance.
        /// </summary>
        private CachedSettings mSettings;

        //input properties by CommandPublishVector
        private string mFilterString = string.Empty;
        private string mExtensionLastTime = string.Empty;
        /// <summary>
        /// Static map from an extension with its leading dot to the 1-based filter index of the
        /// save dialog. All instances share it, and only the first InitializeFilters call fills it.
        /// </summary>
        private static Dictionary<string, int> mExtensionToFilterIndex;

        public CommandPublishVector( Application application )
            : base( application )
        {
            mVectorPublisher = new VectorPublisher( base.Application );
            mSettings = new CachedSettings();

            // The filter string and the extension map must exist before OnExecute configures the
            // save dialog.
            InitializeFilters();
        }

        #region properties
        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Globals.CommandPublishVector;
            }
        }

        public override Publisher Publisher
        {
            get
            {
                return mVectorPublisher;
            }
        }
        #endregion

        #region methods
        protected override void OnExecute()
        {
            OutcomeManager outcomeManager = OutcomeManager.Instance;
            // Clearing first means the HasErrorOutcomes check at the end sees only outcomes from
            // this run.
            outcomeManager.ClearOutcomes();

            OutcomeDialog outcomeDialog = new OutcomeDialog();

            VectorPublishOptions vectorOptions = new VectorPublishOptions();
            vectorOptions.PublishContent = ContentType.CURRENT_SHEET;

            CommonPublishDialog dialog = new CommonPublishDialog( vectorOptions );
            dialog.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.PublishDialogTitle;
            dialog.PublisherImage = Properties.Resources.PublishVector.ToBitmap();

            //vector option panel
            VectorOptionPanel optionPanel = null;
            // The option panel is sized from the active document's MDI child. Without an active
            // document, the command returns before any dialog is shown.
            if( base.Application != null && base.Application.ActiveDocument != null )
            {
                optionPanel = new VectorOptionPanel( base.Application.ActiveDocument.MDIChild.Size, dialog, base.Application );
                dialog.SetOptionPanel( optionPanel, mSettings );
            }
            else
            {
                return;
            }

            // Turning off the document and storyboard choices leaves the current-sheet content set
            // above as the dialog's starting content.
            dialog.DocumentOptionEnabled = false;
            dialog.StoryboardOptionEnabled = false;

            dialog.OnShowHelp += new EventHandler( mCommonPublishDialog_OnShowHelp );
            if( dialog.ShowDialog( base.Application.MDIParent.Window ) == DialogResult.OK )
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = mFilterString;
                fileDialog.CheckFileExists = false;
                fileDialog.Title = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.PublishDialogTitle;
                fileDialog.RestoreDirectory = true;
                fileDialog.FileName = GetDefaultFilename();

                // Each rejected name reopens the save dialog. Cancelling on any pass ends the
                // command without publishing.
                while( true )
                {
                    if( fileDialog.ShowDialog( base.Application.MDIParent.Window ) != DialogResult.OK )
                    {
                        return;
                    }

                    bool notValidFileName = false;

                    try
                    {
                        // Names longer than 258 characters are rejected; for example, a
                        // 259-character path sets notValidFileName. A PathTooLongException raised
                        // while reading the name is treated the same way.
                        int length = fileDialog.FileName.Length;
                        if( length > 258 )
                        {
                            notValidFileName = true;
                        }
                    }
                    catch( System.IO.PathTooLongException )
                    {
                        notValidFileName = true;
                    }

                    if( notValidFileName == true )
                    {
                        PathTooLongOutcome pathTooLongOutcome = new PathTooLongOutcome();
                        outcomeDialog.ShowDialog( pathTooLongOutcome );
                        // A rejected long name is replaced by the default name, not offered again.
                        fileDialog.FileName = GetDefaultFilename();
                        continue;
                    }

                    // Only existing files are checked for the read-only and in-use conditions. A
                    // new file name goes straight to the break. After these two rejections the
                    // chosen name stays in the dialog.
                    if( File.Exists( fileDialog.FileName ) == true )
                    {
                        if( FileReadOnly( fileDialog.FileName ) == true )
                        {
                            FileReadOnlyOutcome readOnfileOutcome = new FileReadOnlyOutcome( fileDialog.FileName );
                            outcomeDialog.ShowDialog( readOnfileOutcome );
                            continue;
                        }

                        if( FileInUse( fileDialog.FileName ) == true )
                        {
                            FileInUsedOutcome fileInUsedOutcome = new FileInUsedOutcome( fileDialog.FileName );
                            outcomeDialog.ShowDialog( fileInUsedOutcome );
                            continue;
                        }
                    }

                    break;
                }

                vectorOptions.FileName = fileDialog.FileName;

                //check the file extension by the filter index
                int filterIndex = fileDialog.FilterIndex;
                // With the single SVG filter, FilterIndex 1 maps to ".svg". If no entry matches
                // the index, the extension stays empty and nothing is appended below.
                string extentionString = string.Empty;
                foreach( KeyValuePair<string, int> each in mExtensionToFilterIndex )
                {
                    if( filterIndex == each.Value )
                    {
                        extentionString = each.Key;
                        break;
                    }
                }

                // The comparison ignores case: "plan.SVG" is kept as it is, "plan" becomes
                // "plan.svg", and "plan.txt" becomes "plan.txt.svg".
                if( Path.GetExtension( fileDialog.FileName ).ToLower() != extentionString.ToLower() )
                {
                    vectorOptions.FileName += extentionString;
                }

                //use the cached settings
                if( optionPanel != null )
                {
                    //update the switch of new way publish
                    vectorOptions.UseOGSWayToPubish = optionPanel.UseOGSWayToPublish;

                    // Panel values are read only after both dialogs have closed, so they hold the
                    // user's final choices.
                    vectorOptions.SaveWithVectorMode = optionPanel.SaveWithVectorMode;

                    //for a light weight XML
                    vectorOptions.InternalEdgeWidth = optionPanel.InternalEdgeWidth;
                    vectorOptions.SilhouetteEdgeWidth = optionPanel.SilhouetteEdgeWidth;

                    // Source-file paths are written back to the model only when the OGS route is
                    // off. This changes component definitions of the active document before the
                    // export runs.
                    if( vectorOptions.UseOGSWayToPubish == false )
                    {
                        UpdateReferenceFilePath( optionPanel.ActiveSourceFilesInformation );
                    }
                }

                try
                {
                    // Exceptions from DoPublish are recorded as outcomes instead of propagating,
                    // so they count in the error check below.
                    DoPublish( vectorOptions );
                }
                catch( Exception ex )
                {
                    outcomeManager.AddExceptioin( ex );
                }

                // Any error outcome, whether from a caught exception or added during publishing,
                // leads to exactly one failure outcome being pushed and shown.
                if( outcomeManager.HasErrorOutcomes() == true )
                {
                    FailedToPublishOutcome failedToPublishOutcome = new FailedToPublishOutcome( Properties.Resources.PublisherType );
                    outcomeManager.PushOutcome( failedToPublishOutcome );
                    outcomeDialog.ShowDialog( failedToPublishOutcome );
                }
            }
        }

        /// <summary>
        /// This check matches the active-document test in OnExecute.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // new vector publish mechanism
                return ( null != base.Application.ActiveDocument );
            }
        }

        private void mCommonPublishDialog_OnShowHelp( object sender, EventArgs e )
        {
            base.Application.ServiceManager.OnlineHelpService.ShowHelp( "LINK_ID_PUBLISHVECTOR.htm" );
        }

        /// <summary>
        /// Moves the file onto its own path as a probe. Any exception from File.Move, whatever its
        /// cause, makes this return true.
        /// </summary>
        private bool FileInUse( string filename )
        {
            bool result = false;

            try
            {
                File.Move( filename, filename );
            }
            catch
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the read-only attribute. OnExecute calls this only after File.Exists has returned
        /// true.
        /// </summary>
        private bool FileReadOnly( string filename )
        {
            System.IO.FileInfo info = new System.IO.FileInfo( filename );

            return info.IsReadOnly;
        }

        /// <summary>
        /// Builds a one-entry "description|pattern" filter, so FilterIndex 1 is SVG. The filter
        /// string is rebuilt for each instance, while the shared map is created only once.
        /// </summary>
        private void InitializeFilters()
        {
            mFilterString = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Statics.SVGFileFilterDescription + "|" + Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Statics.SVGFileFilterExtension;
            if( mExtensionToFilterIndex == null )
            {
                mExtensionToFilterIndex = new Dictionary<string, int>();
                mExtensionToFilterIndex.Add( Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Statics.SVG, 1 );
            }
        }

        /// <summary>
        /// Uses the active snapshot's display name when it exists and is non-empty, and otherwise
        /// the resource default. Special characters are then stripped. No extension is added here;
        /// OnExecute appends it after the dialog closes.
        /// </summary>
        private string GetDefaultFilename()
        {
            string defaultName = string.Empty;

            if( Publisher.ActiveSnapshot != null && Publisher.ActiveSnapshot.DisplayName != string.Empty )
            {
                defaultName = Publisher.ActiveSnapshot.DisplayName;
            }
            else
            {
                defaultName = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.DefaultFileName;
            }

            defaultName = Autodesk.Catalyst.Components.Core.Utility.StringUtil.RemoveSpecialCharacters( defaultName );

            return defaultName;
        }

        /// <summary>
        /// Update the reference file path of the component definition
        /// </summary>
        private void UpdateReferenceFilePath( List<SourceFileInformation> listActiveSourceFilesInformation )
        {
            // The method returns without changes at the first missing link: application, active
            // document, model document, 3D sheet, or referenced instances.
            if( base.Application == null )
            {
                return;
            }
            Document activeDoc = base.Application.ActiveDocument;
            if( activeDoc == null )
            {
                return;
            }

            ModelDocument modelDoc = activeDoc as ModelDocument;
            if( modelDoc == null )
            {
                return;
            }

            ModelSheet3D modelSheet = modelDoc.ActiveSheet as ModelSheet3D;

            if( modelSheet == null )
            {
                return;
            }

            ComponentInstance componentInstance = modelSheet.Model.ComponentInstance;
            ComponentInstances ReferencedComponentInstances = componentInstance.Child.ReferencedComponentInstances;

            if( ReferencedComponentInstances == null )
            {
                return;
            }

            // Entries are paired with referenced instances by position: entry i updates
            // ReferencedComponentInstances[i]. The panel's list order must therefore match that
            // collection.
            for( int i = 0; i < listActiveSourceFilesInformation.Count; i++ )
            {
                if( listActiveSourceFilesInformation[i].AllowChangeSourceFile == true )
                {
                    ComponentDefinition CompDef = ReferencedComponentInstances[i].Child;
                    Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyManagerInformation info = CompDef.ProviderInformation as Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyManagerInformation;
                    // Paths are compared case-insensitively. Only a real change replaces
                    // FullFileName and clears ZippedSATInformation, so an unchanged path keeps its
                    // ZippedSATInformation.
                    if( listActiveSourceFilesInformation[i].SourceFileFullName.ToUpper() != info.FullFileName.ToUpper() )
                    {
                        info.FullFileName = listActiveSourceFilesInformation[i].SourceFileFullName;
                        CompDef.ZippedSATInformation = null;
                    }
                }
            }
        }
        #endregion
    }
}
