/*
 * Builds the ribbon controls for annotation editing: a font group, fill and line menu buttons, and
 * a table text-alignment menu. Most controls come from the factory methods of the command-layer
 * Utility class. This class adds them to groups or menus and binds handlers by looking up command
 * objects by name in application.CommandManager.Commands. The methods are static and keep no
 * state. Each call creates new controls through controlDefinitions, so every caller gets its own
 * instances.
 */
#region Namespaces

using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons
{
    using Interfaces = Autodesk.Catalyst.Components.Interfaces;
    /// <summary>
    /// Static helpers with no fields. Callers need only a ControlDefinitions factory and an
    /// Application whose command manager already holds the named commands.
    /// </summary>
    public class Utility
    {
         #region Static Members

        /// <summary>
        /// Returns a page group with the given id. It holds font family and size combo boxes, bold,
        /// italic and underline toggles, and a font colour menu, each bound to its own Globals
        /// command.
        /// </summary>
        internal static RibbonPageGroup CreateFontGroup(ControlDefinitions controlDefinitions, Application application, string unique)
        {
            RibbonControlComboBox fontFamilysCombBox = Novastar.UI.Commands.Ribbons.Utility.CreateFontFamily(controlDefinitions, application, Globals.CommandFontFamilys);

            RibbonControlComboBox fontSizeCombBox = Novastar.UI.Commands.Ribbons.Utility.CreateFontSize(controlDefinitions, application, Globals.CommandFontSizes);

            RibbonControlMenuButton fontColorButton = Novastar.UI.Commands.Ribbons.Utility.CreateFontColorMenuBtn(controlDefinitions, application, Globals.CommandFontColors);

            // One separator object is created here and added at every gap below, so all those gaps
            // share this Dot style. Changing its style changes every gap in the group.
            RibbonControlSeperator seperatorLinear = controlDefinitions.CreateRibbonControlSeparator();
            seperatorLinear.SeparatorStyle = RibbonControlSeparatorStyle.Dot;

            // A single row-break instance is also reused for each break added below.
            RibbonControlRowBreak autoBreakControl1 = controlDefinitions.CreateRibbonControlRowBreak();

            RibbonControlButton fontBoldButton = Novastar.UI.Commands.Ribbons.Utility.CreateFontBoldStyleBtn(controlDefinitions, application, Globals.CommandFontBold);

            RibbonControlButton fontItalicButton = Novastar.UI.Commands.Ribbons.Utility.CreateFontItalicStyleBtn(controlDefinitions, application, Globals.CommandFontItalic);

            RibbonControlButton fontUnderlineButton = Novastar.UI.Commands.Ribbons.Utility.CreateFontUnderlineStyleBtn(controlDefinitions, application, Globals.CommandFontUnderline);

            // The group is created only after all its controls exist. Controls then go into its
            // Controls collection in the order of the Add calls.
            RibbonPageGroup ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup(unique);
            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);

            ribbonPageGroup.Controls.Add(fontFamilysCombBox);
            ribbonPageGroup.Controls.Add(fontSizeCombBox);

            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);

            // The row breaks separate the family and size combo boxes from the style buttons added
            // after them. Several separators and breaks appear in a row here, so removing or
            // reordering any of them can move controls between rows.
            ribbonPageGroup.Controls.Add(autoBreakControl1);

            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(autoBreakControl1);

            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(autoBreakControl1);

            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);

            // Bold, italic and underline sit side by side, each created against its own Globals
            // command name.
            ribbonPageGroup.Controls.Add(fontBoldButton);
            ribbonPageGroup.Controls.Add(fontItalicButton);
            ribbonPageGroup.Controls.Add(fontUnderlineButton);

            ribbonPageGroup.Controls.Add(seperatorLinear);

            ribbonPageGroup.Controls.Add(fontColorButton);

            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);
            ribbonPageGroup.Controls.Add(seperatorLinear);

            return ribbonPageGroup;
        }

		#region Annotation Utility Methods

		/// <summary>
		/// The unique argument becomes the button's id only. The button and all three menu items
		/// are bound to the fill colour command, so they all route to one command.
		/// </summary>
		public static RibbonControlMenuButton CreateFillMenuBtn(ControlDefinitions controlDefinitions, Application application, string unique)
        {
            string commandName = Globals.CommandFillColor;

            RibbonControlMenuButton fillButton = Novastar.UI.Commands.Ribbons.Utility.CreateFillMenuGroupBtn(controlDefinitions, application, 
						unique);
			// The explicit cast throws InvalidCastException if the registered command object does
			// not implement the button handler interface.
			fillButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandName];

			// The standard colours, no fill and more colours entries all receive commandName. They
			// appear in the menu in the order they are added.
			RibbonControlMenuItem standardColorItem = Novastar.UI.Commands.Ribbons.Utility.CreateStandardColorsMenuItem( 
						controlDefinitions, application, commandName);
			fillButton.Items.Add(standardColorItem);

			RibbonControlMenuItem noFillItem = Novastar.UI.Commands.Ribbons.Utility.CreateNoFillMenuItem( controlDefinitions, 
						application, commandName);
			fillButton.Items.Add(noFillItem);

			RibbonControlMenuItem moreColorItem = Novastar.UI.Commands.Ribbons.Utility.CreateMoreColorMenuItem( controlDefinitions,
						application, commandName);
			fillButton.Items.Add(moreColorItem);

            return fillButton;
        }

		/// <summary>
		/// The button's click handler is the line border command. The colour entries use the line
		/// colour command, the weight entry uses the line weight command, and the optional
		/// no-border entry uses the border command again.
		/// </summary>
		public static RibbonControlMenuButton CreateLineMenuBtn(ControlDefinitions controlDefinitions, Application application, string unique, bool bSupportNoBorder = true)
		{
			RibbonControlMenuButton lineButton = Novastar.UI.Commands.Ribbons.Utility.CreateLineMenuGroupBtn(controlDefinitions, application, unique);

			lineButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandLineBorder];

			RibbonControlMenuItem standardColorItem = Novastar.UI.Commands.Ribbons.Utility.CreateStandardColorsMenuItem(controlDefinitions,
						application, Globals.CommandLineColor);
			lineButton.Items.Add(standardColorItem);

			RibbonControlMenuItem moreColorItem = Novastar.UI.Commands.Ribbons.Utility.CreateMoreColorMenuItem(controlDefinitions,
						application, Globals.CommandLineColor);
			lineButton.Items.Add(moreColorItem);

		// A Linear separator splits the colour entries from the line weight entry that follows.
		RibbonControlSeperator seperator = controlDefinitions.CreateRibbonControlSeparator();
		seperator.SeparatorStyle = RibbonControlSeparatorStyle.Linear;
		lineButton.Items.Add(seperator);

		// Width_3 is passed to the factory as the weight type for the weight entry.
		Novastar.UI.Commands.Ribbons.Utility.LineWeightType lineWeightType = Novastar.UI.Commands.Ribbons.Utility.LineWeightType.Width_3;
		RibbonControlMenuItem lineWeightItem = Novastar.UI.Commands.Ribbons.Utility.CreateLineWeightMenuItem(controlDefinitions,
						application, Globals.CommandLineWeight, lineWeightType);
		lineButton.Items.Add(lineWeightItem);

			// When bSupportNoBorder is false, the menu ends with the weight entry and has four
			// items instead of five.
			if (bSupportNoBorder)
			{			
				// This entry uses the fixed id Globals.RibbonMenuItemNoBorder rather than a
				// generated one. Its handler is the same border command that handles the button
				// itself.
				RibbonControlMenuItem borderItem = controlDefinitions.CreateRibbonControlMenuItem(Globals.RibbonMenuItemNoBorder);
				borderItem.Text = Resources.NoBorderName;
                borderItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[Globals.CommandLineBorder];
				borderItem.Icon = Statics.NoBorder;
				// The entry is checkable and starts unchecked each time the menu is built. Nothing
				// in this method sets its checked state later.
				borderItem.IsCheckable = true;
				borderItem.IsChecked = false;

				lineButton.Items.Add(borderItem);
			}			

			return lineButton;
		}

		/// <summary>
		/// The unique string is both the button id and the key used to find the command, so a
		/// command must be registered under exactly that name. The button and all nine entries
		/// share that one command.
		/// </summary>
		public static RibbonControlMenuButton CreateTableAlignmentMenuBtn(ControlDefinitions controlDefinitions, Application application, string unique)
		{		
			RibbonControlMenuButton alignButton = controlDefinitions.CreateRibbonControlMenuButton(unique);
            alignButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[unique];
			alignButton.Icon = Resources.Text_Alignment;
			// The button is not split, shows both text and image, and is laid out vertically with
			// the group's own size setting.
			alignButton.IsSynchronizedWithCurrentItem = false;
			alignButton.IsSplit = false;
			alignButton.ShowText = true;
			alignButton.ShowImage = true;
			alignButton.Text = Resources.TableAnnotationTextAlignment;
			alignButton.RibbonControlSize = RibbonControlSize.RibbonControlSizeGroupDefinition;
			alignButton.Orientation = RibbonControlButton.LayOutOrientation.LayoutVertical;
			// The key tip lets the menu be opened from the keyboard.
			alignButton.KeyTip = "TA";

		// Each entry gets a fresh GUID id, so its id never clashes with any other control,
		// including entries from other calls. Its Tag numbers the cell row by row as row times
		// three plus column, starting at zero. Top-left is 0*3+0 = 0.
		RibbonControlMenuItem topLeftItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		topLeftItem.Text = Resources.TableAnnotationTextAlignmentTopLeft;
		topLeftItem.Icon = Resources.Top_Left;
			 topLeftItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		 topLeftItem.Tag = 0;
		alignButton.Items.Add(topLeftItem);

		// Top row, middle column: 0*3+1 = 1.
		RibbonControlMenuItem topCenterItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		topCenterItem.Text = Resources.TableAnnotationTextAlignmentTopCenter;
		topCenterItem.Icon = Resources.Top_Center;
			  topCenterItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		topCenterItem.Tag = 1;
		alignButton.Items.Add(topCenterItem);

		RibbonControlMenuItem topRightItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		topRightItem.Text = Resources.TableAnnotationTextAlignmentTopRight;
		topRightItem.Icon = Resources.Top_Right;
			 topRightItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		 topRightItem.Tag = 2;
		alignButton.Items.Add(topRightItem);

		// The middle row starts at 1*3+0 = 3. The shared handler sees the same command for every
		// entry, and the Tag is the only value set here that numbers the position.
		RibbonControlMenuItem middleLeftItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		middleLeftItem.Text = Resources.TableAnnotationTextAlignmentCenterLeft;
		middleLeftItem.Icon = Resources.Middle_Left;
			 middleLeftItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		 middleLeftItem.Tag = 3;
		alignButton.Items.Add(middleLeftItem);

		RibbonControlMenuItem middleCenterItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		middleCenterItem.Text = Resources.TableAnnotationTextAlignmentCenter;
		middleCenterItem.Icon = Resources.Middle_Center;
			  middleCenterItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		middleCenterItem.Tag = 4;
		alignButton.Items.Add(middleCenterItem);

		// Middle row, right column: 1*3+2 = 5.
		RibbonControlMenuItem middleRightItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		middleRightItem.Text = Resources.TableAnnotationTextAlignmentCenterRight;
		middleRightItem.Icon = Resources.Middle_Right;
			   middleRightItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		  middleRightItem.Tag = 5;
		alignButton.Items.Add(middleRightItem);

		// The bottom row starts at 2*3+0 = 6.
		RibbonControlMenuItem bottomLeftItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		bottomLeftItem.Text = Resources.TableAnnotationTextAlignmentBottomLeft;
		bottomLeftItem.Icon = Resources.Bottom_Left;
			 bottomLeftItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		 bottomLeftItem.Tag = 6;
		alignButton.Items.Add(bottomLeftItem);
		 
		RibbonControlMenuItem bottomCenterItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		bottomCenterItem.Text = Resources.TableAnnotationTextAlignmentBottomCenter;
		bottomCenterItem.Icon = Resources.Bottom_Center;
			  bottomCenterItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		bottomCenterItem.Tag = 7;
		alignButton.Items.Add(bottomCenterItem);

		// Bottom-right is the last cell, 2*3+2 = 8. Tags therefore run 0 to 8 with no gaps.
		RibbonControlMenuItem bottomRightItem = controlDefinitions.CreateRibbonControlMenuItem(Guid.NewGuid().ToString());
		bottomRightItem.Text = Resources.TableAnnotationTextAlignmentBottomRight;
		bottomRightItem.Icon = Resources.Bottom_Right;
			  bottomRightItem.Handler = (Interfaces.Controls.Handlers.IRibbonControlMenuItemHandler)application.CommandManager.Commands[unique];
		bottomRightItem.Tag = 8;
		alignButton.Items.Add(bottomRightItem);

		// Items appear in the order they were added, which matches their Tag order.
		return alignButton;
		}
		
		#endregion
		
		#endregion
    }
}
