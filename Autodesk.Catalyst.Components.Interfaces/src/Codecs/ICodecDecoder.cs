namespace Autodesk.Catalyst.Components.Interfaces.Codecs
{
    /// <summary>
    /// This interface describes a Decoder for the extension system.
    /// Use the CodecContext to send input and output Streams between the CodecImporter and the CodecDecoder.
    /// </summary>
    public interface ICodecDecoder
    {
        /// <summary>
        /// This function will be called from the CodecImporter before the decoding starts.
        /// </summary>
        void DecoderInitialize();

        /// <summary>
        /// This function must create and return a CodecContext to attach the input and output buffer Stream.
        /// </summary>
        /// 
        CodecContext DecoderBegin();

        /// <summary>
        /// This function takes the CodecContext with the attached input and output buffer Stream and decodes the data from
        /// input to output.
        /// </summary>
        /// <param name="context">CodecContext</param>
        void Decode(CodecContext context);

        /// <summary>
        /// Finishes the decoding. This function is called after Decode and before DecoderDeinitialize.
        /// </summary>
        /// <param name="context"></param>
        void DecoderFinish(CodecContext context);

        /// <summary>
        /// Clean-up and destroy all allocated memory.
        /// </summary>
        void DecoderDeinitialize();
    }
}
