using System;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Video.Objects
{
    /// <summary>
    /// Base of the video encoders: a file is written by one Start, an Encode per frame and one
    /// Finish. An encoder that does not take a step answers false.
    /// </summary>
    public abstract class Encoder : IDisposable
    {
        public virtual bool Start(EncoderHeader header)
        {
            return false;
        }

        public virtual bool Encode(EncoderFrame frame)
        {
            return false;
        }

        public virtual bool Finish(EncoderFooter footer)
        {
            return false;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// What Start needs to open a video file: its name, frame rate and frame size.
    /// </summary>
    public class EncoderHeader
    {
        public float FramesPerSecond { get; set; }

        public Size Size { get; set; }

        public string Filename { get; set; }
    }

    /// <summary>
    /// One frame to encode; the encoder scales it to the header's size.
    /// </summary>
    public class EncoderFrame
    {
        public Bitmap Bitmap { get; set; }
    }

    public class EncoderFooter
    {
    }
}
