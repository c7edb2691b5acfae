namespace Autodesk.Catalyst.Components.Interfaces.Codecs
{
    /// <summary>
    /// This interface describes a CODEC for the extension system.
    /// An instance of a CODEC must return a instance of the CodecDecoder for the CodecImporter
    /// and a instance of the CodecEncoder for the CodecExporter.
    /// </summary>
    public interface ICodec
    {
        /// <summary>
        /// This decoder implementation will be used by the CodecImporter.
        /// </summary>
        ICodecDecoder Decoder
        {
            // Decoder calls run in this order: Initialize, Begin, Decode, Finish, Deinitialize.
            get;
        }

        /// <summary>
        /// This encoder implementation will be used by the CodecExporter.
        /// </summary>
        ICodecEncoder Encoder
        {
            // Encoder calls follow the same sequence.
            get;
        }
    }
}
