// Stand-in for the web services tools of the vault library (Autodesk.Connectivity.WebServicesTools):
// the services of one signed-in session, all carrying its ticket.
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
	public class WebServiceManager
	{
		public WebServiceManager(string userName, string password, string vault)
		{
			SecurityService = new SecurityService { SecurityHeaderValue = new SecuritySvc.SecurityHeader() };
			SecurityService.SignIn(userName, password, vault);
			var header = SecurityService.SecurityHeaderValue;
			DocumentService = new DocumentService { SecurityHeaderValue = new DocumentSvc.SecurityHeader { Ticket = header.Ticket, UserId = header.UserId } };
			AdminService = new AdminService { SecurityHeaderValue = new AdminSvc.SecurityHeader { Ticket = header.Ticket, UserId = header.UserId } };
			KnowledgeVaultService = new KnowledgeVaultService();
		}

		public SecurityService SecurityService { get; private set; }

		public DocumentService DocumentService { get; private set; }

		public AdminService AdminService { get; private set; }

		public KnowledgeVaultService KnowledgeVaultService { get; private set; }

		public long UserId
		{
			get { return SecurityService.SecurityHeaderValue.UserId; }
		}

		// Kept for the caller; the stand-in's sessions don't expire while the program runs.
		public bool ReSignIn { get; set; }
	}
}
