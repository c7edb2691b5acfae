/*
 * Builds the ribbon controls for editing dimensions: a font group, a line menu button, and menu
 * buttons for precision and units. Each builder asks ControlDefinitions for controls, sets their
 * text, icon and size, and binds them to a handler looked up by key in
 * application.CommandManager.Commands, so a click goes to that shared command. Menu items carry
 * their choice in Tag: an int digit count for precision, or a LengthUnit or AngleUnit value for
 * units. CreatePrecisionString takes an optional dimension, so the same label can come from a
 * fixed sample number or from a real dimension value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;


namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons
{
    /// <summary>
    /// Stateless holder of static builders. The only shared data are the constants below, which
    /// serve as control-id prefixes and as the number of precision choices.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Prefix for each unit menu item's id. The enum member name is appended, for example this
        /// prefix followed by Millimeter.
        /// </summary>
        private const string DimensionUnit = "Publisher-Group-Annotation-Dimension-Unit";
        /// <summary>
        /// Prefix for each precision item's id. The digit count 0 to 7 is appended.
        /// </summary>
        private const string DimensionPrecision = "Publisher-Group-Annotation-Dimension-Precision";
        /// <summary>
        /// Number of precision items, covering 0 through 7 decimal places. With a one-character
        /// decimal separator, the no-dimension path in CreatePrecisionString can show at most 9
        /// digits, so raising this above 10 would make its Substring throw.
        /// </summary>
        private const int PRECISION_COUNT = 8;

        /// <summary>
        /// Create a dimension font group
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <param name="unique">unique</param>
        /// <returns>the group</returns>
        internal static RibbonPageGroup CreateFontGroup(ControlDefinitions controlDefinitions, Application application, string unique)
        {
            // The same command key is passed to CreateFontFamily and used to find the handler. The
            // direct cast throws InvalidCastException if that command does not implement the
            // combo-box handler interface.
            string font = Globals.CommandFontFamilies;
            RibbonControlComboBox fontFamilyComboBox = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontFamily(controlDefinitions, application, font);
            fontFamilyComboBox.Handler = (IRibbonControlComboBoxHandler)application.CommandManager.Commands[font];

            RibbonControlComboBox fontSizeComboBox = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontSize(controlDefinitions, application, Globals.CommandFontSizes);

            RibbonControlMenuButton fontColorMenuBtn = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontColorMenuBtn(controlDefinitions, application, Globals.CommandFontColors);

            // One separator object and one row-break object are created here and then added at
            // several positions below to lay out the group.
            RibbonControlSeperator separator = controlDefinitions.CreateRibbonControlSeparator(); separator.SeparatorStyle = RibbonControlSeparatorStyle.Vertical;
            RibbonControlRowBreak rowBreak = controlDefinitions.CreateRibbonControlRowBreak();
            RibbonControlButton fontBoldStyleBtn = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontBoldStyleBtn(controlDefinitions, application, Globals.CommandFontBold);
            RibbonControlButton fontItalicStyleBtn = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontItalicStyleBtn(controlDefinitions, application, Globals.CommandFontItalic);
            RibbonControlButton fontUnderlineStyleBtn = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateFontUnderlineStyleBtn(controlDefinitions, application, Globals.CommandFontUnderline);

            // The group is created under the caller's unique key. The Add order below is the
            // visual order: the family and size combos, then row breaks, then the bold, italic and
            // underline buttons, then the color menu button.
            RibbonPageGroup fontGroup = controlDefinitions.CreateRibbonPageGroup(unique);

            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(fontFamilyComboBox);
            fontGroup.Controls.Add(fontSizeComboBox);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(rowBreak);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(rowBreak);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(rowBreak);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(fontBoldStyleBtn);
            fontGroup.Controls.Add(fontItalicStyleBtn);
            fontGroup.Controls.Add(fontUnderlineStyleBtn);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(fontColorMenuBtn);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);
            fontGroup.Controls.Add(separator);

            return fontGroup;
        }

        /// <summary>
        /// Create a dimension line menu button
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <param name="unique">unique</param>
        /// <param name="bSupportNoBorder">whether supports show no border</param>
        /// <returns>the menu button</returns>
        internal static RibbonControlMenuButton CreateLineMenuBtn(ControlDefinitions controlDefinitions, Application application, string unique, bool bSupportNoBorder = true)
        {
            // The menu button's handler is the line-color command. Both color items are built
            // against the same command key, so a color pick from either entry reaches one command.
            RibbonControlMenuButton lineMenuGroupBtn = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateLineMenuGroupBtn(controlDefinitions, application, unique);
            lineMenuGroupBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandLineColor];

            RibbonControlMenuItem standColorMenuItem = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStandardColorsMenuItem(controlDefinitions, application, Globals.CommandLineColor);
            lineMenuGroupBtn.Items.Add(standColorMenuItem);

            RibbonControlMenuItem colorMenuItem = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateMoreColorMenuItem(controlDefinitions, application, Globals.CommandLineColor);
            lineMenuGroupBtn.Items.Add(colorMenuItem);

            // A normal-style separator divides the color entries from the line-weight entry.
            RibbonControlSeperator separator = controlDefinitions.CreateRibbonControlSeparator();
            separator.SeparatorStyle = RibbonControlSeparatorStyle.Normal;
            lineMenuGroupBtn.Items.Add(separator);

            // The line-weight item is built with LineWeightType.Dimension and bound to the
            // line-weight command, unlike the color items above.
            Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.LineWeightType weightType = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.LineWeightType.Dimension;
            RibbonControlMenuItem lineWeightMenuItem = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateLineWeightMenuItem(controlDefinitions, application, Globals.CommandLineWeight, weightType);
            lineMenuGroupBtn.Items.Add(lineWeightMenuItem);

            return lineMenuGroupBtn;
        }

        /// <summary>
        /// Create a dimension precision menu button
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <param name="unique">unique</param>
        /// <returns>the menu button</returns>
        internal static RibbonControlMenuButton CreatePrecisionGroup(ControlDefinitions controlDefinitions, Application application, string unique)
        {
            // Large button that shows both icon and text and opens a non-split menu of precision
            // items.
            RibbonControlMenuButton precisionMenuBtn = controlDefinitions.CreateRibbonControlMenuButton(unique);
            precisionMenuBtn.IsSynchronizedWithCurrentItem = false;
            precisionMenuBtn.IsSplit = false;
            precisionMenuBtn.Icon = Statics.Precision;
            precisionMenuBtn.ShowText = true;
            precisionMenuBtn.ShowImage = true;
            precisionMenuBtn.Text = Properties.Resources.RibbonControlDimensionPrecision;
            precisionMenuBtn.RibbonControlSize = RibbonControlSize.Large;
            // The button and every one of its items share the dimension-precision command as their
            // handler.
            precisionMenuBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandDimensionPrecision];
            // Passing null as the dimension makes every label come from the fixed sample value in
            // CreatePrecisionString, so this menu can be built with nothing selected.
            precisionMenuBtn.Items = Utility.CreatePrecisionButtons(controlDefinitions, application, null);
            return precisionMenuBtn;
        }

        /// <summary>
        /// Create a dimension unit menu button
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <param name="unique">unique</param>
        /// <returns>the menu button</returns>
        internal static RibbonControlMenuButton CreateUnitGroup(ControlDefinitions controlDefinitions, Application application, string unique)
        {
            // Built like the precision button, but bound to the change-unit command and filled
            // with length and angle unit items.
            RibbonControlMenuButton unitMenuBtn = controlDefinitions.CreateRibbonControlMenuButton(unique);
            unitMenuBtn.IsSynchronizedWithCurrentItem = false;
            unitMenuBtn.IsSplit = false;
            unitMenuBtn.Icon = Statics.Unit;
            unitMenuBtn.ShowText = true;
            unitMenuBtn.ShowImage = true;
            unitMenuBtn.Text = Properties.Resources.RibbonControlUnit;
            unitMenuBtn.RibbonControlSize = RibbonControlSize.Large;
            unitMenuBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandChangeUnit];
            unitMenuBtn.Items = Utility.CreateUnitButtons(controlDefinitions, application);
            return unitMenuBtn;
        }

        /// <summary>
        /// Create precision buttons
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <param name="dimension">the target dimension</param>
        /// <returns>the buttons</returns>
        private static RibbonControls CreatePrecisionButtons(ControlDefinitions controlDefinitions, Application application, AnnotativeDimension dimension)
        {
            RibbonControls precisions = new RibbonControls();
            RibbonControlMenuItem menuItem = null;
            for (int i = 0; i < PRECISION_COUNT; i++)
            {
                // The id is the precision prefix plus the loop index, so each of the
                // PRECISION_COUNT items has a distinct id.
                menuItem = controlDefinitions.CreateRibbonControlMenuItem(DimensionPrecision + i.ToString());
                menuItem.Text = CreatePrecisionString(dimension, i);
                menuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Globals.CommandDimensionPrecision];
                menuItem.RibbonControlSize = RibbonControlSize.Automatic;
                // Tag holds the decimal-place count as a boxed int. It is the only per-item value
                // that tells apart items sharing one handler.
                menuItem.Tag = i;
                menuItem.IsCheckable = false;
                precisions.Add(menuItem);
            }

            return precisions;
        }

        /// <summary>
        /// Create precision string
        /// </summary>
        /// <param name="dimension">the target dimension</param>
        /// <param name="precision">dimension precision</param>
        /// <returns>the string</returns>
        internal static string CreatePrecisionString(AnnotativeDimension dimension, int precision)
        {
            // Sample value used when no dimension is given. It has enough digits after the point
            // for precisions 0 through 9.
            double dUpdateValue = 0.123456789;
            double dOldValue = 0;
            string sPrecisionString = string.Empty;

            if (dimension != null)
            {
                // The stored dimension value is treated as millimeters for linear and radius
                // dimensions and as degrees for all others, as the two conversions below assume.
                Autodesk.Catalyst.Components.Framework.Objects.Units units = dimension.Document.Units;
                dUpdateValue = dimension.Value;

                bool bLinearDimensionAndRadiusDimension = dimension is LinearDimension || dimension is RadiusDimension;

                if (bLinearDimensionAndRadiusDimension)
                {
                    // UnitType is cast to LengthUnit here and to AngleUnit in the other branch, so
                    // its meaning depends on the kind of dimension.
                    dOldValue = units.ConvertLengthUnit(dUpdateValue, LengthUnit.Millimeter, (LengthUnit)dimension.DimensionProperties.UnitType);
                }
                else
                {
                    dOldValue = units.ConvertAngleUnit(dUpdateValue, AngleUnit.Degree, (AngleUnit)dimension.DimensionProperties.UnitType);
                }

                // Standard fixed-point format, which rounds. For example, a converted value of
                // 12.3456 with precision 2 gives "12.35" in a culture that uses a point.
                string formatString = "F" + precision;
                sPrecisionString = dOldValue.ToString(formatString, LocalizationUtils.CurrentUICulture.NumberFormat);
            }
            else
            {
                //No dimension is selected by user, only set precision controller as active
                dOldValue = dUpdateValue;
                // Precision 0 keeps only the first character of the sample, the leading "0".
                if (precision == 0)
                {
                    sPrecisionString = dOldValue.ToString(LocalizationUtils.CurrentUICulture.NumberFormat).Substring(0, 1);
                }
                else
                {
                    // Keeps the leading digit, the separator and precision digits, which truncates
                    // rather than rounds. For example, precision 4 gives "0.1234", where format F4
                    // would give "0.1235".
                    sPrecisionString = dOldValue.ToString(LocalizationUtils.CurrentUICulture.NumberFormat).Substring(0, precision + 2); // 2 as the left count is 1 when active
                }
            }

            return sPrecisionString;
        }

        /// <summary>
        /// Create unit buttons
        /// </summary>
        /// <param name="controlDefinitions">source contorl definitions</param>
        /// <param name="application">the application</param>
        /// <returns>the buttons</returns>
        private static RibbonControls CreateUnitButtons(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonControls unitlongs = new RibbonControls();
            RibbonControlMenuItem menuItem = null;

            // Length Unit need traverse all the Enum
            // Each value once: the names the tools use (Millimeter, Meter...) name the same values
            // again.
            IEnumerable<LengthUnit> lengthSupportUnits = Enum.GetValues(typeof(LengthUnit)).Cast<LengthUnit>().Distinct();
            // GetValues returns members sorted by their binary value and Distinct keeps first
            // occurrences, so the menu items follow that order.
            foreach (LengthUnit lengthUnit in lengthSupportUnits)
            {
                // Un_Specified, the internal and display units (no unit of their own) and LastValue
                // never get a menu item.
                if (lengthUnit <= LengthUnit.DisplayLengthUnit || lengthUnit == LengthUnit.LastValue)
                {
                    // The <= test relies on the skipped special members having the lowest
                    // underlying values. LastValue is excluded separately by equality.
                    continue;
                }

                // The id is the unit prefix plus the enum name. For a value with several names,
                // ToString returns a single one of them, so the id does not depend on which alias
                // was enumerated.
                menuItem = controlDefinitions.CreateRibbonControlMenuItem(DimensionUnit + lengthUnit.ToString());
                // The label is the unit specifier returned by Units.GetLengthUnitSpecifier for
                // this unit.
                menuItem.Text = Autodesk.Catalyst.Components.Framework.Objects.Units.GetLengthUnitSpecifier(null, lengthUnit);
                menuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Globals.CommandChangeUnit];
                menuItem.RibbonControlSize = RibbonControlSize.Automatic;
                // Tag holds the boxed LengthUnit, while angle items below hold an AngleUnit. The
                // Tag's runtime type therefore separates the two groups that share one handler.
                menuItem.Tag = lengthUnit;
                menuItem.IsCheckable = false;
                unitlongs.Add(menuItem);
            }

            // A default-style separator divides the length items from the angle items in the same
            // list.
            unitlongs.Add(controlDefinitions.CreateRibbonControlSeparator());

            // Angle Unit need traverse all the Enum
            IEnumerable<AngleUnit> angleSupportUnits = Enum.GetValues(typeof(AngleUnit)).Cast<AngleUnit>().Distinct();
            // Same filtering, ids, labels and handler as the length loop, applied to AngleUnit.
            foreach (AngleUnit angleUnit in angleSupportUnits)
            {
                // Un_Specified, the internal and display units and LastValue never get a menu item.
                if (angleUnit <= AngleUnit.DisplayAngleUnit || angleUnit == AngleUnit.LastValue)
                {
                    continue;
                }

                menuItem = controlDefinitions.CreateRibbonControlMenuItem(DimensionUnit + angleUnit.ToString());
                menuItem.Text = Autodesk.Catalyst.Components.Framework.Objects.Units.GetAngleUnitSpecifier(null, angleUnit);
                menuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Globals.CommandChangeUnit];
                menuItem.RibbonControlSize = RibbonControlSize.Automatic;
                menuItem.Tag = angleUnit;
                menuItem.IsCheckable = false;
                unitlongs.Add(menuItem);
            }

            // The result is the length items, one separator, then the angle items. If an enum has
            // no qualifying members, its side of the separator is simply empty.
            return unitlongs;
        }
    }
}
