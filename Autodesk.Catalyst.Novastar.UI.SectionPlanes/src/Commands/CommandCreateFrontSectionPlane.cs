/*
 * Builds a new section plane through the center of the active sheet's scene bounds, facing the
 * scene's front orientation, with a default cap material and a default display name. It is this
 * command's override of the base CreateSectionPlane.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
  using Components = Autodesk.Catalyst.Components;
  class CommandCreateFrontSectionPlane : CommandCreateSectionPlane
  {
    #region Constructor

    public CommandCreateFrontSectionPlane(Components.Framework.Objects.Application application) : base(application)
    {
    }

    #endregion

    #region Override Property

    /// <summary>
    /// Unique identifier for this command.
    /// </summary>
    public override string UniqueIdentifier
    {
      get { return Globals.CommandCreateFrontSectionPlane; }
    }
    #endregion

    #region Override Methods

    protected override SectionPlane CreateSectionPlane( ComponentDefinition owner )
    {
      Components.Display.Scene.Scene scene = ModelDocument.ActiveModelSheet.Scene;
      // The center of these bounds becomes the plane's position, so the plane passes through the
      // middle of the scene.
      Components.Display.Common.Bounds sceneBounds = scene.ComputeBounds( true );

      // DisplayName is set by the object initializer after the constructor runs. Its default comes
      // from the owner's existing SectionPlanes and the front ribbon label.
      SectionPlane sectionPlane = new SectionPlane( owner, sceneBounds.Center, scene.OrientationFront, CreateDefaultCapMaterial( ModelDocument._StorageProvider ) )
      {
        DisplayName = SectionPlaneUtility.GetDefaultName( owner.SectionPlanes,
                                                          Statics.RibbonGroupSectionFront )
      };

      return sectionPlane;
    }
    #endregion

  }
}
