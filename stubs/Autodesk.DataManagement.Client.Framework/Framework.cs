// Stand-in for the vault development framework (Autodesk.DataManagement.Client.Framework.*) that
// the 2013 vault toolkit (Novastar.Toolkits.VaultSrv2013) signs in through: its login dialog is not rebuilt, so a login
// only succeeds with the account that a test's own RememberLogin call keeps (the framework's
// remembered credentials); otherwise it ends as cancelled. Connections go to the local vault of
// the web services stand-in.
using System.Drawing;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Forms.Library
{
	public static class ApplicationConfiguration
	{
		// The icon the login and logout dialogs show.
		public static Icon ApplicationIcon { get; set; }
	}
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
	public class Connection
	{
		internal Connection(string server, string vault, string userName, string password)
		{
			Server = server;
			Vault = vault;
			UserName = userName;
			Password = password;
			WebServiceManager = new WebServiceManager(userName, password, vault);
		}

		public string Server { get; private set; }

		public string Vault { get; private set; }

		public string UserName { get; private set; }

		public string Password { get; private set; }

		public bool IsWindowsAuthenticatedConnection
		{
			get { return false; }
		}

		public long UserID
		{
			get { return WebServiceManager.UserId; }
		}

		public WebServiceManager WebServiceManager { get; private set; }
	}
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
	public class LoginSettings
	{
		public enum AutoLoginModeValues { RestoreAndExecute, UseVaultsThanCredentials, DoNotAutoLogin }

		public bool AllowAnonymousLogin { get; set; }

		public AutoLoginModeValues AutoLoginMode { get; set; }
	}

	public class LogoutSettings
	{
	}
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
	public static class Library
	{
		private static string[] sRemembered;

		// A test's own call: the account that the next login signs in with (null forgets it).
		public static void RememberLogin(string server, string vault, string userName, string password)
		{
			sRemembered = vault == null ? null : new[] { server, vault, userName, password };
		}

		// Signs in with the remembered account unless auto login is off; with none, ends as cancelled (null).
		public static Connection Login(LoginSettings settings)
		{
			if (sRemembered == null || (settings != null && settings.AutoLoginMode == LoginSettings.AutoLoginModeValues.DoNotAutoLogin))
				return null;
			return new Connection(sRemembered[0], sRemembered[1], sRemembered[2], sRemembered[3]);
		}

		// Signs the connection out; the stand-in's logout dialog offers no new sign-in, so none is handed back.
		public static Connection Logout(Connection connection, LogoutSettings logoutSettings, LoginSettings loginSettings)
		{
			if (connection != null)
				connection.WebServiceManager.SecurityService.SignOut();
			return null;
		}
	}
}
