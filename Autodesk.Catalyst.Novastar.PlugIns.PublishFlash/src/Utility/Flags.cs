/*
 * Holds the string and integer constants the Flash publisher shares: relative template folder
 * paths, placeholder tokens, player layout values and the names of the published files.
 * CommandPublishFlash uses these file names both to check that templates exist and to list the
 * output files it pre-checks.
 */
using System;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility
{
    #region Flags
    internal class Flags
    {
        //Directory
        public const string TEMPLATE_FOLDER_PATH = "Templates\\Flash";
        public const string TEMPLATE_FOLDER_SWF_PATH = "Templates\\Flash\\Swf";
        public const string TEMPLATE_FOLDER_THEME_PATH = "Templates\\Flash\\Theme";
        /// <summary>
        /// LocaleName is a token, not a folder name; CommandPublishFlash replaces it with the
        /// current UI culture name in the locale paths it builds.
        /// </summary>
        public const string TEMPLATE_FOLDER_HTML_PATH = "Templates\\Flash\\LocaleName\\HTML";
        public const string TEMPLATE_FOLDER_LOCALE_PATH = "Templates\\Flash\\LocaleName";

        //Default Theme and Template
        public const string TEMPLATE_DEFAULT_THEME_PATH = "Templates\\Flash\\Theme\\Dark.xml";
        public const string TEMPLATE_DEFAULT_HTML_PATH = "Templates\\Flash\\LocaleName\\HTML\\Dark Default";

        //Script Tags
        public const string SCRIPT_TAG_XML_STORYBOARDS = "_STORYBOARDS_XML_";
        public const string SCRIPT_TAG_XML_THEME = "_THEME_XML_";
        public const string SCRIPT_TAG_FLASHPLAYER_WIDTH = "_FLASHPLAYER_WIDTH_";
        public const string SCRIPT_TAG_FLASHPLAYER_HEIGHT = "_FLASHPLAYER_HEIGHT_";

        //Html Tags
        public const string FLASHPLAYER_PLACEHOLDER = "<!--FLASH_PLAYER_PLACEHOLDER-->";
        public const string FLASHPLAYER_PLACEHOLDER_REPLACEMENT = "<div id=\"Flash_Content\"/>";
        public const string HTML_HEAD_END_FLAG = "</head>";

        //FlashPlayer Position
        public const int FLASHPLAYER_LEFT_PADDING_VALUE = 14;
        public const int FLASHPLAYER_RIGHT_PADDING_VALUE = 14;
        public const int FLASHPLAYER_HEAD_PADDING_VALUE = 14;
        public const int FLASHPLAYER_BOTTOMCOMPONENT_HEIGHT_VALUE = 235;
        public const int FLASHPLAYER_MIN_WIDTH_VALUE = 400;
        public const int FLASHPLAYER_MIN_HEIGHT_VALUE = 400;

        //Publish Files
        public const string XML_STORYBOARDS_NAME = "Storyboards.xml";
        /// <summary>
        /// index.html is both a required template and the page opened after a successful publish.
        /// </summary>
        public const string HTML_INDEX_NAME = "index.html";
        public const string FLASHPLAYER_NAME = "FlashPlayer.swf";
        public const string SWFOBJECT_NAME = "swfobject.js";
        public const string LOCALE_FILE_NAME = "Locale.xml";
    }
    #endregion
}
