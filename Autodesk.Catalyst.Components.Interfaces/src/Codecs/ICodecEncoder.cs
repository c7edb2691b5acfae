using System.IO;

namespace Autodesk.Catalyst.Components.Interfaces.Codecs
{
    /// <summary>
    /// This interface describes an Encoder for the extension system.
    /// Use the CodecContext to send input and output Streams between the CodecExporter and the CodecEncoder.
    /// </summary>
	public interface ICodecEncoder
    {
        /// <summary>
        /// This function will be called from the CodecExporter before the encoding starts.
        /// </summary>
        void EncoderInitialize();

        /// <summary>
        /// This function must create and return a CodecContext to attach the input and output buffer Stream.
        /// </summary>
        /// <returns>CodecContext</returns>
        CodecContext EncoderBegin();

        /// <summary>
        /// This function takes the CodecContext with the attached input and output buffer Stream and encodes the data from
        /// input to output.
        /// </summary>
        /// <param name="context">CodecContext</param>
        void Encode(CodecContext context);

        /// <summary>
        /// Finishes the encoding. This function is called after Encode and before EncoderDeinitialize.
        /// </summary>
        /// <param name="context"></param>
        void EncoderFinish(CodecContext context);

        /// <summary>
        /// Clean-up and destroy all allocated memory.
        /// </summary>
        void EncoderDeinitialize();
    }
}
