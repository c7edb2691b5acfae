using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    /// <summary>
    /// The colours of the triad's fields: the field being typed in is active, the others inactive;
    /// a value that cannot be read is shown in the error colour.
    /// </summary>
    public static class FieldColors
    {
        public static readonly Color ActiveBackgroundColor = SystemColors.Window;
        public static readonly Color ActiveBorderColor = SystemColors.Highlight;
        public static readonly Color ActiveSelectColor = SystemColors.Highlight;
        public static readonly Color ActiveDisabledColor = SystemColors.ControlDark;
        public static readonly Color InActiveBackgroundColor = SystemColors.Control;
        public static readonly Color InActiveBorderColor = SystemColors.ControlDark;
        public static readonly Color InActiveForeColor = SystemColors.GrayText;
        public static readonly Color NormalForeColor = SystemColors.WindowText;
        public static readonly Color ErrorForeColor = Color.Red;
        public static readonly Color DisabledBackgroundColor = SystemColors.Control;
        public static readonly Color DisabledForeColor = SystemColors.GrayText;
    }
}
