/*
 * Sets the InfoCenter toolbar's exchange button tooltip text and makes the button visible. It also
 * widens the third toolbar item when one exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
   public class InfoCenter
   {
      /// <summary>
      /// Init InfoCenter control.
      /// </summary>
      public InfoCenter()
      {
      }
        
      /// <summary>
      /// Static, so callers need no InfoCenter instance; it acts on the shared ComponentManager
      /// toolbar.
      /// </summary>
      public static void UpdateExchangeButtonInfo(string toolTipTitle, string toolTipContent, ImageSource imageSrc)
      {
         int numberOfToolBarItems =
            ComponentManager.InfoCenterToolBar.Items.Count;
         RibbonToolTip tooltip = ComponentManager.InfoCenterToolBar.ExchangeButtonTooltip as RibbonToolTip;
         tooltip.Title = toolTipTitle;
         tooltip.Content = toolTipContent;
         ComponentManager.InfoCenterToolBar.IsExchangeButtonVisible = true;
         // Used as an index, not a width: position 2 is the third item, resized only when the
         // count exceeds 2.
         int toolbarItemWidth = 2;
         if (numberOfToolBarItems > toolbarItemWidth)
         {
            var itemToResize =
               ComponentManager.InfoCenterToolBar.Source.Items[toolbarItemWidth];
            itemToResize.Width = 150;
         }
      }
   }
}
