/*
 * Event data that carries the Snapshot whose thumbnail was updated; the property is settable and
 * stays null until a sender assigns it.
 */
using System;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages
{
    public class ThumbnailUpdatedEventArgs : EventArgs
    {
        private Snapshot mSnapshot = null;
        public ThumbnailUpdatedEventArgs()
        {
        }

        public Snapshot Snapshot
        {
            get
            {
                return mSnapshot;
            }
            set
            {
                mSnapshot = value;
            }
        }
    }
}
