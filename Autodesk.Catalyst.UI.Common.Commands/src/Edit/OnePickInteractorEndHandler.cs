namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
  using Autodesk.Catalyst.Components.Framework.Events;

  /// <summary>
  /// Signature for OnePickInteractor End events.
  /// </summary>
  internal delegate void OnePickInteractorEndHandler();

  /// <summary>
  /// Signature for OnePickInteractor SelectBeginEvent and SelectEndEvent events.
  /// </summary>
  /// <param name="interactor">Interactor associated with the event.</param>
  /// <param name="context">Event context.</param>
  internal delegate void OnePickInteractorSelectionHandler(OnePickInteractor interactor, SelectionEventContext context);
}
