using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.UI.Controls.Utility;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.Translators
{
    /// <summary>
    /// The translators built on the base open translator (Novastar.PlugIns.BaseTranslator): ProE (Novastar.PlugIns.ProE) and IGES (Novastar.PlugIns.Iges), whose
    /// converters are stand-ins, registered by the plug-in loader and reached as the insert
    /// command reaches them.
    /// </summary>
    [Collection("Framework")]
    public class OpenTranslatorTests : IDisposable
    {
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();

        public OpenTranslatorTests()
        {
            mProgram.Application.PlugIns.Load();
        }

        public void Dispose()
        {
            mProgram.Dispose();
        }

        /// <summary>
        /// Answers the import-precision dialog when it shows: with OK after choosing the precision,
        /// or with Cancel.
        /// </summary>
        static void Answer(double? precision)
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                TranslatorImportOptionDialog dialog = System.Windows.Forms.Application.OpenForms.OfType<TranslatorImportOptionDialog>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                System.Windows.Forms.Application.Idle -= idle;
                if (precision.HasValue)
                    dialog.ImportPrecision = precision.Value;
                dialog.DialogResult = precision.HasValue ? DialogResult.OK : DialogResult.Cancel;
            };
            System.Windows.Forms.Application.Idle += idle;
        }

        [Fact]
        public void ProEAndIgesAreOfferedByExtensionAndOpenNothingAtTheChosenPrecision()
        {
            Translator proE = mProgram.Application.Translators[Names.Translators.ProE.UniqueIdentifier];
            Translator iges = mProgram.Application.Translators[Names.Translators.IGES.UniqueIdentifier];

            // The insert dialog's recognizer offers each under its filter and finds it by the
            // file's extension, a version suffix of ProE files aside.
            TranslatorFileRecognizer recognizer = new TranslatorFileRecognizer(TranslatorCapabilities.ReadFile | TranslatorCapabilities.NewDocument);
            recognizer.AddAllowableTranslator(proE.UniqueIdentifier);
            recognizer.AddAllowableTranslator(iges.UniqueIdentifier);
            Assert.True(recognizer.Recognize());
            Assert.Contains("ProE Files (*.prt;*.asm)|*.prt;*.asm", recognizer.FileFilter);
            Assert.Contains("IGES Files (*.igs;*.iges)|*.igs;*.iges", recognizer.FileFilter);
            Assert.Same(proE, recognizer.GetTranslator("gear.prt.3"));
            Assert.Same(iges, recognizer.GetTranslator("gear.IGES"));

            // Options are read as for a batch job, whatever was asked before.
            TranslatorOpenOptions options = proE.CreateOpenOptions();
            options.OpenFlags = TranslatorOpenFlags.SupportsOptions;
            proE.ReadOpenOptions(options);
            Assert.Equal(TranslatorOpenFlags.Batch, options.OpenFlags);

            // The precision chosen with OK is kept; a cancelled dialog leaves it.
            Answer(0.5);
            proE.ITranslator.TranslatorForOpen.DisplayOpenOptions(options);
            Assert.Equal(0.5, options.ImportPrecision);
            Answer(null);
            proE.ITranslator.TranslatorForOpen.DisplayOpenOptions(options);
            Assert.Equal(0.5, options.ImportPrecision);

            // Neither converter reads a model here, so the open fails; only opening is offered.
            options.FileName = "gear.prt";
            Assert.False(proE.Open(options).Succeeded);
            options.FileName = "gear.igs";
            Assert.False(iges.Open(options).Succeeded);
            Assert.Null(iges.ITranslator.TranslatorForImport);
            Assert.False(((ITranslatorImport)proE.ITranslator).Import(new TranslatorImportOptions()).Succeeded);
        }
    }
}
