// TEMPORARY until 005 lands these (requested in /work/coord/requests/005.md); delete then.
namespace Autodesk.Catalyst.Components.Interfaces.Controls.Support
{
    public interface ISupportForRibbonPageSubGroup : ISupportForControl { }
    public interface ISupportForRibbonPageCategory : ISupportForControl { }
    public interface ISupportForRibbonControlDropDownButton : ISupportForRibbonControlButton { }
    public interface ISupportForRibbonControlCheckListButton : ISupportForRibbonControlListButton { }
    public interface ISupportForRibbonControlButtonGroup : ISupportForControl { }
    public interface ISupportForApplicationMenuDocumentItem : ISupportForControl { }
    public interface ISupportForToolboxPane { }
}
namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    public class GraphicsCardErrorOutcome : Outcome { public GraphicsCardErrorOutcome() : base("", OutcomeSeverity.Error) { } }
}
