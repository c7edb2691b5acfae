using System;
using Autodesk.Catalyst.PlugIns.LandeLia.Migrators;
using Autodesk.Catalyst.PlugIns.LandeLia.UI;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Services
{
    /// <summary>
    /// The program's client of the online identity and storage service, which Novastar.PlugIns.LandeLia registers. Once
    /// the user has signed in, the documents that the earlier release published online are moved
    /// into the user's storage.
    /// </summary>
    public class LandeLia : LandeLiaService
    {
        public static readonly Guid LandeLiaId = new Guid("{6465406E-6798-47E7-A2AB-B9A2FA2C2C4B}");

        public override Guid UniqueIdentifier
        {
            get { return LandeLiaId; }
        }

        public override void Login()
        {
            base.Login();
            if (LoggedIn)
            {
                new NitrogenToNitrousMigrator(this, ProgressDialogControler.Singleton()).Migrate();
            }
        }
    }
}
