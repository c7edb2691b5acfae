/*
 * Drives the vault add-in inside the running program. The constructor starts the program, resets
 * the plug-in's static sign-in state through reflection, seeds the vault's folder with the
 * program's document as Designs/part.nov, maps the vault root "$" to a private working folder, and
 * hooks AnswerDialogs to Application.Idle. Each test queues the answers for the dialogs it expects
 * with Answer<T>, in the order they will appear, before it runs a command. On every idle pass,
 * AnswerDialogs either applies the next queued answer to a modal dialog or cancels the dialog and
 * records it, and AllAnswered at the end of a test fails on any such record or on answers left
 * unused. Dispose signs out, deletes the working-folder settings file and removes both folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Settings;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using SecurityService = Autodesk.Connectivity.WebServices.SecurityService;
using SecuritySvc = Autodesk.Connectivity.WebServices.SecuritySvc;
using Tests.CommonCommands;
using Xunit;
using Vault2012 = Autodesk.Catalyst.Talrerex.Toolkits.VaultSrv2012.Objects.VaultSrvMgr;
using Vault2013 = Autodesk.Catalyst.Novastar.Toolkits.VaultSrv2013.Objects.VaultSrvMgr;
using VdfLibrary = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;

namespace Tests.Vault
{
    /// <summary>
    /// The vault add-in as the started program runs it: its commands by their identifiers, its
    /// dialogs answered as a user does, on a vault of the stand-in server that holds one drawing,
    /// $/Designs/part.nov, whose root is mapped to a working folder of the test's own.
    /// </summary>
    [Collection("Framework")]
    public class VaultAddinTests : RunningProgram, IDisposable
    {
        /// <summary>
        /// A fresh vault name per test keeps the vault folder and its working-folder settings file
        /// apart from those of other tests.
        /// </summary>
        readonly string mVault = "Vault" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The working folder that "$" is mapped to; downloaded copies land under it.
        /// </summary>
        readonly string mWork = Path.Combine(Path.GetTempPath(), "work" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Answers in FIFO order, pairing the dialog type to match with the action to run on it.
        /// </summary>
        readonly Queue<KeyValuePair<Type, Action<Form>>> mAnswers = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// Dialogs already handled while still visible, so a later idle pass does not answer or
        /// cancel the same dialog twice.
        /// </summary>
        readonly HashSet<Form> mAnswered = new HashSet<Form>();
        /// <summary>
        /// Descriptions of dialogs no queued answer matched; AllAnswered prints them on failure.
        /// </summary>
        readonly List<string> mUnexpected = new List<string>();
        /// <summary>
        /// The plug-in class is looked up by name in the assembly of Globals, and its static
        /// members are then read and set through reflection.
        /// </summary>
        static readonly Type sPlugIn = typeof(Globals).Assembly.GetType("Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.PlugIn");

        public VaultAddinTests()
        {
            // The add-in's prompts are owned by the program's main window.
            Start(null, true);
            // Each program run starts signed out, with no vault version chosen yet.
            sPlugIn.GetProperty("CurrentVaultSrvVersion").SetValue(null, Globals.VaultServiceVersion.None);
            // Clearing the cached manager instance, together with resetting the version above,
            // makes the next sign-in create a manager for whichever login path the test takes.
            sPlugIn.GetField("mVaultSrvMgrInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // Check-in tests compare the local copy with the file stored under this folder, so
            // saving the document here puts it in the vault as $/Designs/part.nov.
            string designs = Path.Combine(VaultRoot, "Designs");
            Directory.CreateDirectory(designs);
            Document.Storage.SaveNative(Path.Combine(designs, "part.nov"));
            // With "$" mapped to mWork, $/Designs/part.nov downloads to mWork/Designs/part.nov,
            // which is LocalCopy.
            WorkingFolderSettings.GetWorkingFolderSettings("localhost", mVault).WriteWorkingFolderList(
                new WorkingFolderList { new WorkingFolderEntry("$", mWork) });
            // From here on, every idle pass of the UI loop looks for modal dialogs to answer.
            System.Windows.Forms.Application.Idle += AnswerDialogs;
        }

        /// <summary>
        /// Hides the base Dispose. The base closes the program first, which can show a check-in
        /// offer, and the Idle handler is detached only afterwards so that offer is still answered
        /// or cancelled.
        /// </summary>
        public new void Dispose()
        {
            // A document left checked out is offered for check-in as the program closes it.
            base.Dispose();
            System.Windows.Forms.Application.Idle -= AnswerDialogs;
            // The 2012 manager is signed out only if it is signed in; the 2013 one is signed out
            // silently either way.
            if (Vault2012.Instance.IsSignedIn())
                Vault2012.Instance.SignOut();
            Vault2013.Instance.SignOutSilently();
            // Forgets the remembered login so that a 2013 sign-in in one test does not carry into
            // the next.
            VdfLibrary.RememberLogin(null, null, null, null);
            OutcomeManager.Instance.ClearOutcomes();
            // The settings file's name is built from Globals.WorkingFolderSettings, the server
            // "localhost" and this test's vault name.
            File.Delete(Path.Combine(Autodesk.Catalyst.Components.Core.Utility.Configuration.UserSettingsLocation.FullName,
                Globals.WorkingFolderSettings + "_localhost_" + mVault + ".xml"));
            foreach (string folder in new[] { VaultRoot, mWork })
                if (Directory.Exists(folder))
                {
                    // Downloaded copies are read-only, and Directory.Delete fails on read-only
                    // files, so attributes are reset first.
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                        File.SetAttributes(file, FileAttributes.Normal);
                    Directory.Delete(folder, true);
                }
        }

        /// <summary>
        /// Temp/vault/&lt;vault name&gt;, the folder whose Designs subfolder holds the vault's copy
        /// of the drawing.
        /// </summary>
        string VaultRoot
        {
            get { return Path.Combine(Path.GetTempPath(), "vault", mVault); }
        }

        /// <summary>
        /// Where the "$" mapping puts the drawing unless MapFolders has moved $/Designs elsewhere.
        /// </summary>
        string LocalCopy
        {
            get { return Path.Combine(mWork, "Designs", "part.nov"); }
        }

        /// <summary>
        /// The plug-in's current manager, whose type follows the login path taken (2012 or 2013).
        /// </summary>
        static VaultSrvMgrBase Manager
        {
            get { return (VaultSrvMgrBase)sPlugIn.GetProperty("VaultSrvMgrInstance").GetValue(null); }
        }

        /// <summary>
        /// The version the login split button currently shows.
        /// </summary>
        static Globals.VaultServiceVersion ActiveLoginButton
        {
            get { return (Globals.VaultServiceVersion)sPlugIn.GetProperty("ActiveLoginBtnVersion").GetValue(null); }
        }

        /// <summary>
        /// Queried from the server on each read, so it reflects what the last command did; Single
        /// also asserts that exactly one file has this name.
        /// </summary>
        VaultFile InVault
        {
            get { return Manager.GetLatestFilePathsByFileName("part.nov").Single().File; }
        }

        /// <summary>
        /// The next dialog of the type is answered so; any other dialog the program shows is
        /// cancelled and recorded as unexpected.
        /// </summary>
        void Answer<T>(Action<T> answer) where T : Form
        {
            // The typed action is wrapped to take a Form; the cast only runs after AnswerDialogs
            // has matched the form with IsInstanceOfType, and Answer<Form> matches any dialog,
            // such as a message box.
            mAnswers.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), form => answer((T)form)));
        }

        void AnswerDialogs(object sender, EventArgs e)
        {
            // A dialog shown again (the file browsers are kept) is answered again.
            mAnswered.RemoveWhere(form => !form.Visible);
            // OpenForms is copied first because answering a form can close it and change the
            // collection during the loop.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                // Skips forms that are not modal, are hidden, or are already in mAnswered (Add
                // returns false for them).
                if (!form.Modal || !form.Visible || !mAnswered.Add(form))
                    continue;
                // Only the head of the queue is tried: a dialog that fits a later answer but not
                // the head is cancelled as unexpected.
                if (mAnswers.Count > 0 && mAnswers.Peek().Key.IsInstanceOfType(form))
                    mAnswers.Dequeue().Value(form);
                else
                {
                    // Records the form's type, its controls' texts, and the descriptions of the
                    // current outcomes and their inner outcomes.
                    mUnexpected.Add(form.GetType().Name + ": " + string.Join(" ", Within(form).Select(control => control.Text))
                        + string.Join(" ", OutcomeManager.Instance.GetOutcomes().SelectMany(outcome => new[] { outcome }.Concat(outcome.InnerOutcomes)).Select(outcome => outcome.Description)));
                    // Cancelling lets the command that showed the dialog return instead of
                    // waiting.
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        static void Click(Form form, string text)
        {
            // Clicks the first button whose text equals the given text exactly; First throws if
            // there is none.
            Within(form).OfType<Button>().First(button => button.Text == text).PerformClick();
        }

        void AllAnswered()
        {
            // Fails with every unexpected dialog listed, then fails if a queued answer was never
            // used.
            Assert.True(mUnexpected.Count == 0, string.Join("\n", mUnexpected));
            Assert.Empty(mAnswers);
        }

        /// <summary>
        /// Signs in through the 2012 login dialog as the user types the account.
        /// </summary>
        void SignIn()
        {
            Answer<VaultLoginDialog>(dialog =>
            {
                // Relies on the dialog's text boxes coming in the order user, password, server,
                // vault.
                TextBox[] boxes = Within(dialog).OfType<TextBox>().ToArray();
                boxes[0].Text = "designer";
                boxes[1].Text = "secret";
                boxes[2].Text = "localhost";
                boxes[3].Text = mVault;
                Click(dialog, "OK");
            });
            // The answer is queued before Run because the dialog is shown while the command runs
            // and is only answered on an idle pass.
            Run(Globals.CommandLogIn);
            Assert.True(Manager.IsSignedIn());
        }

        /// <summary>
        /// Opens the drawing from the vault through the file browser; the check-out offered after
        /// the open of a file not checked out is declined; a prompt to overwrite a writable local
        /// copy is answered as given.
        /// </summary>
        void OpenFromVault(bool checkedOut = false, Action<Form> overwritePrompt = null)
        {
            Answer<VaultFileBrowser>(browser =>
            {
                TreeView tree = Within(browser).OfType<TreeView>().Single();
                // The Designs node is looked for among the children of the tree's first root node.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == "Designs");
                Within(browser).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(item => item.Text == "part.nov").Selected = true;
                Click(browser, "OK");
            });
            // The overwrite prompt comes before the check-out questions, so its answer is queued
            // between them.
            if (overwritePrompt != null)
                Answer<Form>(overwritePrompt);
            if (!checkedOut)
            {
                // "Yes" goes to the prompt that comes up after the open of a file not checked out;
                // the check-out dialog it leads to is then cancelled.
                Answer<Form>(prompt => Click(prompt, "Yes"));
                Answer<VaultCheckOutDialog>(dialog => Click(dialog, "Cancel"));
            }
            Run(Globals.CommandOpen);
        }

        /// <summary>
        /// A new version of the drawing checked in from elsewhere (the test's own calls).
        /// </summary>
        void CheckInNewVersionElsewhere(byte[] contents)
        {
            VaultFile file = InVault;
            byte[] none;
            // Checked out under the name "elsewhere", so the file is not checked out to this
            // machine when the new version is checked in.
            Manager.CheckoutFile(Manager.GetFolderByPath("$/Designs").Id, file.Id, "elsewhere", "part.nov", "", false, true, out none);
            // The check-in stores the given bytes as the file's next version.
            Manager.CheckinFile(file.MasterId, "elsewhere", false, DateTime.Now, null, "part.nov", contents);
        }

        [Fact]
        public void TheStartLoadsTheAddInWithItsCommandsAndItsLoginSplitButtonFollowsTheVersionUsed()
        {
            // All eleven command identifiers must be registered once the program has started.
            foreach (string command in new[] { Globals.CommandLogIn, Globals.CommandLogInVDF, Globals.CommandLogOut, Globals.CommandOpen,
                Globals.CommandInsert, Globals.CommandCheckIn, Globals.CommandCheckOut, Globals.CommandUndoCheckOut, Globals.CommandRefresh,
                Globals.CommandMapFolders, Globals.CommandGoToWorkspace })
                Assert.NotNull(mApplication.CommandManager.Commands[command]);
            Assert.NotNull(mApplication.ServiceManager.GetService(VaultService.VaultServiceType));

            // The split button's first item is the 2013 login, its second the 2012 one.
            Answer<VaultLoginDialog>(dialog => Click(dialog, "Cancel"));
            // Even a cancelled 2012 login switches the split button to the 2012 item.
            Run(Globals.CommandLogIn);
            Assert.Equal(Globals.VaultServiceVersion.Vault2012, ActiveLoginButton);
            // The 2013 way, once the 2012 way was taken, asks for a restart of the program.
            Answer<Form>(prompt => Click(prompt, "OK"));
            Run(Globals.CommandLogInVDF);
            Assert.Equal(Globals.VaultServiceVersion.Vault2013, ActiveLoginButton);
            Assert.False(Manager.IsSignedIn());
            AllAnswered();
        }

        [Fact]
        public void SigningInThe2013WayUsesTheFrameworksLoginAndSigningOutEndsTheSession()
        {
            // With no remembered login, this 2013 sign-in shows no dialog (none is queued, and
            // AllAnswered would report one) and does not sign in.
            Run(Globals.CommandLogInVDF);
            Assert.False(Manager.IsSignedIn());

            // With server, vault, user and password remembered, the framework signs in without
            // prompting.
            VdfLibrary.RememberLogin("localhost", mVault, "designer", "secret");
            Run(Globals.CommandLogInVDF);
            Assert.IsType<Vault2013>(Manager);
            Assert.True(Manager.IsSignedIn());
            Assert.Equal(mVault, Manager.LoginInfo.Vault);
            // Listing the vault's files works through the 2013 session.
            Assert.Equal("part.nov", InVault.Name);

            Run(Globals.CommandLogOut);
            Assert.False(Manager.IsSignedIn());
            AllAnswered();
        }

        [Fact]
        public void SigningInThe2012WayTakesTheAccountTypedInItsDialogAndSigningOutOffersToSignInAgain()
        {
            SignIn();
            Assert.IsType<Vault2012>(Manager);
            Assert.Equal("designer", Manager.LoginInfo.UserName);
            // The service the add-in registers reports the same signed-in state as the manager.
            Assert.True(mApplication.ServiceManager.GetService(VaultService.VaultServiceType) is VaultService service && service.IsSignedIn());

            Answer<VaultSignOutDialog>(dialog => Click(dialog, "Close"));
            Run(Globals.CommandLogOut);
            Assert.False(Manager.IsSignedIn());
            AllAnswered();
        }

        [Fact]
        public void ASessionTheServerEndedIsSignedInAgainOnErrorCode300()
        {
            SignIn();
            Guid ticket = Vault2012.Instance.DocumentService.SecurityHeaderValue.Ticket;
            // A separate security service with the same ticket ends the session on the server,
            // without the add-in's knowledge.
            new SecurityService { SecurityHeaderValue = new SecuritySvc.SecurityHeader { Ticket = ticket } }.SignOut();

            VaultService service = (VaultService)mApplication.ServiceManager.GetService(VaultService.VaultServiceType);
            string owner, name;
            DateTime modified;
            // The call succeeds because the add-in meets error 300 and signs in again.
            Assert.True(service.GetVaultFileProperties("$/Designs/part.nov", out owner, out name, out modified));
            Assert.Equal("part.nov", name);
            // A different ticket shows that a new session was opened.
            Assert.NotEqual(ticket, Vault2012.Instance.DocumentService.SecurityHeaderValue.Ticket);
        }

        [Fact]
        public void OpenDownloadsIntoTheWorkingFolderAsAReadOnlyCopyUnlessCheckedOut()
        {
            SignIn();
            OpenFromVault();
            Assert.Equal(LocalCopy, mApplication.ActiveDocument.Storage.Filename);
            // A file that is not checked out comes down read-only.
            Assert.True(new FileInfo(LocalCopy).IsReadOnly);

            // A file checked out comes down writable, over the writable copy there.
            mApplication.ActiveDocument.Close();
            byte[] none;
            // Checked out to this machine's name at the path of LocalCopy.
            Manager.CheckoutFile(Manager.GetFolderByPath("$/Designs").Id, InVault.Id, Environment.MachineName, LocalCopy, "", false, true, out none);
            // Passing true queues no check-out offer, since the file is already checked out.
            OpenFromVault(true);
            Assert.False(new FileInfo(LocalCopy).IsReadOnly);
            AllAnswered();
        }

        [Fact]
        public void ClosingThePromptOfAnOpenOrARefreshKeepsTheUsersChanges()
        {
            SignIn();
            OpenFromVault();
            mApplication.ActiveDocument.Close();
            // The changes in a writable local copy stay when the prompt to overwrite it is closed.
            File.SetAttributes(LocalCopy, FileAttributes.Normal);
            // The copy grows by 16 zero bytes, so any overwrite would show in the comparison
            // below.
            byte[] changed = File.ReadAllBytes(LocalCopy).Concat(new byte[16]).ToArray();
            File.WriteAllBytes(LocalCopy, changed);
            // The overwrite prompt is closed through its dialog result rather than a button.
            OpenFromVault(overwritePrompt: prompt => prompt.DialogResult = DialogResult.Cancel);
            Assert.Equal(changed, File.ReadAllBytes(LocalCopy));

            // So do a changed document's when the prompt of a refresh is closed.
            mApplication.ActiveDocument.Dirty();
            // The refresh prompt for the changed document is closed the same way.
            Answer<Form>(prompt => prompt.DialogResult = DialogResult.Cancel);
            Run(Globals.CommandRefresh);
            Assert.Equal(LocalCopy, mApplication.ActiveDocument.Storage.Filename);
            // The document keeps its unsaved state and its file; the copy on disk keeps the
            // earlier change.
            Assert.True(mApplication.ActiveDocument.IsDirty());
            Assert.Equal(changed, File.ReadAllBytes(LocalCopy));
            AllAnswered();
        }

        [Fact]
        public void CheckOutMarksTheFileCheckedOutToThisMachineAndLeavesTheCopyWritable()
        {
            SignIn();
            OpenFromVault();
            Assert.False(InVault.CheckedOut);
            Answer<VaultCheckOutDialog>(dialog => Click(dialog, "OK"));
            Run(Globals.CommandCheckOut);
            Assert.True(InVault.CheckedOut);
            // CkOutMach holds the machine the file is checked out to.
            Assert.Equal(Environment.MachineName, InVault.CkOutMach);
            Assert.False(new FileInfo(LocalCopy).IsReadOnly);
            AllAnswered();
        }

        /// <summary>
        /// A version above the server's largest message (4 MB) can't come with the undo (1101): the
        /// undo is done again without it and the version is fetched in parts.
        /// </summary>
        [Theory]
        [InlineData(16)]
        [InlineData(4096 * 1024)]
        public void UndoCheckOutDropsTheChangesForTheVaultsVersionAndLeavesTheCopyReadOnly(int added)
        {
            SignIn();
            OpenFromVault();
            Answer<VaultCheckOutDialog>(dialog => Click(dialog, "OK"));
            Run(Globals.CommandCheckOut);
            // The test data adds either 16 bytes or 4096×1024 bytes (4 MiB), the larger pushing
            // the version over the 4 MB message limit.
            byte[] inVault = File.ReadAllBytes(LocalCopy).Concat(new byte[added]).ToArray();
            // A larger version is stored in the vault while the check-out stays, so the undo has a
            // vault version to restore and a check-out to undo.
            Manager.CheckinFile(InVault.MasterId, "kept checked out", true, DateTime.Now, null, "part.nov", inVault);
            mApplication.ActiveDocument.Dirty();

            Answer<VaultUndoCheckOutDialog>(dialog =>
            {
                // The dialog's only check box is ticked; the copy then ends equal to the vault's
                // version, as asserted below.
                Within(dialog).OfType<CheckBox>().Single().Checked = true;
                Click(dialog, "OK");
            });
            Run(Globals.CommandUndoCheckOut);
            Assert.False(InVault.CheckedOut);
            Assert.Equal(inVault, File.ReadAllBytes(LocalCopy));
            Assert.True(new FileInfo(LocalCopy).IsReadOnly);
            // The dirty mark set before the undo is gone afterwards.
            Assert.False(mApplication.ActiveDocument.IsDirty());
            AllAnswered();
        }

        /// <summary>
        /// An undo the server refuses (the check-out undone elsewhere while the dialog was open)
        /// is reported, and the copy is left writable.
        /// </summary>
        [Fact]
        public void UndoCheckOutTheServerRefusesIsReportedAndLeavesTheCopyWritable()
        {
            SignIn();
            OpenFromVault();
            Answer<VaultCheckOutDialog>(dialog => Click(dialog, "OK"));
            Run(Globals.CommandCheckOut);

            Answer<VaultUndoCheckOutDialog>(dialog =>
            {
                byte[] none;
                // Undone directly on the server inside the dialog's answer, before OK, so the
                // add-in's own undo is refused.
                Manager.UndoCheckoutFile(InVault.MasterId, false, out none);
                Click(dialog, "OK");
            });
            // The outcome dialog that reports the refusal is acknowledged.
            Answer<Autodesk.Catalyst.UI.Controls.Utility.OutcomeDialog>(dialog => dialog.DialogResult = DialogResult.OK);
            Run(Globals.CommandUndoCheckOut);
            // After the refused undo the copy stays writable.
            Assert.False(new FileInfo(LocalCopy).IsReadOnly);
            AllAnswered();
        }

        [Fact]
        public void CheckInSendsTheSavedFileAsANewVersionAndLeavesTheCopyReadOnly()
        {
            SignIn();
            OpenFromVault();
            Answer<VaultCheckOutDialog>(dialog => Click(dialog, "OK"));
            Run(Globals.CommandCheckOut);
            // Placing a part changes the document before the check-in.
            PlacePart();

            Answer<VaultCheckInDialog>(dialog =>
            {
                // The typed text becomes the comment of the new version.
                Within(dialog).OfType<TextBox>().Single().Text = "a part placed";
                Click(dialog, "OK");
            });
            Run(Globals.CommandCheckIn);
            VaultFile file = InVault;
            Assert.Equal(2, file.VerNum);
            Assert.Equal("a part placed", file.Comm);
            Assert.False(file.CheckedOut);
            // The vault's stored file is byte for byte the saved local copy.
            Assert.Equal(File.ReadAllBytes(LocalCopy), File.ReadAllBytes(Path.Combine(VaultRoot, "Designs", "part.nov")));
            Assert.True(new FileInfo(LocalCopy).IsReadOnly);
            AllAnswered();
        }

        [Fact]
        public void ClosingAChangedCheckedOutDocumentSavesItWhereItWasOpenedAndOffersToCheckItIn()
        {
            SignIn();
            OpenFromVault();
            Answer<VaultCheckOutDialog>(dialog => Click(dialog, "OK"));
            Run(Globals.CommandCheckOut);
            PlacePart();
            mApplication.ActiveDocument.Dirty();
            byte[] opened = File.ReadAllBytes(LocalCopy);

            // Closed as the user closes it: the changes are saved, and the check-in then offered
            // is taken.
            Answer<Form>(prompt => Click(prompt, "Yes"));
            Answer<Form>(prompt => Click(prompt, "Yes"));
            Answer<VaultCheckInDialog>(dialog =>
            {
                Within(dialog).OfType<TextBox>().Single().Text = "saved on close";
                Click(dialog, "OK");
            });
            // The program's own close command, as a user closes the document.
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileClose);
            Assert.DoesNotContain(mApplication.Documents.Cast<Document>(), document => document.Storage.Filename == LocalCopy);
            VaultFile file = InVault;
            Assert.Equal(2, file.VerNum);
            Assert.Equal("saved on close", file.Comm);
            Assert.False(file.CheckedOut);
            byte[] saved = File.ReadAllBytes(LocalCopy);
            // The saved copy differs from the one opened, so the changes reached the file.
            Assert.NotEqual(opened, saved);
            Assert.Equal(saved, File.ReadAllBytes(Path.Combine(VaultRoot, "Designs", "part.nov")));
            AllAnswered();
        }

        [Fact]
        public void RefreshReplacesAnOutOfDateCopyWithTheLatestVersion()
        {
            SignIn();
            OpenFromVault();
            byte[] latest = File.ReadAllBytes(LocalCopy).Concat(new byte[16]).ToArray();
            CheckInNewVersionElsewhere(latest);

            // No answer is queued: the out-of-date read-only copy is replaced without a prompt,
            // and AllAnswered would report one.
            Run(Globals.CommandRefresh);
            Assert.Equal(latest, File.ReadAllBytes(LocalCopy));
            Assert.Equal(LocalCopy, mApplication.ActiveDocument.Storage.Filename);
            AllAnswered();
        }

        [Fact]
        public void MapFoldersKeepsTheWorkingFolderChosenForAVaultFolder()
        {
            SignIn();
            string drawings = Path.Combine(mWork, "drawings");
            Answer<MapFoldersDialog>(dialog =>
            {
                // Maps $/Designs to a subfolder of the working folder.
                dialog.Map("$/Designs", drawings);
                Click(dialog, "OK");
            });
            Run(Globals.CommandMapFolders);
            Assert.Contains(WorkingFolderSettings.GetWorkingFolderSettings("localhost", mVault).ReadWorkingFolderList(),
                entry => entry.VirtualPath == "$/Designs" && entry.PhysicalPath == drawings);

            // The next open follows the new mapping, so the drawing lands in the mapped folder,
            // not under mWork/Designs.
            OpenFromVault();
            Assert.Equal(Path.Combine(drawings, "part.nov"), mApplication.ActiveDocument.Storage.Filename);
            AllAnswered();
        }

        [Fact]
        public void UpdatingADocumentWhoseFileIsOutOfDateWarnsAndIsCancelled()
        {
            SignIn();
            OpenFromVault();
            Document document = mApplication.ActiveDocument;
            DocumentUpdateEventContext update = new DocumentUpdateEventContext(mApplication, this, document, EventContextTiming.Before);
            mApplication.EventManager.DocumentEvents.FireDocumentUpdated(update);
            Assert.False(update.EventCanceled);

            // A newer version in the vault makes the open copy out of date.
            CheckInNewVersionElsewhere(File.ReadAllBytes(LocalCopy).Concat(new byte[16]).ToArray());
            Answer<Form>(warning => Click(warning, "OK"));
            update = new DocumentUpdateEventContext(mApplication, this, document, EventContextTiming.Before);
            mApplication.EventManager.DocumentEvents.FireDocumentUpdated(update);
            // The add-in cancels the update after its warning, which the queued "OK" acknowledges.
            Assert.True(update.EventCanceled);
            AllAnswered();
        }
    }
}
