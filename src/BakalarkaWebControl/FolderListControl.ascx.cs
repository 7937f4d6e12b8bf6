/*
 * Renders the folder list on every page load. Page_Load gets all folders from ExportFolder, and
 * WriteData puts the HTML table from MakeTable into the LbObsah label. Errors raised while
 * building the table are shown in the label as source and message instead of propagating.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebPartPages;

namespace BakalarkaWebControl
{
    public class FolderListControl : UserControl
    {
        protected Label LbObsah;

        protected string MakeTable(FolderInfo[] dataArray)
        {
            string table = "\n<table style=\"width: 600px;\">\n";
            table += "<tr><th></th><th>Nadřazený adresář</th><th>Souborů</th></tr>\n";

            for (int i = 0; i < dataArray.Length; i++)
            {
                table += "<tr>\n";
                // Names are HTML-encoded because the table goes into the label as raw markup; the
                // URL field is not shown at all.
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].name) + "</td>\n";
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].parentFolder) + "</td>\n";
                table += "<td>" + dataArray[i].numOfFile + "</td>\n";
                table += "</tr>\n";
            }
            table += "</table>\n";

            return table;
        }

        protected void WriteData(FolderInfo[] folderArray)
        {
            try
            {
                LbObsah.Text = MakeTable(folderArray);
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            ExportFolder exportFolder = new ExportFolder();
            WriteData(exportFolder.GetAllFolders());
        }
    }
}
