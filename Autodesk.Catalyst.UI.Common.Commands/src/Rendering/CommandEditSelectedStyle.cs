namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
  using System.Collections.Generic;
  using System.Linq;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Names;
  using Autodesk.Catalyst.Components.Model.Objects;
  using Autodesk.Catalyst.UI.Controls.Utility;

  /// <summary>
  /// Represents a command used to edit the shader in the selected components rendering style.
  /// </summary>
  public class CommandEditSelectedStyle : CommandEditRenderingStyle
  {
    //
    // constructor
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandEditSelectedStyle"/> class using the specified application. 
    /// </summary>
    /// <param name="app">The application.</param>
    public CommandEditSelectedStyle(Autodesk.Catalyst.Components.Framework.Objects.Application app)
      : base(app)
    {
    }
    #endregion

    //
    // methods
    #region OnExecute

    protected override void OnExecute()
    {
      // get the rendering style and the selected instance
      // exit if getting the rendering style failed
      // check to see if this style was derived or needs an implicit override
      RenderingStyleHandle styleHandle = null;

      // When the context is already a style handle, that handle is edited and the selection is
      // ignored.
      if (this.ExecuteContext is RenderingStyleHandle)
      {
        styleHandle = this.ExecuteContext as RenderingStyleHandle;
      }
      else
      {
        List<Components.Core.Utility.PathedObject> instList = this.GetPathedComponentInstances();
        if (null == instList || 0 == instList.Count)
        {
          return;
        }

        styleHandle = (instList[0].Object as ComponentInstance).GetTraitValue(ComponentInstanceTraitName.RenderingStyle, instList[0])
                                                                   as RenderingStyleHandle;
        if (null == styleHandle || null == styleHandle.Style)
        {
          return;
        }

        // handle the special case, it is a style that is from a template, document, etc.
        if (styleHandle.Classification == StyleClassification.Defined && styleHandle.RefHandles.Count == 1)
        {
          // This is the same unwrapping of a single-reference Defined handle as in Enabled, so the
          // dialog edits the referenced style.
          styleHandle = styleHandle.RefHandles.First();
        }

        if (null == styleHandle.Style || 
            styleHandle.Classification == StyleClassification.NotDefined)
        {   // error
          return;
        }
      }
      if (null == styleHandle)
      {
        return;
      }
      RenderingStyle style = styleHandle.Style;
      EditStyleForm dlg =
          new EditStyleForm(style, this.ModelDocument, CommandEditRenderingStyle.SharedColorDialog);

      if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(this.Application.MDIParent.Window))
      {
        // Cancelling, or closing with no change, records nothing, so no empty undo step is
        // created.
        if (dlg.IsDirty)
        {
          RenderingStyle oldStyle = style.Clone();

          this.OnExecute(RenderingStyleOperationType.Edit, new RenderingStyleHandle(oldStyle), 
                         new RenderingStyleHandle(dlg.Style));
        }
      }
    }
    #endregion

    //
    // properties
    #region UniqueIdentifier

    public override string UniqueIdentifier
    {
      get 
      { 
        return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEditSelectedStyle; 
      }
    }
    #endregion
  }
}
