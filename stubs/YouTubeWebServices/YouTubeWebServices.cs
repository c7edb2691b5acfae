// Stand-in for the YouTube web-service plug-in: a sign-in service of the video site. No site is
// reached here: the service starts signed out, no credentials are kept between sessions, and the
// sign-in page never opens (Login ends as cancelled). Only a test's own SignIn call signs an account
// in; a published file is then "uploaded" by copying it into that account's folder.
using System;
using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services
{
    public class YouTubeWebServices : Service
    {
        public static readonly Guid YouTubeWebServiceType = new Guid("{6B0F7C52-3E1D-4B8B-9D0E-2C1F7A5D9E31}");

        private static readonly Guid mUniqueIdentifier = new Guid("{0D9C3A41-7B5E-4F2A-8C6D-1E3B5A7C9F02}");

        private string mAccount;

        public override Guid UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public override Guid ServiceType
        {
            get { return YouTubeWebServiceType; }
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
            get { return mAccount == null ? null : Path.Combine(Path.Combine(Path.GetTempPath(), "YouTubeWebServices"), mAccount); }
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
        /// Uploads a video file for the signed-in account; false when signed out or the file is missing.
        /// </summary>
        public bool PubFile(string fileName, bool showProgress)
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
