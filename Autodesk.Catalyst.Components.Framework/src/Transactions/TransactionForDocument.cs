/*
 * Transaction that snapshots a whole document by passing it as both the owning document and the
 * serialized object. TransactedDocument returns it typed as object.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForDocument : TransactionForObject
    {
        #region Constructor

        public TransactionForDocument(TransactionManager txnManager, Document document)
            : base(txnManager, document, document)
        {
        }

        #endregion

        #region Properties

        public object TransactedDocument
        {
            get { return (TransactedObject as Document); }
        }

        #endregion
    }
}
