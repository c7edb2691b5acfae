/*
 * Exercises the 2012 vault manager singleton directly against the server at localhost: signing in
 * and out, signing in again after a lost session, and a file's add, download, check-out, check-in
 * and undo. Each test signs in to a vault with a fresh name, and Dispose signs out so that the
 * shared Instance starts the next test signed out. Every test belongs to the Vault collection, so
 * xUnit never runs them in parallel on the singleton.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Services.Protocols;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrv2012.Objects;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Connectivity.WebServices;
using Xunit;

namespace Tests.Vault
{
	[Collection("Vault")]
	public class VaultSrv2012Tests : IDisposable
	{
		private readonly VaultSrvMgr mMgr = VaultSrvMgr.Instance;

		private VaultLoginInfo SignIn()
		{
			// The server is given with a port, and the manager builds its service URLs from it, as
			// SignInAndOut checks.
			var login = new VaultLoginInfo("designer", "secret", "localhost:8080", "Vault" + Guid.NewGuid().ToString("N"), false, false, true);
			mMgr.SignIn(login);
			return login;
		}

		public void Dispose()
		{
			if (mMgr.IsSignedIn())
				mMgr.SignOut();
		}

		private static string ErrorCode(SoapException ex)
		{
			// The server's error code is the text of the errorcode element in the fault's Detail.
			return ex.Detail["errorcode"].InnerText;
		}

		[Fact]
		public void SignInAndOut()
		{
			var login = SignIn();
			Assert.True(mMgr.IsSignedIn());
			Assert.Same(login, mMgr.LoginInfo);
			// The size limit is given in KB, and 4096 KB is 4 MB.
			Assert.Equal(4096, mMgr.MaximumFileSizeInKB);
			Assert.True(mMgr.IsActionPermitted(VaultPermissions.PermissionCheckoutFiles));
			Assert.Contains(login.Vault, mMgr.GetAllknowledgeVaults());
			Assert.Equal("$", mMgr.GetRootFolder().FullName);
			Assert.Equal("http://localhost:8080/AutodeskDM/Services/DocumentService.asmx", mMgr.DocumentService.Url);

			mMgr.SignOut();
			Assert.False(mMgr.IsSignedIn());
			Assert.False(mMgr.IsActionPermitted(VaultPermissions.PermissionCheckoutFiles));
			// After sign-out, a server call fails with error code 300.
			Assert.Equal("300", ErrorCode(Assert.Throws<SoapException>(() => mMgr.GetRootFolder())));
		}

		[Fact]
		public void SignInOverHttpsWithNoPortGiven()
		{
			var login = new VaultLoginInfo("designer", "secret", "https://localhost", "Vault" + Guid.NewGuid().ToString("N"), false, false, true);
			mMgr.SignIn(login);
			// Signing in again makes every service anew, not from one an earlier test made after its sign-out.
			mMgr.ReSignIn();
			Assert.True(mMgr.IsSignedIn());
			Assert.Equal("https://localhost", login.ServerPath);
			Assert.Contains(login.Vault, mMgr.GetAllknowledgeVaults());
			// With no port given, the service URL also has none.
			Assert.Equal("https://localhost/AutodeskDM/Services/DocumentService.asmx", mMgr.DocumentService.Url);
		}

		[Fact]
		public void ReSignInAfterTheServerDroppedTheSession()
		{
			SignIn();
			var root = mMgr.GetRootFolder();
			// The server ends the session behind the manager's back: its next call answers 300.
			new SecurityService { SecurityHeaderValue = new SecuritySvc.SecurityHeader { Ticket = mMgr.DocumentService.SecurityHeaderValue.Ticket } }.SignOut();
			// The manager still believes it is signed in, but the server answers 300.
			Assert.Equal("300", ErrorCode(Assert.Throws<SoapException>(() => mMgr.GetRootFolder())));

			mMgr.ReSignIn();
			Assert.True(mMgr.IsSignedIn());
			// The same root id after signing in again shows that the new session reached the same
			// vault.
			Assert.Equal(root.Id, mMgr.GetRootFolder().Id);
		}

		[Fact]
		public void AddDownloadCheckOutCheckInAndUndo()
		{
			SignIn();
			var folder = mMgr.AddFolder("Designs", mMgr.GetRootFolder().Id);
			Assert.Equal("$/Designs", mMgr.GetFolderByPath("$/Designs").FullName);
			var added = mMgr.AddFile(folder.Id, "pump.iam", "first", DateTime.Now, new VaultFileAssocParam[0], Encoding.ASCII.GetBytes("v1"));
			Assert.Equal(1, added.VerNum);

			byte[] contents;
			Assert.Equal("pump.iam", mMgr.DownloadFile(added.Id, false, out contents));
			Assert.Equal("v1", Encoding.ASCII.GetString(contents));
			// On the two-byte contents "v1", the arguments 1 and 5 return just "1".
			Assert.Equal("1", Encoding.ASCII.GetString(mMgr.DownloadFilePart(added.Id, 1, 5, false)));
			// Removing the file name from its latest path leaves its folder.
			Assert.Equal("$/Designs", mMgr.GetLatestFilePathsByFileName("pump.iam").Single().Path.Replace("/pump.iam", ""));

			var checkedOut = mMgr.CheckoutFile(folder.Id, added.Id, "bench", @"C:\Work\Designs\pump.iam", "edit", true, false, out contents);
			Assert.True(checkedOut.CheckedOut);
			Assert.Equal("bench", checkedOut.CkOutMach);
			Assert.Equal("v1", Encoding.ASCII.GetString(contents));
			// A second check-out of a file already checked out fails with error code 1003.
			Assert.Equal("1003", ErrorCode(Assert.Throws<SoapException>(() =>
				mMgr.CheckoutFile(folder.Id, added.Id, "bench", "", "", false, false, out contents))));

			// Checking in by MasterId adds version 2 and ends the check-out.
			var checkedIn = mMgr.CheckinFile(added.MasterId, "second", false, DateTime.Now, null, "pump.iam", Encoding.ASCII.GetBytes("v2"));
			Assert.Equal(2, checkedIn.VerNum);
			Assert.False(mMgr.GetLatestFileByMasterId(added.MasterId).CheckedOut);
			// Both versions stay listed under the one MasterId.
			Assert.Equal(2, mMgr.GetFilesByMasterId(added.MasterId).Count);

			mMgr.CheckoutFile(folder.Id, checkedIn.Id, "bench", "", "", false, false, out contents);
			// Undoing with true hands back the latest version's contents, v2.
			var undone = mMgr.UndoCheckoutFile(added.MasterId, true, out contents);
			Assert.False(undone.CheckedOut);
			Assert.Equal("v2", Encoding.ASCII.GetString(contents));
		}

		[Fact]
		public void AFileAddedWithADependencyListsTheFileItDependsOn()
		{
			SignIn();
			var folder = mMgr.AddFolder("Pump", mMgr.GetRootFolder().Id);
			var part = mMgr.AddFile(folder.Id, "shaft.ipt", "", DateTime.Now, new VaultFileAssocParam[0], Encoding.ASCII.GetBytes("shaft"));
			var assembly = mMgr.AddFile(folder.Id, "pump.iam", "", DateTime.Now,
				new[] { new VaultFileAssocParam(part.Id, "$/Pump/shaft.ipt", "1", "", VaultFileAssociationType.Dependency) }, Encoding.ASCII.GetBytes("pump"));
			// The shaft, as the dependency given at add time, is the only file listed for the
			// assembly.
			Assert.Equal("$/Pump/shaft.ipt", mMgr.GetLatestAssociatedFilePathsByMasterId(assembly.MasterId).Single().Path);
		}
	}
}
