/*
 * Produces the two text files of a web site publish from the helper's options and storyboard
 * entries. XmlGenerator writes a fresh storyboard list holding the video size and one element per
 * entry, naming each entry's video and preview file by its number. HtmlGenerator rewrites an
 * existing page in place: it swaps a placeholder, inserts the player script before the head end
 * marker, then fills the script's tokens with the list and theme paths and the player size. Both
 * read the same FlashPublishOptions, so the size in the list and the player size in the page come
 * from one width and height.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects
{
    /// <summary>
    /// Writes Storyboards.xml, the list the player reads: for each published storyboard its number,
    /// name, description, length, video and preview image, and the video's size.
    /// </summary>
    public class XmlGenerator
    {
        private readonly FlashPublishHelper mHelper;

        public XmlGenerator(FlashPublishHelper helper)
        {
            mHelper = helper;
        }

        public void Generate(string fileName)
        {
            XmlDocument document = new XmlDocument();
            XmlElement storyboards = document.CreateElement("Storyboards");
            storyboards.SetAttribute("width", mHelper.FlashPublishOptions.VideoWidth.ToString(CultureInfo.InvariantCulture));
            storyboards.SetAttribute("height", mHelper.FlashPublishOptions.VideoHeight.ToString(CultureInfo.InvariantCulture));
            document.AppendChild(storyboards);

            foreach (StoryboardSequenceEntry entry in mHelper.StoryboardSequenceEntries)
            {
                XmlElement storyboard = document.CreateElement("Storyboard");
                storyboard.SetAttribute("number", entry.Number);
                storyboard.SetAttribute("name", entry.Storyboard.Name);
                // The invariant culture writes 2.5 seconds as "2.5", never "2,5" under a culture
                // with a decimal comma, so the value parses the same everywhere.
                storyboard.SetAttribute("duration", entry.Storyboard.Duration.ToString(CultureInfo.InvariantCulture));
                // The video and preview names come from the entry's number alone, so the files
                // published beside this list must use the same number-based names.
                storyboard.SetAttribute("video", entry.Number + ".f4v");
                storyboard.SetAttribute("preview", entry.Number + ".png");
                // The description goes in as element text, which XmlDocument escapes when it
                // saves.
                storyboard.AppendChild(document.CreateElement("Description")).InnerText = entry.Storyboard.Description;
                storyboards.AppendChild(storyboard);
            }
            document.Save(fileName);
        }
    }

    /// <summary>
    /// Fills the web template's index.html, already in the site folder, with the player: its
    /// storyboard list, theme and size, sized to hold the video with the player's margins.
    /// </summary>
    public class HtmlGenerator
    {
        private readonly FlashPublishHelper mHelper;
        private readonly string mStoryboardsXml;
        private readonly string mThemeXml;

        public HtmlGenerator(FlashPublishHelper helper, string storyboardsXml, string themeXml)
        {
            mHelper = helper;
            mStoryboardsXml = storyboardsXml;
            mThemeXml = themeXml;
        }

        public int PlayerWidth
        {
            // The player is the video plus its left and right paddings, but never narrower than
            // the minimum width.
            get { return Math.Max(Flags.FLASHPLAYER_MIN_WIDTH_VALUE, mHelper.FlashPublishOptions.VideoWidth + Flags.FLASHPLAYER_LEFT_PADDING_VALUE + Flags.FLASHPLAYER_RIGHT_PADDING_VALUE); }
        }

        public int PlayerHeight
        {
            // The height adds the top padding and the bottom component's height to the video's
            // height, with its own minimum.
            get { return Math.Max(Flags.FLASHPLAYER_MIN_HEIGHT_VALUE, mHelper.FlashPublishOptions.VideoHeight + Flags.FLASHPLAYER_HEAD_PADDING_VALUE + Flags.FLASHPLAYER_BOTTOMCOMPONENT_HEIGHT_VALUE); }
        }

        public void Generate(string fileName)
        {
            // The page is read from and written back to the same path, so Generate edits the copy
            // already in the site folder.
            string html = File.ReadAllText(fileName);
            html = html.Replace(Flags.FLASHPLAYER_PLACEHOLDER, Flags.FLASHPLAYER_PLACEHOLDER_REPLACEMENT);

            string script = "<script type=\"text/javascript\" src=\"" + Flags.SWFOBJECT_NAME + "\"></script>\n" +
                "<script type=\"text/javascript\">\n" +
                "swfobject.embedSWF(\"" + Flags.FLASHPLAYER_NAME + "\", \"Flash_Content\", \"" + Flags.SCRIPT_TAG_FLASHPLAYER_WIDTH + "\", \"" + Flags.SCRIPT_TAG_FLASHPLAYER_HEIGHT + "\", \"10.0.0\", false, " +
                "{ storyboards: \"" + Flags.SCRIPT_TAG_XML_STORYBOARDS + "\", theme: \"" + Flags.SCRIPT_TAG_XML_THEME + "\" });\n" +
                "</script>\n";
            // The script goes before every occurrence of the head end marker and still carries the
            // token strings, which the next step fills.
            html = html.Replace(Flags.HTML_HEAD_END_FLAG, script + Flags.HTML_HEAD_END_FLAG);

            // These replacements must come after the script is inserted, because the tokens appear
            // in that script; every occurrence of each token is replaced.
            html = html.Replace(Flags.SCRIPT_TAG_XML_STORYBOARDS, mStoryboardsXml)
                .Replace(Flags.SCRIPT_TAG_XML_THEME, mThemeXml)
                .Replace(Flags.SCRIPT_TAG_FLASHPLAYER_WIDTH, PlayerWidth.ToString(CultureInfo.InvariantCulture))
                .Replace(Flags.SCRIPT_TAG_FLASHPLAYER_HEIGHT, PlayerHeight.ToString(CultureInfo.InvariantCulture));
            File.WriteAllText(fileName, html);
        }
    }
}
