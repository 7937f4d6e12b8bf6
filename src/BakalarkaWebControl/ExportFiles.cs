/*
 * Reads documents from the "knihovna" subweb of the current site and turns them into FileInfo
 * arrays, either all files of one folder (GetFiles) or a name search across lists (SearchDocument,
 * whose query comes from GetQueryResult). Both paths open the subweb through ConnectLibrary inside
 * a using block, so it is disposed after each call. Results are appended to instance ArrayLists
 * that are never cleared, so a second call on the same instance also returns the first call's
 * entries.
 */
using System;
using System.Collections;
using System.Data;
using System.Security;
using System.Text.RegularExpressions;
using Microsoft.SharePoint;

namespace BakalarkaWebControl
{
    public class ExportFiles
    {
        ArrayList fileArrayList = new ArrayList();
        ArrayList foundFileArrayList = new ArrayList();

        protected SPWeb ConnectLibrary()
        {
            SPSite targetSite = SPContext.Current.Site;
            SPWebCollection targetWebs = targetSite.AllWebs;
            // The web is looked up by name in AllWebs, and the callers dispose it with using.
            SPWeb targetWeb = targetWebs["knihovna"];

            return targetWeb;
        }

        public FileInfo[] GetFiles(string folderUrl)
        {
            using (SPWeb targetWeb = ConnectLibrary())
            {
                SPFolder targetFolder = targetWeb.GetFolder(folderUrl);
                SPFileCollection fileCollection = targetFolder.Files;

                // Jméno autora je pouze náhradní text, objeví se místo jména u všech vyhledaných dat
                foreach (SPFile spFile in fileCollection)
                {
                    // Size is the byte length divided by 1024 with integer division, so a
                    // 1500-byte file shows as 1 KB.
                    fileArrayList.Add(new FileInfo(spFile.Name, spFile.TimeLastModified, "Tomáš Vzor", (int)(spFile.Length / 1024), spFile.MajorVersion, spFile.ServerRelativeUrl));
                }
                return (FileInfo[])fileArrayList.ToArray(typeof(FileInfo));
            }
        }

        protected SPSiteDataQuery GetQueryResult(string fName)
        {
            SPSiteDataQuery siteDataQuery = new SPSiteDataQuery();

            siteDataQuery.ViewFields = "<FieldRef Name=\"FileLeafRef\"/>" +
                                       "<FieldRef Name=\"FileRef\"/>" +
                                       "<FieldRef Name=\"Modified\"/>" +
                                       "<FieldRef Name=\"Editor\"/>" +
                                       "<FieldRef Name=\"FileSizeDisplay\"/>";

            siteDataQuery.Lists = "<Lists ServerTemplate=\"101\"/>";
            
            // Escape turns characters such as & and < into XML entities, so a term like a&b
            // becomes a&amp;b and cannot break the CAML Where clause.
            siteDataQuery.Query = "<Where><Contains><FieldRef Name=\"FileLeafRef\" />" +
                                  "<Value Type=\"Computed\">" + SecurityElement.Escape(fName) + "</Value></Contains></Where>";

            return siteDataQuery;
        }

        public FileInfo[] SearchDocument(string fileName)
        {
            DataTable resultData = null;

            SPSite targetSite = SPContext.Current.Site;

            using (SPWeb targetWeb = ConnectLibrary())
            { resultData = targetWeb.GetSiteData(GetQueryResult(fileName)); }

            foreach (DataRow resultRow in resultData.Rows)
            {
                // Lookup-style values arrive as "id;#text", and the greedy pattern drops
                // everything up to the last #, so "7;#lib/a.docx" becomes "lib/a.docx".
                string textFileLeafRef = Regex.Replace(resultRow["FileLeafRef"].ToString(), "^.*#", "");
                string textFileRef = Regex.Replace(resultRow["FileRef"].ToString(), "^.*#", "");
                string textEditor = Regex.Replace(resultRow["Editor"].ToString(), "^.*#", "");
                textFileRef = targetSite.Url + "/" + textFileRef;   // Přidání lomítka za adresu webu, pro získání celé adresy souboru

                // Modified must match yyyy-MM-dd HH:mm:ss or ParseExact throws; a FileSizeDisplay
                // of "2048" gives 2 KB; the version is fixed at 1.
                foundFileArrayList.Add(new FileInfo(textFileLeafRef, DateTime.ParseExact(resultRow["Modified"].ToString(), "yyyy-MM-dd HH:mm:ss", null), textEditor, int.Parse(resultRow["FileSizeDisplay"].ToString())/1024, 1, textFileRef));
            }
            return (FileInfo[])foundFileArrayList.ToArray(typeof(FileInfo));
        }
    }
}
