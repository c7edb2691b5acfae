namespace Autodesk.Catalyst.UI.Common.Commands.File
{
  using System;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Framework;
  using Autodesk.Catalyst.Components.Interfaces.Names;

  /// <summary>
  /// Represents a command used to save the document
  /// </summary>
  class CommandFileSave : Command
  {
    //
    // constructor
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandFileSave"/> class using the specified application. 
    /// </summary>
    /// <param name="application">The application.</param>
    public CommandFileSave(Autodesk.Catalyst.Components.Framework.Objects.Application application)
      : base(application)
    {
    }
    #endregion

    //
    // properties
    #region UniqueIdentifier

    /// <summary>
    /// Gets string that uniquely identifies the command.
    /// </summary>
    /// <value>
    /// The identifier for the command.
    /// </value>
    public override string UniqueIdentifier
    {
      get
      {
        return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileSave;
      }
    }
    #endregion
    #region Repeatable

    /// <summary>
    /// Gets a value indicating whether the command is repeatable.
    /// </summary>
    /// <value>
    /// If <c>true</c>, the command is repeatable.
    /// </value>
    public override bool Repeatable
    {
      get
      {
        // Repeatable, so the command can be invoked again after running.
        return true;
      }
    }
    #endregion

    //
    // methods
    #region OnExecute

    /// <summary>
    /// Called by the <see cref="Command" /> when it is expected to perform its action. This is called by the base <see cref="Command" /> inside <see cref="Execute" /> if the command can be executed.
    /// </summary>
    protected override void OnExecute()
    {
      // check that there is a valid active doc
      // check if the active doc can be saved directly
      // is so...
      //   get the default savetranslator
      //   check that the translator is active
      //   save the document
      // if not
      //   execute the command that saves as
      Document activeDoc = this.Application.ActiveDocument;


      if (null != activeDoc)
      {
        // If CanSave is false or no save translator is returned, the command falls through to Save
        // As.
        bool useFileSave = activeDoc.Storage.CanSave;

        if (useFileSave)
        {
          TranslatorSaveOptions options = null;

          // get save translator
          ITranslatorSave translatorForSave = activeDoc.Storage.GetTranslatorForSave(out options);

          // A missing translator is handled like CanSave being false, not as an error.
          if (null == translatorForSave)
          {
            useFileSave = false;
          }
          else
          {
            translatorForSave.Save(options);
          }
        }

        if (!useFileSave)
        {
          // Save As is looked up by identifier at run time. If it is not registered, nothing
          // happens and no message is shown.
          Command saveAsCommand = this.Application.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileSaveAs];

          if (null != saveAsCommand)
          {
            saveAsCommand.Execute();
          }
        }
      }
    }
    #endregion
    #region Enabled

    /// <summary>
    /// Gets a value indicating whether the command is enabled for input.
    /// </summary>
    /// <value>Return <see cref="T:System.Boolean"/> value indicating whether the command is enabled for input</value>
    public override bool Enabled
    {
      get
      {
        // Enabled whenever a document is open, even if it cannot be saved directly, because Save
        // As is the fallback.
        return null != this.Application.ActiveDocument;
      }
    }
    #endregion
  }
}
