namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Framework.Events;
  using Autodesk.Catalyst.Components.Interfaces.Names;

  /// <summary>
  /// Select command. It also starts automatically each time the document events raise the
  /// start-default-command event.
  /// </summary>
  class CommandSelect : Command
  {
    /// <summary>
    /// Command constructor
    /// </summary>
    /// <param name="application"></param>
    public CommandSelect(Application application) : base(application)
    {
      Autodesk.Catalyst.Components.Framework.Events.DocumentEvents evt = (Autodesk.Catalyst.Components.Framework.Events.DocumentEvents)Application.EventManager.DocumentEvents;
      // This subscription lasts as long as the command object and is never removed here.
      evt.OnDocumentEventStartDefaultCommand += new Autodesk.Catalyst.Components.Framework.Events.DocumentEventContextHandler(DocumentEvents_OnDocumentEventStartDefaultCommand);
    }

    /// <summary>
    /// The unique command identifier. Methods of this type are recognized by this identifier.
    /// </summary>
    public override string UniqueIdentifier
    {
      get { return Names.Commands.CommandSelect; }
    }

    /// <summary>
    /// Begins the command execution by creating an interactor and starting command interaction.
    /// </summary>
    protected override void OnExecute()
    {
      // Uses the active document. Enabled reports false when there is none.
      CommandSelectInteractor interactor = new CommandSelectInteractor(Application, Application.ActiveDocument, this);
      interactor.Begin();
    }

    /// <summary>
    /// The command is enabled when there is an active document.
    /// </summary>
    public override bool Enabled
    {
      get { return null != Application.ActiveDocument; }
    }

    /// <summary>
    /// Starts a selection interactor when the default command is started.
    /// </summary>
    /// <param name="context"></param>
    void DocumentEvents_OnDocumentEventStartDefaultCommand(DocumentEventContext context)
    {
      // Uses the event's document, which need not be the active one. A new interactor is created
      // for every event.
      CommandSelectInteractor interactor = new CommandSelectInteractor(Application, context.Document, this);
      interactor.Begin();
    }
  }
}
