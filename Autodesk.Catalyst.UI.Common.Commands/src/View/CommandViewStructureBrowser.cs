/*
 * A command under the structure-browser identifier that is enabled only while the application has
 * an active document and is not exclusive.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
  internal class CommandViewStructureBrowser : Command
  {
    #region Public Methods

    public CommandViewStructureBrowser(Application application) : base(application)
    {
    }

    public override string UniqueIdentifier
    {
      get
      {
        return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandViewStructureBrowser;
      }
    }

    protected override void OnExecute()
    {
      // Execution only reads the active document into a discard and makes no other change.
      Document _ = Application.ActiveDocument;
    }

    public override bool Enabled
    {
        get
        {
            return (Application.ActiveDocument != null);
        }
    }

    public override bool IsExclusive()
    {
      return false;
    }

    #endregion Public Methods
  }
}
