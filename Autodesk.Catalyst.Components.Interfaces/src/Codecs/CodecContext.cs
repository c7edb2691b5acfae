using System.IO;

namespace Autodesk.Catalyst.Components.Interfaces.Codecs
{
    /// <summary>
    /// This context is used to pass into the CodecExporter and the CodecImporter to encode or decode with a CODEC.
    /// The Source and the Target stream is important to read and write. This is used by the extended system to send the streams
    /// between ProteinDataTranslator and a CODEC.
    /// </summary>
    public class CodecContext
    {
        /// <summary>
        /// Both streams start null. Whoever builds the context must attach them before Encode or
        /// Decode runs.
        /// </summary>
        private Stream mSource = null;
        private Stream mTarget = null;
        /// <summary>
        /// Starts at 0, which the SourceBytes rule treats like -1, meaning read all available data.
        /// A value of 512 limits reading to 512 bytes.
        /// </summary>
        private int mSourceBytes = 0;

        #region Properties

        /// <summary>
        /// This is the source stream. A codec reads the data from
        /// this stream if encoding.
        /// </summary>
        public Stream Source
        {
            get
            {
                return mSource;
            }

            set
            {
                mSource = value;
            }
        }

        /// <summary>
        /// This is the amount of data that should be read from the
        /// source stream. -1 means all available data, 0 means nothing
        /// but the same as -1, any other positive number signifies a
        /// limited byte count.
        /// </summary>
        public int SourceBytes
        {
            get
            {
                return mSourceBytes;
            }

            set
            {
                mSourceBytes = value;
            }
        }

        /// <summary>
        /// This is the target stream. The codec will write its output
        /// to this destination.
        /// </summary>
        public Stream Target
        {
            get
            {
                return mTarget;
            }

            set
            {
                mTarget = value;
            }
        }

        #endregion
    }
}
