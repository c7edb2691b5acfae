// Stand-in for the WSE3 web services library (Microsoft.Web.Services3): only the messaging
// configuration that Talrerex.Toolkits.VaultSrvBase reads and the response exception that Novastar.PlugIns.VaultAddin parses. No SOAP messaging is done here.
namespace Microsoft.Web.Services3.Configuration
{
    public static class WebServicesConfiguration
    {
        private static readonly MessagingConfiguration mMessaging = new MessagingConfiguration();

        public static MessagingConfiguration MessagingConfiguration
        {
            get { return mMessaging; }
        }
    }

    public class MessagingConfiguration
    {
        /// <summary>
        /// The largest message the client sends or accepts; the library's default is 4096 KB.
        /// </summary>
        public long MaxMessageLengthInBytes
        {
            get { return 4096L * 1024; }
        }
    }
}

namespace Microsoft.Web.Services3
{
    /// <summary>
    /// Thrown by the library when a response can't be processed; Novastar.PlugIns.VaultAddin hands it to its web exception parser.
    /// </summary>
    public class ResponseProcessingException : System.Net.WebException
    {
        public ResponseProcessingException(string message) : base(message) { }
    }
}
