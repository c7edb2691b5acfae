/*
 * Toggles ViewCube visibility in the active model window and keeps the command's pressed state
 * matching the cube. The constructor subscribes to the permanent-command setup event, so each
 * model document gets its own ViewManagerInteractor started. Both OnExecute and OnUpdateUI find
 * the view manager through the window of the active sheet's active camera.
 */
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.PlugIns.ACSupport.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Commands.View
{
  public class CommandACViewCube : CommandForViewing
  {
    public CommandACViewCube( Application application )
      : base(application)
    {
      // The subscription lives as long as the application's event manager, and this command never
      // removes it.
      Application.EventManager.DocumentEvents.OnDocumentEventSetupPermanentCommands += DocumentEvents_OnDocumentEventSetupPermanentCommands;
    }

    void DocumentEvents_OnDocumentEventSetupPermanentCommands(Components.Framework.Events.DocumentEventContext context)
    {
      if (context.Document == null) return;

      // The event fires at more than one timing, so this filter starts an interactor only once,
      // after setup has finished, and only for model documents.
      if (context.Document is ModelDocument && context.Timing == Components.Interfaces.Framework.Events.EventContextTiming.AfterEvent)
      {
        ModelDocument doc = context.Document as ModelDocument;
        Commands.View.ViewManagerInteractor viewManager = new ViewManagerInteractor(this.Application, doc, this);
        viewManager.Begin();
      }
    }

        #region Overrides of Command

    public override string UniqueIdentifier
    {
      get { return Components.Interfaces.Names.Commands.CommandACViewCube; }
    }

    protected override void OnExecute()
    {
      // A null active document also fails the type test, so this returns too.
      if (Application.ActiveDocument is ModelDocument == false) return;
      var window = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.ActiveCamera.Window;
      var viewManager = AbstractAutoCamCommandInteractor.getViewManager(window);

      if (null != viewManager)
      {
        Components.AutoCamLink.ViewCube cube = viewManager.AcCube;
        if (null != cube)
        {
          // This flips the cube's current state: if the cube is visible, isVisible becomes false
          // and the cube is hidden.
          bool isVisible = !cube.Parameters.visible;
          Objects.Settings settings = viewManager.AutoCamAppSettings;
          if (settings != null)
          {
            // The new state is written to the application settings as well as to the cube, so the
            // two stay in step.
            settings.Cube.Visible = isVisible;
          }
          cube.Parameters.visible = isVisible;
          if (viewManager.NavBarObserver is Objects.NavigationBarObserver)
          {
            Objects.NavigationBarObserver nbo = viewManager.NavBarObserver as Objects.NavigationBarObserver;
            // The navigation-bar ViewCube item is set to the opposite of the cube, so hiding the
            // cube shows the item.
            nbo.SetNavViewCubeItemVisible(!isVisible);

          }          
          // The change reaches other model windows only when the settings choose All3DViews;
          // otherwise only the current window is affected.
          if (settings != null && settings.Cube.ShowVCType == Objects.ViewCubeAppSettings.ShowVCOnWindowCreated.All3DViews)
          {
            viewManager.SetVCVisibleForOtherModelWindows(isVisible);
          }
        }                
      }
    }

    public override bool Enabled
    {
      get { return Application.ActiveDocument != null && Application.ActiveDocument is ModelDocument; }
    }

    public override bool IsExclusive()
    {
      return false;
    }

    public override bool IsInterrupting()
    {
      return false;
    }

    public override void OnUpdateUI()
    {
      if (Application.ActiveDocument is ModelDocument)
      {
        var window = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.ActiveCamera.Window;
        var viewManager = AbstractAutoCamCommandInteractor.getViewManager(window);
        if (null != viewManager)
        {
          Components.AutoCamLink.ViewCube cube = viewManager.AcCube;
          if (null != cube)
          {
            // If no view manager or cube is found, Pressed keeps its previous value.
            Pressed = cube.Visible;
          }
        }

        base.OnUpdateUI();
      }
    }

    #endregion
  }
}
