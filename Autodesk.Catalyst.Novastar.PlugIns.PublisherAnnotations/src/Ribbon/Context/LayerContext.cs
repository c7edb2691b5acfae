/*
 * Builds and caches the ribbon drop-down menus for line type, color, opacity, line weight and
 * recently used dashes, all created through one shared control context. Each menu item carries a
 * StyleData tag that holds its option value plus the style and view instances it should act on,
 * and all items in a menu share one command as their handler. Most menus are built on the first
 * call and kept in static fields. Later calls only re-point the tags, so every item acts on the
 * instances from the most recent call. The recently used menu is instead emptied and refilled on
 * every call.
 */
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Common.Utility;
using static Autodesk.Catalyst.Components.Display.Common.LineAppearance;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
  /// <summary>
  /// Holds only static state, so every caller shares the same cached menu objects.
  /// </summary>
  public class LayerContext
  {
    /// <summary>
    /// Used as a prefix so the four placeholder button identifiers in RecentRibbons are distinct
    /// from other controls.
    /// </summary>
    private static readonly string UniqueID = typeof (LayerContext).FullName;

    /// <summary>
    /// Static field initializers run in textual order, so this must stay above Seperator and
    /// RecentRibbons, which both call into it during type initialization.
    /// </summary>
    private static readonly ControlContext mControlContext =
      Application.ApplicationInstance.ControlManager.ControlContexts.Create(Plugin.Globals.ContextControl);

    private static readonly RibbonControlSeperator Seperator = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
    /// <summary>
    /// Only the length of this array is read below, where it caps the recently used menu at four
    /// entries.
    /// </summary>
    private static readonly RibbonControlButton[] RecentRibbons = new RibbonControlButton[]
    {
      mControlContext.ControlDefinitions.CreateRibbonControlButton(UniqueID+"0"),
      mControlContext.ControlDefinitions.CreateRibbonControlButton(UniqueID+"1"),
      mControlContext.ControlDefinitions.CreateRibbonControlButton(UniqueID+"2"),
      mControlContext.ControlDefinitions.CreateRibbonControlButton(UniqueID+"3")
    };
    /// <summary>
    /// Each of these starts null and is created lazily by its matching Get method; a null value is
    /// how that method decides whether to build the menu or just refresh it.
    /// </summary>
    private static RibbonControlSplitButton mLineStyleRecent;
    private static RibbonControlSplitButton mLineStyleColors;
    private static RibbonControlSplitButton mLineStylesWeight;
    private static RibbonControlSplitButton mLineStylesType;
    private static RibbonControlSplitButton mOpacitySettings;

    /// <summary>
    /// Returns the cached line type menu, with each item tagged by its type key and line style enum
    /// value.
    /// </summary>
    public static RibbonControlSplitButton GetLineTypeButtons(Application application, TwoDStyleInstance instance, TwoDViewInstance viewInstance)
    {
      ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;

      if (mLineStylesType == null)
      {
        mLineStylesType = controlDefinitions.CreateRibbonControlSplitButton(CommandForLayerType.ID);
        mLineStylesType.IsSynchronizedWithCurrentItem = false;
        mLineStylesType.IsSplit = false;
        mLineStylesType.ListStyle = RibbonSplitButtonListStyle.MediumIconAndText;
        mLineStylesType.ListImageSize = RibbonImageSize.Large;
        mLineStylesType.Icon = Resources.IconDashes;
        mLineStylesType.Text = Resources.LayerColLineType;
        // The command is fetched once, and every item uses it as its handler, so the command tells
        // options apart by the StyleData tag.
        var command = application.CommandManager.Commands[CommandForLayerType.ID];

        // Sorting by display text orders the menu alphabetically for the user rather than by the
        // key order of TypeMenuList.
        var sortedTypeMenuList = Utilities.TypeMenuList.OrderBy(typeMenuData => typeMenuData.Value.Display);

        foreach (var option in sortedTypeMenuList)
        {
          // Joining the command ID and option key with a dot gives each item its own control
          // identifier.
          var button = mControlContext.ControlDefinitions.CreateRibbonControlButton(CommandForLayerType.ID + "." + option.Key);
          button.Tag = new StyleData(option.Key, instance, viewInstance) { LineStyle = option.Value.EnumValue };
          button.Text = option.Value.Display;
          button.ShowText = true;
          button.Handler = command;
          mLineStylesType.Items.Add(button);
        }
      }
      else
      {
        // On later calls each item's data is re-pointed to the current style and view instances.
        foreach(var item in mLineStylesType.Items)
        {
          // Items whose tag is not StyleData are skipped silently, not treated as errors.
          var data = item.Tag as StyleData;
          if (data != null)
          {
            data.StyleInstance = instance;
            data.ViewInstance = viewInstance;
          }
        }
      }
      return mLineStylesType;
    }

    public static RibbonControlSeperator GetSeperator()
    {
      return Seperator;
    }

    /// <summary>
    /// Works like the line type menu, but the tag also keeps the owner window, and the owner window
    /// is re-pointed on later calls along with the instances.
    /// </summary>
    public static RibbonControlSplitButton GetColorButtons(Application application, TwoDStyleInstance instance, IWin32Window owner, TwoDViewInstance viewInstance)
    {
      ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;

      if (mLineStyleColors == null)
      {
        mLineStyleColors = controlDefinitions.CreateRibbonControlSplitButton(CommandForLayersColor.ID);
        mLineStyleColors.IsSynchronizedWithCurrentItem = false;
        mLineStyleColors.IsSplit = false;
        mLineStyleColors.ListStyle = RibbonSplitButtonListStyle.MediumIconAndText;
        mLineStyleColors.ListImageSize = RibbonImageSize.Large;
        // Color.Empty gives the top-level button a neutral color icon rather than the swatch of
        // any one preset.
        mLineStyleColors.Icon = PresetColorUtil.CreateColorIcon(System.Drawing.Color.Empty);
        mLineStyleColors.Text = Resources.LayerColColor;
        var command = application.CommandManager.Commands[CommandForLayersColor.ID];
        foreach (var option in PresetColorUtil.PresetColorsPlusMore)
        {
          // The identifier is the command ID followed directly by the color's display text, with
          // no separator.
          var button = controlDefinitions.CreateRibbonControlButton(CommandForLayersColor.ID + option.Value);
          button.Icon = PresetColorUtil.CreateColorIcon(option.Key);
          button.Text = option.Value;
          button.ShowText = false;
          button.ShowImage = true;
          // The owner window is stored in the tag so the command handler can use it as a parent
          // when it runs.
          button.Tag = new StyleData(option.Key, instance, viewInstance) { ParentWindow = owner };
          button.Handler = command;
          mLineStyleColors.Items.Add(button);
        }
      }
      else
      {
        foreach (var item in mLineStyleColors.Items)
        {
          var data = item.Tag as StyleData;
          if (data != null)
          {
            data.StyleInstance = instance;
            data.ViewInstance = viewInstance;
            data.ParentWindow = owner;
          }
        }
      }
      return mLineStyleColors;
    }

    /// <summary>
    /// Builds the opacity menu once and caches it. Later calls re-point each item's style and
    /// view instances.
    /// </summary>
    public static RibbonControlSplitButton GetOpacityButtons(Application application, TwoDStyleInstance instance, TwoDViewInstance viewInstance)
    {
      ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;

      if (mOpacitySettings == null)
      {
        mOpacitySettings = controlDefinitions.CreateRibbonControlSplitButton(CommandForLayerOpacity.ID);
        mOpacitySettings.IsSynchronizedWithCurrentItem = false;
        mOpacitySettings.IsSplit = false;
        mOpacitySettings.ListStyle = RibbonSplitButtonListStyle.MediumIconAndText;
        mOpacitySettings.ListImageSize = RibbonImageSize.Large;
        mOpacitySettings.Icon = Resources.Opacity;
        mOpacitySettings.Text = Resources.OpacityCaption;
        var command = application.CommandManager.Commands[CommandForLayerOpacity.ID];
        foreach (var option in Utilities.OpacityMenuList)
        {
          // Each item identifier is the command ID followed by the opacity value's string form, so
          // two menu entries with the same opacity would produce the same identifier.
          var button = controlDefinitions.CreateRibbonControlButton(CommandForLayerOpacity.ID + option.Opacity.ToString());
          button.Icon = option.Icon;
          button.Text = option.Display;
          button.ShowText = false;
          button.ShowImage = true;
          button.Tag = new StyleData(option.Opacity, instance, viewInstance);
          button.Handler = command;
          mOpacitySettings.Items.Add(button);
        }
      }
      else
      {
        foreach (var item in mOpacitySettings.Items)
        {
          var data = item.Tag as StyleData;
          if (data != null)
          {
            data.StyleInstance = instance;
            data.ViewInstance = viewInstance;
          }
        }
      }
      return mOpacitySettings;
    }

    public static RibbonControlSplitButton GetLineTypeRecentlyUsed(Application application, TwoDStyleInstance instance, TwoDViewInstance viewInstance)
    {
      ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;
      // The command is looked up before the null check because this menu's items are rebuilt on
      // every call, not only the first.
      var command = application.CommandManager.Commands[CommandForLayerType.ID];

      if (mLineStyleRecent == null)
      {
        // This menu has no icon set, and ShowImage is turned off below so only its text label
        // appears.
        mLineStyleRecent = controlDefinitions.CreateRibbonControlSplitButton(CommandForLayersColor.ID);
        mLineStyleRecent.IsSynchronizedWithCurrentItem = false;
        mLineStyleRecent.IsSplit = false;
        mLineStyleRecent.ListStyle = RibbonSplitButtonListStyle.MediumIconAndText;
        mLineStyleRecent.ListImageSize = RibbonImageSize.Large;
        mLineStyleRecent.Text = Resources.RecentStyles;
        mLineStyleRecent.ShowImage = false;
      }
      else
      {
        //Remove all the recent dashes.
        while (mLineStyleRecent.Items.Count > 0)
        {
          // Removing from the end one item at a time empties the list whatever its starting count.
          mLineStyleRecent.Items.Remove(mLineStyleRecent.Items.Last());
        }
      }

      DashesSettings recentDashesSettings = DashesSettings.Instance;
      // A missing settings instance, a null list or an empty list all leave the menu empty but
      // still return it.
      if (recentDashesSettings != null && recentDashesSettings.RecentlyUsedDashes != null && 0 < recentDashesSettings.RecentlyUsedDashes.Count)
      {
        int i = 0;
        foreach (DashLineStyle recentDash in recentDashesSettings.RecentlyUsedDashes)
        {
          // The counter i only grows when a button is added, so entries with no matching menu data
          // do not use up one of the four slots. For example, with six recent dashes where the
          // second is unknown, buttons are made for the first, third, fourth and fifth, and the
          // loop stops at the sixth.
          if (i > RecentRibbons.Length - 1) break;
          TypeMenuData recentDashData = Utilities.GetTypeMenuData(recentDash);
          if (recentDashData != null)
          {
            // The ".Recent." segment keeps these identifiers apart from the main line type menu's
            // identifiers, which use the same command ID.
            RibbonControlButton button = mControlContext.ControlDefinitions.CreateRibbonControlButton(CommandForLayerType.ID + ".Recent." + recentDashData.Value);
            // The tag has the same shape as a line type menu item, so the shared line type command
            // handles recent picks and normal picks the same way.
            button.Tag = new StyleData(recentDashData.Value, instance, viewInstance) { LineStyle = recentDashData.EnumValue };
            button.Text = recentDashData.Display;
            button.ShowText = true;
            button.Handler = command;
            mLineStyleRecent.Items.Add(button);
            i++;
          }
        }
      }
      return mLineStyleRecent;
    }

    /// <summary>
    /// Builds the line weight menu once and caches it. Later calls re-point each item's style and
    /// view instances.
    /// </summary>
    public static RibbonControlSplitButton GetLineWeightSplitButton(Application application, TwoDStyleInstance instance, TwoDViewInstance viewInstance)
    {
      ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;
      if (mLineStylesWeight == null)
      {

        mLineStylesWeight = controlDefinitions.CreateRibbonControlSplitButton(CommandForLayersColor.ID);
        mLineStylesWeight.IsSynchronizedWithCurrentItem = false;
        mLineStylesWeight.IsSplit = false;
        mLineStylesWeight.ListStyle = RibbonSplitButtonListStyle.MediumIconAndText;
        mLineStylesWeight.ListImageSize = RibbonImageSize.Large;
        mLineStylesWeight.Icon = Resources.Width;
        mLineStylesWeight.Text = Resources.LayerColLineWeight;
        var command = application.CommandManager.Commands[CommandForLayerWeight.ID];
        foreach (var option in Utilities.WeightMenuList)
        {
          // Identifiers here are built from the display text, not from the weight value, so each
          // weight entry needs its own display string to get a separate identifier.
          var button = controlDefinitions.CreateRibbonControlButton(CommandForLayerWeight.ID + option.Display);
          button.Icon = option.Icon;
          button.Text = option.Display;
          button.ShowText = false;
          button.ShowImage = true;
          // The tag holds the numeric weight from WeightMenuList, and the weight command reads it
          // when the item is clicked.
          button.Tag = new StyleData(option.Weight, instance, viewInstance);
          button.Handler = command;
          mLineStylesWeight.Items.Add(button);
        }
      }
      else
      {
        foreach (var item in mLineStylesWeight.Items)
        {
          var data = item.Tag as StyleData;
          if (data != null)
          {
            data.StyleInstance = instance;
            data.ViewInstance = viewInstance;
          }
        }
      }
      return mLineStylesWeight;
    }
  }
}
