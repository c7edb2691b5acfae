namespace Autodesk.Catalyst.Novastar.UI.Annotations.Messages
{
    using Autodesk.Catalyst.Components.Framework.Messages;
    using Autodesk.Catalyst.Components.Framework.Objects;

    /// <summary>Provides a message that when processed will end the given Interactor if it is active.
    /// </summary>
    public class EndInteractorMessage : Message
    {
        private Application mApplication;
        private Interactor mInteractor;

        /// <summary>Default constructor.</summary>
        /// <param name="interactor">Interactor to be ended.</param>
        public EndInteractorMessage(Interactor interactor)
        {
            mInteractor = interactor;
            // The application is stored when the message is created, taken from the interactor.
            mApplication = interactor.Application;
        }

        public override bool CanCoexist(Message existingMessage)
        {
            // Always true, so this message is queued alongside any existing message, including
            // another end request.
            return true;
        }

        /// <summary>Called to process the message.</summary>
        /// <remarks>The framework will call this function when this message has been removed
        /// from the queue.</remarks>
        public override bool Process()
        {
            // The interactor may already have ended before the message is processed; it is then
            // left alone and false is returned.
            if (mInteractor.IsInteracting)
            {
                mInteractor.End();
                return true;
            }
            return false;
        }
    }
}
