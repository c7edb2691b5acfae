/*
 * Defines the string identifiers that the Novastar commands plug-in uses for its commands, ribbon
 * controls and gallery groups, along with some localized strings, icons and ribbon group order
 * numbers. The global alias on this line makes Names usable in every file of the project without a
 * using directive. Most identifiers are built during type initialization by appending a suffix to
 * the assembly name held in UniqueIdentifier, so they rely on that field being set first. The
 * settings helpers at the end pass property filter settings to the shared Settings utility, always
 * using a PropertyFilter folder under the user settings root, which PropertyFilterSettingsLocation
 * creates when needed.
 */
global using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using System;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using System.Xml.Serialization;
using NovastarProperties = Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    /// <summary>
    /// Global information shared by the Novastar Commands PlugIn.
    /// </summary>
    public class Globals
    {
        #region Batch 3 Commands
        /// <summary>
        /// Holds the simple name of the assembly that contains this class. It must stay above every
        /// field that concatenates it, because static initializers run in textual order. If it came
        /// later, string.Concat would treat its null as empty, and CommandMove would become just
        /// ".CommandMove".
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Identifiers follow the pattern "&lt;assembly name&gt;.&lt;suffix&gt;". For example, if
        /// the assembly were named Foo, CommandMove would be "Foo.CommandMove".
        /// </summary>
        public static readonly string CommandMove = string.Concat(UniqueIdentifier, ".CommandMove");
        public static readonly string CommandSelectFilter = string.Concat(UniqueIdentifier, ".CommandSelectFilter");

        public class RegisteredTypeFactories
        {
            public RegisteredTypeFactories()
            {
            }
        }

        /// <summary>
        /// These five file commands use fixed "Novastar--" literals instead of UniqueIdentifier.
        /// Their identifiers therefore stay the same if the assembly is renamed, and they do not
        /// use the dotted form of the other identifiers.
        /// </summary>
        public static readonly string CommandFileOpen = "Novastar--CommandFileOpen";
        public static readonly string CommandFileOpenFromMRU = "Novastar--CommandFileOpenFromMRU";
        public static readonly string CommandFileActiveFromMRU = "Novastar--CommandFileActiveFromMRU";
        public static readonly string CommandFileSave = "Novastar--CommandFileSave";
        public static readonly string CommandFileSaveAs = "Novastar--CommandFileSaveAs";

        /// <summary>
        /// The identifier text uses a lowercase "commandOptions" suffix while the field name is
        /// capitalized. The string value is the identifier, so renaming the field leaves it
        /// unchanged, but editing the value changes it.
        /// </summary>
        public static readonly string CommandOptions = string.Concat(UniqueIdentifier, ".commandOptions");
        /// <summary>
        /// Here the field names start in lowercase, and each matches its identifier suffix exactly.
        /// </summary>
        public static readonly string commandToggleTooltips = string.Concat(UniqueIdentifier, ".commandToggleTooltips");
        public static readonly string commandNavigationTools = string.Concat(UniqueIdentifier, ".commandNavigationTools");
        public static readonly string CommandToggleVisibility = string.Concat(UniqueIdentifier, ".CommandToggleVisibility");
        public static readonly string CommandToggleTrailVisibility = string.Concat(UniqueIdentifier, ".CommandToggleTrailVisibility");
        public static readonly string CommandToggleTrailAutoElbow = string.Concat(UniqueIdentifier, ".CommandToggleTrailAutoElbow");
        public static readonly string CommandAddTrailElbow = string.Concat(UniqueIdentifier, ".CommandAddTrailElbow");
        public static readonly string CommandRemoveTrailElbow = string.Concat(UniqueIdentifier, ".CommandRemoveTrailElbow");
        public static readonly string CommandBackground = string.Concat(UniqueIdentifier, ".CommandBackground");
        public static readonly string CommandLighting = string.Concat(UniqueIdentifier, ".CommandLighting");
        public static readonly string CommandFileInsert = string.Concat(UniqueIdentifier, ".CommandFileInsert");
        public static readonly string CommandEditColor = string.Concat(UniqueIdentifier, ".CommandEditColor");
        public static readonly string CommandEditOpacity = string.Concat(UniqueIdentifier, ".CommandEditOpacity");
        public static readonly string CommandRestoreHome = string.Concat(UniqueIdentifier, ".CommandRestoreHome");
        public static readonly string CommandReorientTriad = string.Concat(UniqueIdentifier, ".CommandReorientTriad");
        public static readonly string CommandResetTriad = string.Concat(UniqueIdentifier, ".CommandResetTriad");
        public static readonly string CommandToggleTriad = string.Concat(UniqueIdentifier, ".CommandToggleTriad");
        public static readonly string CommandSnap = string.Concat(UniqueIdentifier, ".CommandSnap");
        public static readonly string CommandWelcomeScreen = string.Concat(UniqueIdentifier, ".CommandWelcomeScreen");
        public static readonly string CommandToggleSuppressAssemblyFeatures = string.Concat(UniqueIdentifier, ".CommandToggleSuppressAssemblyFeatures");

        // Use control name that is same as command name.
        public static readonly string ControlViewFidelity = string.Concat(UniqueIdentifier, ".ControlViewFidelity");

        public static readonly string CommandInvertSelection = string.Concat(UniqueIdentifier, ".CommandInvertSelection");
        public static readonly string CommandIsolate = string.Concat(UniqueIdentifier, ".CommandIsolate");

        /// <summary>
        /// Built the same way as the command identifiers, although the field is named as a ribbon
        /// control.
        /// </summary>
        public static readonly string RibbonControlSelectionCategory = string.Concat(UniqueIdentifier, ".RibbonControlSelectionCategory");
        public static readonly string CommandAddSavedSelection = string.Concat(UniqueIdentifier, ".CommandAddSavedSelection");
        public static readonly string CommandActiveSavedSelection = string.Concat(UniqueIdentifier, ".CommandActiveSavedSelection");
        public static readonly string CommandDeleteSavedSelection = string.Concat(UniqueIdentifier, ".CommandDeleteSavedSelection");
        public static readonly string CommandRemoveSavedSelectionItem = string.Concat(UniqueIdentifier, ".CommandRemoveSavedSelectionItem");
        public static readonly string CommandRedefineSavedSelection = string.Concat(UniqueIdentifier, ".CommandRedefineSavedSelection");

        /// <summary>
        /// The field name and the identifier text differ here. RenderingStylesGalleryGroup resolves
        /// to "&lt;assembly name&gt;.CommandRenderingStyles", and the next field resolves to
        /// "&lt;assembly name&gt;.CommandClearStyle", so search for the value when tracing where
        /// these are used.
        /// </summary>
        public static readonly string RenderingStylesGalleryGroup = string.Concat(UniqueIdentifier, ".CommandRenderingStyles");

        public static readonly string RenderingStylesEditingGalleryGroup = string.Concat(UniqueIdentifier, ".CommandClearStyle");
        /// <summary>
        /// These ribbon button identifiers leave out the "Command" part, for example "&lt;assembly
        /// name&gt;.LightCloud". The "Botton" spelling belongs only to the field names, which
        /// callers must use as written.
        /// </summary>
        public static readonly string RibbonBottonLightCloud = string.Concat(UniqueIdentifier, ".LightCloud");
        public static readonly string RibbonBottonHeadlight = string.Concat(UniqueIdentifier, ".Headlight");
        public static readonly string RibbonButtonGroundShadow = string.Concat(UniqueIdentifier, ".ShowGroundShadow");
        public static readonly string RibbonButtonNoGroundShadow = string.Concat(UniqueIdentifier, ".NoShowGroundShadow");
        public static readonly string RibbonButtonFloorReflection = string.Concat(UniqueIdentifier, ".ShowFloorReflection");
        public static readonly string RibbonButtonNoFloorReflection = string.Concat(UniqueIdentifier, ".NoFloorReflection");
        public static readonly string RibbonButtonOpacityDefault = string.Concat(UniqueIdentifier, ".OpacityDefault");
        public static readonly string RibbonButtonOpacityGhostImage = string.Concat(UniqueIdentifier, ".GhostImage");
        public static readonly string RibbonButtonOpacityBarelyVisible = string.Concat(UniqueIdentifier, ".BarelyVisible");

        public class RegisteredTypes
        {
            public RegisteredTypes()
            {
            }
        }

        public class RegisteredTypeVersions
        {
            public RegisteredTypeVersions()
            {
            }
        }

        public static readonly string CommandDeleteComponent = string.Concat(UniqueIdentifier, ".CommandDeleteComponent");
        /// <summary>
        /// This is localized display text taken from the resources, not an identifier. Because the
        /// field is static readonly, the text is read once when the class is initialized, so a
        /// later change of UI culture is not reflected here.
        /// </summary>
        public static readonly string ClipboardTitle = NovastarProperties.Resources.RibbonGroupClipboard;
        public static readonly string CommandExportTable = string.Concat(UniqueIdentifier, ".CommandExportTable");
        public static readonly string CommandEditTable = string.Concat(UniqueIdentifier, ".CommandEditTable");

        public static readonly string CommandTrailElbowColor = string.Concat(UniqueIdentifier, ".CommandTrailElbowColor");
        public static readonly string CommandTrailElbowWeight = string.Concat(UniqueIdentifier, ".CommandTrailElbowWeight");
        public static readonly string CommandTrailElbowDashes = string.Concat(UniqueIdentifier, ".CommandTrailElbowDashes");
        public static readonly string CommandTrailElbowSolid = string.Concat(UniqueIdentifier, ".CommandTrailElbowSolid");

        public static readonly string CommandSectionGroupIncludeAll = string.Concat(UniqueIdentifier, ".CommandSectionGroupIncludeAll");
        public static readonly string CommandSectionGroupRedefineComponents = string.Concat(UniqueIdentifier, ".CommandSectionGroupRedefineComponents");
        public static readonly string CommandSectionGroupExcludeAll = string.Concat(UniqueIdentifier, ".CommandSectionGroupExcludeAll");


        public static readonly string CommandIgnoreSickObjects = string.Concat(UniqueIdentifier, ".CommandIgnoreSickObjects");
        public static readonly string CommandDeleteSickObjects = string.Concat(UniqueIdentifier, ".CommandDeleteSickObjects");

        public static readonly string CommandIgnoreSickDetailViews = string.Concat(UniqueIdentifier, ".CommandIgnoreSickDetailViews");
        public static readonly string CommandDeleteSickDetailViews = string.Concat(UniqueIdentifier, ".CommandDeleteSickDetailViews");

        public static readonly string CommandIgnoreSickDimensions = string.Concat(UniqueIdentifier, ".CommandIgnoreSickDimensions");
        public static readonly string CommandDeleteSickDimensions = string.Concat(UniqueIdentifier, ".CommandDeleteSickDimensions");
       
        /// <summary>
        /// Holds position numbers for groups within a ribbon tab. Numbering restarts at 1 for each
        /// tab, so Home and View values overlap (HomeModel and ViewAppearance are both 1). A value
        /// identifies a position only together with its tab.
        /// </summary>
        public class RibbonPageGroupOrder
        {
            // Home tab
            public static readonly uint HomeModel = 1;
            public static readonly uint HomeStoryboard = 2;
            public static readonly uint HomeAnimation = 3;
            public static readonly uint HomeComponent = 4;
            public static readonly uint HomeAnnotation = 5;
            public static readonly uint HomeDimension = 6;
            public static readonly uint HomePublish = 7;
            public static readonly uint HomeTable = 8;
            public static readonly uint HomeMarketing = 9;

            // View tab
            public static readonly uint ViewAppearance = 1;
            public static readonly uint ViewNavigate = 2;
            public static readonly uint ViewWindow = 3;
            public static readonly uint ViewOptions = 4;
            public static readonly uint ViewFidelity = 5;
            public static readonly uint ViewControls = 6;
            public static readonly uint ViewPanels = 7;
        }

        /// <summary>
        /// Style and Halo_Gap are static but not readonly, so any code can replace them. Each holds
        /// a single Icon instance shared by every user, so disposing it through one reference
        /// affects all the others.
        /// </summary>
        public static Icon Style = NovastarProperties.Resources.Style;
        public static readonly string CommandHaloForTrailElbow = string.Concat(UniqueIdentifier, ".CommandHaloForTrailElbow");
        public static readonly string CommandHaloGapForTrailElbow = string.Concat(UniqueIdentifier, ".CommandHaloGapForTrailElbow");
        public static Icon Halo_Gap = NovastarProperties.Resources.Halo_Gap;

        public static readonly string CommandToggleMoveEditor = string.Concat(UniqueIdentifier, ".CommandToggleMoveEditor");
        public static readonly string CommandMeasureFromHere = string.Concat(UniqueIdentifier, ".CommandMeasureFromHere");
        public static readonly string CommandMeasureFromFace = string.Concat(UniqueIdentifier, ".CommandMeasureFromFace");
        public static readonly string CommandMeasureFromHome = string.Concat(UniqueIdentifier, ".CommandMeasureFromHome");
        public static readonly string CommandMeasureChangeUnit = string.Concat(UniqueIdentifier, ".CommandMeasureChangeUnit");
        public static readonly string CommandMeasureChangePrecision = string.Concat(UniqueIdentifier, ".CommandMeasureChangePrecision");
        /// <summary>
        /// These three localized entry texts are read from the resources once, when the class is
        /// initialized.
        /// </summary>
        public static readonly string MoveTraidFieldHereEntry = NovastarProperties.Resources.MoveTraidFieldHereEntry;
        public static readonly string MoveTraidFieldHomeEntry = NovastarProperties.Resources.MoveTraidFieldHomeEntry;
        public static readonly string MoveTraidFieldFaceEntry = NovastarProperties.Resources.MoveTraidFieldFaceEntry;

        public static readonly string CommandSetStyle = string.Concat(UniqueIdentifier, ".CommandSetStyle");
        public static readonly string CommandSetStyleFromGalleryItem = string.Concat(UniqueIdentifier, ".CommandSetStyleFromGalleryItem");
        public static readonly string CommandSetAsDefaultStyle = string.Concat(UniqueIdentifier, ".CommandSetAsDefaultStyle");
        public static readonly string CommandUpdateStyle = string.Concat(UniqueIdentifier, ".CommandUpdateStyle");
        public static readonly string CommandStyleSaveAsNew = string.Concat(UniqueIdentifier, ".CommandStyleSaveAsNew");
        public static readonly string CommandRenameStyle = string.Concat(UniqueIdentifier, ".CommandRenameStyle");
        public static readonly string CommandDuplicateStyle = string.Concat(UniqueIdentifier, ".CommandDuplicateStyle");
        public static readonly string CommandDeleteStyle = string.Concat(UniqueIdentifier, ".CommandDeleteStyle");

        public static readonly string CommandAppManager = string.Concat(UniqueIdentifier, ".CommandAppManager");
        
        /// <summary>
        /// Gets the PropertyFilter settings's folder location
        /// </summary>
        /// <returns>Folder containing the global PropertyFilter settings.</returns>
        public static DirectoryInfo PropertyFilterSettingsLocation
        {
            // Nothing is cached: each get rebuilds the path and calls EnsurePath, so every
            // serialize or deserialize call below touches the file system.
            get
            {
                // Find location where settings should be located
                DirectoryInfo userSettingsRootFolder = Configuration.UserSettingsLocation;
                // The separator is a hard-coded backslash, so a root folder R gives
                // "R\PropertyFilter".
                string filterPath = string.Format("{0}\\{1}", userSettingsRootFolder.FullName, "PropertyFilter");

                DirectoryInfo filterBase = new DirectoryInfo(filterPath);

                // Make sure the settings location is available.
                Configuration.EnsurePath(filterBase);

                return filterBase;
            }
        }

        public static readonly string PropertyFilterSettings = "Settings";
        /// <summary>
        /// Localized display text, read once when the class is initialized.
        /// </summary>
        public static readonly string RootComponentName = NovastarProperties.Resources.RootComponentName;
        /// <summary>
        /// Serialize a PropertyFilter settings object so that it can be restored to full fidelity.
        /// </summary>
        /// <typeparam name="T">Generic PropertyFilter settings object to serialize.</typeparam>
        /// <param name="name">Name of the object which defines the name of the file on disk.</param>
        /// <param name="serilizableObject">Contains the PropertyFilter Settings</param>
        public static void SerializeUserSettings<T>(string name, T serilizableObject) where T : class, new()
        {
            // Delegates to the shared Settings utility, passing null as the third argument and the
            // PropertyFilter folder as the location. Because the location getter runs on every
            // call, the folder is ensured before each write.
            Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings<T>(name, serilizableObject, null, PropertyFilterSettingsLocation);
        }

        /// <summary>
        /// Restore the PropertyFilter settings to its last serialized state.
        /// </summary>
        /// <typeparam name="T">Type of object to restore.</typeparam>
        /// <param name="name">Object that defines file to read when restoring a object's saved state.</param>
        /// <returns>Object restored to its former fidelity.</returns>
        public static T DeserializeUserSettings<T>(string name) where T : class, new()
        {
            // Reads from the same PropertyFilter folder. To get back what was stored, the name and
            // type T must match those used when serializing.
            return Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<T>(name, null, PropertyFilterSettingsLocation);
        }

        #endregion
    }
}
