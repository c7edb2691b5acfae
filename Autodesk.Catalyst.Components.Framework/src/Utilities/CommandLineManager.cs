using System;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Maps command-line switches onto properties marked with CommandLineSwitch, and takes the
    /// first loose parameter as a file to open.
    /// </summary>
    public class CommandLineManager
    {
        protected CommandLineParser mParser = null;

        private Boolean m_bProcessingCommandLine = false;
        private Boolean m_bHideSplashScreen = false;
        private Boolean m_bHideEula = false;

        /// <summary>
        /// Only these two flags are reset; HideEULA keeps its earlier value when the command line
        /// is re-parsed.
        /// </summary>
        protected virtual void InitializeData()
        {
            m_bProcessingCommandLine = false;
            m_bHideSplashScreen = false;
        }

        [CommandLineSwitch("NoLogo", "Hide the Splash screen on startup")]
        public Boolean HideSplashScreen
        {
            get { return (m_bHideSplashScreen); }
            set { m_bHideSplashScreen = value; }
        }


        [CommandLineSwitch("NoEULA", "")]
        public Boolean HideEULA
        {
            get { return (m_bHideEula); }
            set { m_bHideEula = value; }
        }

        /// <summary>
        /// Parsing runs in the constructor, so subclass switch properties are filled before any
        /// subclass constructor body runs.
        /// </summary>
        public CommandLineManager(String commandLine)
        {
            mParser = new CommandLineParser(commandLine, this);
            mParser.Parse();
        }

        public CommandLineManager(String[] strArgs)
        {
            mParser = new CommandLineParser();
            mParser.Parse(strArgs, this);
        }

        /// <summary>
        /// Gets the actual CommandLineParser being used to parse the commandline arguments
        /// </summary>
        public CommandLineParser Parser
        {
            get
            {
                 return (mParser);
            }
        }
        public Boolean ProcessingCommandLine
        {
            get { return (m_bProcessingCommandLine); }
            set { m_bProcessingCommandLine = value; }
        }

        public Boolean UserOptions()
        {
            Boolean bOptionsSet = false;

            if (mParser != null)
            {
                CommandLineParser.SwitchInfo[] Params = mParser.Switches;

                if (Params != null)
                {
                    foreach (CommandLineParser.SwitchInfo info in Params)
                    {
                        // True once any switch was given a value on the command line.
                        bOptionsSet = info.InternalValue != null;

                        if (bOptionsSet == true)
                            break;
                    }
                }
            }
            return (bOptionsSet);
        }

        public Boolean UserOptionsAllowed()
        {
            Boolean bOptionsAvailable = false;

            if (mParser != null)
            {
                CommandLineParser.SwitchInfo[] Params = mParser.Switches;

                if (Params != null)
                {
                    // True whenever the parser exposes a switch list, even an empty one.
                    bOptionsAvailable = true;
                }
            }
            return (bOptionsAvailable);
        }

        public Boolean GetFileToOpen(out String strFileToOpen)
        {
            Boolean bValidFile = false;

            strFileToOpen = String.Empty;

            if (mParser != null && mParser.Parameters != null)
            {
                if (mParser.Parameters.Length > 0)
                {
                    // The first parameter is returned even when it is rejected, so callers must
                    // check the result.
                    strFileToOpen = mParser.Parameters[0];
                }

                // Only exactly one loose parameter counts as a file to open.
                if (mParser.Parameters.Length == 1)
                {
                    bValidFile = true;
                }
            }

            return (bValidFile);
        }

        /// <summary>
        /// This function will allow reseting the Command Line arguments. This function is
        /// useful when Catalyst is instantiated as a COM object and the arguments are relayed
        /// at a later time
        /// </summary>
        /// <param name="strCommandLine">The string array of arguements to parse</param>
        /// <returns>True if all changes were applied; false otherwise</returns>
        public Boolean ReInitializeWithNewCommandLine( String[] strCommandLine)
        {
            // Reset all important member variables to default values
            InitializeData();

            // Reset the parser with the new command line
            return (mParser != null && mParser.Parse(strCommandLine, this));
        }
    }
}
