/*
 * Holds fixed identifier strings and GUIDs shared across the components. Every command and tool
 * identifier is the plug-in's UniqueIdentifier, a dot and a suffix equal to the field's own name,
 * built once when its class is first used. Action type identifiers are plain literals with no
 * prefix, grouped by the kind of object they act on. ComponentDefinitions holds two GUIDs that are
 * parsed once. No field reads another, so no field depends on the order of the others.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    /// <summary>
    /// Identifiers of the commands of the components, each built from this assembly's name, under
    /// which the command registers itself and under which others find it in the command manager.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Static readonly rather than const because the value is computed from
        /// PlugIn.Globals.UniqueIdentifier at run time; the type initializer runs the first time
        /// any member of Commands is touched, and the value read then is kept for as long as the
        /// type stays loaded, even if the source changes later.
        /// </summary>
        public static readonly string CommandACNavigationBar = PlugIn.Globals.UniqueIdentifier + ".CommandACNavigationBar";
        /// <summary>
        /// Each value is the prefix, a dot and the field's name: this one ends in
        /// ".CommandACShowFullMini" and CommandACNavigationBar above ends in
        /// ".CommandACNavigationBar", so two commands are told apart only by that suffix.
        /// </summary>
        public static readonly string CommandACShowFullMini = PlugIn.Globals.UniqueIdentifier + ".CommandACShowFullMini";
        /// <summary>
        /// Because these are readonly fields and not constants, they cannot be used as case labels
        /// in a switch or as attribute arguments; compare them with string equality instead.
        /// </summary>
        public static readonly string CommandACShowFullWheel = PlugIn.Globals.UniqueIdentifier + ".CommandACShowFullWheel";
        public static readonly string CommandACShowLastWheel = PlugIn.Globals.UniqueIdentifier + ".CommandACShowLastWheel";
        public static readonly string CommandACShowMotion = PlugIn.Globals.UniqueIdentifier + ".CommandACShowMotion";
        public static readonly string CommandACShowObjectMini = PlugIn.Globals.UniqueIdentifier + ".CommandACShowObjectMini";
        public static readonly string CommandACShowObjectWheel = PlugIn.Globals.UniqueIdentifier + ".CommandACShowObjectWheel";
        public static readonly string CommandACShowTourMini = PlugIn.Globals.UniqueIdentifier + ".CommandACShowTourMini";
        public static readonly string CommandACShowTourWheel = PlugIn.Globals.UniqueIdentifier + ".CommandACShowTourWheel";
        public static readonly string CommandACViewCube = PlugIn.Globals.UniqueIdentifier + ".CommandACViewCube";
        /// <summary>
        /// If reading PlugIn.Globals.UniqueIdentifier throws, the whole type initializer fails with
        /// a TypeInitializationException, and every later use of any field of Commands fails the
        /// same way.
        /// </summary>
        public static readonly string CommandAbout = PlugIn.Globals.UniqueIdentifier + ".CommandAbout";
        public static readonly string CommandActiveWindow = PlugIn.Globals.UniqueIdentifier + ".CommandActiveWindow";
        public static readonly string CommandAnalysis = PlugIn.Globals.UniqueIdentifier + ".CommandAnalysis";
        public static readonly string CommandAnimate = PlugIn.Globals.UniqueIdentifier + ".CommandAnimate";
        public static readonly string CommandApplicationOptions = PlugIn.Globals.UniqueIdentifier + ".CommandApplicationOptions";
        public static readonly string CommandArrangeIcons = PlugIn.Globals.UniqueIdentifier + ".CommandArrangeIcons";
        /// <summary>
        /// BackGround here has a capital G, while CommandViewBackground further down has a
        /// lower-case g; string equality is case-sensitive, so each spelling must be copied
        /// exactly.
        /// </summary>
        public static readonly string CommandCanvasBackGround = PlugIn.Globals.UniqueIdentifier + ".CommandCanvasBackGround";
        public static readonly string CommandCanvasTransparency = PlugIn.Globals.UniqueIdentifier + ".CommandCanvasTransparency";
        /// <summary>
        /// CommandCIP sits out of alphabetical order, and so does CommandCanvasCalibrate; placement
        /// has no effect, because each initializer depends only on the shared prefix.
        /// </summary>
        public static readonly string CommandCIP = PlugIn.Globals.UniqueIdentifier + ".CommandCIP";
        public static readonly string CommandCameraNew = PlugIn.Globals.UniqueIdentifier + ".CommandCameraNew";
        public static readonly string CommandCameraPosition = PlugIn.Globals.UniqueIdentifier + ".CommandCameraPosition";
        public static readonly string CommandCancel = PlugIn.Globals.UniqueIdentifier + ".CommandCancel";
        public static readonly string CommandCanvasCalibrate = PlugIn.Globals.UniqueIdentifier + ".CommandCanvasCalibrate";
        public static readonly string CommandCascade = PlugIn.Globals.UniqueIdentifier + ".CommandCascade";
        /// <summary>
        /// The suffix is the only part that differs between commands, so a new command needs a
        /// suffix that no other field uses; two equal suffixes would give two commands one
        /// identifier.
        /// </summary>
        public static readonly string CommandChangeNodesCheckState = PlugIn.Globals.UniqueIdentifier + ".CommandChangeNodesCheckState";
        public static readonly string CommandCheckFileStatus = PlugIn.Globals.UniqueIdentifier + ".CommandCheckFileStatus";
        public static readonly string CommandCloseAll = PlugIn.Globals.UniqueIdentifier + ".CommandCloseAll";
        public static readonly string CommandConstrainedOrbit = PlugIn.Globals.UniqueIdentifier + ".CommandConstrainedOrbit";
        public static readonly string CommandCopy = PlugIn.Globals.UniqueIdentifier + ".CommandCopy";
        public static readonly string CommandCreateNewStyle = PlugIn.Globals.UniqueIdentifier + ".CommandCreateNewStyle";
        /// <summary>
        /// Renaming the field without changing its string keeps the old identifier, while changing
        /// the string changes the key that others look the command up by; keeping the two equal
        /// keeps the field name a true guide to the value.
        /// </summary>
        public static readonly string CommandCreateThreeQuarterSectionPlaneInteractor = PlugIn.Globals.UniqueIdentifier + ".CommandCreateThreeQuarterSectionPlaneInteractor";
        public static readonly string CommandCut = PlugIn.Globals.UniqueIdentifier + ".CommandCut";
        /// <summary>
        /// Built the same way as every other command, so it is present whenever this class is;
        /// nothing here leaves it out.
        /// </summary>
        public static readonly string CommandDebugUnitTests = PlugIn.Globals.UniqueIdentifier + ".CommandDebugUnitTests";
        public static readonly string CommandDelete = PlugIn.Globals.UniqueIdentifier + ".CommandDelete";
        public static readonly string CommandDeleteNode = PlugIn.Globals.UniqueIdentifier + ".CommandDeleteNode";
        public static readonly string CommandDeleteSelectedStyle = PlugIn.Globals.UniqueIdentifier + ".CommandDeleteSelectedStyle";
        public static readonly string CommandDone = PlugIn.Globals.UniqueIdentifier + ".CommandDone";
        public static readonly string CommandEditCanvas = PlugIn.Globals.UniqueIdentifier + ".CommandEditCanvas";
        public static readonly string CommandEditCanvasInAliasSketch = PlugIn.Globals.UniqueIdentifier + ".CommandEditCanvasInAliasSketch";
        public static readonly string CommandEditCrossSectionGroupInteractor = PlugIn.Globals.UniqueIdentifier + ".CommandEditCrossSectionGroupInteractor";
        public static readonly string CommandEditSelectedStyle = PlugIn.Globals.UniqueIdentifier + ".CommandEditSelectedStyle";
        public static readonly string CommandEmptyForModel = PlugIn.Globals.UniqueIdentifier + ".CommandEmptyForModel";
        public static readonly string CommandExit = PlugIn.Globals.UniqueIdentifier + ".CommandExit";
        /// <summary>
        /// The File identifiers run from CommandFileClose to CommandFileSaveAs; CommandFileSave and
        /// CommandFileSaveAs differ only in the closing As, and like every pair here they are
        /// compared as whole strings.
        /// </summary>
        public static readonly string CommandFileClose = PlugIn.Globals.UniqueIdentifier + ".CommandFileClose";
        public static readonly string CommandFileExport = PlugIn.Globals.UniqueIdentifier + ".CommandFileExport";
        public static readonly string CommandFileImport = PlugIn.Globals.UniqueIdentifier + ".CommandFileImport";
        public static readonly string CommandFileNew = PlugIn.Globals.UniqueIdentifier + ".CommandFileNew";
        public static readonly string CommandFileOpen = PlugIn.Globals.UniqueIdentifier + ".CommandFileOpen";
        public static readonly string CommandFileSave = PlugIn.Globals.UniqueIdentifier + ".CommandFileSave";
        public static readonly string CommandFileSaveAs = PlugIn.Globals.UniqueIdentifier + ".CommandFileSaveAs";
        public static readonly string CommandFilterProperties = PlugIn.Globals.UniqueIdentifier + ".CommandFilterProperties";
        public static readonly string CommandFindInBrowser = PlugIn.Globals.UniqueIdentifier + ".CommandFindInBrowser";
        /// <summary>
        /// The three FloorReflection identifiers differ only in their endings, ForContext,
        /// ForRibbon and ForRibbonSplitButton, so each is a separate key and registering one does
        /// not register the others.
        /// </summary>
        public static readonly string CommandFloorReflectionForContext = PlugIn.Globals.UniqueIdentifier + ".CommandFloorReflectionForContext";
        public static readonly string CommandFloorReflectionForRibbon = PlugIn.Globals.UniqueIdentifier + ".CommandFloorReflectionForRibbon";
        public static readonly string CommandFloorReflectionForRibbonSplitButton = PlugIn.Globals.UniqueIdentifier + ".CommandFloorReflectionForRibbonSplitButton";
        /// <summary>
        /// The GroundShadow set repeats the same scheme, one identifier per ending, so the three
        /// stay independent keys.
        /// </summary>
        public static readonly string CommandGroundShadowForContext = PlugIn.Globals.UniqueIdentifier + ".CommandGroundShadowForContext";
        public static readonly string CommandGroundShadowForRibbon = PlugIn.Globals.UniqueIdentifier + ".CommandGroundShadowForRibbon";
        public static readonly string CommandGroundShadowForRibbonSplitButton = PlugIn.Globals.UniqueIdentifier + ".CommandGroundShadowForRibbonSplitButton";
        public static readonly string CommandHelp = PlugIn.Globals.UniqueIdentifier + ".CommandHelp";
        public static readonly string CommandLookAt = PlugIn.Globals.UniqueIdentifier + ".CommandLookAt";
        public static readonly string CommandMeasure = PlugIn.Globals.UniqueIdentifier + ".CommandMeasure";
        public static readonly string CommandMirror = PlugIn.Globals.UniqueIdentifier + ".CommandMirror";
        /// <summary>
        /// The Apply, ApplyProtein and Assign material commands each get their own key;
        /// CommandProteinMaterials further down is another key again and is not related to these by
        /// value.
        /// </summary>
        public static readonly string CommandModelApplyMaterial = PlugIn.Globals.UniqueIdentifier + ".CommandModelApplyMaterial";
        public static readonly string CommandModelApplyProteinMaterial = PlugIn.Globals.UniqueIdentifier + ".CommandModelApplyProteinMaterial";
        public static readonly string CommandModelAssignMaterial = PlugIn.Globals.UniqueIdentifier + ".CommandModelAssignMaterial";
        public static readonly string CommandModelEditColor = PlugIn.Globals.UniqueIdentifier + ".CommandModelEditColor";
        public static readonly string CommandModelEditOpacity = PlugIn.Globals.UniqueIdentifier + ".CommandModelEditOpacity";
        public static readonly string CommandNewCanvas = PlugIn.Globals.UniqueIdentifier + ".CommandNewCanvas";
        /// <summary>
        /// CommandNoFloorReflectionForRibbon and CommandFloorReflectionForRibbon are distinct
        /// strings and so two separate commands; nothing in this class links one to the other.
        /// </summary>
        public static readonly string CommandNoFloorReflectionForRibbon = PlugIn.Globals.UniqueIdentifier + ".CommandNoFloorReflectionForRibbon";
        public static readonly string CommandNoGroundShadowForRibbon = PlugIn.Globals.UniqueIdentifier + ".CommandNoGroundShadowForRibbon";
        public static readonly string CommandOptions = PlugIn.Globals.UniqueIdentifier + ".CommandOptions";
        /// <summary>
        /// Ten Orient identifiers follow, one per suffix from Bottom to West; each is its own key,
        /// and none is derived from another.
        /// </summary>
        public static readonly string CommandOrientBottom = PlugIn.Globals.UniqueIdentifier + ".CommandOrientBottom";
        public static readonly string CommandOrientEast = PlugIn.Globals.UniqueIdentifier + ".CommandOrientEast";
        public static readonly string CommandOrientNorthEast = PlugIn.Globals.UniqueIdentifier + ".CommandOrientNorthEast";
        public static readonly string CommandOrientNorthWest = PlugIn.Globals.UniqueIdentifier + ".CommandOrientNorthWest";
        public static readonly string CommandOrientOrbit = PlugIn.Globals.UniqueIdentifier + ".CommandOrientOrbit";
        public static readonly string CommandOrientSouth = PlugIn.Globals.UniqueIdentifier + ".CommandOrientSouth";
        public static readonly string CommandOrientSouthEast = PlugIn.Globals.UniqueIdentifier + ".CommandOrientSouthEast";
        public static readonly string CommandOrientSouthWest = PlugIn.Globals.UniqueIdentifier + ".CommandOrientSouthWest";
        public static readonly string CommandOrientTop = PlugIn.Globals.UniqueIdentifier + ".CommandOrientTop";
        public static readonly string CommandOrientWest = PlugIn.Globals.UniqueIdentifier + ".CommandOrientWest";
        /// <summary>
        /// Copy, Cut and Paste each have a separate identifier in the list; their order here
        /// carries no meaning.
        /// </summary>
        public static readonly string CommandPaste = PlugIn.Globals.UniqueIdentifier + ".CommandPaste";
        public static readonly string CommandPlaceCanvas = PlugIn.Globals.UniqueIdentifier + ".CommandPlaceCanvas";
        public static readonly string CommandPreviousWindow = PlugIn.Globals.UniqueIdentifier + ".CommandPreviousWindow";
        public static readonly string CommandPrint = PlugIn.Globals.UniqueIdentifier + ".CommandPrint";
        public static readonly string CommandPrintPreview = PlugIn.Globals.UniqueIdentifier + ".CommandPrintPreview";
        public static readonly string CommandPrintSetup = PlugIn.Globals.UniqueIdentifier + ".CommandPrintSetup";
        public static readonly string CommandProteinMaterials = PlugIn.Globals.UniqueIdentifier + ".CommandProteinMaterials";
        public static readonly string CommandRedo = PlugIn.Globals.UniqueIdentifier + ".CommandRedo";
        /// <summary>
        /// The Rendering identifiers share the "CommandRendering" start of their suffix but are
        /// compared whole, so under exact comparison CommandRenderingShaded and
        /// CommandRenderingShadedTextures never match each other.
        /// </summary>
        public static readonly string CommandRenderingHiddenLine = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingHiddenLine";
        public static readonly string CommandRenderingRealistic = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingRealistic";
        public static readonly string CommandRenderingShaded = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingShaded";
        public static readonly string CommandRenderingShadedTextures = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingShadedTextures";
        public static readonly string CommandRenderingShadedWithEdges = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingShadedWithEdges";
        public static readonly string CommandRenderingStyleForContextMenuItems = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingStyleForContextMenuItems";
        public static readonly string CommandRenderingStyleForGalleryItems = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingStyleForGalleryItems";
        /// <summary>
        /// The next two suffixes begin with RenderingStyles, with an s, while the two above begin
        /// with RenderingStyle; the letter is part of the key, so mixing them up gives a different
        /// identifier.
        /// </summary>
        public static readonly string CommandRenderingStylesClearStyle = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingStylesClearStyle";
        public static readonly string CommandRenderingStylesMoreStyles = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingStylesMoreStyles";
        public static readonly string CommandRenderingTransparent = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingTransparent";
        public static readonly string CommandRenderingWireframe = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingWireframe";
        public static readonly string CommandRenderingWireframeModelEdges = PlugIn.Globals.UniqueIdentifier + ".CommandRenderingWireframeModelEdges";
        public static readonly string CommandResize = PlugIn.Globals.UniqueIdentifier + ".CommandResize";
        public static readonly string CommandRotate = PlugIn.Globals.UniqueIdentifier + ".CommandRotate";
        public static readonly string CommandSection = PlugIn.Globals.UniqueIdentifier + ".CommandSection";
        /// <summary>
        /// The Select identifiers, from CommandSelect to CommandSelectNone, share a leading part;
        /// CommandSelect is a prefix of every one of them and still a distinct key.
        /// </summary>
        public static readonly string CommandSelect = PlugIn.Globals.UniqueIdentifier + ".CommandSelect";
        public static readonly string CommandSelectAll = PlugIn.Globals.UniqueIdentifier + ".CommandSelectAll";
        public static readonly string CommandSelectComponent = PlugIn.Globals.UniqueIdentifier + ".CommandSelectComponent";
        public static readonly string CommandSelectGeometry = PlugIn.Globals.UniqueIdentifier + ".CommandSelectGeometry";
        public static readonly string CommandSelectMultipleOccurrences = PlugIn.Globals.UniqueIdentifier + ".CommandSelectMultipleOccurrences";
        public static readonly string CommandSelectNone = PlugIn.Globals.UniqueIdentifier + ".CommandSelectNone";
        /// <summary>
        /// Sign, SignIn and SignOut are three separate keys; the shorter suffix is a prefix of the
        /// longer ones, which matters only to code that matches by prefix rather than by equality.
        /// </summary>
        public static readonly string CommandShowLicenseInfo = PlugIn.Globals.UniqueIdentifier + ".CommandShowLicenseInfo";
        public static readonly string CommandSign = PlugIn.Globals.UniqueIdentifier + ".CommandSign";
        public static readonly string CommandSignIn = PlugIn.Globals.UniqueIdentifier + ".CommandSignIn";
        public static readonly string CommandSignOut = PlugIn.Globals.UniqueIdentifier + ".CommandSignOut";
        public static readonly string CommandStoryboardViewMode = PlugIn.Globals.UniqueIdentifier + ".CommandStoryboardViewMode";
        public static readonly string CommandTileHorizontally = PlugIn.Globals.UniqueIdentifier + ".CommandTileHorizontally";
        public static readonly string CommandTileVertically = PlugIn.Globals.UniqueIdentifier + ".CommandTileVertically";
        public static readonly string CommandToolsSavePosition = PlugIn.Globals.UniqueIdentifier + ".CommandToolsSavePosition";
        public static readonly string CommandTriad = PlugIn.Globals.UniqueIdentifier + ".CommandTriad";
        public static readonly string CommandTutorials = PlugIn.Globals.UniqueIdentifier + ".CommandTutorials";
        /// <summary>
        /// CommandUndo and CommandRedo earlier in the list are independent strings; neither is
        /// defined in terms of the other.
        /// </summary>
        public static readonly string CommandUndo = PlugIn.Globals.UniqueIdentifier + ".CommandUndo";
        public static readonly string CommandUpdateCanvas = PlugIn.Globals.UniqueIdentifier + ".CommandUpdateCanvas";
        /// <summary>
        /// The View identifiers are the largest group, and all of them keep the rule that the
        /// suffix equals the field name, so a reader can find a command's field from its identifier
        /// by dropping the prefix and the dot.
        /// </summary>
        public static readonly string CommandViewAxes = PlugIn.Globals.UniqueIdentifier + ".CommandViewAxes";
        public static readonly string CommandViewBackground = PlugIn.Globals.UniqueIdentifier + ".CommandViewBackground";
        public static readonly string CommandViewCameraToolBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewCameraToolBar";
        public static readonly string CommandViewDisplay = PlugIn.Globals.UniqueIdentifier + ".CommandViewDisplay";
        public static readonly string CommandViewEdges = PlugIn.Globals.UniqueIdentifier + ".CommandViewEdges";
        public static readonly string CommandViewFidelity = PlugIn.Globals.UniqueIdentifier + ".CommandViewFidelity";
        public static readonly string CommandViewGrid = PlugIn.Globals.UniqueIdentifier + ".CommandViewGrid";
        public static readonly string CommandViewHome = PlugIn.Globals.UniqueIdentifier + ".CommandViewHome";
        public static readonly string CommandViewLights = PlugIn.Globals.UniqueIdentifier + ".CommandViewLights";
        public static readonly string CommandViewMeshToolBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewMeshToolBar";
        /// <summary>
        /// CommandViewPerspective and CommandViewPerspectiveOrthoFaces overlap in the same prefix
        /// way, and CommandViewOrthographic and CommandViewProjection are further separate keys.
        /// </summary>
        public static readonly string CommandViewOrthographic = PlugIn.Globals.UniqueIdentifier + ".CommandViewOrthographic";
        public static readonly string CommandViewPerspective = PlugIn.Globals.UniqueIdentifier + ".CommandViewPerspective";
        public static readonly string CommandViewPerspectiveOrthoFaces = PlugIn.Globals.UniqueIdentifier + ".CommandViewPerspectiveOrthoFaces";
        public static readonly string CommandViewProjection = PlugIn.Globals.UniqueIdentifier + ".CommandViewProjection";
        public static readonly string CommandViewSectionPlanes = PlugIn.Globals.UniqueIdentifier + ".CommandViewSectionPlanes";
        public static readonly string CommandViewSectionViews = PlugIn.Globals.UniqueIdentifier + ".CommandViewSectionViews";
        public static readonly string CommandViewShadows = PlugIn.Globals.UniqueIdentifier + ".CommandViewShadows";
        public static readonly string CommandViewSketchToolBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewSketchToolBar";
        /// <summary>
        /// The toolbar entries write ToolBar with a capital B, while CommandViewToolbox uses a
        /// lower-case b; the case is part of each key.
        /// </summary>
        public static readonly string CommandViewStandardToolBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewStandardToolBar";
        public static readonly string CommandViewStatusBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewStatusBar";
        public static readonly string CommandViewStructureBrowser = PlugIn.Globals.UniqueIdentifier + ".CommandViewStructureBrowser";
        public static readonly string CommandViewTerminate = PlugIn.Globals.UniqueIdentifier + ".CommandViewTerminate";
        public static readonly string CommandViewToolbox = PlugIn.Globals.UniqueIdentifier + ".CommandViewToolbox";
        public static readonly string CommandViewZoomToolBar = PlugIn.Globals.UniqueIdentifier + ".CommandViewZoomToolBar";
        public static readonly string CommandWhatIsNew = PlugIn.Globals.UniqueIdentifier + ".CommandWhatIsNew";
        public static readonly string CommandZoom = PlugIn.Globals.UniqueIdentifier + ".CommandZoom";
        public static readonly string CommandZoomFit = PlugIn.Globals.UniqueIdentifier + ".CommandZoomFit";
        public static readonly string CommandZoomPan = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPan";
        /// <summary>
        /// CommandZoomPanCMB keeps its suffix exactly as named; like the four direction suffixes
        /// below it, it extends CommandZoomPan's suffix and yet stays a separate identifier.
        /// </summary>
        public static readonly string CommandZoomPanCMB = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPanCMB";
        public static readonly string CommandZoomPanDown = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPanDown";
        public static readonly string CommandZoomPanLeft = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPanLeft";
        public static readonly string CommandZoomPanRight = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPanRight";
        public static readonly string CommandZoomPanUp = PlugIn.Globals.UniqueIdentifier + ".CommandZoomPanUp";
        public static readonly string CommandZoomSelected = PlugIn.Globals.UniqueIdentifier + ".CommandZoomSelected";
        /// <summary>
        /// This is the last command identifier; a new one may go anywhere in the list, since the
        /// class holds no count or index that depends on position.
        /// </summary>
        public static readonly string CommandZoomWindow = PlugIn.Globals.UniqueIdentifier + ".CommandZoomWindow";
    }

    /// <summary>
    /// Identifiers of the tools of the components.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// Built by the same prefix-and-suffix rule as the commands and ends in ".ViewCube"; it
        /// differs from CommandACViewCube, whose value ends in ".CommandACViewCube", so the tool
        /// and the command never share an identifier.
        /// </summary>
        public static readonly string ViewCube = PlugIn.Globals.UniqueIdentifier + ".ViewCube";
    }

    /// <summary>
    /// The kinds of component definition.
    /// </summary>
    public class ComponentDefinitions
    {
        /// <summary>
        /// Parsed from a braced GUID string once, in the type initializer; the Guid constructor
        /// throws FormatException on a malformed string, which would surface as a
        /// TypeInitializationException on the first use of ComponentDefinitions.
        /// </summary>
        public static readonly System.Guid Part = new System.Guid("{3A1E4F52-6C0B-4D9E-9B1F-7E2C5A8D0F11}");
        /// <summary>
        /// Definition kinds are compared by Guid equality, so checking against these two fields
        /// with == or Equals is enough; unlike the strings above, the values do not depend on the
        /// plug-in identifier.
        /// </summary>
        public static readonly System.Guid Assembly = new System.Guid("{9C4B7D21-2F6E-4A38-8E5D-1B0A3C6F9E22}");
    }

    /// <summary>
    /// Identifiers of the action types of the components.
    /// </summary>
    public class ActionTypes
    {
        /// <summary>
        /// Nested classes group the action types by target, which lets Annotation and SectionPlane
        /// both have a field named ChangeVisibilityActionType while holding different strings.
        /// </summary>
        public class Annotation
        {
            /// <summary>
            /// Action type strings are literals of the form Catalyst-ActionTypes-group-action;
            /// unlike command identifiers they do not include the plug-in's UniqueIdentifier, so
            /// they stay the same whatever that value is.
            /// </summary>
            public static readonly string ChangeVisibilityActionType = "Catalyst-ActionTypes-Annotation-ChangeVisibility";
            /// <summary>
            /// A separate key from ChangeVisibilityActionType in the same group; the Trail prefix
            /// sits inside the action part of the string.
            /// </summary>
            public static readonly string TrailChangeVisibilityActionType = "Catalyst-ActionTypes-Annotation-TrailChangeVisibility";
        }

        public class Camera
        {
            public static readonly string ChangeViewActionType = "Catalyst-ActionTypes-Camera-ChangeView";
        }

        public class ComponentInstance
        {
            /// <summary>
            /// ComponentInstance and ComponentInstanceOccurrence use the same field name but
            /// different group parts in their strings, so their values differ; qualify the field by
            /// its class to pick the right one.
            /// </summary>
            public static readonly string ChangeTransformationActionType = "Catalyst-ActionTypes-ComponentInstance-ChangeTransformation";
        }

        public class ComponentInstanceOccurrence
        {
            public static readonly string ChangeTransformationActionType = "Catalyst-ActionTypes-ComponentInstanceOccurrence-ChangeTransformation";
        }

        public class SectionPlane
        {
            public static readonly string ChangeVisibilityActionType = "Catalyst-ActionTypes-SectionPlane-ChangeVisibility";
        }
    }
}
