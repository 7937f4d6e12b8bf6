/*
 * Checks the HTML of Default.aspx on the running site, both as first fetched and after postbacks
 * built from that page. PostBack replays the page's hidden fields and sets the event target and
 * control values under the full form names that Name finds, then posts them to Default.aspx.
 * Assertions match exact markup, with table cells separated by single newlines, and take names and
 * paths from the fixture's library.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BakalarkaWebControl.Tests
{
    // Části stránky Default.aspx, jak je vidí a odesílá prohlížeč
    [Collection("Site")]
    public class WebPartTests
    {
        private readonly Site site;

        public WebPartTests(Site site) { this.site = site; }

        // Odešle formulář stránky se skrytými poli, cílem události a hodnotami ovládacích prvků (ID, hodnota, ...)
        private static string PostBack(string page, string eventTarget, params string[] idValues)
        {
            NameValueCollection form = new NameValueCollection();
            // The pattern needs the attribute order type, name, id, value, and the values come
            // HTML-encoded, so they are decoded before being posted back.
            foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            { form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value); }
            // A null target leaves __EVENTTARGET empty, as for a button click whose own name and
            // value are posted instead.
            form["__EVENTTARGET"] = eventTarget == null ? "" : Name(page, eventTarget);
            // Arguments come in ID, value pairs, and an odd count makes the lookup of i + 1 throw.
            for (int i = 0; i < idValues.Length; i += 2) { form[Name(page, idValues[i])] = idValues[i + 1]; }

            using (WebClient client = new WebClient())
            { return Encoding.UTF8.GetString(client.UploadValues(Site.Url + "Default.aspx", form)); }
        }

        private static string Name(string page, string id)
        {
            // The id goes into the pattern unescaped and must follow a $; with no match the empty
            // group value is returned, so the value would be posted under an empty name.
            return Regex.Match(page, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        [Fact]
        public void FolderList_ShowsLibraryAndFoldersWithoutForms()
        {
            string page = Site.Get("Default.aspx");

            Assert.Contains("<td>" + site.Library + "</td>\n<td>/</td>\n<td>0</td>", page);
            Assert.Contains("<td>Smlouvy</td>\n<td>" + site.Library + "</td>\n<td>1</td>", page);
            // The Forms folder exists in the library but must not be listed.
            Assert.DoesNotContain("<td>Forms</td>", page);
        }

        [Fact]
        public void FileList_ChosenFolderListsItsFiles()
        {
            string page = Site.Get("Default.aspx");
            Assert.Contains("<option value=\"" + site.Library + "/Smlouvy\">", page);

            // Posts the dropdown's choice with the dropdown as event target, as an automatic
            // postback on selection would.
            string answer = PostBack(page, "DDLFolders", "DDLFolders", site.Library + "/Smlouvy");

            Assert.Contains("<td><a href=\"/knihovna/" + site.Library + "/Smlouvy/Smlouva2024.txt\">Smlouva2024.txt</a></td>\n<td>3 KB</td>", answer);
        }

        [Fact]
        public void SearchDocument_ListsMatchesOrSaysNothingFound()
        {
            string page = Site.Get("Default.aspx");

            string hit = PostBack(page, null, "TBFileName", "smlouva20", "BtnSearch", "Hledat");
            // The lowercase text still finds Smlouva2024.txt, and unlike the folder listing, the
            // link here is absolute and starts with Site.Url.
            Assert.Contains("<td><a href=\"" + Site.Url + "knihovna/" + site.Library + "/Smlouvy/Smlouva2024.txt\">Smlouva2024.txt</a></td>\n<td>3 KB</td>", hit);

            string miss = PostBack(page, null, "TBFileName", "nic-takoveho-" + site.Library, "BtnSearch", "Hledat");
            Assert.Contains("Nebyl nalezen žádný soubor s požadovaným názvem", miss);
        }

        [Fact]
        public void XMLRPCDocuments_ShowsFilesOfServer()
        {
            // A regex is used because the temporary data path differs on every run.
            Assert.Matches("<td><a href=\"file://[^\"]*/soubory/dokument.pdf\">dokument.pdf</a></td>\n<td>2 KB</td>", Site.Get("Default.aspx"));
        }

        [Fact]
        public void XMLRPCEmployees_ShowsEmployeesOfServer()
        {
            // The CSV row is expected with its cells in the order prijmeni, jmeno, oddeleni, id.
            Assert.Contains("<td>Novak</td>\n<td>Jan</td>\n<td>Vyvoj</td>\n<td>7</td>", Site.Get("Default.aspx"));
        }
    }
}
