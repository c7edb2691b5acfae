/*
 * Builds and hands out file system paths for the Flash publish templates, themes and locale
 * folder, all rooted at the global settings folder, plus a "major.minor" version string. The
 * static constructor reads the settings root and version once and sets every path field to
 * string.Empty. Each path getter then builds its path from that root the first time it is read,
 * caches it, and returns the cached value after that.
 */
using System;
using System.IO;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Core.Utility.Configuration;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Video;
using Autodesk.Catalyst.Novastar.Components.Documents;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility
{
    /// <summary>
    /// Has utility functions for the publish flash plug-in.
    /// </summary>
    internal class FlashUtility
    {
        /// <summary>
        /// Root folder that every template path below is combined with. It is set only in the
        /// static constructor.
        /// </summary>
        private static string mGlobalSettingPath;
        private static string mVersion;
        /// <summary>
        /// In these cache fields, string.Empty means "not built yet". The static constructor sets
        /// them that way, which turns on lazy building in each getter.
        /// </summary>
        private static string mTemplateFolderPath;
        private static string mTemplateFolderSwfPath;
        private static string mTemplateFolderHtmlPath;
        private static string mTemplateFolderThemePath;
        private static string mDefaultThemePath;
        private static string mDefaultWebTemplatePath;
        private static string mLocaleFilePath;
        /// <summary>
        /// The private constructor blocks instances, since every member is static.
        /// </summary>
        private FlashUtility()
        {

        }

        /// <summary>
        /// Gets the global settings path.
        /// </summary>
        public static string GlobalSettingPath
        {
            get
            {
                return mGlobalSettingPath;
            }
        }

        public static string Version
        {
            get
            {
                return mVersion;
            }
        }
        public static string TemplateFolderPath
        {
            get
            {
                // On the first read the path is built and stored, so later reads skip
                // Path.Combine.
                if (mTemplateFolderPath == string.Empty)
                {
                    // For example, a root of C:\Settings gives C:\Settings\Templates\Flash.
                    mTemplateFolderPath = Path.Combine(mGlobalSettingPath, @"Templates\Flash");
                }
                return mTemplateFolderPath;
            }
        }

        public static string TemplateFolderSwfPath
        {
            get
            {
                if (mTemplateFolderSwfPath == string.Empty)
                {
                    mTemplateFolderSwfPath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\Swf");
                }
                return mTemplateFolderSwfPath;
            }
        }

        public static string TemplateFolderHtmlPath
        {
            get
            {
                if (mTemplateFolderHtmlPath == string.Empty)
                {
                    // "LocaleName" stays a literal folder segment here. This getter does no locale
                    // substitution.
                    mTemplateFolderHtmlPath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\LocaleName\HTML");
                }
                return mTemplateFolderHtmlPath;
            }
        }

        public static string TemplateFolderThemePath
        {
            get
            {
                if (mTemplateFolderThemePath == string.Empty)
                {
                    mTemplateFolderThemePath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\Theme");
                }
                return mTemplateFolderThemePath;
            }
        }

        public static string DefaultThemePath
        {
            get
            {
                if (mDefaultThemePath == string.Empty)
                {
                    // Points at the Dark.xml file inside the theme folder, built straight from the
                    // root rather than from TemplateFolderThemePath.
                    mDefaultThemePath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\Theme\Dark.xml");
                }
                return mDefaultThemePath;
            }
        }

        public static string DefaultWebTemplatePath
        {
            get
            {
                if (mDefaultWebTemplatePath == string.Empty)
                {
                    // The "Dark Default" folder under the HTML template path, also built straight
                    // from the root.
                    mDefaultWebTemplatePath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\LocaleName\HTML\Dark Default");
                }
                return mDefaultWebTemplatePath;
            }
        }

        public static string LocaleFolderPath
        {
            get
            {
                // Uses the mLocaleFilePath field but yields the LocaleName folder under the Flash
                // templates.
                if (mLocaleFilePath == string.Empty)
                {
                    mLocaleFilePath = Path.Combine(mGlobalSettingPath, @"Templates\Flash\LocaleName");
                }
                return mLocaleFilePath;
            }
        }

        /// <summary>
        /// Runs once before any static member is used, so mGlobalSettingPath is set before any
        /// getter combines it.
        /// </summary>
        static FlashUtility()
        {
            mGlobalSettingPath = GlobalSettingsLocation.FullName;
            // Only major and minor are joined. For example, major 3 and minor 1 give "3.1".
            mVersion = ApplicationInformation.Instance.MajorVersion.ToString() + "." + ApplicationInformation.Instance.MinorVersion.ToString();
            mTemplateFolderPath = string.Empty;
            mTemplateFolderSwfPath = string.Empty;
            mTemplateFolderHtmlPath = string.Empty;
            mTemplateFolderThemePath = string.Empty; 
            mDefaultThemePath = string.Empty; 
            mDefaultWebTemplatePath = string.Empty; 
            mLocaleFilePath = string.Empty;
        } 
    }
}
