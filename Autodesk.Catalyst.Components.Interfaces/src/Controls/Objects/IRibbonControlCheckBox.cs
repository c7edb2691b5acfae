namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    /// <summary>
    /// This interface is used to define a ribbon control that exclusively used as a check box.
    /// </summary>
    public interface IRibbonControlCheckBox : IRibbonControl, IControl
    {
        ///<summary>
        /// This member Indicates whether the control is checked.
        /// There are 3 cases: true, false and null which means indeterminate.
        /// </summary>
        bool? CheckState { get; set; }
    }
}
