using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Controls.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.UI.Controls.Utility;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// This is base class for Openning/Importing.
    /// </summary>
    public abstract class FileDialog
    {
        #region "Private members"
        /// <summary>
        /// Base for dialogs that pick a file and the translator for it. Subclasses supply the
        /// Windows Forms dialog and the capabilities used to select translators.
        /// </summary>
        private Application mApplication;

        private TranslatorFileRecognizer mTranslatorFileRecognizer;
        #endregion

        #region "Constructors"

        /// <summary>
        /// This constructor of FileDialog.
        /// </summary>
        /// <param name="application"> Application object</param>
        public FileDialog(Application application)
        {
            mApplication = application;
        } // FileDialog()
        #endregion

        #region "Public properties"

        /// <summary>
        /// This property.
        /// </summary>
        public Application Application
        {
            get
            {
                return mApplication;
            }
        } // public Application Application
        /// <summary>
        /// This property.
        /// </summary>
        public string Title
        {
            get
            {
                // This goes through the abstract Dialog, so subclasses must create their dialog
                // before setting Title.
                return Dialog.Title;
            }
            set
            {
                Dialog.Title = value;
            }
        } // public string Title

        /// <summary>
        /// This property.
        /// </summary>
        public Set<string> TranslatorIdentifierFilter
        {
            get
            {
                // These members forward to the recognizer, creating it on first access.
                return TranslatorFileRecognizer.TranslatorIdentifierFilter;
            }
            set
            {
                TranslatorFileRecognizer.TranslatorIdentifierFilter = value;
            }
        } // public Set<string> TranslatorIdentifierFilter

        /// <summary>
        /// This property.
        /// </summary>
        public string DefaultTranslator
        {
            get
            {
                return TranslatorFileRecognizer.DefaultTranslator;
            }
            set
            {
                TranslatorFileRecognizer.DefaultTranslator = value;
            }
        } // public string DefaultTranslator

        /// <summary>
        /// This property.
        /// </summary>
        public Translator Translator
        {
            get
            {
                // Resolved afresh from the dialog's current FileName on every read, so the result
                // changes once the user picks a file.
                return TranslatorFileRecognizer.GetTranslator(Dialog.FileName);
            }
        }  // public Translator Translator                           
      
        #endregion

        #region "Public methods"

        /// <summary>
        /// This method.
        /// </summary>
        /// <param name="sFilter"></param>
        public void AddFilterToSkip(string sFilter)
        {
            TranslatorFileRecognizer.AddFilterToSkip(sFilter);
        } // public void AddFilterToSkip()

        /// <summary>
        /// This method.
        /// </summary>
        public void InitializeTranslators()
        {
            // Recognize must run before FileFilter is read. A DefaultTranslatorIndex of -1 means
            // no default, so the dialog keeps its own FilterIndex.
            TranslatorFileRecognizer.Recognize();
            Dialog.Filter = TranslatorFileRecognizer.FileFilter;
            if (TranslatorFileRecognizer.DefaultTranslatorIndex != -1)
            {
                Dialog.FilterIndex = TranslatorFileRecognizer.DefaultTranslatorIndex;
            }
        } // public void InitializeTranslators()  
        #endregion

        #region "Abstract members"

        /// <summary>
        /// This property.
        /// </summary>
        abstract public System.Windows.Forms.FileDialog Dialog { get; }

        /// <summary>
        /// This property.
        /// </summary>
        abstract public TranslatorCapabilities TranslatorCapabilityFilter { get; }
        #endregion


        #region "Recognizer properties"

        /// <summary>
        /// This property.
        /// </summary>
        public TranslatorFileRecognizer TranslatorFileRecognizer
        {
            get
            {
                // Created on first use rather than in the constructor, because
                // TranslatorCapabilityFilter is abstract and Dialog is set only by the subclass
                // constructor. The filter is read once, and the recognizer keeps it for its
                // lifetime.
                if (mTranslatorFileRecognizer == null)
                {
                    mTranslatorFileRecognizer = new TranslatorFileRecognizer(TranslatorCapabilityFilter);
                } // if (mTranslatorFileRecognizer == null)
                return mTranslatorFileRecognizer;
            }
        } // public TranslatorFileRecognizer TranslatorFileRecognizer
        #endregion

        #region Public Methods
        public bool IsPrtFile(string filename)
        {
            return (TranslatorFileRecognizer.IsPrtFile(filename));
        }

        public Translator GetTranslatorForPrt()
        {
            return (TranslatorFileRecognizer.GetTranslatorForPrt()); 
        }
        #endregion 
    } // public abstract class FileDialog
} // namespace Autodesk.Catalyst.UI.Controls.Dialog
