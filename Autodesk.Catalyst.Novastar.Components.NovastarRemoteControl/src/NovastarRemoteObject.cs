/*
 * Passes file-open requests, made through this MarshalByRefObject, to the application's main
 * window. Each request stores launch info under a new cookie from a shared static counter, then
 * posts WM_LAUNCH carrying that cookie, so the window's message loop does the work later.
 * SetApplication must be called before either open method, since both use the static application
 * reference.
 */
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl
{
    public class NovastarRemoteObject : System.MarshalByRefObject
    {
        public static Application mApplication;
        /// <summary>
        /// This is static, so every instance shares it; it is incremented before use, so the first
        /// cookie is 1.
        /// </summary>
        private static int LauncherCookie;

        public NovastarRemoteObject()
        {
        }

        public void SetApplication(Application application)
        {
            mApplication = application;
        }

        public bool OpenFile(string csFullPath)
        {
            string newString;
            char[] Array = csFullPath.ToCharArray();
            newString = new string(Array);

            mApplication.AddLaunchInfo(++LauncherCookie, csFullPath);

            Autodesk.Catalyst.Components.Core.Win32.User32.PostMessage(mApplication.MDIParent.Window.Handle,
                                                                       (uint)Messages.WM_LAUNCH,
                                                                       (uint)0, (uint)LauncherCookie);

            return true;
        }
        public bool OpenFileWithArgs(string[] args)
        {
            // Null or empty input returns false without taking a cookie or posting a message.
            if (null == args || args.Count() < 1)
            {
                return false;
            }

            //Setting arg0 string i.e. the path of the application executable
            string arg0 = mApplication.CommandLineManager.Parser.ApplicationName;
            mApplication.AddLaunchInfo(++LauncherCookie, args[0]);

            //Creating hybrid list of size of args + 1
            int listSize = args.Count() + 1;
            // For example, args {"a.ipm", "-x"} becomes {applicationName, "a.ipm", "-x"}, putting
            // the application name first as in an ordinary command line.
            string[] arguments = new string[listSize];
            arguments[0] = arg0; //assigning arg0 to new list
            for (int i = 1; i < listSize; i++)
            {
                arguments[i] = args[i - 1]; //assigning rest of elements to list
            }

            //Reinitializing Command Line Manager
            mApplication.CommandLineManager.ReInitializeWithNewCommandLine(arguments);

            //Posting a message to IP to start processing
            Autodesk.Catalyst.Components.Core.Win32.User32.PostMessage(mApplication.MDIParent.Window.Handle,
                                                                       (uint)Messages.WM_LAUNCH,
                                                                       (uint)0, (uint)LauncherCookie);

            return true;
        }
    }
}
