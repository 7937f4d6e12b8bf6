/*
 * Calls the web methods of BakalarkaWebServices.asmx on the running site with hand-built SOAP 1.1
 * envelopes and checks their results. Call wraps the parameters in the service namespace, sends
 * the SOAPAction header and returns the single <method>Result element. Files flattens a file list
 * to name|size|url strings for comparison. Expected values are built from the fixture's library,
 * and the upload test leaves its file there for the rest of the run.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace BakalarkaWebControl.Tests
{
    // Webové metody služby BakalarkaWebServices.asmx volané přes SOAP
    [Collection("Site")]
    public class WebServiceTests
    {
        /// <summary>
        /// Must equal the service's XML namespace, since method, parameter and result elements are
        /// all looked up in it.
        /// </summary>
        private static readonly XNamespace Ns = "http://documents.example/webservices";
        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly Site site;

        public WebServiceTests(Site site) { this.site = site; }

        // Zavolá webovou metodu s parametry (název, hodnota, ...) a vrátí její výsledek
        private static XElement Call(string method, params string[] nameValues)
        {
            XElement body = new XElement(Ns + method);
            // Arguments come in name, value pairs, and a parameter left out is simply not sent,
            // which UploadDocument_AnswersErrors relies on.
            for (int i = 0; i < nameValues.Length; i += 2) { body.Add(new XElement(Ns + nameValues[i], nameValues[i + 1])); }
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // The quoted action is Ns, a slash and the method name, the form by which ASMX
                // picks the method to run.
                client.Headers["SOAPAction"] = "\"" + Ns + "/" + method + "\"";
                string answer = client.UploadString(Site.Url + "BakalarkaWebServices.asmx", new XElement(SoapNs + "Envelope", new XElement(SoapNs + "Body", body)).ToString());
                // A SOAP fault comes back as HTTP 500, which UploadString throws as WebException;
                // otherwise Single requires exactly one Result element.
                return XElement.Parse(answer).Descendants(Ns + method + "Result").Single();
            }
        }

        private static string[] Files(XElement result)
        {
            // For example, the 3072-byte test file gives
            // "Smlouva2024.txt|3|/knihovna/<library>/Smlouvy/Smlouva2024.txt", with the size in
            // KB.
            return result.Elements(Ns + "FileInfo").Select(f => f.Element(Ns + "name").Value + "|" + f.Element(Ns + "size").Value + "|" + f.Element(Ns + "url").Value).ToArray();
        }

        [Fact]
        public void GetFolders_ListsLibraryAndFoldersWithoutForms()
        {
            // Joins each FolderInfo's child values in document order, so the expectations depend
            // on the element order of the response.
            string[] folders = Call("GetFolders").Elements(Ns + "FolderInfo").Select(f => string.Join("|", f.Elements().Select(e => e.Value))).ToArray();

            // For the library itself the second value is "/" and the last is its own name; for
            // Smlouvy they are the library and library/Smlouvy.
            Assert.Contains(site.Library + "|/|0|" + site.Library, folders);
            Assert.Contains("Smlouvy|" + site.Library + "|1|" + site.Library + "/Smlouvy", folders);
            Assert.DoesNotContain(folders, f => f.StartsWith("Forms|"));
        }

        [Fact]
        public void GetFiles_ListsFilesOfFolder()
        {
            Assert.Equal(new[] { "Smlouva2024.txt|3|/knihovna/" + site.Library + "/Smlouvy/Smlouva2024.txt" },
                Files(Call("GetFiles", "folderPath", site.Library + "/Smlouvy")));
        }

        [Fact]
        public void SearchDocumentByName_FindsPartOfNameOrNothing()
        {
            // The uppercase query still matches, and search results carry absolute URLs, whereas
            // GetFiles gives server-relative ones.
            Assert.Equal(new[] { "Smlouva2024.txt|3|" + Site.Url + "knihovna/" + site.Library + "/Smlouvy/Smlouva2024.txt" },
                Files(Call("SearchDocumentByName", "docName", "SMLOUVA20")));
            Assert.Empty(Files(Call("SearchDocumentByName", "docName", "nic-takoveho-" + site.Library)));
        }

        [Fact]
        public void UploadDocument_StoresFileReadBackByGetFiles()
        {
            // The destination is a full URL, while GetFiles takes a library-relative path; the
            // content is 2048 zero bytes in Base64.
            string answer = Call("UploadDocument", "fileName", "zprava.txt", "fileContents", Convert.ToBase64String(new byte[2048]),
                "destinationPath", Site.Url + "knihovna/" + site.Library + "/Prijem").Value;

            Assert.Equal("Soubor byl úspěšně přidán do složky Prijem.", answer);
            // The uploaded file stays in the shared library until the fixture is disposed, so
            // zprava.txt is already there for any later call in the same run.
            Assert.Equal(new[] { "zprava.txt|2|/knihovna/" + site.Library + "/Prijem/zprava.txt" },
                Files(Call("GetFiles", "folderPath", site.Library + "/Prijem")));
        }

        [Fact]
        public void UploadDocument_AnswersErrors()
        {
            string smlouvy = Site.Url + "knihovna/" + site.Library + "/Smlouvy";

            // Leaving out fileContents gives exactly this message.
            Assert.Equal("Chyba: Nebyl nalezen obsah dokumentu.", Call("UploadDocument", "fileName", "a.txt", "destinationPath", smlouvy).Value);
            // AA== decodes to one zero byte; an upload under the existing name must be refused
            // with an answer starting "Chyba: ".
            Assert.StartsWith("Chyba: ", Call("UploadDocument", "fileName", "Smlouva2024.txt", "fileContents", "AA==", "destinationPath", smlouvy).Value);
            // The refused upload must leave the original 3 KB file as it was.
            Assert.Equal(new[] { "Smlouva2024.txt|3|/knihovna/" + site.Library + "/Smlouvy/Smlouva2024.txt" },
                Files(Call("GetFiles", "folderPath", site.Library + "/Smlouvy")));
        }
    }
}
