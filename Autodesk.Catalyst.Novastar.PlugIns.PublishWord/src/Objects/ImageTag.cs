using System.Text.RegularExpressions;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    /// <summary>
    /// An image placeholder of a template: the tag text of its content control, the pixel size and
    /// DPI to draw at, and whether the publish area gives the size.
    /// </summary>
    public class ImageTag
    {
        private readonly string mText;
        private readonly int mWidth;
        private readonly int mHeight;
        private readonly int mDPI;
        private readonly bool mUsePublishArea;

        public ImageTag(string text, int width, int height, int dpi, bool usePublishArea)
        {
            mText = text;
            mWidth = width;
            mHeight = height;
            mDPI = dpi;
            mUsePublishArea = usePublishArea;
        }

        public string Text { get { return mText; } }

        public int Width { get { return mWidth; } }

        public int Height { get { return mHeight; } }

        public int DPI { get { return mDPI; } }

        public bool UsePublishArea { get { return mUsePublishArea; } }

        /// <summary>
        /// The size of a matched image tag: "[width x height]" at 72 DPI, or "[Publish Area]" with
        /// the active sheet's publish area size and PPI.
        /// </summary>
        protected static void ReadSize(Match match, out int width, out int height, out int dpi, out bool usePublishArea)
        {
            usePublishArea = match.Groups["PublishArea"].Success && Regex.IsMatch(match.Groups["PublishArea"].Value, Statics.PublishAreaPattern);
            if (usePublishArea)
            {
                PublishArea publishArea = (Application.ApplicationInstance.ActiveDocument.ActiveSheet as IllustrationSheet).PublishArea;
                width = publishArea.Size.Width;
                height = publishArea.Size.Height;
                dpi = publishArea.PPI;
                return;
            }
            int.TryParse(match.Groups["width"].Value, out width);
            int.TryParse(match.Groups["height"].Value, out height);
            dpi = Statics.PPI;
        }

        /// <summary>
        /// The snapshot image tag of the text; null, with an invalid tag outcome, when it is not well formed.
        /// </summary>
        public static ImageTag Read(string text)
        {
            Match match = Regex.Match(text, Statics.SnapshotImagePattern);
            if (!match.Success)
            {
                OutcomeManager.Instance.AddOutcome(new TemplateTagInvalidOutcome(text));
                return null;
            }
            int width, height, dpi;
            bool usePublishArea;
            ReadSize(match, out width, out height, out dpi, out usePublishArea);
            return new ImageTag(text, width, height, dpi, usePublishArea);
        }
    }

    /// <summary>
    /// A transition image placeholder: an image tag with the time, from 0 to 1, within the
    /// transition at which it is drawn.
    /// </summary>
    public class TransitionImageTag : ImageTag
    {
        private readonly double mTime;

        public TransitionImageTag(string text, int width, int height, double time, int dpi, bool usePublishArea)
            : base(text, width, height, dpi, usePublishArea)
        {
            mTime = time;
        }

        public double Time { get { return mTime; } }

        /// <summary>
        /// The transition image tag of the text, its time read in the template's language; null,
        /// with an invalid tag outcome, when it is not well formed or the time is outside 0 to 1.
        /// </summary>
        public static TransitionImageTag Read(string text, System.Globalization.CultureInfo currentLanguage)
        {
            Match match = Regex.Match(text, Statics.TransitionImagePattern);
            double time = 0;
            if (match.Success)
            {
                double.TryParse(match.Groups["time"].Value, System.Globalization.NumberStyles.Number, currentLanguage.NumberFormat, out time);
            }
            if (!match.Success || time < 0 || 1 < time)
            {
                OutcomeManager.Instance.AddOutcome(new TemplateTagInvalidOutcome(text));
                return null;
            }
            int width, height, dpi;
            bool usePublishArea;
            ReadSize(match, out width, out height, out dpi, out usePublishArea);
            return new TransitionImageTag(text, width, height, time, dpi, usePublishArea);
        }
    }
}
