using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Controls
{
    /// <summary>Signature of the event a spinner raises when the user has changed its value.</summary>
    public delegate void SpinnerValueUpdatedEventHandler(object logicalRibbonControlSpinner);

    /// <summary>
    /// A ribbon spinner of the hatching and section tabs (the value is a plain number of the
    /// given kind of unit), that is its own handler and tells its listeners of each value the user sets.
    /// </summary>
    public class HatchingRibbonControlSpinner : RibbonControlSpinner, IRibbonControlSpinnerHandler
    {
        public HatchingRibbonControlSpinner(string uniqueIdentifier, Application application, UnitType unitType)
            : base(uniqueIdentifier)
        {
            Value = 0.0d;
            Handler = this;
        }

        public event SpinnerValueUpdatedEventHandler OnSpinnerValueUpdated;

        void IRibbonControlSpinnerHandler.OnValueChanged(IRibbonControlSpinner logicalRibbonControlSpinner)
        {
            if (null != OnSpinnerValueUpdated)
                OnSpinnerValueUpdated(this);
        }

        void IControlHandler.Advise(IControl control)
        {
        }

        void IControlHandler.UnAdvise(IControl control)
        {
        }

        void IControlHandler.OnPreCreate(IControl control)
        {
        }
    }
}
