/*
 * Defines a command whose execution does nothing and which exposes an identifier derived by
 * reflection, a short description, an icon, and casts of the model document and active sheet to
 * their illustration types. UniqueIdentifier returns the static ID, so the instance identifier and
 * the static identifier always match.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
  public class CommandForTest2D : CommandForModel
  {
    private InsertDialog _insertDialog;

    public CommandForTest2D(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
    {
    }

    /// <summary>
    /// Gets a unique identifier for this command.
    /// </summary>
    public override string UniqueIdentifier
    {
      get { return ID; }
    }

    /// <summary>
    /// Gets the static (i.e. non-instance) unique identifier for this command.
    /// </summary>
    public static string ID
    {
      get
      {
        // Inside this getter the current method is get_ID, whose declaring type is this class. ID
        // therefore yields
        // Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands.CommandForTest2D.
        MethodBase methodBase = MethodBase.GetCurrentMethod();
        Debug.Assert(methodBase != null, "methodBase != null");
        return methodBase.DeclaringType.FullName;
      }
    }

    /// <summary>
    /// Gets a short description of this command.
    /// </summary>
    public static string StaticDescription
    {
      get { return "Test"; }
    }

    /// <summary>
    /// Gets an image that represents this command.
    /// </summary>
    public static System.Drawing.Icon TestImage
    {
      get { return Properties.Resources.Test; }
    }

    public InsertDialog InsertDialog
    {
      get
      {
        if (_insertDialog == null)
        {
          _insertDialog = null;

          var acceptableSourceTypes = new Set<string>();
          acceptableSourceTypes.Add(Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier);
        }

        return _insertDialog;
      }
    }

    /// <summary>
    /// Null when the model document is of another document type.
    /// </summary>
    protected IllustrationDocument IllustrationDocument
    {
      get { return ModelDocument as IllustrationDocument; }
    }

    /// <summary>
    /// Null when the active sheet is not an illustration sheet.
    /// </summary>
    protected IllustrationSheet IllustrationSheet
    {
      get { return ModelDocument.ActiveSheet as IllustrationSheet; }
    }


    protected override void OnExecute()
    {
    }
  }
}
