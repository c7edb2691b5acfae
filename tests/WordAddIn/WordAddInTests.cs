using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.WordAddIn
{
    /// <summary>
    /// The Word add-in as Word loads it, in a new Word document.
    /// </summary>
    [Collection("Framework")]
    public class WordAddInTests
    {
        protected readonly Word.Application mWord = new Word.Application();
        protected readonly Word.Document mWordDocument;
        protected readonly PublisherAddIn mAddIn;

        public WordAddInTests()
        {
            object missing = Missing.Value;
            mWordDocument = mWord.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            mAddIn = new PublisherAddIn(mWord);
        }

        [Fact]
        public void TheLinksAreKeptInTheDocumentsOwnCustomXmlPart()
        {
            // A part of another add-in is left as it is.
            mWordDocument.CustomXMLParts.Add("<Other><Snapshots/></Other>", Missing.Value);
            Assert.False(BackendContext.IsValid(mWordDocument));

            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-1", "/models/a.publisher");
            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-2", "/models/b.publisher");
            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-3", "/models/a.publisher");
            Assert.Equal(0, BackendContext.AddTableAnnotation(mWordDocument, "17"));
            Assert.Equal(1, BackendContext.AddTableAnnotation(mWordDocument, "23"));
            Assert.Equal(0, BackendContext.AddTableAnnotation(mWordDocument, "17"));
            Assert.Equal(2, mWordDocument.CustomXMLParts.Count);
            Assert.Equal(new[] { "/models/a.publisher", "/models/b.publisher" }, BackendContext.GetLinkedPublisherFileList(mWordDocument));
            Assert.Equal("23", BackendContext.GetTableAnnotation(mWordDocument, 1));

            // A removed file leaves its place, so the snapshots of the files after it keep theirs.
            Assert.True(BackendContext.RemoveLinkedPublisherFile(mWordDocument, "/models/a.publisher"));
            Assert.False(BackendContext.IsContainsSnapshot(mWordDocument, "snapshot-3"));
            Assert.Equal("/models/b.publisher", BackendContext.GetLinkedPublisherFilePath(mWordDocument, "snapshot-2"));
            Assert.Equal(new[] { "/models/b.publisher" }, BackendContext.GetLinkedPublisherFileList(mWordDocument));
            Assert.Equal(-1, BackendContext.ReplaceLinkedPublisherFile(mWordDocument, "/models/c.publisher", "/models/d.publisher"));
            Assert.Equal(2, mWordDocument.CustomXMLParts.Count);
        }

        [Fact]
        public void ALinkedFileIsRelocatedToTheFileChosenInItsDialog()
        {
            string moved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".publisher");
            System.IO.File.WriteAllText(moved, "");
            try
            {
                string old = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gone", "a.publisher");
                BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-1", old);
                CommandRelocationFileContext context = new CommandRelocationFileContext { OldFilePath = old };
                AnswerFileDialog(moved);
                mAddIn.CommandManager.ExecuteCommand(CommandRelocationFile.UniqueIdentifier, context);
                Assert.Equal(moved, context.NewFilePath);

                Assert.Equal(0, BackendContext.ReplaceLinkedPublisherFile(mWordDocument, context.OldFilePath, context.NewFilePath));
                Assert.Equal(moved, BackendContext.GetLinkedPublisherFilePath(mWordDocument, "snapshot-1"));
            }
            finally
            {
                System.IO.File.Delete(moved);
            }
        }

        /// <summary>
        /// Answers the next file dialog with the file, as the user types its name and accepts it.
        /// </summary>
        static void AnswerFileDialog(string file)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    ComboBox name = Within(form).OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                    Button accept = Within(form).OfType<Button>().FirstOrDefault(button => button.Text.Replace("&", "") == "Open");
                    if (name != null && accept != null)
                    {
                        timer.Dispose();
                        name.Text = file;
                        accept.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        static IEnumerable<Control> Within(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Within));
        }
    }
}
