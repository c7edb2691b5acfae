/*
 * Wraps an application translator so it can be described and listed before its assembly is loaded,
 * and collects translators by identifier. A Translator is built either from a loaded ITranslator
 * or from cached information. Its descriptive properties read the live translator when there is
 * one and the cached information otherwise, while every operation goes through the ITranslator
 * property. That property activates the module first when no translator is held yet. Translators
 * is a dictionary keyed by each translator's identifier, and it picks a translator for a file name
 * by comparing the name's extension with each translator's parsed filter extensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A translator of the application (a file format it opens, imports, saves or exports): the
    /// ITranslator found in an assembly, or its entry in the plug-in cache until the assembly is
    /// loaded. Its operations go to the translator's parts for that operation.
    /// </summary>
    public class Translator : Module
    {
        #region Members

        /// <summary>
        /// Null for an entry built from cached information until SetTranslator supplies it.
        /// </summary>
        private ITranslator mTranslator;
        /// <summary>
        /// Only the cache constructor sets this; the properties fall back to it while mTranslator
        /// is null.
        /// </summary>
        private TranslatorInformation mTranslatorInformation;

        #endregion

        public Translator(Application application, Assembly assembly, ITranslator translator)
            : base(application, assembly)
        {
            mTranslator = translator;
        }

        public Translator(Application application, AssemblyInformation assemblyInformation, TranslatorInformation translatorInformation)
            : base(application, assemblyInformation)
        {
            mTranslatorInformation = translatorInformation;
        }

        internal void SetTranslator(Assembly assembly, ITranslator translator)
        {
            // Once this is set, the descriptive properties read the translator instead of the
            // cached information.
            Assembly = assembly;
            mTranslator = translator;
        }

        /// <summary>
        /// The translator itself; a translator from the cache is loaded and activated first.
        /// </summary>
        public ITranslator ITranslator
        {
            get
            {
                if (mTranslator == null)
                {
                    Activate();
                }
                return mTranslator;
            }
        }

        public override string UniqueIdentifier
        {
            // Reading the cached value lets the identifier serve as a dictionary key without
            // loading the assembly.
            get { return mTranslator != null ? mTranslator.UniqueIdentifier : mTranslatorInformation.UniqueIdentifier; }
        }

        public TranslatorCapabilities Capabilities
        {
            get { return mTranslator != null ? mTranslator.Capabilities : mTranslatorInformation.Capabilities; }
        }

        public string FileFilterDescription
        {
            get { return mTranslator != null ? mTranslator.FileFilterDescription : mTranslatorInformation.FileFilterDescription; }
        }

        public string FileFilterExtensions
        {
            get { return mTranslator != null ? mTranslator.FileFilterExtensions : mTranslatorInformation.FileFilterExtensions; }
        }

        /// <summary>
        /// The extensions of the filter ("*.abc;*.def" gives "abc" and "def"), lower case, without
        /// their dot, as the file dialogs and commands compare them.
        /// </summary>
        public List<string> SupportedExtensions
        {
            get
            {
                List<string> extensions = new List<string>();
                string filter = FileFilterExtensions ?? string.Empty;
                // Worked example: "*.ABC; .def,*.abc" splits into "*.ABC", ".def" and "*.abc".
                // These become "abc", "def" and a duplicate "abc" that is dropped, giving ["abc",
                // "def"]. A null filter gives an empty list.
                foreach (string part in filter.Split(new char[] { ';', ',', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string extension = part.Trim().TrimStart('*').TrimStart('.').ToLowerInvariant();
                    if (extension.Length > 0 && !extensions.Contains(extension))
                    {
                        extensions.Add(extension);
                    }
                }
                return extensions;
            }
        }

        protected override void OnActivate()
        {
            mTranslator.OnActivate(Application);
        }

        protected override void OnDeactivate()
        {
            mTranslator.OnDeactivate();
        }

        #region Operations

        public TranslatorOpenOptions CreateOpenOptions()
        {
            // Each operation reads the ITranslator property rather than the field, so a call on a
            // cached entry activates the translator first and then goes to the part for that
            // operation.
            return ITranslator.TranslatorForOpen.CreateOpenOptions();
        }

        public void ReadOpenOptions(TranslatorOpenOptions options)
        {
            ITranslator.TranslatorForOpen.ReadOpenOptions(options);
        }

        public void WriteOpenOptions(TranslatorOpenOptions options)
        {
            ITranslator.TranslatorForOpen.WriteOpenOptions(options);
        }

        public TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            return ITranslator.TranslatorForOpen.Open(options);
        }

        public TranslatorImportOptions CreateImportOptions()
        {
            return ITranslator.TranslatorForImport.CreateImportOptions();
        }

        public void ReadImportOptions(TranslatorImportOptions options)
        {
            ITranslator.TranslatorForImport.ReadImportOptions(options);
        }

        public TranslatorImportResults Import(TranslatorImportOptions options)
        {
            return ITranslator.TranslatorForImport.Import(options);
        }

        public TranslatorExportOptions CreateExportOptions()
        {
            return ITranslator.TranslatorForExport.CreateExportOptions();
        }

        public void ReadExportOptions(TranslatorExportOptions options)
        {
            ITranslator.TranslatorForExport.ReadExportOptions(options);
        }

        public TranslatorExportResults Export(TranslatorExportOptions options)
        {
            return ITranslator.TranslatorForExport.Export(options);
        }

        public TranslatorUpdateResults Update(TranslatorUpdateOptions options)
        {
            return ITranslator.TranslatorForUpdate.Update(options);
        }

        #endregion
    }

    /// <summary>
    /// The translators of the application by unique identifier.
    /// </summary>
    public class Translators : Dictionary<string, Translator>, IEnumerable<Translator>
    {
        private Application mApplication;

        public Translators(Application application)
        {
            mApplication = application;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public void Add(Translator translator)
        {
            // Keyed by the translator's identifier; Dictionary.Add throws ArgumentException when
            // that identifier is already present.
            base.Add(translator.UniqueIdentifier, translator);
        }

        /// <summary>
        /// The translator that opens files of the name's extension, or null.
        /// </summary>
        public Translator GetTranslatorForFilename(string filename)
        {
            // Example: "Part.STEP" gives "step", which matches the lower-case entries of
            // SupportedExtensions. A name without an extension gives an empty string, which no
            // parsed extension equals because empty parts are dropped.
            string extension = Path.GetExtension(filename).TrimStart('.').ToLowerInvariant();
            foreach (Translator translator in Values)
            {
                // Any open capability bit qualifies, and the first match in dictionary order is
                // returned. Capabilities and SupportedExtensions can come from cached information,
                // so no assembly needs loading for this test.
                if ((translator.Capabilities & TranslatorCapabilities.FileOpenAny) != 0
                    && translator.SupportedExtensions.Contains(extension))
                {
                    return translator;
                }
            }
            return null;
        }

        /// <summary>
        /// Enumerates the translators themselves (not the pairs of the dictionary).
        /// </summary>
        public new IEnumerator<Translator> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator<Translator> IEnumerable<Translator>.GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }
}
