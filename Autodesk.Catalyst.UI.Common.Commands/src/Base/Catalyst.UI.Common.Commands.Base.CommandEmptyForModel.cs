/*
 * Defines a model command whose execution does nothing: OnExecute is empty and IsExclusive returns
 * false. UniqueIdentifier reports the CommandEmptyForModel name from the shared command names, and
 * the constructor only passes the application to the CommandForModel base.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Base {
	#region Namespace Include
	
  using Autodesk.Catalyst.Components.Framework.Objects;
    
    using Model = Autodesk.Catalyst.Components.Model;

    using Autodesk.Catalyst.UI.Common.Properties;
  using Autodesk.Catalyst.Components.Interfaces.Names;
	
	#endregion

  class CommandEmptyForModel : CommandForModel {
    public CommandEmptyForModel(Application application) : base(application) {
    }

    public override string UniqueIdentifier {
      get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEmptyForModel; }
    }

    protected override void OnExecute() {
        //do nothing
    }

    public override bool IsExclusive() {
      return false;
    }
  }
}
