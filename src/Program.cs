/*
 * Passes version queries to Update, and on start records the app's version and name in Update
 * before calling Checker.Start with the server version.
 */
using System;
using UpdateGame;

namespace UpdateTranslationMGT2
{
    class Program
    {
        public static string GetVersionDLL()
        {
            return Update.GetVersionDLL();
        }

        public static void Start(string versionDLLServer, string versionApp, string nameApp)
        {
            try
            {
                Update.SetVersionApp(versionApp);
                Update.SetNameApp(nameApp);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Runs even when setting the version or name threw, since that exception is only
            // printed.
            Checker.Start(versionDLLServer);
        }
    }
}
