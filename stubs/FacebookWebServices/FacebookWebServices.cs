// Stand-in for the Facebook web-service plug-in: a sign-in service of the social network. No site is
// reached here: the service starts signed out, no credentials are kept between sessions, and the
// sign-in page never opens (Login ends as cancelled). Only a test's own SignIn call signs an account
// in; a published file is then "uploaded" by copying it into that account's folder.
using System;
using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.PlugIns.FacebookWebServices.Services
{
    public class FacebookWebServices : Service
    {
        public static readonly Guid FacebookWebServiceType = new Guid("{A4E2C9B7-58D3-4C61-B0F9-7D2E1A3C5B84}");

        private static readonly Guid mUniqueIdentifier = new Guid("{F1B3D5E7-2A4C-4E6F-9B8D-3C5E7A9B1D26}");

        public enum SupportedVideoFormat
        {
            AVI,
            WMV,
            MP4
        }

        private string mAccount;

        public override Guid UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public override Guid ServiceType
        {
            get { return FacebookWebServiceType; }
        }

        public bool LoggedIn
        {
            get { return mAccount != null; }
        }

        public bool LoginCancelled { get; private set; }

        /// <summary>
        /// The folder the signed-in account's uploads are kept in.
        /// </summary>
        public string UploadFolder
        {
            get { return mAccount == null ? null : Path.Combine(Path.Combine(Path.GetTempPath(), "FacebookWebServices"), mAccount); }
        }

        /// <summary>
        /// Would sign in with the credentials of the last session; none are kept here.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Would show the site's sign-in page; the site is not reached, so the sign-in is cancelled.
        /// </summary>
        public void Login()
        {
            LoginCancelled = !LoggedIn;
        }

        public void SignIn(string account)
        {
            mAccount = account;
            LoginCancelled = false;
        }

        public void Logout()
        {
            mAccount = null;
        }

        /// <summary>
        /// Uploads a video for the signed-in account; false when signed out or the file is missing.
        /// </summary>
        public bool UploadVideo(string fileName, SupportedVideoFormat format, bool showProgress)
        {
            if (!LoggedIn || !File.Exists(fileName))
            {
                return false;
            }
            Directory.CreateDirectory(UploadFolder);
            File.Copy(fileName, Path.Combine(UploadFolder, Path.GetFileName(fileName)), true);
            return true;
        }
    }
}
