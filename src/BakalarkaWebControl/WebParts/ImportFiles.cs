/*
 * Uploads a byte array as a new file into a SharePoint folder and reports the outcome as a status
 * string instead of throwing.
 */
using System;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;

namespace BakalarkaWebControl
{
    public class ImportFiles
    {
        #region Metody

        #region Metody pro import souboru

        public string UploadFile(string fileName, byte[] fileContents, string destinationPath)
        {
            if (fileContents == null)
            { return "Chyba: Nebyl nalezen obsah dokumentu."; }

            try
            {
                // The path is split at its last slash, so "a/b/Docs" gives the web URL "a/b" and
                // the folder "Docs". A path with no slash makes Remove(-1) throw, and the catch
                // turns that into an error string.
                int index=destinationPath.LastIndexOf("/");
                string webUrl = destinationPath.Remove(index);
                string folderName = destinationPath.Substring(index + 1);
                
                using (SPSite targetSite = new SPSite(webUrl))
                using (SPWeb targetWeb = targetSite.OpenWeb())
                {
                    SPFolder targetFolder = targetWeb.GetFolder(folderName);

                    targetFolder.Files.Add(fileName, fileContents);
                }

                return "Soubor byl úspěšně přidán do složky " + folderName + ".";
            }
            catch (Exception ex)
            {
                return "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }
        #endregion
        #endregion
    }
}
