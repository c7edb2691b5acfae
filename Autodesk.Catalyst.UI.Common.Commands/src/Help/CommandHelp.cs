/*
 * Opens online help for the value in Topic. If a tooltip is showing and tooltip help is enabled,
 * execution returns at once instead. The command is marked non-exclusive and repeatable.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Controls;

namespace Autodesk.Catalyst.UI.Common.Commands.Help
{
   public class CommandHelp : Command
   {
      #region Properties

      /// <summary>
      /// Read when the command executes and passed unchanged to ShowHelp.
      /// </summary>
      public string Topic
      {
         set;
         get;
      }

      #endregion

      #region Constructors

      public CommandHelp(
         Application application ) :
         base( application )
      {
      }

      ~CommandHelp()
      {
      }

      #endregion

      public override bool IsExclusive()
      {
         return false;
      }

      public override string UniqueIdentifier
      {
         get { return Names.Commands.CommandHelp; }
      }

      public override bool Repeatable
      {
         get
         {
            return true;
         }
      }

      #region Event Handlers
      protected override void OnExecute()
      {
         // Both conditions must hold to skip. A tooltip that is showing while tooltip help is
         // disabled still leads to online help.
         if ( Application.ControlManager.IsTooltipShowing && Application.ControlManager.IsTooltipHelpEnabled )
         {
            // If a tooltip is showing, then the call to here comes from the
            // flyout help. 
            return;
         }

         // call the online help services

         Application.ServiceManager.OnlineHelpService.ShowHelp( Topic );
      }
      #endregion
   }

}
