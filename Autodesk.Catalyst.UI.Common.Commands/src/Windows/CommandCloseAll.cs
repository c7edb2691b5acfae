/*
 * Closes every window that is visible at execution time by handing each one to the MDI parent to
 * destroy.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
{
  internal class CommandCloseAll : Command
  {
    public CommandCloseAll(Application application)
      : base(application) { }

    public override string UniqueIdentifier
    {
      get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCloseAll; }
    }

    protected override void OnExecute()
    {
      // Visible windows are collected first, so the destroy loop walks this separate list instead
      // of Application.Windows; hidden windows stay open.
      List<Window> windows = new List<Window>();
      foreach (Window window in Application.Windows)
      {
        if (true == window.Visible)
		      windows.Add(window);
      }

      foreach (Window window in windows)
      {
        Application.MDIParent.DestroyMDIChild(window);
      }
    }

  }
}
