/*
 * Passes ViewCube click and drag-start notifications to a ViewManagerInteractor, which also
 * supplies the cube that the base observer watches.
 */
using System;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.PlugIns.ACSupport.Commands.View;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Objects
{
  public class ViewCubeObserver : Catalyst.Components.AutoCamLink.ViewCubeObserver, IDisposable
  {
    private ViewManagerInteractor _mInteractor;

    public ViewCubeObserver(Commands.View.ViewManagerInteractor interactor)
      : base(interactor.AcCube)
    {
      this._mInteractor = interactor;
    }

    #region Overrides of ViewCubeObserver

    public override void OnClicked(eViewCubePart_t part)
    {
      if (part == eViewCubePart_t.ePart_Home)
      {
        _mInteractor.FitHomeToView();
      }

      // This runs after the Home fit, so the bounds are refreshed from the fitted view on every
      // click and every drag start.
      _mInteractor.UpdateBoundsParamerters();
    }

    public override void OnDragBegin(eViewCubePart_t part)
    {
      _mInteractor.UpdateBoundsParamerters();
    }

    public override void OnDragEnd()
    {
    }

    #endregion
  }
}
