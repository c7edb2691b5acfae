namespace Autodesk.Catalyst.UI.Common.Commands.File
{
  using System.Windows.Forms;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Framework;
  using Autodesk.Catalyst.Components.Interfaces.Names;
  using Autodesk.Catalyst.Components.Model.Objects;
  using Autodesk.Catalyst.UI.Common.Properties;
  using Autodesk.Catalyst.UI.Controls.Dialog;

  /// <summary>
  ///   Represents the file import command
  /// </summary>
  public class CommandFileImport : Command
  {
    #region Fields

    /// <summary>
    /// A new dialog is created on each execution. This field holds the most recent one.
    /// </summary>
    ImportDialog mDialog;

    #endregion

    //
    // constructor
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandFileImport" /> class using the specified application.
    /// </summary>
    /// <param name="application">Parent application</param>
    public CommandFileImport(Autodesk.Catalyst.Components.Framework.Objects.Application application)
      : base(application)
    {
    }
    #endregion

    //
    // properties
    #region UniqueIdentifier

    /// <summary>
    ///   Gets string that uniquely identifies the command.
    /// </summary>
    /// <value>
    ///   The identifier for the command.
    /// </value>
    public override string UniqueIdentifier
    {
      get
      {
        return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileImport;
      }
    }
    #endregion
    #region Enabled

    /// <summary>
    ///   Gets a value indicating whether the command is enabled for input.
    /// </summary>
    /// <returns>
    ///   Return <see cref="T:System.Boolean" /> value indicating whether the command is enabled for input
    /// </returns>
    public override bool Enabled
    {
      get
      {
        return null != this.Application.ActiveDocument;
      }
    }
    #endregion
    #region Repeatable

    /// <summary>
    ///   Gets a value indicating whether the command is repeatable.
    /// </summary>
    /// <value>
    ///   If <c>true</c>, the command is repeatable.
    /// </value>
    public override bool Repeatable
    {
      get
      {
        return true;
      }
    }
    #endregion

    //
    // methods
    #region OnExecute

    /// <summary>
    ///   Called by the <see cref="Command" /> when it is expected to perform its action. This is called by the base <see cref="Command" /> inside <see cref="Execute" /> if the command can be executed.
    /// </summary>
    protected override void OnExecute()
    {
      // Create the import dialog here
      this.mDialog = new ImportDialog(this.Application);
      // DWF is preselected as the translator in the dialog.
      this.mDialog.DefaultTranslator = Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWF.UniqueIdentifier;
      // Bring up the dialog

      if (DialogResult.OK == this.mDialog.ShowDialog())
      {
        // Retrieve the translator
        this.Application.StatusBarText = string.Format(Resources.ImportFile, this.mDialog.TranslatorOptions.FileName);

        // Import runs on the calling thread between the two status updates. If it throws, the
        // import message stays in the status bar and the camera is not fitted.
        this.mDialog.Translator.Import(this.mDialog.TranslatorOptions);

        this.Application.StatusBarText = Resources.Ready;

        // The cast yields null for documents that are not model documents, and their view is left
        // unchanged.
        ModelDocument doc = this.Application.ActiveDocument as ModelDocument;

        if (null != doc)
        {
          // The sheet's default camera is fitted, not its active camera. Fit sits between
          // BeginTransition and EndTransition so the view change forms one transition.
          Camera camera = doc.ActiveModelSheet.DefaultCamera;

          if (null != camera)
          {
            // begin the camera transition        
            camera.BeginTransition();

            // reset the camera view
            camera.Fit();

            // end camera transition    
            camera.EndTransition();
          }
        }
      }
    }
    #endregion
  }
}
