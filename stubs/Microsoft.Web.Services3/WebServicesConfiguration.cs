// Stand-in for the WSE3 web services library (Microsoft.Web.Services3): only the messaging
// configuration that 062 reads. No SOAP messaging is done here.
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
