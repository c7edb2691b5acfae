/*
 * Reads the tags of a WordprocessingML template's content controls into typed sections.
 * TemplateTags yields the tag text of every nested content control, and each section's ReadTags
 * keeps the tags that its prefix marks as its own. The snapshot section keeps one image tag and a
 * list of transition image tags, the transition section keeps only transition image tags, and the
 * storyboard section reads none.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    /// <summary>
    /// The tag texts of the content controls within a template's content control.
    /// </summary>
    static class TemplateTags
    {
        public static IEnumerable<string> Of(XmlNode contentControl)
        {
            // The w prefix must be bound to the WordprocessingML namespace before the XPath query,
            // or the query cannot name w:sdt.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(contentControl.OwnerDocument.NameTable);
            nsmgr.AddNamespace("w", Statics.WPMLNamespaceURL);
            // .//w:sdt matches content controls at any depth inside this one, in document order.
            // The results are yielded lazily as the caller iterates.
            foreach (XmlNode node in contentControl.SelectNodes(".//w:sdt", nsmgr))
            {
                // A control without tag text yields an empty string, so callers never see null.
                yield return new TextTag(node).Text ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// The storyboard section of a template: its texts only.
    /// </summary>
    public class StoryboardTemplate : Template
    {
        public StoryboardTemplate(XmlNode contentControl)
            : base(contentControl)
        {
        }

        public override void ReadTags(CultureInfo currentLanguage)
        {
        }
    }

    /// <summary>
    /// The snapshot section of a template: the snapshot's image and the transition images shown
    /// in it.
    /// </summary>
    public class SnapshotTemplate : Template
    {
        private ImageTag mImageTag;
        private List<TransitionImageTag> mTransitionImageTags = new List<TransitionImageTag>();

        public SnapshotTemplate(XmlNode contentControl)
            : base(contentControl)
        {
        }

        public ImageTag ImageTag { get { return mImageTag; } }

        public List<TransitionImageTag> TransitionImageTags { get { return mTransitionImageTags; } }

        public override void ReadTags(CultureInfo currentLanguage)
        {
            foreach (string tag in TemplateTags.Of(ContentControl))
            {
                // Each snapshot image tag replaces the one before, so the last such tag in the
                // control wins. Tags with neither prefix are ignored.
                if (tag.StartsWith(Statics.SnapshotImageTagPrefix))
                {
                    mImageTag = ImageTag.Read(tag);
                }
                else if (tag.StartsWith(Statics.TransitionImageTagPrefix))
                {
                    TransitionImageTag imageTag = TransitionImageTag.Read(tag, currentLanguage);
                    // Tags for which TransitionImageTag.Read returns null are dropped. ReadTags
                    // only appends, so a second call adds the same tags again.
                    if (imageTag != null)
                    {
                        mTransitionImageTags.Add(imageTag);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The transition section of a template: the images drawn along the transition.
    /// </summary>
    public class TransitionTemplate : Template
    {
        private List<TransitionImageTag> mImageTags = new List<TransitionImageTag>();

        public TransitionTemplate(XmlNode contentControl)
            : base(contentControl)
        {
        }

        public List<TransitionImageTag> ImageTags { get { return mImageTags; } }

        public override void ReadTags(CultureInfo currentLanguage)
        {
            foreach (string tag in TemplateTags.Of(ContentControl))
            {
                if (tag.StartsWith(Statics.TransitionImageTagPrefix))
                {
                    TransitionImageTag imageTag = TransitionImageTag.Read(tag, currentLanguage);
                    if (imageTag != null)
                    {
                        mImageTags.Add(imageTag);
                    }
                }
            }
        }
    }
}
