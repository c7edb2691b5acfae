/*
 * Builds the ribbon controls for text and annotation editing: a font group, fill and line menus,
 * color lists, line-weight lists, a style gallery, and menus for measurement precision and units.
 * Each builder asks ControlDefinitions for a control under a key, sets how it looks, and wires its
 * handler by looking a command key up in application.CommandManager.Commands. The value a handler
 * acts on travels in each item's Tag: a Color, a float weight in points, an int precision, a unit
 * enum value, a FontStyle, an alignment or a style handle. Larger builders put smaller ones
 * together; CreateLineMenuBtn, for instance, combines the standard-color submenu, the more-colors
 * item, a separator and the line-weight submenu. The only state they share is static and
 * read-only: twelve standard colors paired by index with twelve icons, the font-size list and a
 * fixed en-US culture.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.UI.Common.PlugIn;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Materials;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// All members are static, and the static fields are constants or read-only references, so the
    /// builders share no mutable state between calls.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Each single weight takes its own bit, so any set of weights can be passed as one mask;
        /// CreateLineWeightMenuItemList tests each bit with (types &amp; flag) &gt; 0 and builds
        /// one menu item for every bit that is set. For example, Dimension is 1 | 2 | 4 = 7 and
        /// yields the half-, one- and two-point items in that order.
        /// </summary>
        public enum LineWeightType
        {
            None = 0,
            HalfPT = 1 << 0,
            OnePT = 1 << 1,
            TwoPT = 1 << 2,
            FourPT = 1 << 3,
            SixPT = 1 << 4,
            /// <summary>The weights of the line menus of annotations: 1, 2 and 4 points.</summary>
            Width_3 = OnePT | TwoPT | FourPT,
            /// <summary>The widths of a halo's gap: half a point to 4 points.</summary>
            LINEWEIGHT_TYPE_GAP = HalfPT | OnePT | TwoPT | FourPT,
            /// <summary>The weights of dimension lines: half a point to 2 points.</summary>
            Dimension = HalfPT | OnePT | TwoPT,
            /// <summary>
            /// 65535 sets the low sixteen bits, which covers all five weight bits (1 to 16), so
            /// passing All builds every weight item.
            /// </summary>
            All = 65535
        }
        /// <summary>
        /// Loop bound for both color builders, which index LoadStandardColorIcons and
        /// GetStandardColors by the same i; both arrays hold exactly this many entries, so a change
        /// here needs a matching change to both lists, or the indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        private const int Standard_Color_Count = 12;
        /// <summary>
        /// Fixed culture used only to tag font-family items with their en-US name, so the stored
        /// value stays the same whatever the UI language is.
        /// </summary>
        private static readonly System.Globalization.CultureInfo EnUS = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// The sizes offered in the font-size combo box, in display order; each becomes one item
        /// whose text and key are the number and whose Tag is the int.
        /// </summary>
        private static readonly int[] StandardFontSizes = new[] { 5, 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
        public const string StyleForModel = "Publisher-Group-Model-Style";
        public const string AutoExplodeForModel = "Publisher-Group-Model-Auto-Explode";
        /// <summary>
        /// Prefix for unit item keys; the enum value's name is appended, so the key for a length or
        /// angle unit is this string followed by that name.
        /// </summary>
        public const string MeasureFromUnit = "Publisher-Group-Model-Move-MeasureUnit";
        /// <summary>
        /// Prefix for precision item keys; the digit count is appended, giving this string followed
        /// by "3" for precision 3.
        /// </summary>
        public const string MeasureFromPrecision = "Publisher-Group-Model-Move-MeasurePrecision";
        /// <summary>
        /// Number of precision items, so precisions 0 to 7 are offered; CreatePrecisionString reads
        /// up to precision + 2 = 9 characters from an 11-character sample, so values up to this
        /// count stay within range.
        /// </summary>
        private const int PRECISION_COUNT = 8;

        /// <summary>
        /// Builds an icon-only row-sized button whose Tag carries the FontStyle flag; the italic
        /// and underline builders below follow the same pattern with their own text, icon, tag and
        /// key tip.
        /// </summary>
        public static RibbonControlButton CreateFontBoldStyleBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var fontButton = controlDefinitions.CreateRibbonControlButton(key);
            fontButton.Text = Properties.Resources.RibbonControlButtonBold;
            fontButton.Icon = PlugIn.Statics.INV_Notebook_Bold_Cmd_16x16;
            fontButton.RibbonControlSize = RibbonControlSize.RowMember;
            fontButton.ShowImage = true;
            fontButton.ShowText = false;
            fontButton.Tag = FontStyle.Bold;
            // The handler is the command registered under the same key as the button, read once at
            // build time; the explicit cast throws InvalidCastException if that command does not
            // implement IRibbonControlButtonHandler.
            fontButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];
            fontButton.KeyTip = "B";

            return fontButton;
        }

        /// <summary>
        /// Same layout as the bold button, tagged FontStyle.Italic with key tip "I".
        /// </summary>
        public static RibbonControlButton CreateFontItalicStyleBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var fontButton = controlDefinitions.CreateRibbonControlButton(key);
            fontButton.Text = Properties.Resources.RibbonControlButtonItalic;
            fontButton.Icon = PlugIn.Statics.INV_Notebook_Italic_Cmd_16x16;
            fontButton.RibbonControlSize = RibbonControlSize.RowMember;
            fontButton.ShowImage = true;
            fontButton.ShowText = false;
            fontButton.Tag = FontStyle.Italic;
            fontButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];
            fontButton.KeyTip = "I";

            return fontButton;
        }

        /// <summary>
        /// Same layout as the bold button, tagged FontStyle.Underline with key tip "U".
        /// </summary>
        public static RibbonControlButton CreateFontUnderlineStyleBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var fontButton = controlDefinitions.CreateRibbonControlButton(key);
            fontButton.Text = Properties.Resources.RibbonControlButtonUnderline;
            fontButton.Icon = PlugIn.Statics.INV_Notebook_Underline_Cmd_16x16;
            fontButton.RibbonControlSize = RibbonControlSize.RowMember;
            fontButton.ShowImage = true;
            fontButton.ShowText = false;
            fontButton.Tag = FontStyle.Underline;
            fontButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];
            fontButton.KeyTip = "U";

            return fontButton;
        }

        /// <summary>
        /// Builds the font-size combo box with one item per entry of StandardFontSizes; every item
        /// shares the combo box's handler, which is found under the same key.
        /// </summary>
        public static RibbonControlComboBox CreateFontSize(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var cbx = controlDefinitions.CreateRibbonControlComboBox(key);
            cbx.AutoHeight = true;
            cbx.Text = Properties.Resources.RibbonComboboxFontSize;
            cbx.KeyTip = "FS";
            cbx.Handler = (IRibbonControlComboBoxHandler)application.CommandManager.Commands[key];

            RibbonControlComboBoxItem item = null;
            string key2;

            // Items are added in array order, so the list runs from 5 up to 72.
            foreach (var index in StandardFontSizes)
            {
                key2 = index.ToString();
                item = controlDefinitions.CreateRibbonControlComboBoxItem(key2);
                item.Text = key2;
                item.ShowImage = false;
                // The Tag keeps the size as an int while Text and the item key hold the same
                // number as a string; for 14 the key and the text are "14" and the Tag is 14.
                item.Tag = index;
                cbx.Items.Add(item as RibbonControlComboBoxItem);
            }

            // Fixed widths sized for the short size strings; the family combo box uses wider
            // values for font names.
            cbx.Width = 38;
            cbx.MinWidth = 20;

            return cbx;
        }

        /// <summary>
        /// Puts the whole font group together from the family and size combo boxes, both alignment
        /// radio groups, the three style buttons and the font-color menu, each wired to its command
        /// key from Globals; only the group's own key comes from the caller.
        /// </summary>
        internal static RibbonPageGroup CreateFontGroup(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string unique)
        {
            var font = CreateFontFamily(controlDefinitions, application, Globals.CommandFontFamilys);
            var fontSize = CreateFontSize(controlDefinitions, application, Globals.CommandFontSizes);
            var vAlignmentCommands = CreateVerticalAlignmentRadioGroup(controlDefinitions, application);
            var color = CreateFontColorMenuBtn(controlDefinitions, application, Globals.CommandFontColors);
            var hAlignCommands = CreateHorizontalAlignmentRadioGroup(controlDefinitions, application);
            var whiteSeperator = controlDefinitions.CreateRibbonControlSeparator();
            whiteSeperator.SeparatorStyle = RibbonControlSeparatorStyle.Simple;
            var rowBrk = controlDefinitions.CreateRibbonControlRowBreak();
            var fontBoldStyleBtn = CreateFontBoldStyleBtn(controlDefinitions, application, Globals.CommandFontBold);
            var fontItalicStyleBtn = CreateFontItalicStyleBtn(controlDefinitions, application, Globals.CommandFontItalic);
            var fontUnderlineStyleBtn = CreateFontUnderlineStyleBtn(controlDefinitions, application, Globals.CommandFontUnderline);

            // The order of the Add calls sets the layout: separators pad the ends, family and size
            // sit on the first row, and each row break starts a new row in turn for horizontal
            // alignment, vertical alignment, and the bold, italic and underline buttons followed
            // by the color menu.
            var group = controlDefinitions.CreateRibbonPageGroup(unique);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(font);
            group.Controls.Add(fontSize);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(rowBrk);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(hAlignCommands);
            group.Controls.Add(rowBrk);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(vAlignmentCommands);
            group.Controls.Add(rowBrk);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(fontBoldStyleBtn);
            group.Controls.Add(fontItalicStyleBtn);
            group.Controls.Add(fontUnderlineStyleBtn);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(color);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);
            group.Controls.Add(whiteSeperator);

            return group;
        }

        /// <summary>
        /// Creates only the shell of the fill menu button, with no handler and no items;
        /// CreateFillMenuBtn adds both afterwards.
        /// </summary>
        public static RibbonControlMenuButton CreateFillMenuGroupBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string unique)
        {
            var button = controlDefinitions.CreateRibbonControlMenuButton(unique);
            button.IsSynchronizedWithCurrentItem = false;
            button.IsSplit = false;
            button.ShowText = true;
            button.ShowImage = true;
            button.Text = Properties.Resources.FillMenuItemName;
            button.Icon = PlugIn.Statics.Fill;
            button.KeyTip = "FI";
            button.RibbonControlSize = RibbonControlSize.RowMember;
            button.Orientation = RibbonControlButton.LayOutOrientation.Vertical;

            return button;
        }

        /// <summary>
        /// Gets a fresh Guid key on every call, so the key never clashes with an earlier item, and
        /// uses the handler of the color command passed in, so choosing no fill goes to the same
        /// command as choosing a color.
        /// </summary>
        public static RibbonControlMenuItem CreateNoFillMenuItem(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var menu = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
            menu.Text = Properties.Resources.MenuItemNoFillColor;
            // All four components are zero, so alpha is 0; the last standard color has the same
            // RGB but alpha 255, which leaves alpha as the only way to tell "no fill" apart from
            // that color.
            menu.Tag = Color.FromArgb(0, 0, 0, 0);
            menu.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];
            menu.KeyTip = "NF";

            return menu;
        }

        /// <summary>
        /// Fills the fill-menu shell with the standard-colors submenu, the no-fill item and the
        /// more-colors item, in that order; all three and the button itself use the fill-color
        /// command as their handler.
        /// </summary>
        internal static RibbonControlMenuButton CreateFillMenuBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string unique)
        {
            var key = Globals.CommandFillColor;

            var fillMenu = CreateFillMenuGroupBtn(controlDefinitions, application, unique);
            fillMenu.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];

            var lineColorItem = CreateStandardColorsMenuItem(controlDefinitions, application, key);
            fillMenu.Items.Add(lineColorItem);

            var noFillColor = CreateNoFillMenuItem(controlDefinitions, application, key);
            fillMenu.Items.Add(noFillColor);

            var moreColorItem = CreateMoreColorMenuItem(controlDefinitions, application, key);
            fillMenu.Items.Add(moreColorItem);

            return fillMenu;
        }

        /// <summary>
        /// Creates only the shell of the line menu button; CreateLineMenuBtn sets the handler and
        /// adds the items.
        /// </summary>
        public static RibbonControlMenuButton CreateLineMenuGroupBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string unique)
        {
            var lineMenu = controlDefinitions.CreateRibbonControlMenuButton(unique);
            lineMenu.IsSynchronizedWithCurrentItem = false;
            lineMenu.IsSplit = false;
            lineMenu.ShowText = true;
            lineMenu.ShowImage = true;
            lineMenu.Text = Properties.Resources.LineWeightMenuBtnName;
            lineMenu.Icon = PlugIn.Statics.Border;
            lineMenu.RibbonControlSize = RibbonControlSize.RowMember;
            lineMenu.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            lineMenu.KeyTip = "OL";

            return lineMenu;
        }

        /// <summary>
        /// Builds the line menu: the standard-colors submenu and more-colors item use the
        /// line-color command, then a separator, then the weight submenu, which uses the separate
        /// line-weight command.
        /// </summary>
        internal static RibbonControlMenuButton CreateLineMenuBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string unique)
        {
            var key = Globals.CommandLineColor;

            var lineMenu = CreateLineMenuGroupBtn(controlDefinitions, application, unique);
            lineMenu.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];

            var lineColorItem = CreateStandardColorsMenuItem(controlDefinitions, application, key);
            lineMenu.Items.Add(lineColorItem);

            var moreColorItem = CreateMoreColorMenuItem(controlDefinitions, application, key);
            lineMenu.Items.Add(moreColorItem);

            // A black-line separator sets the weight submenu apart from the color entries above
            // it.
            var whiteSeperator = controlDefinitions.CreateRibbonControlSeparator();
            whiteSeperator.SeparatorStyle = RibbonControlSeparatorStyle.BlackLine;
            lineMenu.Items.Add(whiteSeperator);

            var weightKey = Globals.CommandLineWeight;
            // All sets every weight bit, so this menu offers all five weights, from half a point
            // to six points.
            var typeFlag = LineWeightType.All;
            var lineWeightItem = CreateLineWeightMenuItem(controlDefinitions, application, weightKey, typeFlag);
            lineMenu.Items.Add(lineWeightItem);

            return lineMenu;
        }

        /// <summary>
        /// Builds a check-style split button of the twelve standard colors, keyed by and bound to
        /// the trail-elbow color command; unlike CreateStandardColorsMenuItem its entries are
        /// buttons rather than menu items.
        /// </summary>
        internal static RibbonControlSplitButton CreateStandardColorsSplitButton(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var lineColor = controlDefinitions.CreateRibbonControlSplitButton(PlugIn.Globals.CommandTrailElbowColor);
            lineColor.IsSynchronizedWithCurrentItem = false;
            lineColor.IsSplit = false;
            lineColor.ListStyle = RibbonSplitButtonListStyle.Check;
            lineColor.ListImageSize = RibbonImageSize.Small;
            lineColor.Icon = PlugIn.Statics.Color;
            lineColor.Text = Properties.Resources.RibbonControlColor;
            lineColor.KeyTip = "CL";

            RibbonControlButton item = null;
            var colorIcons = LoadStandardColorIcons();
            var colors = GetStandardColors();

            // Index i picks the icon and the color from two parallel arrays, so icon Color_i
            // always sits on the item tagged with the i-th color.
            for (var i = 0; i < Standard_Color_Count; i++)
            {
                // The key, and also the label, is the localized color-name resource followed by a
                // space and the index, for example that text followed by " 3" for the fourth
                // color.
                var key = Properties.Resources.StandardColorNames + " " + i.ToString();
                item = controlDefinitions.CreateRibbonControlButton(key);
                item.Icon = colorIcons[i];
                item.Text = key;
                item.ShowText = true;
                item.ShowImage = true;
                item.Tag = colors[i];
                item.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[PlugIn.Globals.CommandTrailElbowColor];
                lineColor.Items.Add(item as RibbonControl);
            }
            return lineColor;
        }

        /// <summary>
        /// Builds a submenu of the twelve standard colors under a fresh Guid key; the submenu and
        /// every color item share the handler of the command key passed in, so the fill, line and
        /// font-color menus each route color picks to their own command.
        /// </summary>
        public static RibbonControlMenuItem CreateStandardColorsMenuItem(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application,
            string key)
        {
            // A fresh Guid key on each call lets this submenu be built for several menus without
            // two calls ever passing the same key.
            var lineColor = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
            lineColor.Text = Properties.Resources.RibbonControlMenuItemColors;
            lineColor.KeyTip = "CL";
            lineColor.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];

            RibbonControlMenuItem item = null;
            var colorIcons = LoadStandardColorIcons();
            var colors = GetStandardColors();

            for (var i = 0; i < Standard_Color_Count; i++)
            {
                var key2 = Properties.Resources.StandardColorNames + " " + i.ToString();
                item = controlDefinitions.CreateRibbonControlMenuItem(key2);
                item.Icon = colorIcons[i];
                item.Text = key2;
                item.ShowText = true;
                item.ShowImage = true;
                // The Color in the Tag is the value the handler gets when this entry is picked.
                item.Tag = colors[i];
                item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];
                lineColor.Items.Add(item as RibbonControl);
            }

            return lineColor;
        }

        /// <summary>
        /// Builds the entry that opens a fuller color choice; it shares the handler of the color
        /// command passed in, with the string "MoreColors" as its Tag in place of a Color.
        /// </summary>
        public static RibbonControlMenuItem CreateMoreColorMenuItem(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application,
            string key)
        {
            var moreColor = controlDefinitions.CreateRibbonControlMenuItem(System.Guid.NewGuid().ToString());
            moreColor.Text = Properties.Resources.MoreColors;
            moreColor.Icon = Properties.Resources.Color;
            // This string Tag is the only thing that sets the entry apart from the color items
            // under the same handler, since those carry a Color.
            moreColor.Tag = "MoreColors";
            moreColor.KeyTip = "MR";
            moreColor.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];
            return moreColor;
        }

        /// <summary>
        /// Builds a weight submenu holding the items chosen by the types mask; the submenu and
        /// every weight item use the handler found under key.
        /// </summary>
        public static RibbonControlMenuItem CreateLineWeightMenuItem(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application,
            string key, LineWeightType types)
        {
            var lineWeight = controlDefinitions.CreateRibbonControlMenuItem(key);
            lineWeight.Icon = PlugIn.Statics.Width;
            lineWeight.Text = Properties.Resources.LineWeightMenuItemName; ;
            lineWeight.KeyTip = "LW";
            lineWeight.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];

            List<RibbonControlMenuItem> menuList;
            // The list builder sets no handlers, so each item gets one in the loop below before it
            // is added; an item added without that step would have no handler.
            CreateLineWeightMenuItemList(controlDefinitions, types, out menuList);

            foreach (var i in menuList)
            {
                i.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];
                lineWeight.Items.Add(i as RibbonControl);
            }

            return lineWeight;
        }

        /// <summary>
        /// Same as CreateLineWeightMenuItem, but returns a menu button, which takes an
        /// IRibbonControlButtonHandler rather than a menu-item handler.
        /// </summary>
        public static RibbonControlMenuButton CreateLineWeightMenuBtn(ControlDefinitions controlDefinitions, 
            Components.Framework.Objects.Application application,
            string key, LineWeightType types)
        {
            var lineWeight = controlDefinitions.CreateRibbonControlMenuButton(key);
            lineWeight.Icon = PlugIn.Statics.Width;
            lineWeight.Text = Properties.Resources.LineWeightMenuItemName; 
            lineWeight.KeyTip = "LW";
            lineWeight.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];

            List<RibbonControlMenuItem> menuList;
            CreateLineWeightMenuItemList(controlDefinitions, types, out menuList);

            foreach (var i in menuList)
            {
                i.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[key];
                lineWeight.Items.Add(i as RibbonControl);
            }

            return lineWeight;
        }

        /// <summary>
        /// Builds a check-style split button of weights under the given command name; the weights
        /// are fixed by the mask below rather than passed in.
        /// </summary>
        internal static RibbonControlSplitButton CreateLineWeightSplitButton(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string commandName)
        {
            var lineWeight = controlDefinitions.CreateRibbonControlSplitButton(commandName);
            lineWeight.IsSynchronizedWithCurrentItem = false;
            lineWeight.IsSplit = false;
            lineWeight.ListStyle = RibbonSplitButtonListStyle.Check;
            lineWeight.ListImageSize = RibbonImageSize.Small;
            lineWeight.Icon = PlugIn.Statics.Width;
            lineWeight.KeyTip = "LW";

            List<RibbonControlMenuItem> menuList;
            // The mask leaves out HalfPT, so the list runs one, two, four and six points.
            var typeMask = LineWeightType.OnePT | LineWeightType.TwoPT | LineWeightType.FourPT | LineWeightType.SixPT;
            CreateLineWeightMenuItemList(controlDefinitions, typeMask, out menuList);

            foreach (var i in menuList)
            {
                i.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[commandName];
                lineWeight.Items.Add(i as RibbonControl);
            }

            return lineWeight;

        }

        /// <summary>
        /// Builds the font-family combo box with one item per font family that System.Drawing
        /// reports as installed, all sharing the combo box's handler.
        /// </summary>
        public static RibbonControlComboBox CreateFontFamily(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var cbx = controlDefinitions.CreateRibbonControlComboBox(key);
            cbx.Text = Properties.Resources.RibbonComboboxFontFamily;
            cbx.KeyTip = "FF";
            cbx.Handler = (IRibbonControlComboBoxHandler)application.CommandManager.Commands[key];

            RibbonControlComboBoxItem item = null;
            string key2;

            foreach (var index in FontFamily.Families)
            {
                // The visible text is the family name in the UI culture's language, while the item
                // key uses FontFamily.Name.
                key2 = index.GetName(LocalizationUtils.CurrentUICulture.LCID);
                item = controlDefinitions.CreateRibbonControlComboBoxItem(index.Name);
                item.Text = key2;
                item.ShowImage = false;
                // Tagging with the en-US name gives the handler a value that does not depend on
                // the UI language, even when the displayed name is localized.
                item.Tag = index.GetName(EnUS.LCID);
                cbx.Items.Add(item as RibbonControlComboBoxItem);
            }

            // The drop-down is much wider than the box, so long family names show in full only in
            // the open list.
            cbx.Width = 68;
            cbx.MinWidth = 60;
            cbx.DropDownWidth = 220;
            cbx.Icon = Properties.Resources.TextGroup;

            return cbx;
        }

        /// <summary>
        /// Builds the font-color split menu button: the standard-colors submenu and more-colors
        /// item below it share the font-color command passed in as key.
        /// </summary>
        public static RibbonControlMenuButton CreateFontColorMenuBtn(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application, string key)
        {
            var font = controlDefinitions.CreateRibbonControlMenuButton(key);
            font.Text = Properties.Resources.RibbonComboboxFontColor;
            font.IsSynchronizedWithCurrentItem = false;
            font.Icon = PlugIn.Statics.TextColor_Cmd_16x16;
            // Unlike the fill and line menus, this one is split, so its main part acts on its own
            // and the arrow opens the color list.
            font.IsSplit = true;
            font.ShowText = false;
            font.ShowImage = true;
            font.RibbonControlSize = RibbonControlSize.RowMember;
            font.KeyTip = "FC";
            font.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[key];

            var lineColor = CreateStandardColorsMenuItem(controlDefinitions, application, key);
            font.Items.Add(lineColor);

            var moreColor = CreateMoreColorMenuItem(controlDefinitions, application, key);
            font.Items.Add(moreColor);

            return font;
        }

        /// <summary>
        /// Builds the style gallery bound to the set-style command; it gets one group under the
        /// same key, and that group is created empty here.
        /// </summary>
        public static RibbonControlGallery CreateStyleGallery(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var key = PlugIn.Globals.CommandSetStyleFromGalleryItem;
            var gallery = controlDefinitions.CreateRibbonControlGallery(key);
            gallery.Text = Properties.Resources.CommandSetStyle;
            gallery.LargeImage = PlugIn.Globals.Style.ToBitmap();
            // Sizing reads gallery.ImageSize, so it runs after the gallery is created and its
            // large image is set.
            SetGalleryStyleForStyleManager(gallery);
            gallery.KeyTip = "SS";
            gallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[key];
            var group = controlDefinitions.CreateRibbonControlGalleryGroup(key);
            gallery.Groups.Add(group);
            return gallery;
        }

        /// <summary>
        /// Turns a style handle into a gallery item keyed by the style's UniqueId; the handle
        /// itself goes into the Tag so that the item leads straight back to its style.
        /// </summary>
        public static RibbonControlGalleryItem CreateControlForStyle(ControlDefinitions controlDefinitions, IStyleHandle styleHandle)
        {
            var item = controlDefinitions.CreateRibbonControlGalleryItem(styleHandle.UniqueId.ToString());
            item.Text = styleHandle.DisplayName;
            // A default style gets the localized default suffix on its label, and the tooltip
            // title below repeats the same rule.
            if (styleHandle.IsDefault)
                item.Text += Properties.Resources.AnnotationStyleDefault;
            item.LargeImage = styleHandle.Style.Icon;
            item.Description = styleHandle.Description;
            item.Tag = styleHandle;
            FullToolTip toolTip = new FullToolTip();
            toolTip.Title = styleHandle.DisplayName;
            if (styleHandle.IsDefault)
                toolTip.Title += Properties.Resources.AnnotationStyleDefault;
            toolTip.ExpandedContent = styleHandle.Description;
            item.ToolTips.Add(toolTip);
            return item;
        }
        /// <summary>
        /// Builds the precision menu button; its items come from CreatePrecisionButtons and share
        /// the change-precision command with the button.
        /// </summary>
        internal static RibbonControlMenuButton CreatePrecisionGroup(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var btn = controlDefinitions.CreateRibbonControlMenuButton(PlugIn.Globals.CommandMeasureChangePrecision);
            btn.IsSynchronizedWithCurrentItem = false;
            btn.IsSplit = false;
            btn.Icon = PlugIn.Statics.Measure_Precision;
            btn.ShowText = true;
            btn.ShowImage = true;
            btn.Text = Properties.Resources.RibbonControlMeasurePrecision;
            btn.RibbonControlSize = RibbonControlSize.RowMember;
            btn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[PlugIn.Globals.CommandMeasureChangePrecision];
            // The items collection is assigned whole rather than filled with Add, so it replaces
            // whatever collection the button had.
            btn.Items = CreatePrecisionButtons(controlDefinitions, application);
            return btn;
        }

        /// <summary>
        /// Builds the unit menu button; its items, both length and angle units, come from
        /// CreateUnitButtons and share the change-unit command.
        /// </summary>
        internal static RibbonControlMenuButton CreateUnitGroup(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var btn = controlDefinitions.CreateRibbonControlMenuButton(PlugIn.Globals.CommandMeasureChangeUnit);
            btn.IsSynchronizedWithCurrentItem = false;
            btn.IsSplit = false;
            btn.Icon = PlugIn.Statics.Measure_Unit;
            btn.ShowText = true;
            btn.ShowImage = true;
            btn.Text = Properties.Resources.RibbonControlMeasureUnit;
            btn.RibbonControlSize = RibbonControlSize.RowMember;
            btn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[PlugIn.Globals.CommandMeasureChangeUnit];
            btn.Items = CreateUnitButtons(controlDefinitions, application);
            return btn;
        }

        /// <summary>
        /// Makes one checkable, initially unchecked item per precision from 0 to PRECISION_COUNT -
        /// 1, each tagged with its int precision.
        /// </summary>
        private static RibbonControls CreatePrecisionButtons(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var items = new RibbonControls();

            RibbonControlMenuItem item = null;
            for (var precision = 0; precision < PRECISION_COUNT; precision++)
            {
                // The key joins the precision prefix with the digit count, so precision 2 gives
                // the prefix followed by "2".
                item = controlDefinitions.CreateRibbonControlMenuItem(MeasureFromPrecision + precision.ToString());
                item.Text = CreatePrecisionString(precision);
                item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[PlugIn.Globals.CommandMeasureChangePrecision];
                item.RibbonControlSize = RibbonControlSize.RowMember;
                item.Tag = precision;
                item.IsCheckable = true;
                item.IsChecked = false;

                items.Add(item as RibbonControl);
            }

            return items;
        }


        /// <summary>
        /// Shows a precision as a sample number cut to that many decimals, using the UI culture's
        /// decimal separator. The sample 0.123456789 formats to 11 characters; precision 3 keeps
        /// the first 3 + 2 = 5 characters, "0.123" in en-US or "0,123" with a comma separator, and
        /// precision 7 keeps "0.1234567".
        /// </summary>
        internal static string CreatePrecisionString(int precision)
        {
            string precisionString = string.Empty;
            // With no decimals the separator must go as well, so only the first character, "0", is
            // kept.
            if (precision == 0)
            {
                var test = 0.123456789 as double?;

                precisionString = test.Value.ToString(LocalizationUtils.CurrentUICulture.NumberFormat).Substring(0, 1);
            }
            else
            {
                // The 2 extra characters cover the leading zero and the decimal separator.
                precisionString = 0.123456789.ToString(LocalizationUtils.CurrentUICulture.NumberFormat).Substring(0, precision + 2);
            }

            return precisionString;
        }

        /// <summary>
        /// Builds the unit list: a text separator headed with the length-unit label, one checkable
        /// item per length unit, then a second text separator and one item per angle unit, each
        /// item tagged with its enum value.
        /// </summary>
        private static RibbonControls CreateUnitButtons(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var items = new RibbonControls();

            RibbonControlMenuItem item = null;

            var seperator = controlDefinitions.CreateRibbonControlSeparator();
            seperator.Text = Properties.Resources.RibbonControlSeperatorLengthUnit;
            seperator.SeparatorStyle = RibbonControlSeparatorStyle.Text;
            items.Add(seperator);

            // Lists each value of LengthUnit once (the names the tools use name the same values
            // again) except the Invalid marker, the internal and display units (no unit of their
            // own) and LastValue. A value added to the enum shows up here without any change to
            // this method.
            var lengthUnitArray = Enum.GetValues(typeof(LengthUnit)).Cast<LengthUnit>().Distinct();
            foreach (LengthUnit lengthUnit in lengthUnitArray)
            {
                // Only values numerically greater than DisplayLengthUnit pass, so this depends on
                // the enum's declared order; LastValue is skipped as well.
                if (lengthUnit > LengthUnit.DisplayLengthUnit && lengthUnit != LengthUnit.LastValue)
                {
                    // The key is the unit prefix plus the enum value's name, and the label comes
                    // from the unit's specifier.
                    item = controlDefinitions.CreateRibbonControlMenuItem(MeasureFromUnit + lengthUnit);
                    item.Text = Units.GetLengthUnitSpecifier(null, lengthUnit);
                    item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[PlugIn.Globals.CommandMeasureChangeUnit];
                    item.RibbonControlSize = RibbonControlSize.RowMember;
                    item.Tag = lengthUnit;
                    item.IsCheckable = true;
                    item.IsChecked = false;

                    items.Add(item as RibbonControl);
                }
            }
            var seperator2 = controlDefinitions.CreateRibbonControlSeparator();
            seperator2.Text = Properties.Resources.RibbonControlSeperatorAngularUnit;
            seperator2.SeparatorStyle = RibbonControlSeparatorStyle.Text;
            items.Add(seperator2);

            // Distinct keeps one entry per numeric value when several names share it, just as in
            // the length loop.
            var angleUnitArray = Enum.GetValues(typeof(AngleUnit)).Cast<AngleUnit>().Distinct();
            foreach (AngleUnit angleUnit in angleUnitArray)
            {
                // Same rule as for length units: only values above DisplayAngleUnit pass, and
                // LastValue is skipped.
                if (angleUnit > AngleUnit.DisplayAngleUnit && angleUnit != AngleUnit.LastValue)
                {
                    item = controlDefinitions.CreateRibbonControlMenuItem(MeasureFromUnit + angleUnit);
                    item.Text = Units.GetAngleUnitSpecifier(null, angleUnit);
                    item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[PlugIn.Globals.CommandMeasureChangeUnit];
                    item.RibbonControlSize = RibbonControlSize.RowMember;
                    item.Tag = angleUnit;
                    item.IsCheckable = true;
                    item.IsChecked = false;

                    items.Add(item as RibbonControl);
                }
            }
            return items;
        }

        /// <summary>
        /// Builds the horizontal alignment radio group of left, center and right buttons; each
        /// button has its own command and carries its HorizontalAlignment in the Tag, while the
        /// group has a separate command of its own.
        /// </summary>
        private static RibbonControlRadioButtonGroup CreateHorizontalAlignmentRadioGroup(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var leftKey = Globals.CommandParagraphAlignLeft;
            var textLeft = controlDefinitions.CreateRibbonControlButton(leftKey);
            textLeft.Text = Properties.Resources.RibbonControlButtonLeft;
            textLeft.Icon = Properties.Resources.INV_Notebook_AlignLeft_Cmd_16x16;
            textLeft.RibbonControlSize = RibbonControlSize.RowMember;
            textLeft.Tag = HorizontalAlignment.Left;
            textLeft.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[leftKey];

            var centerKey = Globals.CommandParagraphAlignCenter;
            var textCenter = controlDefinitions.CreateRibbonControlButton(centerKey);
            textCenter.Text = Properties.Resources.RibbonControlButtonCenter;
            textCenter.Icon = Properties.Resources.INV_Notebook_Center_Cmd_16x16;
            textCenter.RibbonControlSize = RibbonControlSize.RowMember;
            textCenter.Tag = HorizontalAlignment.Center;
            textCenter.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[centerKey];

            var rightKey = Globals.CommandParagraphAlignRight;
            var textRight = controlDefinitions.CreateRibbonControlButton(rightKey);
            textRight.Text = Properties.Resources.RibbonControlButtonRight;
            textRight.Icon = Properties.Resources.INV_Notebook_AlignRight_Cmd_16x16;
            textRight.RibbonControlSize = RibbonControlSize.RowMember;
            textRight.Tag = HorizontalAlignment.Right;
            textRight.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[rightKey];

            var radioButtonGroupKey = Globals.CommandParagraphHorizontalAlignment;
            var radioButtonGroup = controlDefinitions.CreateRibbonControlRadioButtonGroup(radioButtonGroupKey);
            radioButtonGroup.ShowText = false;
            radioButtonGroup.ShowImage = true;
            radioButtonGroup.Handler = (IRibbonControlRadioButtonGroupHandler)application.CommandManager.Commands[radioButtonGroupKey];
            // The order of the Add calls fixes the order on screen, left to right.
            radioButtonGroup.Controls.Add(textLeft);
            radioButtonGroup.Controls.Add(textCenter);
            radioButtonGroup.Controls.Add(textRight);
            return radioButtonGroup;
        }

        /// <summary>
        /// Builds the vertical alignment radio group of top, middle and bottom buttons on the same
        /// pattern as the horizontal one, each tagged with its VerticalAlignment.
        /// </summary>
        private static RibbonControlRadioButtonGroup CreateVerticalAlignmentRadioGroup(ControlDefinitions controlDefinitions, Components.Framework.Objects.Application application)
        {
            var topKey = Globals.CommandParagraphAlignTop;
            var textLeft = controlDefinitions.CreateRibbonControlButton(topKey);
            textLeft.Text = Properties.Resources.RibbonControlButtonTop;
            textLeft.Icon = Properties.Resources.INV_Notebook_AlignTop_Cmd_16x16;
            textLeft.RibbonControlSize = RibbonControlSize.RowMember;
            textLeft.Tag = VerticalAlignment.Top;
            textLeft.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[topKey];
            
            var middleKey = Globals.CommandParagraphAlignMiddle;
            var textCenter = controlDefinitions.CreateRibbonControlButton(middleKey);
            textCenter.Text = Properties.Resources.RibbonControlButtonMiddle;
            textCenter.Icon = Properties.Resources.INV_Notebook_AlignMiddle_Cmd_16x16;
            textCenter.RibbonControlSize = RibbonControlSize.RowMember;
            textCenter.Tag = VerticalAlignment.Middle;
            textCenter.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[middleKey];
            
            var bottomKey = Globals.CommandParagraphAlignBottom;
            var textRight = controlDefinitions.CreateRibbonControlButton(bottomKey);
            textRight.Text = Properties.Resources.RibbonControlButtonBottom;
            textRight.Icon = Properties.Resources.INV_Notebook_AlignBottom_Cmd_16x16;
            textRight.RibbonControlSize = RibbonControlSize.RowMember;
            textRight.Tag = VerticalAlignment.Bottom;
            textRight.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[bottomKey];
            
            var radioButtonGroupKey = Globals.CommandParagraphVerticalAlignment;
            var radioButtonGroup = controlDefinitions.CreateRibbonControlRadioButtonGroup(radioButtonGroupKey);
            radioButtonGroup.ShowText = false;
            radioButtonGroup.ShowImage = true;
            radioButtonGroup.Handler = (IRibbonControlRadioButtonGroupHandler)application.CommandManager.Commands[radioButtonGroupKey];
            radioButtonGroup.Controls.Add(textLeft);
            radioButtonGroup.Controls.Add(textCenter);
            radioButtonGroup.Controls.Add(textRight);
            return radioButtonGroup;
        }

        /// <summary>
        /// Returns the twelve color icons in index order; entry i has to match entry i of
        /// GetStandardColors, because both color builders index the two arrays together.
        /// </summary>
        private static Icon[] LoadStandardColorIcons()
        {
            return new List<Icon>
                       {
                           Properties.Resources.Color_0,
                           Properties.Resources.Color_1,
                           Properties.Resources.Color_2,
                           Properties.Resources.Color_3,
                           Properties.Resources.Color_4,
                           Properties.Resources.Color_5,
                           Properties.Resources.Color_6,
                           Properties.Resources.Color_7,
                           Properties.Resources.Color_8,
                           Properties.Resources.Color_9,
                           Properties.Resources.Color_10,
                           Properties.Resources.Color_11
                       }.ToArray();
        }

        /// <summary>
        /// Returns the twelve standard colors in menu order; each three-argument FromArgb sets
        /// alpha to 255, which keeps every one of them apart from the transparent no-fill tag.
        /// </summary>
        private static Color[] GetStandardColors()
        {
            return new List<Color>
                       {
                           Color.FromArgb(255, 255, 255)
                           , Color.FromArgb(192, 0, 0)
                           , Color.FromArgb(255, 0, 0)
                           , Color.FromArgb(255, 192, 0)
                           , Color.FromArgb(255, 255, 0)
                           , Color.FromArgb(146, 208, 80)
                           , Color.FromArgb(0, 176, 80)
                           , Color.FromArgb(0, 176, 240)
                           , Color.FromArgb(0, 112, 192)
                           , Color.FromArgb(0, 32, 96)
                           , Color.FromArgb(112, 48, 160)
                           , Color.FromArgb(0, 0, 0)
                       }.ToArray();
        }

        /// <summary>
        /// Fills menuList with one item for each weight bit set in types, in ascending weight
        /// order, each under a fresh Guid key with a float Tag in points; handlers are left for the
        /// caller to set. A mask with none of the five bits set yields an empty list.
        /// </summary>
        private static void CreateLineWeightMenuItemList(ControlDefinitions controlDefinitions, LineWeightType types, out List<RibbonControlMenuItem> menuList)
        {
            menuList = new List<RibbonControlMenuItem>();

            // Each test checks one bit on its own, so any combination of weights can be requested;
            // for Width_3 only the one-, two- and four-point blocks run.
            if ((types & LineWeightType.HalfPT) > 0)
            {
                var halfPT = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
                halfPT.Icon = PlugIn.Statics.Half_point;
                halfPT.Text = Properties.Resources.LineWeight_HalfPT;
                // The Tag is the weight in points as a float, which is what the line-weight
                // command receives.
                halfPT.Tag = 0.50f;
                halfPT.KeyTip = "1";

                menuList.Add(halfPT);

            }
            if ((types & LineWeightType.OnePT) > 0)
            {
                var onePT = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
                onePT.Icon = PlugIn.Statics.One_point;
                onePT.Text = Properties.Resources.LineWeight_OnePT;
                onePT.Tag = 1.0f;
                onePT.KeyTip = "2";
                menuList.Add(onePT);
            }

            if ((types & LineWeightType.TwoPT) > 0)
            {
                var twoPT = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
                twoPT.Icon = PlugIn.Statics.Two_point;
                twoPT.Text = Properties.Resources.LineWeight_TwoPT;
                twoPT.Tag = 2.0f;
                twoPT.KeyTip = "3";

                menuList.Add(twoPT);
            }
            if ((types & LineWeightType.FourPT) > 0)
            {
                var twoPT = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
                twoPT.Icon = PlugIn.Statics.Four_point;
                twoPT.Text = Properties.Resources.LineWeight_FourPt;
                twoPT.Tag = 4.0f;
                twoPT.KeyTip = "4";
                menuList.Add(twoPT);
            }
            // The six-point item gets no key tip, unlike the four weights before it.
            if ((types & LineWeightType.SixPT) > 0)
            {
                var twoPT = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
                twoPT.Icon = PlugIn.Statics.Six_point;
                twoPT.Text = Properties.Resources.LineWeight_SixPT;
                twoPT.Tag = 6.0f;
                menuList.Add(twoPT);
            }
        }

        /// <summary>
        /// Lays the gallery out with large items 100 wide and a 480-wide drop-down, which leaves
        /// room for four such items across.
        /// </summary>
        private static void SetGalleryStyleForStyleManager(RibbonControlGallery gallery)
        {
            gallery.GalleryMode = GalleryMode.Large;
            gallery.Width = 100;
            gallery.ItemWidth = 100;
            // Item height is the gallery image height plus 20; with a 32-pixel image that gives
            // 52.
            gallery.ItemHeight = gallery.ImageSize.Height + 20;
            gallery.DropDownWidth = 480;
            // The drop-down is capped at four item heights, 208 for 52-high items, so longer style
            // lists scroll.
            gallery.MaxDropDownHeight = gallery.ItemHeight * 4;
        }
    }
}
