/*
 * Exports the active document to DWF through the application's DWF translator. OnPublish fills the
 * translator's export options with fixed viewer permissions, a list of storyboards or snapshots
 * chosen by the publish content, the target file name and the annotation choice. It then runs the
 * export while the status bar and progress bar show progress. Options of another type, or an
 * unknown content type, end the call without exporting.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Objects
{
	public class DWFPublisher : Publisher
	{
		public DWFPublisher(Autodesk.Catalyst.Components.Framework.Objects.Application application)
			: base(application)
		{
		}

		/// <summary>
		/// Null when no document is open.
		/// </summary>
		public Sheet ActiveSheet
		{
			get
			{
				if (this.ActiveDocument == null)
				{
					return null;
				}
				return this.ActiveDocument.ActiveSheet;
			}
		}

		// UniqueIdentifier
		override public string UniqueIdentifier
		{
			get
			{
				return Globals.DWFPublisher;
			}
		}

		override protected void OnPublish(PublishOptions options)
		{
			DWFPublishOptions publishOptions = options as DWFPublishOptions;
			if ( publishOptions == null )
			{
				return;
			}

			var transtor = this.Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWF.UniqueIdentifier];
			var exportOptions = transtor.CreateExportOptions() as CDWFTranslatorExportOptions;
			exportOptions.Application = this.Application;
			exportOptions.Document = this.ActiveDocument;

			// The file is written without a password, with measuring, printing and markup editing
			// allowed.
			exportOptions.EnablePassword = false;
			exportOptions.EnableMeasure = true;
			exportOptions.EnablePrinting = true;
			exportOptions.EnableMarkUps = true;
			exportOptions.EnableEditAndDeleteMarkUps = true;
			
			// Turned off so that only the snapshots and animations listed below are exported.
			exportOptions.ExportAllSnapShots = false;
			exportOptions.ExportAllAnimations = false;

			var snapshots = new List<Snapshot>();
			var animations = new List<Storyboard>();

			switch(publishOptions.PublishContent)
			{
				case ContentType.ALL:
			        // For all content, each storyboard in the active sheet's sequence is
			        // collected; entries of other types are skipped.
			        foreach (var entry in this.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence)
                    {
            	        if (entry is StoryboardSequenceEntry)
                        {
                            var storyboardSequenceEntry = entry as StoryboardSequenceEntry;
                            animations.Add(storyboardSequenceEntry.Storyboard);
                        }
                    }
					break;
				case ContentType.MODEL_CURRENT_STORYBOARD:
					// With no current storyboard or snapshot the list stays empty and the export
					// still runs.
					if (this.ActiveStoryboard != null)
					{
				        animations.Add(this.ActiveStoryboard);
					}
					break;
				case ContentType.MODEL_CURRENT_SNAPSHOT:
					if (this.ActiveSnapshot != null)
					{
				        snapshots.Add(this.ActiveSnapshot);
					}
					break;
				default:
					return;
			}

			exportOptions.Snapshots = snapshots;
			exportOptions.Animations = animations;

			exportOptions.FileName = publishOptions.FileName;
			exportOptions.ExportAnnotations = publishOptions.PublishAnnotations;

			// The previous status text is kept so it can be put back after the export.
			string curTextStatus = this.Application.StatusBarText;
			this.Application.StatusBarText = Resources.PublishDWFProcessStatusBarText + exportOptions.FileName;
			PlugIn.PlugIn.Application.ControlManager.ProgressBar.Visible = true;	
			
			transtor.Export(exportOptions);

			PlugIn.PlugIn.Application.ControlManager.ProgressBar.Visible = false;
            this.Application.StatusBarText = curTextStatus;
		}
	}
}
