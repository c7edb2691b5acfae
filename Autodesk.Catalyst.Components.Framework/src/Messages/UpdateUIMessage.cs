/*
 * Queued message that refreshes the command UI for a document, and first refreshes the page
 * categories of the active sheet's edit selection when asked to. When an UpdateUIMessage is
 * already queued, CanCoexist merges this request into it instead of keeping both.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Messages {
    public class UpdateUIMessage : Message {
        #region Member variables

        private Document mDocument;
        private bool mNeedUpdatePageCategories;

        #endregion

        #region CTRs

        public UpdateUIMessage(Document document, bool needUpdatePageCategories) {
            mDocument = document;
            mNeedUpdatePageCategories = needUpdatePageCategories;
        }

        #endregion

        #region Overrides of Message

        /// <summary>
        /// The page-category request is ORed into the existing message before returning false, so
        /// the existing message carries both requests; e.g. existing false plus new true leaves the
        /// existing one at true.
        /// </summary>
        public override bool CanCoexist(Message existingMessage) {
            var message = existingMessage as UpdateUIMessage;
            if (message == null) {
                return true;
            }

            message.mNeedUpdatePageCategories |= mNeedUpdatePageCategories;
            return false;
        }

        public override bool Process() {
            if (mNeedUpdatePageCategories && mDocument.ActiveSheet.EditContext != null) {
                mDocument.ActiveSheet.EditContext.UpdateActiveSelectionPageCategories();
            }

            mDocument.Application.CommandManager.UpdateUI();
            return true;
        }

        #endregion
    }
}
