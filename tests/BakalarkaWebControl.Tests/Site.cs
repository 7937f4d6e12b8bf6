/*
 * Test fixture that starts the web application through start.sh and waits until Default.aspx
 * answers. It first builds a document library with a random name holding the folders Forms, Prijem
 * and Smlouvy and one 3 KB file. It also builds XML-RPC server data in a temporary folder, with a
 * 2 KB file and a CSV of one employee, and passes both locations to the script in environment
 * variables. Dispose stops the script and deletes both data folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace BakalarkaWebControl.Tests
{
    // Spustí web tak jako start.sh, nad knihovnou a daty XML-RPC serveru, které vytvoří, a po testech vše ukončí a smaže
    public class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:8080/";
        /// <summary>
        /// The random suffix keeps this library apart from others in the same SiteCollection
        /// folder, and the tests build expected paths and rows from it.
        /// </summary>
        public readonly string Library = "Test" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string libraryPath;
        private readonly string xmlRpcData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public Site()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binaries to the folder holding start.sh; TrimEnd makes each
            // step drop a whole folder, and if no folder up to the root has the script, the loop
            // ends in an exception.
            while (!File.Exists(Path.Combine(root, "start.sh"))) { root = Path.GetDirectoryName(root.TrimEnd('/')); }
            libraryPath = Path.Combine(root, "src/BakalarkaWebService/App_Data/SiteCollection/knihovna", Library);
            Directory.CreateDirectory(Path.Combine(libraryPath, "Forms"));
            Directory.CreateDirectory(Path.Combine(libraryPath, "Prijem"));
            Directory.CreateDirectory(Path.Combine(libraryPath, "Smlouvy"));
            // Zero-filled files of 3072 and 2048 bytes are what the tests expect to see listed as
            // 3 KB and 2 KB.
            File.WriteAllBytes(Path.Combine(libraryPath, "Smlouvy", "Smlouva2024.txt"), new byte[3072]);
            Directory.CreateDirectory(Path.Combine(xmlRpcData, "soubory"));
            File.WriteAllBytes(Path.Combine(xmlRpcData, "soubory", "dokument.pdf"), new byte[2048]);
            File.WriteAllText(Path.Combine(xmlRpcData, "zamestnanci.csv"), "jmeno,prijmeni,id,oddeleni,funkce\nJan,Novak,7,Vyvoj,programator\n");

            ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = root, UseShellExecute = false };
            start.EnvironmentVariables["SKIP_BUILD"] = "1";
            start.EnvironmentVariables["XMLRPC_FILES"] = Path.Combine(xmlRpcData, "soubory");
            start.EnvironmentVariables["XMLRPC_CSV"] = Path.Combine(xmlRpcData, "zamestnanci.csv");
            process = Process.Start(start);
            // Polls up to 91 times, 2 seconds apart; a WebException on the 91st attempt passes the
            // filter and escapes, so the fixture fails after about three minutes.
            for (int i = 0; ; i++)
            {
                try { Get("Default.aspx"); return; }
                catch (WebException) when (i < 90) { Thread.Sleep(2000); }
            }
        }

        public static string Get(string page)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 }) { return client.DownloadString(Url + page); }
        }

        public void Dispose()
        {
            // Sends SIGTERM to the bash process, then waits up to 30 seconds for it to exit before
            // the folders are removed.
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(30000);
            Directory.Delete(libraryPath, true);
            Directory.Delete(xmlRpcData, true);
        }
    }

    /// <summary>
    /// Every test class marked Collection("Site") shares one Site, created before the first of them
    /// runs and disposed after the last.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
