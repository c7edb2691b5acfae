/*
 * Registers the PowerPoint publish command with the host application and adds an entry for it to
 * the application's Publish menu and to the Publish split button on another plug-in's ribbon page.
 * OnActivate stores the application in a static field that every later callback reads.
 * OnCreateCommands adds the command, and OnCreateUI then looks it up by identifier to set the menu
 * and ribbon handlers, so commands have to be registered first. Statics holds the file-dialog
 * strings, template tag prefixes, tag regex patterns and unit constants used by the publishing
 * code, such as the Transition image pattern read by TransitionSlideTemplate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn
{
    #region - - - Plugin - - -

    internal class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        #region - - - Private Members - - -

        /// <summary>
        /// Set only in OnActivate; the as cast leaves it null when the host passes a different
        /// IApplication implementation, and every later callback would then throw on first use.
        /// </summary>
        private static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        /// <summary>
        /// Created in OnCreateUI before CreateRibbonGroup runs, which reads it to define the ribbon
        /// button.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.ControlContext mControlContext;

        #endregion - - - Private Members - - -

        #region - - - Properties - - -

        public static Autodesk.Catalyst.Components.Framework.Objects.Application Application { get { return mApplication; } }

        #endregion - - - Properties - - -

        #region - - - Construction - - -

        public PlugIn()
        {
        }

        #endregion - - - Construction - - -

        #region - - - IPlugIn Impliementation - - -

        public string UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        public Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags Flags { get { return Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags.SupportsUICreation; } }

        public void OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            // Static, so the value is shared by all instances and read through the Application
            // property by other code.
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;
        }

        public void OnDeactivate()
        {
        }

        public void OnCreateUI()
        {
            // The context is keyed by this plug-in's identifier, and both the menu item and the
            // ribbon button are defined in it.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            // If the Publish menu item is missing or is not an ApplicationMenuItem, the cast
            // yields null and the menu entry is skipped, but the ribbon button is still created
            // below.
            Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem appMenuItemPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem;
            if (appMenuItemPublish != null)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

                Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem appMenuItemPublishPowerPoint = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishPowerPoint);
                appMenuItemPublishPowerPoint.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.AppMenuItemPublishPowerPointText;
                appMenuItemPublishPowerPoint.Description = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.AppMenuItemPublishPowerPointDescription;
                appMenuItemPublishPowerPoint.Icon = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PublishPowerPoint;
                // The handler is resolved by command identifier, which depends on OnCreateCommands
                // having added the command already.
                appMenuItemPublishPowerPoint.Handler = commands[Globals.CommandPublishPowerPoint];

                appMenuItemPublish.Items.Add(appMenuItemPublishPowerPoint);
            }

            // Runs whether or not the menu entry was added.
            CreateRibbonGroup();
        }

        public void OnDestroyUI()
        {
        }

        public void OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            // The command gets the application captured in OnActivate.
            commands.Add(new PublishPowerPoint.Commands.CommandPublishPowerPoint(mApplication));
        }

        public void OnDestroyCommands()
        {
        }

        public void OnCreatePropertiesUI(Autodesk.Catalyst.Components.Interfaces.Framework.IPropertyUI propUI)
        {
        }

        public Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories RegisteredTypeFactories { get { return null; } }

        public Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings Settings { get { return null; } }

        #endregion - - - IPlugIn Impliementation - - -
        #region - - - Private Methods - - -

        /// <summary>
        /// Always defines the button in this plug-in's context, but attaches it only if the other
        /// plug-in's context, its home ribbon page, its publish group and a split button for the
        /// Publish command all exist; any missing step leaves the button defined but not shown.
        /// </summary>
        private void CreateRibbonGroup()
        {
            Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;

            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton ribbonControlPowerPointPublisher = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.PowerPointPublisher);
            ribbonControlPowerPointPublisher.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.RibbonItemPublishPowerPointName;
            ribbonControlPowerPointPublisher.Icon = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PublishPowerPoint;
            ribbonControlPowerPointPublisher.Handler = mApplication.CommandManager.Commands[Globals.CommandPublishPowerPoint];
            // Keyboard access tip shown for the button on the ribbon.
            ribbonControlPowerPointPublisher.KeyTip = "PP";

            // This context belongs to a different plug-in, so it is found by that plug-in's
            // identifier, not by this one's.
            string uniqueId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueId))
            {
                Autodesk.Catalyst.Components.Controls.Objects.ControlContext publishContext = mApplication.ControlManager.ControlContexts[uniqueId];

                string pageId = "Catalyst-Page-Model-Home";
                Autodesk.Catalyst.Components.Controls.Objects.RibbonPage page = publishContext.ControlDefinitions.RibbonPages[pageId];

                if (page != null)
                {
                    string publishGroupId = "Catalyst-Group-Model-Publish";
                    Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup publishGroup = page.Groups[publishGroupId];

                    if (publishGroup != null)
                    {
                        // The as cast yields null if a control under that identifier exists but is
                        // not a split button, and then nothing is added.
                        Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton publishSplitButton = publishGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
                        if(publishSplitButton != null)
                        {
                            publishSplitButton.Items.Add(ribbonControlPowerPointPublisher);
                        }
                    }
                }
            }
        }

        #endregion - - - Private Methods - - -
    }

    #endregion - - - Plugin - - -

    #region - - - Statics - - -

    class Statics
    {
        #region - - - Settings - - -
        /// <summary>
        /// Resolved once, when the Statics type is first used; the template folder path below is
        /// built from it.
        /// </summary>
        private static readonly string mGlobalSettingPath =
            Autodesk.Catalyst.Components.Core.Utility.Configuration.GlobalSettingsLocation.FullName;
        #endregion - - - Settings - - -
        #region - - - Publish PowerPoint - - -

        internal static readonly string PowerPoint2007ProgramID = "PowerPoint.Show.12";
        internal static readonly string PptxExtension = ".pptx";
        /// <summary>
        /// Gives "*.pptx", used both in the filter description and in the filter itself.
        /// </summary>
        internal static readonly string PptxFilterExtension = "*" + PptxExtension;
        internal static readonly string PptxFilterDescription =
            Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PptxFilterDescription + " (" + PptxFilterExtension + ")";
        internal static readonly string PublishDialogTitle =
            Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PublishDialogTitle;
        /// <summary>
        /// File-dialog filter format "description|pattern", for example a description ending in "
        /// (*.pptx)" followed by "|*.pptx".
        /// </summary>
        internal static readonly string PptxFileFilter = PptxFilterDescription + "|" + PptxFilterExtension;

        #region - - - Template - - -

        internal static readonly Bitmap TemplatePortrait = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.Portrait;
        internal static readonly Bitmap TemplateLandscape = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.Landscape;
        internal static readonly Bitmap TemplateCustom = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PowerPointTemplateCustom;
        internal static readonly string TemplateCustomTitle = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties.Resources.PowerPointTemplateCustomTitle;
        /// <summary>
        /// The templates folder sits under the global settings location, at its
        /// Templates\PowerPoint subfolder.
        /// </summary>
        internal static readonly string PowerPointTemplateFolderPath =
            System.IO.Path.Combine(mGlobalSettingPath, "Templates\\PowerPoint");
        internal static readonly string SnapshotImageTagPrefix = @"Snapshot\Image";
        /// <summary>
        /// Verbatim string with a literal backslash; ReadImageTagOptions uses it as a cheap prefix
        /// check before running the full regex.
        /// </summary>
        internal static readonly string TransitionTagImagePrefix = @"Transition\Image";
        internal static readonly string StoryboardName = @"Storyboard\Name";
        internal static readonly string StoryboardDescription = @"Storyboard\Description";
        internal static readonly string SnapshotName = @"Snapshot\Name";
        internal static readonly string SnapshotDescription = @"Snapshot\Description";

        /// <summary>
        /// Accepts whole numbers from 1 to 6000, leading zeros allowed, split by digit count: 1-9,
        /// 10-99, 100-999, 1000-5999, then 6000 exactly. For example "0800" matches the three-digit
        /// branch, while "6001" and "0" match no branch.
        /// </summary>
        internal static readonly string ImageSizePattern = "0*[1-9]|0*[1-9]\\d|0*[1-9]\\d{2}|0*[1-5]\\d{3}|0*6000";
        /// <summary>
        /// Anchored and whitespace tolerant, so " Publish  Area " matches; ReadImageTagOptions
        /// tests each captured group against it to decide whether size comes from the publish area.
        /// </summary>
        internal static readonly string PublishAreaPattern = "^\\s*Publish\\s*Area\\s*$";
        /// <summary>
        /// The bracket holds either a width x height pair or the optional PublishArea group. For
        /// example "Snapshot\Image[800 x 600]" captures width 800 and height 600.
        /// </summary>
        internal static readonly string SnapshotImagePattern = "^Snapshot\\\\Image" +
                                                               @"\s*\[" +
                                                               @"(\s*(?<width>" + ImageSizePattern + ")" +
                                                               @"\s*[xX]\s*" +
                                                               @"(?<height>" + ImageSizePattern + @")" +
                                                               @"\s*" +
                                                               @"\ ?" +
                                                               @"|" +
                                                               @"(?<PublishArea>\s*Publish\s*Area\s*)?" +
                                                               @")]$";

        internal static readonly string TransitionDescription = @"Transition\Description";
        /// <summary>
        /// Same size part as the snapshot pattern, followed by a time bracket. The time
        /// alternatives accept 0 with a dot or comma and one or two digits, zeros, 1 with leading
        /// zeros, or 1 with a separator and zeros. For example "Transition\Image[Publish
        /// Area][t=0,5]" captures time "0,5", which ReadImageTagOptions parses with the current
        /// culture and range-checks to 0..1. An empty t= value matches through the zeros branch,
        /// the parse fails and the time stays 0.
        /// </summary>
        internal static readonly string TransitionImagePattern = "^Transition\\\\Image" +
                                                                 @"\s*\[" +
                                                                 @"(\s*(?<width>" + ImageSizePattern + ")" +
                                                                 @"\s*[xX]\s*" +
                                                                 @"(?<height>" + ImageSizePattern + @")" +
                                                                 @"\s*" +
                                                                 @"\ ?" +
                                                                 @"|" +
                                                                 @"(?<PublishArea>\s*Publish\s*Area\s*)?" +
                                                                 @")]" +
                                                                 @"\s*" +
                                                                 @"\[t\s*=\s*" +
                                                                 @"(?<time>0[\.,]\d{1,2}|0*|0*1|0*1[\.,]0*)" +
                                                                 @"\]$";

        internal static readonly string SnapshotPartsList = @"Snapshot\PartsList";
        internal static readonly string SnapshotPartsListCell = "SnapshotPartsListCell";

        // limits as defined by Microsoft PowerPoint File block limitations
        internal static readonly int FilenameMaxLength = 258;
        internal static readonly int PathMaxLength = 248;
        /// <summary>
        /// At 72 PPI one pixel is 914400 / 72 = 12700 EMUs.
        /// </summary>
        internal static readonly int EMUsPerInch = 914400;  //EMUs --> English Metric Units, which are used by OpenXml
        /// <summary>
        /// Used as the resolution for fixed-size transition tags; tags using the publish area take
        /// their PPI from the publish area instead.
        /// </summary>
        internal static readonly int PPI = 72;

        #endregion
        #endregion - - - Publish PowerPoint - - -
    }

    #endregion - - - Statics - - -
}
