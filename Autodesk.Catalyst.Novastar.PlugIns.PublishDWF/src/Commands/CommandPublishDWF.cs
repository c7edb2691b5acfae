/*
 * Runs the DWF publish command. It shows the common publish dialog with the DWF option panel, then
 * checks that the active sheet is a 3D model sheet with referenced component instances. It then
 * repeats a save dialog until the chosen path is short enough and the file, if it exists, is
 * neither read-only nor in use. The name gets a .dwf or .dwfx extension from the chosen filter,
 * and the publisher built in the constructor exports through DoPublish. Errors go to the shared
 * outcome manager, which is cleared first so only this run's failures bring up the failure dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.UI;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Properties;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Commands
{
	public class CommandPublishDWF : CommandPublish
	{
		private DWFPublisher mDWFPublisher = null;
		/// <summary>
		/// The same settings object is handed to every publish dialog this command opens, so it
		/// lives as long as the command.
		/// </summary>
		private CachedSettings mSettings = null;

		// file filter string, include all supported DWF format.
		private string mDWFFilter = string.Empty;
		/// <summary>
		/// Kept across runs of this command so the save dialog reopens on the last chosen format;
		/// index 1 and 2 follow the order of the pairs in mDWFFilter.
		/// </summary>
		private int mFilterIndexLastTime = 1;    // filter index used last time, DWF by default

		public CommandPublishDWF(Autodesk.Catalyst.Components.Framework.Objects.Application application)
			: base(application)
		{
			mDWFPublisher = new DWFPublisher(this.Application);

			// Builds two description and pattern pairs, DWF first and DWFX second; the FilterIndex
			// switch in OnExecute relies on this order.
			this.mDWFFilter += Statics.DWFFileFilterDescription + "|" + Statics.DWFFileFilterExtension + "|"
							+ Statics.DWFxFileFilterDescription + "|" + Statics.DWFxFileFilterExtension;

			mSettings = new CachedSettings();
		}

		// UniqueIdentifier
		override public string UniqueIdentifier
		{
			get
			{
				return Globals.CommandPublishDWF;
			}
		}

		override public Publisher Publisher
		{
			get
			{
				return this.mDWFPublisher;
			}
		}

		override protected void OnExecute()
		{
			// Acquire the outcome manager
			OutcomeManager outcomeManager = OutcomeManager.Instance;
			// Cleared first so that HasErrorOutcomes at the end reports only this run.
			outcomeManager.ClearOutcomes();

			OutcomeDialog dlgOutcome = new OutcomeDialog();
			dlgOutcome.HelpTopic = "LINK_ID_PUBLISHDWF.htm";

			DWFPublishOptions publishOptions = new DWFPublishOptions();

			CommonPublishDialog commonDialog = new CommonPublishDialog(publishOptions)
			{
				Text = Properties.Resources.PublishDialogTitle,
				PublisherImage = Properties.Resources.Publish_DWF.ToBitmap()
			};

			commonDialog.SetOptionPanel(new DWFOptionPanel(), mSettings);
			commonDialog.OnShowHelp += new EventHandler(mCommonPublishDialog_OnShowHelp);

			// Cancelling the publish dialog ends the command without output.
			if (System.Windows.Forms.DialogResult.OK == commonDialog.ShowDialog(this.Application.MDIParent.Window))
			{
				// Only 3D model sheets can be published; any other sheet ends the command without
				// a message.
				var snapSheet = this.Application.ActiveDocument.ActiveSheet as ModelSheet3D;
				if (snapSheet == null)
				{
					return;
				}
				var componentDef = snapSheet.Model.ComponentDefinition;
				var instances = componentDef.ReferencedComponentInstances;
				var count = instances.Count;
				if (count <= 0)
				{
					var dialog = new Autodesk.Catalyst.UI.Controls.Dialog.ErrorMessageDialog(Resources.InvalidInputTitle, Resources.ErrorExportEmptyDocument);
					dialog.ShowDialog(this.Application);
					return;
				}
				// Created once and reused by the loop below, so a rejected name stays in the box
				// for the next try unless it is reset.
				SaveFileDialog saveDlg = new SaveFileDialog
				{
					Filter = this.mDWFFilter,
					Title = Properties.Resources.PublishDWF,
					FileName = GetDefaultFilename(publishOptions),
					RestoreDirectory = true,
					FilterIndex = this.mFilterIndexLastTime
				};

				// Repeats until the user cancels or picks a path that passes the length, read-only
				// and in-use checks.
				while (true)
				{
					if (DialogResult.OK != saveDlg.ShowDialog())
					{
						return;
					}

					bool isPathTooLong = false;
					try
					{
						string filenameWithExtension = saveDlg.FileName;
                        // The lengths are measured on the name as it will be written, with an
                        // extension added when the typed name has neither, matched
                        // case-insensitively.
                        if (!Statics.DWF.Equals(Path.GetExtension(filenameWithExtension), StringComparison.OrdinalIgnoreCase)
                         && !Statics.DWFX.Equals(Path.GetExtension(filenameWithExtension), StringComparison.OrdinalIgnoreCase))
                        {
                            if (saveDlg.Filter.Contains(Statics.DWFX))
                            {
                                filenameWithExtension += Statics.DWFX;
                            }
                            else
                            {
                                filenameWithExtension += Statics.DWF;
                            }
                        }
						// Example: a 259-character name fails at once; a shorter one still fails
						// when its folder part alone is longer than 248 characters.
						if (filenameWithExtension.Length > Statics.FilenameMaxLength)
						{
							isPathTooLong = true;
						}
						else
						{
							string direcory = Path.GetDirectoryName(filenameWithExtension);
							if (direcory.Length > Statics.PathMaxLength)
							{
								isPathTooLong = true;
							}
						}
					}
					catch (PathTooLongException)
					{
						// Path.GetDirectoryName can throw this for an overlong path, which is
						// handled the same as failing the checks.
						isPathTooLong = true;
					}

					if (isPathTooLong)
					{
						var pathTooLongOutcome = new PathTooLongOutcome();
						dlgOutcome.ShowDialog(pathTooLongOutcome);
						// The typed name is replaced with the default before the dialog reopens.
						saveDlg.FileName = GetDefaultFilename(publishOptions);
						continue;
					}

					// A file that does not exist yet needs no further checks.
					if (!File.Exists(saveDlg.FileName))
					{
					    break;
					}

					// An existing file must be writable and not locked; either failure shows an
					// outcome and reopens the dialog with the same name.
					if (this.FileReadOnly(saveDlg.FileName))
					{
						var fileReadOnlyOutcome = new FileReadOnlyOutcome(saveDlg.FileName);
						dlgOutcome.ShowDialog(fileReadOnlyOutcome);
					}
					else if (this.FileInUse(saveDlg.FileName))
					{
						var fileInUsedOutcome = new FileInUsedOutcome(saveDlg.FileName);
						dlgOutcome.ShowDialog(fileInUsedOutcome);
					}
					else
					{
						break;
					}
				}
				publishOptions.FileName = saveDlg.FileName;
				publishOptions.DisplayFileInViewer = false;

				this.mFilterIndexLastTime = saveDlg.FilterIndex;

				// The extension comparison is lowercased, so "Car.DWF" with index 1 is kept, while
				// "car" with index 2 becomes "car.dwfx" and "car.dwf" with index 2 becomes
				// "car.dwf.dwfx".
				switch (saveDlg.FilterIndex)
				{
					case 1:
						if (Path.GetExtension(publishOptions.FileName).ToLower() != Statics.DWF)
						{
							publishOptions.FileName += Statics.DWF;
						}
						break;
					case 2:
						if (Path.GetExtension(publishOptions.FileName).ToLower() != Statics.DWFX)
						{
							publishOptions.FileName += Statics.DWFX;
						}
						break;
				}

				try
				{
					this.DoPublish(publishOptions);

					// The viewer opens only when the option is set after publishing and the
					// registry shows Design Review installed.
					if (publishOptions.DisplayFileInViewer && this.CheckViewerInstalled())
					{
						Process.Start(publishOptions.FileName);
					}
				}
				catch (Exception ex)
				{
					// Exceptions become outcomes so the error check below reports them.
					outcomeManager.AddExceptioin(ex);
				}

				if (outcomeManager.HasErrorOutcomes())
				{
					var failedToPublishOutcome = new FailedToPublishOutcome(Properties.Resources.PublisherType);
					outcomeManager.PushOutcome(failedToPublishOutcome);
					dlgOutcome.ShowDialog(failedToPublishOutcome);
				}
			}
		}

		// Enabled
		override public bool Enabled
		{
			get
			{
				return (null != this.Application.ActiveDocument);
			}
		}

		private void mCommonPublishDialog_OnShowHelp(object sender, EventArgs e)
		{
			this.Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHDWF.htm");
		}

		// Determine if Autodesk Design Review has been installed
		private bool CheckViewerInstalled()
		{
			// Only the presence of the key under HKEY_LOCAL_MACHINE is checked; it is opened
			// read-only and closed right away.
			RegistryKey subKey = Registry.LocalMachine;
			RegistryKey adr = subKey.OpenSubKey("SOFTWARE\\Autodesk\\Design Review", false);
			if (adr != null)
			{
				adr.Close();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Moves the file onto its own path; any exception, whatever its cause, is reported as the
		/// file being in use.
		/// </summary>
		private bool FileInUse(string filename)
		{
			bool inUse = false;
			try
			{
				File.Move(filename, filename);
			}
			catch
			{
				inUse = true;
			}
			return inUse;
		}

		private bool FileReadOnly(string filename)
		{
			var fileInfo = new FileInfo(filename);
			return fileInfo.IsReadOnly;
		}

		/// <summary>
		/// Returns the Location value of the product info key, an empty string when the key is
		/// missing, and null when the value is missing or not a string.
		/// </summary>
		private string GetADRLocation()
		{
			RegistryKey subKey = Registry.LocalMachine;
			RegistryKey adr = subKey.OpenSubKey("SOFTWARE\\Autodesk\\Design Review\\ProductInfo", false);
			if (adr != null)
			{
				string location = adr.GetValue("Location") as string;
				adr.Close();
                return location;
			}

			return String.Empty;
		}

		/// <summary>
		/// Names the file after the document, current storyboard or current snapshot according to
		/// the chosen content, then strips special characters; a missing storyboard or snapshot, or
		/// another content type, gives an empty name, and null options give null.
		/// </summary>
		private string GetDefaultFilename(DWFPublishOptions options)
		{
			if (options == null)
			{
				return null;
			}

			string filename = string.Empty;
			switch(options.PublishContent)
			{
				case ContentType.ALL:
					filename = this.ActiveDocument.DisplayName;
					break;
				case ContentType.MODEL_CURRENT_STORYBOARD:
					filename = (this.ActiveStoryboard != null) ? this.ActiveStoryboard.Name : string.Empty;
					break;
				case ContentType.MODEL_CURRENT_SNAPSHOT:
					filename = (this.ActiveSnapshot != null) ? this.ActiveSnapshot.DisplayName : string.Empty;
					break;
			}
			
			filename = StringUtil.RemoveSpecialCharacters(filename);

			return filename;
		}
	}
}
