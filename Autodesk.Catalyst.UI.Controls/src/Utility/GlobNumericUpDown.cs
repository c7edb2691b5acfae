/*
 * A numeric spinner whose text is rounded to a whole number before the base refresh.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public class GlobNumericUpDown : NumericUpDown
    {
        protected override void UpdateEditText()
        {
            //不区分全角半角
            string input = LocalizationUtils.ToDBC(Text);

            //不区分小数点格式
            double doubleValue;
            if (LocalizationUtils.ParseNumberFromLocaleString(input, out doubleValue))
            {
                // Adding 0.5 then truncating rounds halves up: 2.5 gives 3, 2.4 gives 2, -2.7
                // gives -2.
                int value = (int)(doubleValue + 0.5);
                this.Text = value.ToString();
            }

            base.UpdateEditText(); 
        }
    }
}
