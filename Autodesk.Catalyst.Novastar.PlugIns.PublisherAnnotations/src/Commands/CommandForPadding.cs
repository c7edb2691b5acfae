/*
 * Provides a ribbon command that sets the padding of selected 2D view annotations from the integer
 * stored in the Tag of the clicked menu item. Enabled accepts only a selection made of a single
 * view instance. OnUpdateUI checks the menu item whose Tag matches the first selected view's
 * padding. OnExecute applies the chosen value inside a document transaction and then redraws.
 * SelectedAnnotations supplies the filtered selection to both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
  internal class CommandForPadding : CommandForModel
  {
    public CommandForPadding(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
    {
      UserName = Properties.Resources.CommandForScaling;
    }

    /// <summary>
    /// Null when the model document is not an illustration document, which makes Enabled return
    /// false.
    /// </summary>
    IllustrationDocument IllustrationDocument
    {
      get { return ModelDocument as IllustrationDocument; }
    }

    public override string UniqueIdentifier
    {
      get { return Plugin.Globals.CommandPadding; }
    }

    public override bool Enabled
    {
      get
      {
        if (!base.Enabled)
        {
          return false;
        }
        if (IllustrationDocument == null || ModelDocument.SelectionSet == null)
        {
          return false;
        }

        // Holds the first view seen, and every later selected item must be that same instance. One
        // selected view yields true, while two different views or any non-view object yields
        // false. An empty selection skips the loop and returns true.
        TwoDViewInstance twoDViewInstance = null;
        foreach (TwoDViewInstance view in ModelDocument.SelectionSet.Select(typedPathedObject => (typedPathedObject.Object as TwoDViewInstance)))
        {
          if (view == null)
          {
            return false;
          }
          if (twoDViewInstance != null)
          {
            if (twoDViewInstance != view)
            {
              return false;
            }
          }
          else
          {
            twoDViewInstance = view;
          }
        }
        return true;
      }
    }

    public override void OnUpdateUI()
    {
      base.OnUpdateUI();
      if (Enabled)
      {
        List<TwoDViewInstance> selectedAnnotations;
        SelectedAnnotations(out selectedAnnotations);
        if (selectedAnnotations.Count == 0)
        {
          return;
        }

        foreach (IControl control in UnderlyingControls) {
          var menuItem = control as RibbonControlMenuItem;
          if (menuItem != null) {
            // A menu item is checked only when its integer Tag equals the first selected view's
            // padding, for example a Tag of 4 against a padding of 4.
            menuItem.IsChecked = (int)menuItem.Tag == selectedAnnotations[0].Padding;
          }
        }
      }
    }

    /// <summary>
    /// Determines if this command requires a selection.
    /// </summary>
    /// <returns></returns>
    public override bool IsSelectionUsed()
    {
      return true;
    }

    /// <summary>
    /// Gets whether this command may be executed with other commands.
    /// </summary>
    /// <returns>True if this command may be executed with other commands; otherwise, false.</returns>
    public override bool IsExclusive()
    {
      return false;
    }
    
protected override void OnExecute()
    {
      List<TwoDViewInstance> selectedAnnotations;
      SelectedAnnotations(out selectedAnnotations);
      
      // This check and the menu-item check below return before BeginTransaction, so no transaction
      // is opened when there is nothing to apply.
      if (selectedAnnotations.Count == 0)
      {
        return;
      }
      

      var commandContext = ExecuteContext as RibbonControlMenuItem;
      if (commandContext == null || commandContext.Tag == null)
      {
        return;
      }
      // The transaction opens before any padding change, so every per-view assignment and the
      // style default update fall between BeginTransaction and EndTransaction. Draw runs only
      // after the transaction has ended.
      IllustrationDocument.BeginTransaction(this, true);
      int padding = (int) commandContext.Tag;
      selectedAnnotations.ForEach(view =>
                                    {
                                      view.Padding = padding;
                                    });
      
      // Also stores the chosen value in the shared style settings, not only on the selected views.
      TwoDViewStyleSettings.Instance.Padding = padding;
      IllustrationDocument.EndTransaction();
      ModelDocument.Draw();
    }

    protected void SelectedAnnotations(out List<TwoDViewInstance> viewInstance)
    {
      // Keeps only selection entries whose object is a TwoDViewInstance, in selection order; the
      // list is empty when there are none.
      viewInstance = ModelDocument.SelectionSet.Where(pathObject => pathObject.Object is TwoDViewInstance)
        .Select(pathObject => pathObject.Object as TwoDViewInstance).ToList();
    }
  }
}
