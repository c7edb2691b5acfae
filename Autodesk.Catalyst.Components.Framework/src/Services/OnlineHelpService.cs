using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Core.Utility.Configuration;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    #region Online Help Service Class

    /// <summary>
    /// This service provides access to the Autodesk Online Help system.
    /// </summary>
    public class OnlineHelpService : Autodesk.Catalyst.Components.Interfaces.Framework.Services.Service
    {
        #region Constructors

        /// <summary>
        /// Constructs an online help service.
        /// </summary>
        /// <param name="application">The application that the service interacts with.</param>
        public OnlineHelpService(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            // The application is stored before the configuration loads, because HelpFile and other
            // path members read it through m_Application.
            m_Application = application;

            // A missing, unreadable or malformed HelpConfig.xml turns online help off, so ShowHelp
            // goes straight to the local files or the information page.
            if (!(LoadHelpConfiguration()))
            { m_UseOnline = false; }
            
        }

        #endregion Constructors

        #region Public Static Members

        /// <summary>
        /// The type of online help service.
        /// </summary>
        public static Guid OnlineHelpServiceType = new Guid("{30BD602A-8B1C-4fd8-AF74-7654C2BFD2FD}");
        /// <summary>
        /// The default configuration filename
        /// </summary>
        public const string CONFIGURATION_FILENAME = "HelpConfig.xml";
        /// <summary>
        /// The default help information file name.
        /// </summary>
        public const string HELP_INFORMATION_FILENAME = "HELP_INFORMATION.htm";

        #endregion Public Static Members

        #region Interop support
        /// <summary>
        /// Win32 import from wininet; the returned flag says whether the machine reports any
        /// connection, not whether the help server answers.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        #endregion

        #region Public Methods - Overrides Service

        /// <summary>
        /// Provides the unique identifier for a service type shared by all services of that type. 
        /// </summary>
        public override Guid UniqueIdentifier
        {
            // This identifier is fixed per service class, while ServiceType below is the shared
            // public type guid.
            get { return new Guid("{CC95EA29-C43B-4727-B36F-6E7F20A9F7D9}"); }
        }

        /// <summary>
        /// Provides the service type.
        /// </summary>
        public override Guid ServiceType
        {
            get { return OnlineHelpServiceType; }
        }

        #endregion Public Methods - Overrides Service

        #region Properties

        /// <summary>
        /// return the help file depending on what is set by the product
        /// </summary>
        public string HelpFile
        {
            get
            {
                // The help namespace is appended under a Help folder next to the application, e.g.
                // "Help\" + "product.chm".
                string helpFileFullName = Path.Combine(
                                Configuration.ApplicationLocation.FullName,
                                "Help\\" + m_Application.HelpNamespace);

                return helpFileFullName;
            }
        }

        /// <summary>
        /// help config file full path
        /// </summary>
        public string HelpConfigFileFullName
        {
            get
            {
                string configFileFullName = Path.Combine(
                    Configuration.ApplicationLocation.FullName,
                    "Help\\" + CONFIGURATION_FILENAME);

                return configFileFullName;
            }
        }

        /// <summary>
        /// The full path of the help information file
        /// </summary>
        public string HelpInformationFileFullName
        {
            get
            {
                string helpInformationFileFullName = Path.Combine(
                    Configuration.ApplicationLocation.FullName,
                    "Help\\" + HELP_INFORMATION_FILENAME);
                return helpInformationFileFullName;
            }
        }

        /// <summary>
        /// The full path of the local help file
        /// </summary>
        public string LocalHelpFullPath
        {
            get
            {
                // The registry path is built from the product name and version, e.g.
                // Software\Autodesk\Name\Version under HKLM.
                string productName = ApplicationInformation.Instance.ProductNameInRegistry;
                string productVersion = ApplicationInformation.Instance.ProductVersionInRegistry;
                string regPath = string.Format(@"Software\Autodesk\{0}\{1}", productName, productVersion);

                string localHelpDir = string.Empty;

                RegistryKey reg = null;
                // OpenSubKey returns null when the key is absent; the property then returns an
                // empty string, and ShowHelp skips the local lookup.
                reg = Registry.LocalMachine.OpenSubKey(regPath);

                if (reg != null)
                {
                    try
                    {
                        object value = reg.GetValue("HelpFileDir");
                        if (value != null)
                        {
                            // A HelpFileDir value that is not a string comes back as null through
                            // the as cast, and callers test for that with IsNullOrEmpty.
                            localHelpDir = value as string;
                        }
                    }
                    catch(Exception)
                    {                       
                    }
                    finally
                    {
                        // The key is closed in finally so that a failing GetValue never leaves the
                        // handle open.
                        reg.Close();
                    }
                }

                return localHelpDir;
            }
        }

        /// <summary>
        /// whether want to use online help or not
        /// </summary>
        public bool UseOnline
        {
            get { return m_UseOnline; }
        }

        /// <summary>
        /// whether want to always use the home page for online help or not
        /// </summary>
        public bool AlwaysHomePage
        {
            get { return m_AlwaysHomePage; }
        }

        /// <summary>
        /// online url
        /// </summary>
        public string OnlineUrl
        {
            get { return m_OnlineURL; }
        }

        /// <summary>
        /// context id: cid
        /// </summary>
        public string ContextID
        {
            get { return m_ContextID; }
        }

        /// <summary>
        /// language: 
        /// </summary>
        public string Language
        {
            get { return m_Language; }
        }

        /// <summary>
        /// Release: 
        /// </summary>
        public string Release
        {
            get { return m_Release; }
        }

        /// <summary>
        /// Product: 
        /// </summary>
        public string Product
        {
            get { return m_Product; }
        }

        /// <summary>
        /// Search URL: 
        /// </summary>
        public string SearchURL
        {
            get { return m_SearchURL; }
        }

        /// <summary>
        /// Search: 
        /// </summary>
        public string Search
        {
            get { return m_Search; }
        }

        /// <summary>
        /// local help ext: 
        /// </summary>
        public string LocalHelpExt
        {
            get { return m_LocalHelpExt; }
        }

        #endregion properties

        /// <summary>
        /// checks whether the machine has an internet connection.
        /// </summary>
        public bool IsNetworkConnected
        {
            get
            {
                int IsAvailable = 0;
                // The connection description flags are discarded; only the boolean result is used.
                return InternetGetConnectedState(out IsAvailable, 0);
            }
        }

        /// <summary>
        /// checks if the online help url is accessable or not.
        /// </summary>
        public bool IsOnlineHelpAccessable
        {
            get
            {
                bool isAvailable = true;

                try
                {
                    // An empty or relative OnlineUrl makes the Uri constructor throw, which counts
                    // as unreachable.
                    System.Uri wikiHelpUri = new System.Uri(OnlineUrl);
                    // Only DNS resolution of the host is tried, so a host that resolves but serves
                    // nothing still counts as reachable.
                    System.Net.Dns.GetHostEntry(wikiHelpUri.Host);                    
                }
                catch (Exception)
                {
                    isAvailable = false;
                }

                return isAvailable;
            }
        }

        /// <summary>
        /// the locate of the client
        /// </summary>
        public string ThreeLettersLocale
        {
            get 
            {
                // A non-empty OverrideLanguage from the configuration wins over the UI culture.
                if (!string.IsNullOrEmpty(m_OverrideLanguage))
                {
                    return m_OverrideLanguage;
                }

                // LCID 3082 is tested on its own so that this culture reports the three-letter
                // name of its parent culture.
                if (LocalizationUtils.CurrentUICulture.LCID == 3082)
                {
                    return LocalizationUtils.CurrentUICulture.Parent.ThreeLetterWindowsLanguageName;
                }
                else
                {
                    return LocalizationUtils.CurrentUICulture.ThreeLetterWindowsLanguageName;
                }
            }
        }

        /// <summary>
        /// helper property to get the release version info. for this product
        /// </summary>
        public string ReleaseVersion
        {
            get
            {
                return m_Application.ApplicationInformation.ProductReleaseVersion;
            }
        }

        /// <summary>
        /// helper property to get the online help app id for this product
        /// </summary>
        public string OnlineHelpAppID
        {
            get
            {
                return m_Application.ApplicationInformation.ProductOnlineHelpAppID;
            }
        }

        /// <summary>
        /// helper property to get the online search app id for this product
        /// </summary>
        public string OnlineSearchAppID
        {
            get
            {
                return m_Application.ApplicationInformation.ProductOnlineSearchAppID;
            }
        }

        /// <summary>
        /// local help homepage:
        /// </summary>
        public string LocalHelpHomePage
        {
            get { return m_LocalHelpHomepage; }
        }



        /// <summary>
        /// shown help, override current HelpService, to display Autodesk specific.
        /// </summary>
        /// <param name="topicID">The help topic to show, or empty for the home page.</param>
        public virtual void ShowHelp(string topicID)
        {
            // The help information page is the last fallback; it is shown when neither online help
            // nor a matching local file is found.
            string helpURL = HelpInformationFileFullName;

            // Online is chosen only if the configuration allows it and the help host resolves; the
            // DNS lookup runs again on every call.
            if (UseOnline && IsOnlineHelpAccessable)
            {               
                helpURL = GenerateHelpURL(topicID);
            }
            else
            {
                // tries to find the offline help doc.

                // first determine if the product itself has install 
                string localHelpFullPath = LocalHelpFullPath;

                if (!string.IsNullOrEmpty(localHelpFullPath))
                {                    
                    DirectoryInfo helpDirectory = new DirectoryInfo(localHelpFullPath);

                    if (helpDirectory != null && helpDirectory.Exists)
                    {
                        string localHelpURL = string.Empty;

                        // generate help url with given topicID
                        if (!string.IsNullOrEmpty(topicID))
                        {
                            // A trailing ".htm" is stripped so the configured extension can be put
                            // on instead, e.g. "topic.htm" with ext "html" becomes
                            // contexthelp\topic.html.
                            if (topicID!=null && topicID.EndsWith(".htm"))
                            {
                                topicID = topicID.Remove(topicID.Length - 4);
                            }
                            localHelpURL = helpDirectory.FullName + @"\contexthelp\" + topicID + "." + LocalHelpExt;
                        }
                        else
                        {
                            // show homepage.
                            localHelpURL = helpDirectory.FullName + @"\" + LocalHelpHomePage;
                        }

                        FileInfo helpFile = new FileInfo(localHelpURL);

                        // When the built local file is missing, helpURL stays on the information
                        // page rather than opening a broken path.
                        if (helpFile.Exists)
                        {
                            helpURL = localHelpURL;
                        }                        
                    }
                }
            }

            try
            {
                // Help.ShowHelp failures are swallowed, so a bad path or URL shows nothing and
                // raises no error.
                Help.ShowHelp(null, helpURL);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Showed searched content, override current HelpService, to display Autodesk specific.
        /// </summary>
        /// <param name="keywords">The keywords to search for.</param>
        public virtual void ShowSearch(string keywords)
        {
            // Search has no local fallback and no reachability check; whatever URL is built is
            // opened, and exceptions reach the caller.
            string helpURL = GenerateSearchURL(keywords);

            // no offline search is available yet.
            Help.ShowHelp(null, helpURL);
        }

        /// <summary>
        /// loads the help configuration
        /// </summary>
        private bool LoadHelpConfiguration()
        {
            bool loaded = false;

            XmlDocument doc = new XmlDocument();

            try
            {
                FileInfo helpConfigFile = new FileInfo(HelpConfigFileFullName);

                if (helpConfigFile.Exists)
                {
                    doc.Load(helpConfigFile.FullName);

                    // use a XmlReader object to hold the xml contents loaded.
                    XmlNodeReader reader = new XmlNodeReader(doc);
                    // The XmlNodeReader is wrapped in an XmlReader so that ReadStartElement and
                    // ReadElementString can walk the elements in sequence.
                    XmlReaderSettings xSettings = new XmlReaderSettings();
                    XmlReader xReader = XmlReader.Create(reader, xSettings);

                    // The root element is entered first; the child elements below must then appear
                    // in exactly this order, or ReadElementString throws and the load fails.
                    xReader.ReadStartElement();

                    // the online flag
                    string useOnline = xReader.ReadElementString("UseOnline");

                    // Only the exact text "1" enables online help; "true" or " 1" turn it off.
                    m_UseOnline = (useOnline.CompareTo("1") == 0);
                    
                    // always homepage flag
                    string alwaysHomePage = xReader.ReadElementString("AlwaysHomePage");
                    m_AlwaysHomePage = (alwaysHomePage.CompareTo("1") == 0);

                    // online url                
                    m_OnlineURL = xReader.ReadElementString("OnlineUrl");


                    // the context option for online help
                    m_ContextID = xReader.ReadElementString("ContextID");
                    // for different language
                    m_Language = xReader.ReadElementString("Language");
                    // for release:
                    m_Release = xReader.ReadElementString("Release");
                    // product:
                    m_Product = xReader.ReadElementString("Product");

                    // LocalHelpExt
                    m_LocalHelpExt = xReader.ReadElementString("LocalHelpExt");


                    // landing page.
                    m_LocalHelpHomepage = xReader.ReadElementString("LocalHelpHomePage");

                    // the url for online search.
                    m_SearchURL = xReader.ReadElementString("SearchUrl");
                    // for search:
                    m_Search = xReader.ReadElementString("Search");

                    // for overriden language:
                    m_OverrideLanguage = xReader.ReadElementString("OverrideLanguage");

                    // Readers are closed only on the success path; a throw before this leaves them
                    // for the garbage collector.
                    xReader.Close();

                    reader.Close();

                    // Set last, so any element missing or out of order before this returns false.
                    loaded = true;
                }                                                           
            }
            catch (Exception)
            {
                loaded = false;
            }

            return loaded;
        }

        /// <summary>
        /// generates help URL
        /// and topicID has to be non-empty.
        /// </summary>
        private string GenerateHelpURL(string topicID)
        {
            // This base address is returned whenever a required configuration field is empty.
            string helpURL = "http://wikihelp.example"; // default

            // Every field used in the context query must be non-empty; any empty one gives the
            // default address.
            if (string.IsNullOrEmpty(OnlineUrl) ||
                    string.IsNullOrEmpty(ContextID) ||
                    string.IsNullOrEmpty(Language) ||
                    string.IsNullOrEmpty(Release) ||
                    string.IsNullOrEmpty(Product)
                )
            {
                // make sure all the fields are ready before constructing the online help url.                
                return helpURL; // shows the default wikihelp base url
            }

            // Checked for null here too because empty topics reach this method for the home page
            // case.
            if (topicID != null && topicID.EndsWith(".htm"))
            {
                topicID = topicID.Remove(topicID.Length - 4);
            }

            // The home page form is path based, e.g. OnlineUrl/appid/ENU/version, and is used for
            // an empty topic or when AlwaysHomePage is set.
            if (AlwaysHomePage || string.IsNullOrEmpty(topicID))
            {
                helpURL = string.Format("{0}/{1}/{2}/{3}",
                              OnlineUrl,
                              OnlineHelpAppID,
                              ThreeLettersLocale,
                              ReleaseVersion
                             );
            }
            else
            {
                // Parameter names come from the configuration, so the query reads like
                // OnlineUrl/?cid=topic&lang=ENU&rel=version&prod=appid. The topic is inserted
                // without URL encoding.
                helpURL = string.Format("{0}/?{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                              OnlineUrl,
                              ContextID,
                              topicID,
                              Language,
                              ThreeLettersLocale,
                              Release,
                              ReleaseVersion,
                              Product,
                              OnlineHelpAppID
                             );
            }

            return helpURL;
        }

        /// <summary>
        /// Generates the seach help URL.
        /// and serachKeywords cannot be empty.
        /// </summary>
        private string GenerateSearchURL(string searchKeywords)
        {
            string helpURL = "http://wikihelp.example"; // default

            // Like the help URL, each search field must be non-empty, otherwise the default base
            // address is opened.
            if (string.IsNullOrEmpty(SearchURL) ||
                    string.IsNullOrEmpty(Search) ||
                    string.IsNullOrEmpty(Language) ||
                    string.IsNullOrEmpty(Release) ||
                    string.IsNullOrEmpty(Product)
                )
            {
                // make sure all the fields are ready before constructing the online search url.                
                return helpURL; // shows the default wikihelp base url
            }


            // Keywords are inserted without URL encoding, so spaces or & in them pass straight
            // into the query.
            helpURL = string.Format("{0}/{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                              SearchURL,
                              Search, searchKeywords,
                              Language, ThreeLettersLocale,
                              Release, ReleaseVersion,
                              Product, OnlineSearchAppID
                             );

            return helpURL;
        }

        /// <summary>
        /// Starts true and is cleared in the constructor when the configuration fails to load.
        /// </summary>
        private bool m_UseOnline = true;  // default value
        private string m_OnlineURL = string.Empty;
        private string m_ContextID = string.Empty;
        private string m_Language = string.Empty;
        private string m_Release = string.Empty;
        private string m_Product = string.Empty;
        private string m_SearchURL = string.Empty;
        private string m_Search = string.Empty;

        private string m_LocalHelpExt = string.Empty;
        private string m_LocalHelpHomepage = string.Empty;
        private bool m_AlwaysHomePage = false;
        private string m_OverrideLanguage = string.Empty;

        private Autodesk.Catalyst.Components.Framework.Objects.Application m_Application;
    }

    #endregion Online Help Service Class
}
