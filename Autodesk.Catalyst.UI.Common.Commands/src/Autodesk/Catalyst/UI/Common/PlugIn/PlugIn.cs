/*
 * Registers the common application commands and builds the common ribbon content for the host
 * framework through the IPlugIn callbacks. OnActivate stores the concrete Application in a static
 * field, and both OnCreateCommands and OnCreateUI read that field, so they depend on activation
 * having run first. OnCreateCommands constructs one object of each command type, all given the
 * same application, and adds them to the command manager. OnCreateUI creates a control context
 * under the plug-in's identifier, fills it with the common ribbon, keeps the interactor options
 * category in a static field and adds a sign-in page when one is returned. The other callbacks do
 * nothing or return null.
 */
namespace Autodesk.Catalyst.UI.Common.PlugIn
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Common.Commands.Context;
    using Autodesk.Catalyst.UI.Common.Commands.Debug;
    using Autodesk.Catalyst.UI.Common.Commands.Edit;
    using Autodesk.Catalyst.UI.Common.Commands.File;
    using Autodesk.Catalyst.UI.Common.Commands.Help;
    using Autodesk.Catalyst.UI.Common.Commands.Image;
    using Autodesk.Catalyst.UI.Common.Commands.Materials;
    using Autodesk.Catalyst.UI.Common.Commands.Rendering;
    using Autodesk.Catalyst.UI.Common.Commands.SignIn;
    using Autodesk.Catalyst.UI.Common.Commands.Tools;
    using Autodesk.Catalyst.UI.Common.Commands.View;
    using Autodesk.Catalyst.UI.Common.Commands.Windows;
    using Autodesk.Catalyst.UI.Common.Ribbon;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    /// <summary>
    /// The plug-in of the common commands: it adds the commands of files, editing, viewing,
    /// rendering, materials, canvases, windows and help, and the common ribbon content.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static, so it is shared by every instance of this class; it stays null until OnActivate
        /// runs, and OnDeactivate does not clear it, so it keeps the last application given.
        /// </summary>
        private static Application mApplication;

        /// <summary>
        /// The contextual tab of the interactors' Done and Cancel, shown while an interactor that
        /// supports them runs.
        /// </summary>
        internal static RibbonPageCategory mInteractorOptions;

        /// <summary>
        /// The identifier is the executing assembly's simple name from Globals, the same string
        /// that prefixes this plug-in's own command identifiers there and that keys the control
        /// context made in OnCreateUI.
        /// </summary>
        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.AppInit; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            // The cast needs the concrete framework Application; an IApplication of any other type
            // throws InvalidCastException here before the field is assigned, leaving it at its
            // previous value.
            mApplication = (Application)application;
        }

        /// <summary>
        /// Nothing is released here: the static application reference and mInteractorOptions keep
        /// their values after deactivation.
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
            // The collection is read once and every Add below goes into it; if OnActivate has not
            // stored the application yet, mApplication is null and this line throws
            // NullReferenceException.
            Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

            // Commands are added in groups by area: these three first, then file, edit, camera and
            // view, rendering and styles, materials, canvases, tools, windows, sign-in, and help
            // with the debug unit tests last.
            commands.Add(new CommandEmptyForModel(mApplication));
            commands.Add(new CommandDone(mApplication));
            commands.Add(new CommandCancel(mApplication));

            commands.Add(new CommandFileNew(mApplication));
            commands.Add(new CommandFileOpen(mApplication));
            commands.Add(new CommandFileSave(mApplication));
            commands.Add(new CommandFileSaveAs(mApplication));
            commands.Add(new CommandFileImport(mApplication));
            commands.Add(new CommandFileExport(mApplication));
            commands.Add(new CommandFileClose(mApplication));
            commands.Add(new CommandPrint(mApplication));
            commands.Add(new CommandPrintPreview(mApplication));
            commands.Add(new CommandPrintSetup(mApplication));
            commands.Add(new CommandApplicationOptions(mApplication));
            commands.Add(new CommandExit(mApplication));

            commands.Add(new CommandUndo(mApplication));
            commands.Add(new CommandRedo(mApplication));
            commands.Add(new CommandCut(mApplication));
            commands.Add(new CommandCopy(mApplication));
            commands.Add(new CommandPaste(mApplication));
            commands.Add(new CommandDelete(mApplication));
            commands.Add(new CommandSelect(mApplication));
            commands.Add(new CommandMirror(mApplication));
            commands.Add(new CommandResize(mApplication));
            commands.Add(new CommandRotate(mApplication));
            commands.Add(new CommandTriad(mApplication));

            commands.Add(new CommandCameraNew(mApplication));
            commands.Add(new CommandCameraPosition(mApplication));
            commands.Add(new CommandConstrainedOrbit(mApplication));
            commands.Add(new CommandFreeOrbit(mApplication));
            commands.Add(new CommandLookAt(mApplication));
            commands.Add(new CommandOrientTop(mApplication));
            commands.Add(new CommandOrientBottom(mApplication));
            commands.Add(new CommandOrientEast(mApplication));
            commands.Add(new CommandOrientWest(mApplication));
            commands.Add(new CommandOrientSouth(mApplication));
            commands.Add(new CommandOrientNorthEast(mApplication));
            commands.Add(new CommandOrientNorthWest(mApplication));
            commands.Add(new CommandOrientSouthEast(mApplication));
            commands.Add(new CommandOrientSouthWest(mApplication));
            commands.Add(new CommandViewHome(mApplication));
            commands.Add(new CommandZoom(mApplication));
            commands.Add(new CommandZoomFit(mApplication));
            commands.Add(new CommandZoomPan(mApplication));
            commands.Add(new CommandZoomPanCMB(mApplication));
            commands.Add(new CommandZoomPanUp(mApplication));
            commands.Add(new CommandZoomPanDown(mApplication));
            commands.Add(new CommandZoomPanLeft(mApplication));
            commands.Add(new CommandZoomPanRight(mApplication));
            commands.Add(new CommandZoomSelected(mApplication));
            commands.Add(new CommandZoomWindow(mApplication));
            commands.Add(new CommandViewOrthographic(mApplication));
            commands.Add(new CommandViewPerspective(mApplication));
            commands.Add(new CommandViewPerspectiveOrthoFaces(mApplication));
            commands.Add(new CommandViewAxes(mApplication));
            commands.Add(new CommandViewBackground(mApplication));
            commands.Add(new CommandViewEdges(mApplication));
            commands.Add(new CommandViewFidelity(mApplication));
            commands.Add(new CommandViewGrid(mApplication));
            commands.Add(new CommandViewLights(mApplication));
            commands.Add(new CommandViewShadows(mApplication));
            commands.Add(new CommandViewSectionPlanes(mApplication));
            commands.Add(new CommandViewSectionViews(mApplication));
            commands.Add(new CommandViewTerminate(mApplication));
            commands.Add(new CommandViewCameraToolBar(mApplication));
            commands.Add(new CommandViewMeshToolBar(mApplication));
            commands.Add(new CommandViewSketchToolBar(mApplication));
            commands.Add(new CommandViewStandardToolBar(mApplication));
            commands.Add(new CommandViewZoomToolBar(mApplication));
            commands.Add(new CommandViewStatusBar(mApplication));
            commands.Add(new CommandViewStructureBrowser(mApplication));
            commands.Add(new CommandViewToolbox(mApplication));

            commands.Add(new CommandRenderingShaded(mApplication));
            commands.Add(new CommandRenderingShadedWithEdges(mApplication));
            commands.Add(new CommandRenderingShadedTextures(mApplication));
            commands.Add(new CommandRenderingWireframe(mApplication));
            commands.Add(new CommandRenderingWireframeModelEdges(mApplication));
            commands.Add(new CommandRenderingRealistic(mApplication));
            commands.Add(new CommandRenderingHiddenLine(mApplication));
            commands.Add(new CommandRenderingTransparent(mApplication));
            // These style commands, through floor reflection, share their names with the
            // CommandRenderingStyle identifiers in Globals, which join the assembly name and the
            // command name.
            commands.Add(new CommandRenderingStyleDefault(mApplication));
            commands.Add(new CommandRenderingStyleLines(mApplication));
            commands.Add(new CommandRenderingStyleHiddenLines(mApplication));
            commands.Add(new CommandRenderingStyleSilhouettes(mApplication));
            commands.Add(new CommandRenderingStyleTechnicalIllustration(mApplication));
            commands.Add(new CommandRenderingStyleAmbientOcclusion(mApplication));
            commands.Add(new CommandRenderingStyleFloorShadow(mApplication));
            commands.Add(new CommandRenderingStyleFloorReflection(mApplication));
            commands.Add(new CommandRenderingStyleForContextMenuItems(mApplication));
            commands.Add(new CommandRenderingStyleForGalleryItems(mApplication));
            commands.Add(new CommandCreateNewStyle(mApplication));
            commands.Add(new CommandEditSelectedStyle(mApplication));
            commands.Add(new CommandDeleteSelectedStyle(mApplication));
            commands.Add(new CommandMoreStyles(mApplication));
            commands.Add(new CommandModelEditColor(mApplication));
            commands.Add(new CommandModelEditOpacity(mApplication));

            commands.Add(new CommandModelApplyMaterial(mApplication));
            commands.Add(new CommandModelApplyProteinMaterial(mApplication));
            commands.Add(new CommandProteinMaterial(mApplication));

            commands.Add(new CommandNewCanvas(mApplication));
            commands.Add(new CommandPlaceCanvas(mApplication));
            commands.Add(new CommandEditCanvas(mApplication));
            commands.Add(new CommandUpdateCanvas(mApplication));
            commands.Add(new CommandCanvasCalibrate(mApplication));
            commands.Add(new CommandCanvasBackGround(mApplication));
            commands.Add(new CommandCanvasTransparency(mApplication));
            commands.Add(new CommandEditCanvasInAliasSketch(mApplication));

            commands.Add(new CommandAnalysis(mApplication));
            commands.Add(new CommandAnimate(mApplication));
            commands.Add(new CommandMeasure(mApplication));
            commands.Add(new CommandOptions(mApplication));
            commands.Add(new CommandSavePosition(mApplication));
            commands.Add(new CommandSection(mApplication));

            commands.Add(new CommandActiveWindow(mApplication));
            commands.Add(new CommandArrangeIcons(mApplication));
            commands.Add(new CommandCascade(mApplication));
            commands.Add(new CommandCloseAll(mApplication));
            commands.Add(new CommandPreviousWindow(mApplication));
            commands.Add(new CommandTileHorizontally(mApplication));

            // CommandSignIn and CommandSignOut share their names with the Globals identifiers of
            // the same name; CommandSign is a separate type added beside them.
            commands.Add(new CommandSign(mApplication));
            commands.Add(new CommandSignIn(mApplication));
            commands.Add(new CommandSignOut(mApplication));

            commands.Add(new CommandAbout(mApplication));
            commands.Add(new CommandCIP(mApplication));
            commands.Add(new CommandHelp(mApplication));
            commands.Add(new CommandTutorials(mApplication));
            // The unit test command is added with no build or runtime check around it, so it is
            // registered whenever this method runs.
            commands.Add(new CommandDebugUnitTests(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            // Also reads the static application, so it too needs OnActivate first; the context is
            // created under Globals.UniqueIdentifier, and all ribbon content below is built into
            // it or from its control definitions.
            ControlContext context = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            // Builds the common ribbon content into the new context; the next two calls receive
            // only the context's ControlDefinitions and the application.
            RibbonForCommon.Create(context, mApplication);
            // The returned category is kept in the internal static field, which stays null until
            // this line runs, so any reader before OnCreateUI gets null.
            mInteractorOptions = RibbonForCommon.CreateCommonInteractorOptions(context.ControlDefinitions, mApplication);

            // Built from the same control definitions as the rest, but the page is put into the
            // application ribbon's page collection here rather than handed back through the
            // context.
            RibbonPage signInPage = RibbonForCommon.CreateSignInPage(context.ControlDefinitions, mApplication);
            // A null page means nothing is added and no error is raised.
            if (signInPage != null)
            {
                mApplication.ControlManager.Ribbon.Pages.Add(signInPage);
            }
        }

        /// <summary>
        /// Nothing built in OnCreateUI is removed here; the context, the sign-in page and
        /// mInteractorOptions stay in place.
        /// </summary>
        void IPlugIn.OnDestroyUI()
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            // This plug-in registers no type factories; the property returns null, not an empty
            // collection.
            get { return null; }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            // No framework settings are supplied; null is returned on every read.
            get { return null; }
        }
    }
}
