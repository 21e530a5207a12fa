/*
 * Makes sure a local UpdateGame.dll exists and is not older than the version the update server
 * lists, downloading it when missing or older, then calls Program.Start with the server's version
 * and this assembly's version and name. The server base comes from the UPDATE_SERVER environment
 * variable, with a fixed address used when it is unset. The DLL version is read from the second
 * line of the server's LastUpdate file.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Diagnostics;

namespace UpdateTranslationMGT2
{
    class PreLaunch
    {
        private static string versionDLLServer;
        private static FileVersionInfo versionDLLClient;
        /// <summary>
        /// Read once when the class is first used; null means unset, and both downloads then use
        /// built-in default addresses.
        /// </summary>
        private static string server = Environment.GetEnvironmentVariable("UPDATE_SERVER");

        static void UpdateDLL()
        {
            File.Delete("UpdateGame.dll");

            WebClient client = new WebClient();
            client.DownloadFile(server == null ? "https://github.com/Quadeto/UpdateMDG2/blob/1111521964/UpdateGame.dll?raw=true" : server + "/UpdateGame.dll", "UpdateGame.dll");
        }

        [STAThread]
        static void Main(string[] args)
        {

            if (File.Exists("UpdateDLL.exe"))
                File.Delete("UpdateDLL.exe");

            string[] list;
            var client = new WebClient();
            // Splitting on both "\r\n" and "\n" accepts either line ending, so list[1] is the
            // second line; the file needs at least two lines.
            list = client.DownloadString(server == null ? "https://raw.githubusercontent.com/Quadeto/UpdateMDG2/1111521964/LastUpdate" : server + "/LastUpdate").Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            Console.WriteLine("Проверяю обновление DLL");

            string versionApp;
            string nameApp;
            versionApp = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            nameApp = Assembly.GetExecutingAssembly().GetName().Name;

            StreamReader reader;

            try
            {
                // Opening and closing a reader only tests that the file can be read; any failure,
                // such as a missing file, leads to a fresh download.
                reader = new StreamReader("UpdateGame.dll");
                reader.Close();
            }
            catch (Exception)
            {
                Console.WriteLine("Скачиваю DLL");

                UpdateDLL();
                // A freshly downloaded DLL is taken as current, so no version comparison is made.
                Program.Start(list[1], versionApp, nameApp);
                return;
            }

            try
            {
                versionDLLClient = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.CurrentDirectory, "UpdateGame.dll"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            versionDLLServer = list[1];

            Console.WriteLine($"Версия DLL на сервере: {versionDLLServer}\nКлиентская версия DLL: {versionDLLClient.FileVersion}");

            // Version compares fields numerically: server "1.10.0" against client "1.9.0" gives 1,
            // so the DLL is replaced; equal or newer local versions are kept.
            switch (new Version(versionDLLServer).CompareTo(new Version(versionDLLClient.FileVersion)))
            {
                case 1:
                    Console.WriteLine("Обновляю DLL");
                    UpdateDLL();
                    Console.WriteLine("DLL обновлен");
                    break;
            }

            Program.Start(versionDLLServer, versionApp, nameApp);
        }
    }
}
