/*
 * Provides the login command that signs in through the 2013 service manager and stores it as the
 * plug-in's shared VaultSrvMgrInstance. OnExecute marks the 2013 login button as active and calls
 * Login. Login fixes the service version on first use. If the 2012 version was chosen earlier, it
 * shows a restart warning instead. Otherwise it attaches an assembly resolver around obtaining the
 * manager and signing in, so that dependencies can be loaded from the Vault2013 folder. Enabled
 * keeps the command available until the shared manager reports that it is signed in.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Microsoft.Web.Services3;
using Autodesk.Catalyst.Components.Core.Localization;
using VaultSrv3 = Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using VaultSrvMgr = Autodesk.Catalyst.Novastar.Toolkits.VaultSrv2013.Objects.VaultSrvMgr;
using Globals = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
  internal class CommandLogInVDF : Autodesk.Catalyst.Components.Framework.Objects.Command
  {
    #region | Constructors  |
    public CommandLogInVDF(Autodesk.Catalyst.Components.Framework.Objects.Application application) :
      base(application)
    {
    }
    #endregion

    public override string UniqueIdentifier
    {
      get { return Globals.CommandLogInVDF; }
    }

    public override bool Enabled
    {
      get
      {
        if (!base.Enabled)
          return false;

        // If VaultSrvMgrInstance is null, it had been disposed by VDF automatically the first time
        // some other command executes. In this case, we allow the user to run the login command again.
        // Otherwise, we should examine if it is currently signed in.
        if (PlugIn.PlugIn.VaultSrvMgrInstance != null)
        {
          if (PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
            return false;
        }

        // Reached when there is no manager or the manager is not signed in.
        return true;
      }
    }

    protected override void OnExecute()
    {
		PlugIn.PlugIn.ActiveLoginBtnVersion = Globals.VaultServiceVersion.Vault2013;

		Login();

    }

	/// <summary>
	/// Runs when the runtime fails to load an assembly by name. It looks for the simple name plus
	/// .dll under the base directory's Vault2013 folder, then under a subfolder named after the
	/// current UI culture. For a request for Foo with culture de-DE, it tries Vault2013\Foo.dll and
	/// then Vault2013\de-DE\Foo.dll. Returning null leaves the load as failed.
	/// </summary>
	static Assembly ResolveAssembly(object sender, ResolveEventArgs args) 
	{
        // Parsing the display name keeps only the simple name for the file name, so version,
        // culture and key parts of the request are ignored.
        AssemblyName assemblyName = new AssemblyName(args.Name);

		string path =
        AppDomain.CurrentDomain.BaseDirectory + "Vault2013\\";
		string fullname = path + assemblyName.Name + ".dll";	
		
		System.Globalization.CultureInfo ci = LocalizationUtils.CurrentUICulture;  	
        string localizedFullName = path + ci.ToString() + "\\" + assemblyName.Name + ".dll";

        if (File.Exists(fullname)) 
        {
            return Assembly.LoadFile(fullname);
        }
        else if (File.Exists(localizedFullName))
        {
            return Assembly.LoadFile (localizedFullName);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Returns true only if the shared manager reports it is signed in after SignIn. Returns false
    /// without signing in when the 2012 version is already active.
    /// </summary>
    public static bool Login()
    {
		// The first login fixes the session's version to 2013. Any value other than None or
		// Vault2012 falls through unchanged.
		if (PlugIn.PlugIn.CurrentVaultSrvVersion == Globals.VaultServiceVersion.None )
		{
			//It is the first time to login. 
			PlugIn.PlugIn.CurrentVaultSrvVersion = Globals.VaultServiceVersion.Vault2013;
		}
		else if (PlugIn.PlugIn.CurrentVaultSrvVersion == Globals.VaultServiceVersion.Vault2012)
		{
			ReportRestartWarning();
			return false;
		}

		
		// The resolver is attached only while the manager is obtained and signed in, and is
		// detached afterwards.
		AppDomain.CurrentDomain.AssemblyResolve += 
		  new ResolveEventHandler(ResolveAssembly);	
		  
		// Runs after the resolver is attached, so loads needed to reach VaultSrvMgr.Instance can
		// go through ResolveAssembly.
		SetVaultSrvManager();
	
		PlugIn.PlugIn.VaultSrvMgrInstance.SignIn();
          
		AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(ResolveAssembly);
		return PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn();;
	}

    static private void SetVaultSrvManager()
	{
		
		PlugIn.PlugIn.VaultSrvMgrInstance = VaultSrvMgr.Instance;
	}

	/// <summary>
	/// Shows a warning task dialog with only an OK button, with title and text from resources,
	/// shown for the application's MDI parent window.
	/// </summary>
	static private void ReportRestartWarning()
	{
		var dialog = new Autodesk.Catalyst.Components.Controls.Objects.TaskDialog("Prompt Restart for 2013");
        dialog.CommonButtons = Autodesk.Catalyst.Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;
        dialog.DefaultButton = (int)Autodesk.Catalyst.Components.Interfaces.Controls.Objects.TaskDialogResult.Ok;

        dialog.MainInstruction = string.Format(Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RestartPromptFor2013);
        dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
        dialog.WindowTitle =
          Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultWarningDialogTitle;

        dialog.PositionRelativeToWindow = true;
        dialog.AllowDialogCancellation = true;
        var hWnd = PlugIn.PlugIn.Application.MDIParent.Window.Handle;
        dialog.Show(hWnd);
	}
  }
}
