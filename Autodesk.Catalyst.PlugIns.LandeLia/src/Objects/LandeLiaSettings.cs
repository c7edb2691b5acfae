/*
 * Holds the login state and user credentials as settings. A Settings subclass of the framework
 * settings owns one instance and reports the identity-and-storage settings identifier as its own.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.PlugIns.LandeLia.Services;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Objects
{
   public class LandeLiaSettings
   {
      private string mServiceId = string.Empty;
      private bool mLoggedIn = false;
      private string mUserId = string.Empty;
      /// <summary>
      /// This field and the next back UserToken and UserTokenSecret, which store and return values
      /// exactly as given; no conversion happens here.
      /// </summary>
      private string mEncryptedUserToken = string.Empty;
      private string mEncryptedUserTokenSecret = string.Empty;


      public bool LoggedIn
      {
         get { return mLoggedIn; }
         set { mLoggedIn = value; }
      }
      public string UserId
      {
         get { return mUserId; }
         set { mUserId = value; }
      }
      public string UserToken
      {
         get { return mEncryptedUserToken; }
         set { mEncryptedUserToken = value; }
      }
      public string UserTokenSecret
      {
         get { return mEncryptedUserTokenSecret; }
         set { mEncryptedUserTokenSecret = value; }
      }
      /// <summary>
      /// Has no setter and reads the LandeLia service id on each call.
      /// </summary>
      public string ServiceID
      {
         get { return Services.LandeLia.LandeLiaId.ToString(); }
      }
   }

   public class Settings : Autodesk.Catalyst.Components.Framework.Objects.FrameworkSettings
   {
      /// <summary>
      /// Starts with default, logged-out values; the setter replaces the whole object.
      /// </summary>
      private LandeLiaSettings mLandeLiaSettings = new LandeLiaSettings();

      public LandeLiaSettings LandeLiaSettings
      {
         get { return mLandeLiaSettings; }
         set { mLandeLiaSettings = value; }
      }

      /// <summary>
      /// Reports the identity-and-storage settings identifier as this settings object's unique
      /// identifier.
      /// </summary>
      public override string UniqueIdentifier
      {
         get { return Names.Settings.IdentityAndStorageSettings.UniqueIdentifier; }
      }
   }
}
