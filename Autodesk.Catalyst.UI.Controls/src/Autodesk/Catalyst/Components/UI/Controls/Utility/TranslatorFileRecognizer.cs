/*
 * Builds two things from the application's registered translators: a map from lowercase file
 * extension to translator, and a separator-delimited file-dialog filter string. It then uses them
 * to answer which translator handles a file name or extension. Callers set the capability mask,
 * allowed identifiers, skipped filters, default identifier, separator and grouping flags first,
 * then call Recognize. Recognize runs InitializeTranslators before InitializeFilters, because the
 * filter is built from the list that step fills. The work is done once; later configuration
 * changes are not picked up. GetTranslator and FileFilter return null or empty until recognition
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Core.Utility;
using Translator = Autodesk.Catalyst.Components.Framework.Objects.Translator;

namespace Autodesk.Catalyst.Components.UI.Controls.Utility
{
    public class TranslatorFileRecognizer
    {
        /// <summary>
        /// A translator is included when it shares at least one bit with this mask, and
        /// InitializeFilters also intersects its 2D, 3D and image group masks with it.
        /// </summary>
        Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorCapabilities mTranslatorCapabilities;
        /// <summary>
        /// Used both between a description and its pattern and between filter entries, so it must
        /// be set before Recognize builds mFileFilter.
        /// </summary>
        String mSeparator = "|";
        String mDefaultTranslator = string.Empty;
        bool mFileFilterGroups = true;
        bool mAllowAllFilesFilter = true;
        /// <summary>
        /// One-based position of the default translator within mTranslators, or -1 when no included
        /// translator's identifier equals mDefaultTranslator.
        /// </summary>
        int mDefaultTranslatorIndex = -1;
        string mFileFilter = string.Empty;
        List<Translator> mTranslators = new List<Translator>();
        List<string> mFiltersToBeSkipped = null;
        /// <summary>
        /// Null means no identifier restriction; once any identifier is added, only translators
        /// whose UniqueIdentifier is in the set are included.
        /// </summary>
        Set<String> mAllowableTranslators = null;
        /// <summary>
        /// Keys are lowercased extensions; when two included translators list the same extension,
        /// the one enumerated later overwrites the earlier entry.
        /// </summary>
        Dictionary<string, Translator> mExtensionToTranslator = new Dictionary<string, Translator>();
        Autodesk.Catalyst.Components.Framework.Objects.Application mApplication = null;
        bool mRecognized = false;
        public TranslatorFileRecognizer(Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorCapabilities translatorCapabilities)
        {
            mTranslatorCapabilities = translatorCapabilities;
        }

        public bool Recognize()
        {
            if (mRecognized)
            {
                return true;
            }
            // The application singleton is fetched lazily; if it is still null, the method returns
            // false without setting mRecognized, so a later call can retry.
            if (mApplication == null)
            {
                mApplication = (Autodesk.Catalyst.Components.Framework.Objects.Application)Singletons.Application;
            }
            if (mApplication == null)
            {
                return false;
            }
            InitializeTranslators();
            InitializeFilters();
            mRecognized = true;
            return true;
        }
        public Translator GetTranslator(String sFileName)
        {
            if (!this.Recognized)
            {
                return null;
            }
            if (sFileName == null)
            {
                return null;
            }
            if (sFileName.Length <= 0)
            {
                return null;
            }
            // Inputs without a name part or without an extension, such as ".prt" or "readme",
            // produce null.
            string sFileNameTrimmed = System.IO.Path.GetFileNameWithoutExtension(sFileName);
            if (sFileNameTrimmed.Length == 0)
            {
                return null;
            }
            string sFileExtension = System.IO.Path.GetExtension(sFileName);
            if (sFileExtension.Length == 0)
            {
                return null;
            }
            // GetExtension keeps the leading dot, which the dictionary keys do not have.
            sFileExtension = sFileExtension.Substring(1);
            int dummy;
            // Numbered files use the previous extension: "bracket.prt.3" gives "3", which parses
            // as an int, and "bracket.prt" contains a dot, so the extension becomes "prt".
            // "model.3" keeps "3" because its name part has no dot.
            if (int.TryParse(sFileExtension, out dummy) && sFileNameTrimmed.Contains("."))
            {      
                sFileExtension = System.IO.Path.GetExtension(sFileNameTrimmed).Substring(1);
            }
            // Lowercased so that matching is case-insensitive against the lowercased keys.
            sFileExtension = sFileExtension.ToLower();
            if (!mExtensionToTranslator.ContainsKey(sFileExtension))
            {
                return null;
            }
            return mExtensionToTranslator[sFileExtension];
        }

        /// <summary>
        /// Entries are compared for exact string equality against each translator's
        /// FileFilterExtensions, and only InitializeFilters reads them, so they must be added
        /// before Recognize.
        /// </summary>
        public void AddFilterToSkip(string sFilter)
        {
            if (mFiltersToBeSkipped == null)
            {
                mFiltersToBeSkipped = new List<string>();
            }
            mFiltersToBeSkipped.Add(sFilter);
        }

        /// <summary>
        /// The first call creates the set and thereby switches InitializeTranslators from accepting
        /// all translators to accepting only listed identifiers.
        /// </summary>
        public void AddAllowableTranslator(string sTranslator)
        {
            if (mAllowableTranslators == null)
            {
                mAllowableTranslators = new Set<string>();
            }
            mAllowableTranslators.Add(sTranslator);

        }

        public String DefaultTranslator
        {
            get { return mDefaultTranslator; }
            set { mDefaultTranslator = value; }
        }
        /// <summary>
        /// Assigning null removes the identifier restriction again; the value only matters before
        /// Recognize.
        /// </summary>
        public Autodesk.Catalyst.Components.Core.Utility.Set<string> TranslatorIdentifierFilter
        {
            get { return mAllowableTranslators; }
            set { mAllowableTranslators = value; }
        }

        public String FileFilterSeparator
        {
            set { mSeparator = value; }
        }
        public bool FileFilterGroups
        {
            set { mFileFilterGroups = value; }
        }
        public bool AllowAllFilesFilter
        {
            set { mAllowAllFilesFilter = value; }
        }

        public bool Recognized
        {
            get { return mRecognized; }
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by callers affect GetTranslatorForPrt
        /// and GetTranslatorForAsm.
        /// </summary>
        public List<Translator> Translators
        {
            get { return mTranslators; }
        }
        public int DefaultTranslatorIndex
        {
            get
            {
                return mDefaultTranslatorIndex;
            }
        }
        public string FileFilter
        {
            get
            {
                if (!Recognized)
                {
                    return String.Empty;
                }
                else
                {
                    return mFileFilter;
                }
            }
        }

        public Dictionary<string, Translator> ExtensionToTranslators
        {
            get
            {
                return mExtensionToTranslator;
            }
        }
        void InitializeTranslators()
        {
            // Clears the map; mTranslators is not cleared here, and Recognize's once-only guard
            // keeps this from running twice.
            if (mExtensionToTranslator.Count > 0)
            {
                mExtensionToTranslator.Clear();
            }
            foreach (Translator translator in mApplication.Translators)
            {
                int nCapabilities = (int)translator.Capabilities;

                // Example: with a mask of Import3D, a translator offering Import2D|Import3D gives
                // a nonzero AND and is included, while one offering only Export2D gives zero and
                // is skipped.
                if ((nCapabilities & (int)mTranslatorCapabilities) != 0)
                {
                    if (this.TranslatorIdentifierFilter == null || (this.TranslatorIdentifierFilter != null && this.TranslatorIdentifierFilter.Contains(translator.UniqueIdentifier)))
                    {
                        foreach (string sExtension in translator.SupportedExtensions)
                        {
                            mExtensionToTranslator[sExtension.ToLower()] = translator;
                        }
                        // The translator is added after its extensions are mapped, so Count right
                        // after the add is its one-based position.
                        mTranslators.Add(translator);

                        // If several included translators share the default identifier, the last
                        // one sets the index.
                        if (translator.UniqueIdentifier == mDefaultTranslator)
                        {
                            mDefaultTranslatorIndex = mTranslators.Count;
                        }
                    }
                }
            }
        }
        void InitializeFilters()
        {
            // With no translators, mFileFilter keeps its empty initial value and FileFilter
            // returns empty.
            if (mTranslators.Count == 0)
            {
                return;
            }
            string sFilterAll = string.Empty;
            string sFilterDesign = string.Empty;
            String sFilterImage = String.Empty;
            String sFilterCAD = String.Empty;
            TranslatorCapabilities translatorCapabilities2D;
            TranslatorCapabilities translatorCapabilities3D;
            TranslatorCapabilities translatorCapabilitiesImage;
            // Each group mask is reduced to the bits that were requested, so a group whose bits
            // are all outside mTranslatorCapabilities becomes zero and can never collect
            // extensions.
            translatorCapabilities2D = TranslatorCapabilities.Import2D | TranslatorCapabilities.Export2D;
            translatorCapabilities3D = TranslatorCapabilities.Import3D | TranslatorCapabilities.Export3D | TranslatorCapabilities.ExportMassProperties;
            translatorCapabilitiesImage = TranslatorCapabilities.ImportImage | TranslatorCapabilities.ExportImage;
            translatorCapabilities2D &= this.mTranslatorCapabilities;
            translatorCapabilities3D &= this.mTranslatorCapabilities;
            translatorCapabilitiesImage &= this.mTranslatorCapabilities;
            string sFilter = string.Empty;
            foreach (Translator translator in mTranslators)
            {
                String sFilterExtension = translator.FileFilterExtensions;
                String sFilterDescription = translator.FileFilterDescription;
                if (mFiltersToBeSkipped != null)
                {
                    // A skipped translator is left out of every group and out of its own entry,
                    // but it stays in mTranslators and in the extension map.
                    if (mFiltersToBeSkipped.Contains(sFilterExtension))
                    {
                        continue;
                    }
                }

                if (sFilterAll.Length > 0)
                {
                    sFilterAll += ";";
                }
                sFilterAll += sFilterExtension;

                if ((translator.Capabilities & translatorCapabilities3D) != 0)
                {
                    if (sFilterDesign.Length > 0)
                    {
                        sFilterDesign += ";";
                    }
                    sFilterDesign += sFilterExtension;
                }
                if ((translator.Capabilities & translatorCapabilities2D) != 0)
                {
                    if (sFilterCAD.Length > 0)
                    {
                        sFilterCAD += ";";
                    }
                    sFilterCAD += sFilterExtension;
                }
                if ((translator.Capabilities & translatorCapabilitiesImage) != 0)
                {
                    if (sFilterImage.Length > 0)
                    {
                        sFilterImage += ";";
                    }
                    sFilterImage += sFilterExtension;
                }

                // Builds one "description, separator, pattern" pair per translator, with the
                // separator also placed between pairs.
                if (sFilter.Length > 0)
                {
                    sFilter += mSeparator;
                }
                sFilter += sFilterDescription;
                sFilter += mSeparator;
                sFilter += sFilterExtension;
            }

            {
                List<String> lstLabels = new List<String>();
                {
                    string sAllFilesDescr;
                    // Grouped example with "|", a 3D translator "Parts"/"*.prt" and a 2D
                    // translator "Drawings"/"*.dwg": the all-files group is listed first with
                    // "(*.prt;*.dwg)|*.prt;*.dwg", then the 3D and 2D groups, then
                    // "Parts|*.prt|Drawings|*.dwg".
                    if (mFileFilterGroups)
                    {
                        if (sFilterAll.Length > 0)
                        {
                            sAllFilesDescr = string.Format(Autodesk.Catalyst.UI.Controls.Properties.Resources.AllC4FilesDescr, mApplication.ApplicationInformation.Name);
                            lstLabels.Add(sAllFilesDescr + "(" + sFilterAll + ")" + mSeparator + sFilterAll);
                        }
                        if (sFilterDesign.Length > 0)
                        {
                            lstLabels.Add(Autodesk.Catalyst.UI.Controls.Properties.Resources.All3DFilesDescr + "(" + sFilterDesign + ")" + mSeparator + sFilterDesign);
                        }
                        if (sFilterCAD.Length > 0)
                        {
                            lstLabels.Add(Autodesk.Catalyst.UI.Controls.Properties.Resources.All2DFilesDescr + "(" + sFilterCAD + ")" + mSeparator + sFilterCAD);
                        }
                        if (sFilterImage.Length > 0)
                        {
                            lstLabels.Add(Autodesk.Catalyst.UI.Controls.Properties.Resources.AllImageFilesDescr + "(" + sFilterImage + ")" + mSeparator + sFilterImage);
                        }

                        if (sFilter.Length > 0)
                        {
                            lstLabels.Add(sFilter);
                        }
                    }
                    else
                    {
                        // Ungrouped mode emits only the optional all-files entry followed by the
                        // per-translator pairs; mAllowAllFilesFilter is consulted only here.
                        if (sFilterAll.Length > 0)
                        {
                            if (mAllowAllFilesFilter)
                            {
                                lstLabels.Add((Autodesk.Catalyst.UI.Controls.Properties.Resources.AllFiles + mSeparator + sFilterAll));
                            }
                        }
                        if (sFilter.Length > 0)
                        {
                            lstLabels.Add(sFilter);
                        }
                    }
                    // If every translator was skipped, no labels exist, and the filter falls back
                    // to a single all-files entry with pattern "*.*".
                    if (lstLabels.Count > 0)
                    {
                        sFilter = string.Join(mSeparator, lstLabels.ToArray());
                    }
                    else
                    {
                        sFilter = Autodesk.Catalyst.UI.Controls.Properties.Resources.AllFilesDescr + mSeparator + "*.*";
                    }
                    mFileFilter = sFilter;
                }
            }
        }

        public bool IsPrtFile(String filename)
        {
            return IsSpecifiedExtFile(filename, "prt");
        }

        public bool IsAsmFile(String filename)
        {
            return IsSpecifiedExtFile(filename, "asm");
        }

        /// <summary>
        /// Compares case-insensitively only on the file-name side, so strExt must already be
        /// lowercase; a name with no name part, such as ".prt", returns false.
        /// </summary>
        bool IsSpecifiedExtFile(String fileName, String strExt)
        {
            string sFileNameTrimmed = System.IO.Path.GetFileNameWithoutExtension(fileName);
            if( sFileNameTrimmed.Length == 0 )
            {
                return false;
            }

            string sFileExtension = System.IO.Path.GetExtension(fileName);
            if (sFileExtension.Length == 0)
            {
                return false;
            }
            sFileExtension = sFileExtension.Substring(1);
            sFileExtension = sFileExtension.ToLower();
            if (sFileExtension.Equals(strExt))
            {
                return true;
            }
            return false;
        }

        public Translator GetTranslatorForPrt()
        {
            return GetTranslatorForSpecifiedExt("prt");
        }

        public Translator GetTranslatorForAsm()
        {
            return GetTranslatorForSpecifiedExt("asm");
        }

        /// <summary>
        /// Each SupportedExtensions entry is used as a regular-expression pattern and matched
        /// unanchored against strExt, so a pattern matches if it occurs anywhere in it; each
        /// translator is counted at most once because of the break.
        /// </summary>
        Translator GetTranslatorForSpecifiedExt(string strExt)
        {
            List<Translator> acceptableTranslatorList = new List<Translator>();
            foreach (Translator translator in mTranslators)
            {
                foreach( string pattern in translator.SupportedExtensions)
                {
                    if (Regex.IsMatch(strExt, pattern))
                    {
                        acceptableTranslatorList.Add(translator);
                        break;
                    }
                }
            }

            // When more than one translator matches, the user picks one in a modal dialog.
            // Cancelling returns null, while OK with no selection falls through to the map lookup.
            if (acceptableTranslatorList.Count > 1)
            {
                SelectTranslatorDialog dlg;
                dlg = new SelectTranslatorDialog(acceptableTranslatorList, strExt);

                if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
                {
                    if(dlg.SelectedTranslator != null)
                    {
                        return dlg.SelectedTranslator;
                    }
                }
                else
                {
                    return null;
                }
            }

            // With zero or one regex match, the result comes from the extension map, which holds
            // the last included translator registered for that exact lowercase extension.
            Translator foundTranslator;
            if (mExtensionToTranslator.TryGetValue(strExt, out foundTranslator))
            {
                return foundTranslator;
            }
            return null;
        }

    }
}
