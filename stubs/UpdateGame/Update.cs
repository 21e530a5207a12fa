// Stand-in for UpdateGame.dll, the published library that the update server
// hands out; it can't be had here. Only the members that src/ calls.
using System;
using System.Diagnostics;

namespace UpdateGame
{
    public static class Update
    {
        internal static string versionApp;
        internal static string nameApp;

        public static void SetVersionApp(string version)
        {
            versionApp = version;
        }

        public static void SetNameApp(string name)
        {
            nameApp = name;
        }

        public static string GetVersionDLL()
        {
            return FileVersionInfo.GetVersionInfo(typeof(Update).Assembly.Location).FileVersion;
        }
    }

    public static class Checker
    {
        public static void Start(string versionServer)
        {
            string versionDLL = Update.GetVersionDLL();
            Console.WriteLine($"{Update.nameApp} {Update.versionApp}, DLL {versionDLL}: "
                + (versionDLL == versionServer ? "версия сервера" : "не версия сервера " + versionServer));
        }
    }
}
